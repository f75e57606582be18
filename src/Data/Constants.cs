/*
 * Gathers the app's shared settings as public static fields that any code can reassign: backend
 * base addresses, format templates that the services fill with string.Format, login values, a map
 * key and a set of numeric settings.
 */
using Microsoft.Maui.Controls;

namespace MelnoRen.Data
{
    public static class Constants
    {
        public static string LocalhostUrl = DeviceInfo.Platform == DevicePlatform.Android ? "10.0.2.2" : "localhost";

        public static string Scheme = "https";
        public static string Port = ("5001");

        /// <summary>
        /// Static initializers run in textual order, so Scheme, LocalhostUrl and Port must stay
        /// above this line. The doubled braces leave a literal {0} in the result for a later
        /// string.Format.
        /// </summary>
        public static string RestUrl = $"{Scheme}://{LocalhostUrl}:{Port}/api/todoitems/{{0}}";
        public static string urlServicio = "https://erp.fleet.example:8173/api/login/loginconductorLG04";

        public static string usuarioLogin = "<LOGIN_USER>";
        public static string pinLogin = "<LOGIN_PIN>";
        public static int midenexClienteId = 26;

        public static string Selberio_Api_Enviroment= "https://erp.fleet.example:8600/";

        // Request API of SolicitudVehiculoHttp; ajustar segun entorno (10.0.2.2 is the Android emulator's host).
        public static string SolicitudVehiculo_Api = "http://10.0.2.2:5139/";



		#region Services

		/// <summary>
		/// Services pass a relative path such as api/ipss/getipss as argument {0}. The base
		/// address's trailing slash supplies the separator, so the path is appended directly.
		/// </summary>
		public static string Services_Selberio_API_NG = Selberio_Api_Enviroment + "{0}";

		#endregion



		#region backendmap

		public static string MapGeoPositionApiKeyGoogle = "<GOOGLE_MAPS_API_KEY>";

		#endregion

		public static int TiempoGraciaEsperaInicial = -15;
        public static int TiempoGraciaEsperaIntermedio = 0;

        public static string PuertoMapa = "8300";
        public static string Puerto = "8600";

        public static int EncuestaIDMes = 1;
        public static int EncuestaIDMes1 = 2;
        public static int EncuestaIDMes2 = 3;
        public static int EncuestaIDMes3 = 4;
        public static int EncuestaIDDia = 10;

    }
}
