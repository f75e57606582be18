namespace MelnoRen;

public partial class AppShell : Shell
{
	public AppShell()
	{
		InitializeComponent();

		// Registers MainPage under the same route name the shell already uses for its first flyout
		// item.
		Routing.RegisterRoute("MainPage", typeof(MainPage));
		Routing.RegisterRoute(nameof(SolicitarVehiculo), typeof(SolicitarVehiculo));
	}
}
