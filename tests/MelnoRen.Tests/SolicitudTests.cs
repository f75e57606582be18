/*
 * Drives the request page through the host's text commands (pick, type, tap, tab) against the stub
 * Selberio API, whose data, DatosSelberio, a test changes through the API's service container
 * before acting. Confirmar fills clinic, professional and document and taps the confirm tab;
 * Solicitar types the phone and taps the request button, so most tests run Confirmar then
 * Solicitar and read single screen lines with Linea. The assertions pin alert texts, which tab
 * carries the * mark, combo box texts and items, and whether a button line ends in (disabled).
 */
using MelnoRen.Stubs.Api;
using Microsoft.Extensions.DependencyInjection;
using SkiaSharp;
using Telerik.Maui.Controls;
using Xunit;

namespace MelnoRen.Tests
{
    /// <summary>
    /// The request page's main job: clinic, professional, document, phone, vehicle, QR page.
    /// </summary>
    public class SolicitudTests : AppEnAnfitrion
    {
        /// <summary>
        /// Hacer's check for ERROR is case-sensitive, so an alert line with "Error:" passes it and
        /// comes back as output for the test to match.
        /// </summary>
        const string SinVehiculo = "ALERT Error: No hay vehiculos para asignar, hable con su representante Selberio [Aceptar]";

        /// <summary>Clinic N, professional N and the document, up to the confirm tab.</summary>
        string Confirmar(int ips, int funcionario, string cedula) =>
            Hacer($"pick cboIps {ips}", $"pick cboFuncionario {funcionario}", $"type txtCedula {cedula}", "tap Confirmar Datos");

        /// <summary>
        /// Returns what the tap printed, which holds the ALERT line when the request is refused.
        /// </summary>
        string Solicitar(string celular) => Hacer($"type txtCelular {celular}", "tap Solicitar Vehiculo");

        [Fact]
        public void UnaSolicitudEnCicloLargoTerminaEnLaPaginaQrConLaPlacaYElConductor()
        {
            // Clinic index 1 is IPS SUR, the long-cycle clinic here, so the vehicle comes from the
            // stub's turn queue.
            Confirmar(1, 0, "1010000003");
            Solicitar("3001234567");

            string pantalla = Pantalla();
            Assert.Contains("PAGE VerQr", pantalla);
            Assert.Contains("Nombre: JUAN MORA | Telefono: 3004445566 | Tu vehiculo asignado para hoy es: DEF456", pantalla);
            Assert.Contains("Documento: 1010000003 | Nombre: LUISA MARTINEZ SOTO | Profesion: FISIOTERAPEUTA | Celular: 3001234567", pantalla);
        }

        [Fact]
        public void UnaIpsDeCicloCortoRecibeElVehiculoFijoDelServicio()
        {
            Confirmar(0, 0, "52000001");
            Solicitar("3001234567");

            // The short-cycle clinic at index 0 gets the service's fixed vehicle, ABC123 with
            // driver PEDRO CASTRO, instead of one from the queue.
            Assert.Contains("Tu vehiculo asignado para hoy es: ABC123", Linea("lblMensaje"));
            Assert.Contains("PEDRO CASTRO", Linea("lblMensaje"));
        }

        [Fact]
        public void ElSiguienteEnTurnoRotaPorLaColaHastaQuedarSinVehiculos()
        {
            var datos = app.Api.Services.GetRequiredService<DatosSelberio>();
            // Taking the head of the queue here consumes it, so the app's request below gets
            // GHI789 rather than DEF456, which the first test's fresh queue gives, and leaves the
            // queue empty.
            Assert.Equal(902, datos.SiguienteEnTurno().Id);

            // The queue now hands out its last vehicle to the app.
            Confirmar(1, 0, "1010000003");
            Solicitar("3001234567");
            Assert.Contains("GHI789", Linea("lblMensaje"));
            Assert.Null(datos.SiguienteEnTurno());
        }

