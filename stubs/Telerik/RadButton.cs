// Stand-in for Telerik's RadButton (Telerik UI for .NET MAUI is not served here): MAUI's Button does the work.
namespace Telerik.Maui.Controls
{
    public class RadButton : Button
    {
    }
}
