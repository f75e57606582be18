// Stand-in for Telerik's RadEntry (Telerik UI for .NET MAUI is not served here): MAUI's Entry does the work.
namespace Telerik.Maui.Controls
{
    public class RadEntry : Entry
    {
    }
}