        [Fact]
        public void SinDefinirYUnaLlamadaFallidaTerminanEnLaAlertaConElBotonHabilitado()
        {
            // With the turn queue empty, the long-cycle request has no vehicle to assign.
            app.Api.Services.GetRequiredService<DatosSelberio>().ColaTurno.Clear();
            Confirmar(1, 0, "1010000003");
            Assert.Contains(SinVehiculo, Solicitar("3001234567"));
            // No (disabled) suffix on the line: the request button is enabled again after the
            // alert.
            Assert.Equal("btnSolicitar Button: Solicitar Vehiculo", Linea("btnSolicitar"));

            // A service with no fixed vehicle: the call answers 404.
            app.Api.Services.GetRequiredService<DatosSelberio>().VehiculoFijo.Clear();
            // Back on tab 0 the professional and document are cleared (see the test below), so
            // Confirmar can run again for the other clinic.
            Hacer("tab 0");
            Confirmar(0, 0, "52000001");
            Assert.Contains(SinVehiculo, Solicitar("3001234567"));
            Assert.Equal("btnSolicitar Button: Solicitar Vehiculo", Linea("btnSolicitar"));
        }

        [Fact]
        public void SinFuncionariosEnTurnoOConLaConsultaRechazadaLaIpsLoDice()
        {
            const string SinFuncionarios = "ALERT Error: No existen funcionarios para asignar Por favor verifique mas tarde [Aceptar]";
            // The clinic with IpsId 1 is the first in cboIps, index 0, so picking it now finds no
            // professionals on duty.
            app.Api.Services.GetRequiredService<DatosSelberio>().EnTurno.RemoveAll(p => p.IpsId == 1);
            Assert.Contains(SinFuncionarios, Hacer("pick cboIps 0"));

            // A token value the stub API rejects makes the professionals query fail for the other
            // clinic, and the page shows the same alert as for an empty list.
            Preferences.Default.Set("Token", "vencido");
            Assert.Contains(SinFuncionarios, Hacer("pick cboIps 1"));
        }

        [Fact]
        public void UnServicioSinFechaSePideConLaFechaDeHoy()
        {
            app.Api.Services.GetRequiredService<DatosSelberio>().EnTurno.Add(new(203, 6003, 2, 3, "SOFIA", "RIOS", "1030000005", 305, null));
            // The new professional is the third one listed for clinic index 1, hence pick
            // cboFuncionario 2; nothing preselects a profession for it, so it is picked by hand
            // next.
            Confirmar(1, 2, "1030000005");
            Hacer("pick cboProfesion 0");
            Solicitar("3001234567");

            // Expected as today's date in the current culture's short date pattern.
            Assert.Contains($"Fecha de programacion: {DateTime.Now:d}", Linea("lblDatos"));
        }

        [Fact]
        public void ElDocumentoDebeSerElDelFuncionarioElegido()
        {
            Hacer("pick cboIps 1");
            // With no professional picked, this alert comes before any check of the document.
            Assert.Contains("ALERT Error: Por favor seleccione un funcionario [Aceptar]", Hacer("tap Confirmar Datos"));

            Hacer("pick cboFuncionario 0");
            // An empty document fails, and so does 01010000003, the right number with a leading
            // zero, so the match is on the exact text and not its numeric value.
            Assert.Contains("ALERT Error: El documento ingresado no corresponde [Aceptar]", Hacer("tap Confirmar Datos"));
            Assert.Contains("ALERT Error: El documento ingresado no corresponde [Aceptar]", Hacer("type txtCedula 01010000003", "tap Confirmar Datos"));
            // The failed confirmation leaves the selection on the first tab.
            Assert.Contains("0 Solicitar Vehiculo *", Linea("tabView"));

            // Another professional clears the typed document.
            Hacer("type txtCedula 1010000003", "pick cboFuncionario 1");
            Assert.Equal("txtCedula Entry: \"\" (Documento)", Linea("txtCedula"));
        }

