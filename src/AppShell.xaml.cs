namespace MelnoRen;

public partial class AppShell : Shell
{
	public AppShell()
	{
		InitializeComponent();

		// Registers the request page under the same route name the shell already uses for its first
		// flyout item.
		Routing.RegisterRoute("MainPage", typeof(SolicitarVehiculo));
		Routing.RegisterRoute(nameof(SolicitarVehiculo), typeof(SolicitarVehiculo));
	}
}
