/*
 * Drives the app through its request form and checks the QR page that follows. A helper fills and
 * submits the form, and another reads the JSON inside the rendered QR line. The tests check that
 * the code is the encrypted stored data, that the minute refresh changes only the date, that the
 * menu entry redirects when there is no request, and that back navigation works.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using MelnoRen.Data.Model.Local;
using Xunit;

namespace MelnoRen.Tests
{
    /// <summary>
    /// The QR page: the assigned driver, the professional and the QR of the request.
    /// </summary>
    public class VerQrTests : AppEnAnfitrion
    {
        /// <summary>
        /// Picks IPS index 1 and official index 0 and submits a cedula and phone, so each test
        /// starts on the QR page of a new request.
        /// </summary>
        void Solicitar() => Hacer("pick cboIps 1", "pick cboFuncionario 0", "type txtCedula 1010000003", "tap Confirmar Datos",
            "type txtCelular 3001234567", "tap Solicitar Vehiculo");

        /// <summary>
        /// Strips the "qrCode Barcode: " prefix from the rendered line and parses the remaining
        /// JSON payload.
        /// </summary>
        QrInfo Qr() => JsonSerializer.Deserialize<QrInfo>(Linea("qrCode").Substring("qrCode Barcode: ".Length));

        [Fact]
        public void ElQrLlevaElServicioLaFechaYElCodigoCifradoDeLosDatosGuardados()
        {
            Solicitar();
            var qr = Qr();

            Assert.Equal("6001", qr.IdServicio);
            Assert.Contains("Id : 6001", Linea("lblQr"));
            // The code is 3DES (ECB, PKCS7) of the stored values, with the MD5 of the key string as a two-key key (K1 K2 K1).
            string texto = "/Doc/1010000003/Ape/MARTINEZ SOTO/Nom/LUISA/Prf/FISIOTERAPEUTA/Cel/3001234567/Usu/303/tok/" + Preferences.Default.Get("Tok", "");
            using var tdes = TripleDES.Create();
            byte[] clave = MD5.HashData(Encoding.UTF8.GetBytes("<QR_ENCRYPTION_KEY>"));
            // The 16 MD5 bytes plus their first 8 make the 24-byte key.
            tdes.Key = clave.Concat(clave.Take(8)).ToArray();
            Assert.Equal(Convert.ToBase64String(tdes.EncryptEcb(Encoding.UTF8.GetBytes(texto), PaddingMode.PKCS7)), qr.Codigo);
        }

        [Fact]
        public void CadaMinutoSeRenuevaLaFechaYSeConservaElCodigo()
        {
            Solicitar();
            var antes = Qr();

            ((VerQr)app.PaginaEnPantalla()).cambiarFecha(null, null);
            var despues = Qr();

            Assert.True(despues.fecha > antes.fecha);
            Assert.Equal(antes.Codigo, despues.Codigo);
            Assert.Equal(antes.IdServicio, despues.IdServicio);
        }

        [Fact]
        public void SinSolicitudElMenuDelQrVuelveALaPaginaDeSolicitud()
        {
            Hacer("go VerTuQr");

            // The second flyout item's first content still holds a VerQr page, while the screen
            // shows the request page.
            var contenidoQr = (IShellContentController)((Shell)app.Ventana.Page).Items[1].Items[0].Items[0];
            Assert.IsType<VerQr>(contenidoQr.Page);
            Assert.Contains("PAGE SolicitarVehiculo", Pantalla());
        }

        [Fact]
        public void LaFlechaVuelveALaSolicitudYElMenuMuestraElQrDeNuevo()
        {
            Solicitar();
            // True means the page handles the hardware back button itself.
            Assert.True(((VerQr)app.PaginaEnPantalla()).SendBackButtonPressed());

            Hacer("tap back_arrow.png");
            string pantalla = Pantalla();
            Assert.Contains("FLYOUT: Solicitar Vehiculo | Ver tú QR", pantalla);
            Assert.Contains("PAGE SolicitarVehiculo", pantalla);

            Hacer("go VerTuQr");
            Assert.Contains("Tu vehiculo asignado para hoy es: DEF456", Linea("lblMensaje"));
        }
    }
}
