// Stand-in for Telerik UI for .NET MAUI (not served here): the builder call that the app's start makes.
namespace Telerik.Maui
{
    public static class TelerikMauiExtensions
    {
        /// <summary>
        /// The stand-in controls build on MAUI's own, so there is nothing to register.
        /// </summary>
        public static MauiAppBuilder UseTelerik(this MauiAppBuilder builder) => builder;
    }
}
