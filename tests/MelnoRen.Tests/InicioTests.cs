/*
 * Checks the screen the app shows after it starts, before any command: the flyout menu, the
 * request page, its four tabs with the first one marked selected, and the two clinics listed in
 * cboIps.
 */
using Xunit;

namespace MelnoRen.Tests
{
    public class InicioTests : AppEnAnfitrion
    {
        [Fact]
        public void ElInicioMuestraElMenuLasPestanasYLasIpsTrasElLogin()
        {
            string pantalla = Pantalla();

            Assert.Contains("FLYOUT: Solicitar Vehiculo | Ver tú QR", pantalla);
            Assert.Contains("PAGE SolicitarVehiculo", pantalla);
            Assert.Contains("Tabs: 0 Solicitar Vehiculo * | 1 Confirmar Datos | 2 Ver QR | 3 Mis Solicitudes", pantalla);
            Assert.Contains("items: 0) IPS NORTE | 1) IPS SUR", Linea("cboIps"));
        }
    }
}