        [Fact]
        public void LaPestanaConfirmarNoAbreSinFuncionarioYVolverAlInicioLoBorra()
        {
            // Asking for tab 1 before a confirmed professional is refused: the * mark stays on tab
            // 0.
            Hacer("pick cboIps 1", "tab 1");
            Assert.Contains("0 Solicitar Vehiculo *", Linea("tabView"));

            Confirmar(1, 0, "1010000003");
            Assert.Contains("1 Confirmar Datos *", Linea("tabView"));

            Hacer("tab 0");
            // Coming back to tab 0 empties the professional's text but keeps both items in the
            // list.
            Assert.Equal("cboFuncionario AutoComplete: \"\" (Funcionario) items: 0) LUISA MARTINEZ SOTO | 1) JORGE PEREZ VELEZ", Linea("cboFuncionario"));
            Assert.Equal("txtCedula Entry: \"\" (Documento)", Linea("txtCedula"));
            // Typing the document alone is not enough after returning: the professional has to be
            // picked again.
            Assert.Contains("ALERT Error: Por favor seleccione un funcionario [Aceptar]", Hacer("type txtCedula 1010000003", "tap Confirmar Datos"));

            // The same professional can be chosen again.
            Assert.Contains("1 Confirmar Datos *", Confirmar(1, 0, "1010000003") + Linea("tabView"));
        }

        [Fact]
        public void ElCelularTieneDiezCaracteresConUnDigitoPrimero()
        {
            const string Invalido = "ALERT Error: Por favor ingrese un numero de telefono valido [Aceptar]";
            Confirmar(1, 0, "1010000003");

            // 300123456 has nine characters, 30012345678 eleven, and a001234567 ten but starting
            // with a letter; all three get the same alert and the button stays enabled.
            Assert.Contains(Invalido, Solicitar("300123456"));
            Assert.Contains(Invalido, Solicitar("30012345678"));
            Assert.Contains(Invalido, Solicitar("a001234567"));
            Assert.Equal("btnSolicitar Button: Solicitar Vehiculo", Linea("btnSolicitar"));

            // Only the first character is checked to be a digit.
            Solicitar("3abcdefghi");
            // 3abcdefghi passes: ten characters with a digit first.
            Assert.Contains("PAGE VerQr", Pantalla());
        }

        [Fact]
        public void ProfesionYProgramaSePreseleccionanDelPasajeroYDelFuncionario()
        {
            Confirmar(0, 0, "52000001");
            // For passenger 52000001 the profession comes from the passenger's data and the
            // program from the professional's.
            Assert.StartsWith("cboProfesion ComboBox: \"ENFERMERA\"", Linea("cboProfesion"));
            Assert.StartsWith("cboPrograma ComboBox: \"DOMICILIARIO: (PALIATIVOS, AGUDOS, CRÓNICOS)\"", Linea("cboPrograma"));
            // The reload button is disabled once both lists have a preselected value.
            Assert.Contains("(disabled)", Linea("btnRecargar"));
        }

        [Fact]
        public void SinDireccionNoHayProfesionYLaSolicitudPideLosCampos()
        {
            Confirmar(1, 1, "1020000004");
            // Passenger 1020000004 has no address, so no profession is preselected, while the
            // program still is.
            Assert.StartsWith("cboProfesion ComboBox: \"\"", Linea("cboProfesion"));
            Assert.StartsWith("cboPrograma ComboBox: \"DOMICILIARIO: (PALIATIVOS, AGUDOS, CRÓNICOS)\"", Linea("cboPrograma"));

            Assert.Contains("ALERT Error: Por favor verifique que los campos Profesion y Programa esten diligenciados [Aceptar]", Solicitar("3001234567"));

            // Choosing the profession by hand lets the request through.
            Hacer("pick cboProfesion 0", "tap Solicitar Vehiculo");
            // Profession item 0 is MEDICO, and it reaches the QR page's data line.
            Assert.Contains("Profesion: MEDICO", Linea("lblDatos"));
        }

