/*
 * Loads the app's XAML resources, then makes the shell its main page.
 */
namespace MelnoRen;

public partial class App : Application
{
	public App()
	{
		InitializeComponent();

		MainPage = new AppShell();
	}
}