        [Fact]
        public void TrasUnaSolicitudFallidaOtroFuncionarioSinCoincidenciasNoTieneProfesionNiPrograma()
        {
            var datos = app.Api.Services.GetRequiredService<DatosSelberio>();
            // The request fails first, so the later confirmation runs on a page that has already
            // been through a failed request.
            datos.ColaTurno.Clear();
            Confirmar(1, 0, "1010000003");
            Assert.Contains(SinVehiculo, Solicitar("3001234567"));

            // Neither the passenger's profession nor the professional's program is on the lists now.
            datos.Pasajeros[3] = datos.Pasajeros[3] with { Direccion = "PSICOLOGO" };
            Hacer("tab 0", "pick cboFuncionario 1");
            // Removing the first program drops the professional's own program from the list; the
            // items shown after confirming no longer hold it, so the lists are fetched after this
            // point.
            datos.Programas.RemoveAt(0);
            Hacer("type txtCedula 1020000004", "tap Confirmar Datos");
            Assert.StartsWith("cboProfesion ComboBox: \"\"", Linea("cboProfesion"));
            Assert.StartsWith("cboPrograma ComboBox: \"\"", Linea("cboPrograma"));
            Assert.EndsWith("items: 0) CRÓNICOS | 1) TERAPIAS DOMICILIARIAS", Linea("cboPrograma"));
        }

        [Fact]
        public void RecargarVuelveACargarProfesionYProgramaCuandoNoCargaron()
        {
            var programas = app.Api.Services.GetRequiredService<DatosSelberio>().Programas;
            // A copy is kept because Clear empties the very list the stub API serves, and the
            // items are put back before the reload.
            var guardados = programas.ToList();
            Hacer("pick cboIps 1", "pick cboFuncionario 1", "type txtCedula 1020000004");
            programas.Clear();
            Hacer("tap Confirmar Datos");
            Assert.StartsWith("cboPrograma ComboBox: \"\"", Linea("cboPrograma"));
            // With the program list empty the confirmation still goes through, and the reload
            // button is left enabled.
            Assert.Equal("btnRecargar Button: Recargar Programa y Profesion", Linea("btnRecargar"));

            programas.AddRange(guardados);
            // The reload fetches the lists again, preselects the program and then disables the
            // button.
            Hacer("tap Recargar Programa y Profesion");
            Assert.StartsWith("cboPrograma ComboBox: \"DOMICILIARIO: (PALIATIVOS, AGUDOS, CRÓNICOS)\"", Linea("cboPrograma"));
            Assert.Contains("(disabled)", Linea("btnRecargar"));
        }

        [Fact]
        public void ElAnchoDeLaListaDeIpsEsElDelNombreMasAncho()
        {
            var cboIps = (RadComboBox)app.Buscar("cboIps");
            using var paint = new SKPaint { Typeface = SKTypeface.FromFamilyName(null), TextSize = 14 };

            // The width equals the wider of the two clinic names to three decimals, and the next
            // check shows it is wider than IPS SUR, the last item, so the widest name is taken
            // rather than the last one.
            Assert.Equal(Math.Max(paint.MeasureText("IPS NORTE"), paint.MeasureText("IPS SUR")), cboIps.DropDownWidth, 3);
            Assert.True(cboIps.DropDownWidth > paint.MeasureText("IPS SUR"));

            // A clinic with no name, on the page that comes back after a request.
            app.Api.Services.GetRequiredService<DatosSelberio>().Clinicas.Add(new(3, null, 1, false, true));
            Hacer("pick cboIps 1", "pick cboFuncionario 0", "type txtCedula 1010000003", "tap Confirmar Datos",
                "type txtCelular 3001234567", "tap Solicitar Vehiculo", "tap back_arrow.png");
            Assert.Equal(paint.MeasureText("IPS NORTE"), ((RadComboBox)app.Buscar("cboIps")).DropDownWidth, 3);
        }
    }
}
