/*
 * Resolves the app's own services from the started host and checks what each one returns when its
 * call fails, first with the stored Token removed and then with the static API base URL pointed at
 * a wrong path or at an unreachable port. The expected failure value differs by service: null for
 * some, an empty list for others, and for the passenger lookup an object with default fields. The
 * base URL lives in static Constants, so the second test restores it in finally; otherwise every
 * later test in the run would call the wrong address.
 */
using MelnoRen.Data;
using MelnoRen.Data.Interfaces;
using MelnoRen.Data.Model.Parameters;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace MelnoRen.Tests
{
    /// <summary>
    /// The app's Selberio services, as its services hand them on, when the API answers with an error status or
    /// cannot be reached.
    /// </summary>
    public class ServiciosTests : AppEnAnfitrion
    {
        /// <summary>
        /// GetRequiredService throws when T is not registered, so a missing registration fails the
        /// test here rather than later as a null reference.
        /// </summary>
        T Servicio<T>() => app.Servicios.GetRequiredService<T>();

        [Fact]
        public async Task SinTokenCadaServicioDevuelveLoQueDiceSuComentario()
        {
            // From here on each call is made with no Token in Preferences; the assertions below
            // give each service's own failure value.
            Preferences.Default.Remove("Token");

            Assert.Null(await Servicio<IIpssService>().GetIpss());
            Assert.Empty(await Servicio<IProfesionesService>().GetProfesionesActivas());
            Assert.Empty(await Servicio<IProgramaService>().GetProgramas());
            Assert.Null(await Servicio<IServicioDatosAdicionalesService>().PostLeeProfesionalesEnTurnosServiciosProgramados(new PPostLeeProfesionalesEnTurnosServiciosProgramados { IpsId = 1 }));
            // This service does not give null on failure: it returns an object whose Id is 0 and
            // whose direccion is null.
            var usuario = await Servicio<IUsuarioPasajeroPorDocumentoService>().GetRCDUsuarioPasajeroPorDocumento(new PUsuarioPasajeroPorDocumento { documento = "52000001", clienteId = Constants.midenexClienteId });
            Assert.Equal(0, usuario.Id);
            Assert.Null(usuario.direccion);
            Assert.Null(await Servicio<IConductorVehiculoService>().ConductorVehiculosGetConductorVehiculoId(901));
            var turnos = Servicio<IServiciosMidenexTurnosService>();
            Assert.Null(await turnos.UpdateAsignarSiguienteVehiculoEnTurno(new PUpdateAsignarSiguienteVehiculoEnTurno { YET = 2026, MOT = 1, DIT = 1 }));
            Assert.Null(await turnos.UpdateAsignarVehiculoFijoEnTurno(new PUpdateAsignarVehiculoFijoEnTurno { servicioId = 5001, YET = 2026, MOT = 1, DIT = 1 }));
        }

        [Fact]
        public async Task UnLoginRechazadoOUnApiInalcanzableDanSusRespuestasDeError()
        {
            string url = Constants.Services_Selberio_API_NG;
            var login = Servicio<ILoginConductor>();
            try
            {
                // A path the running stub API does not serve, so it answers with an error status
                // and LoginConductor gives null.
                Constants.Services_Selberio_API_NG = app.UrlApi + "otra/{0}";
                Assert.Null(await login.LoginConductor(new PLoginConductor { Documento = "<DOCUMENTO_CONDUCTOR>" }));

                // Only this service tells an exception (an empty list) from an error status (null).
                Constants.Services_Selberio_API_NG = "http://127.0.0.1:1/{0}";
                Assert.Empty(await Servicio<IServicioDatosAdicionalesService>().PostLeeProfesionalesEnTurnosServiciosProgramados(new PPostLeeProfesionalesEnTurnosServiciosProgramados { IpsId = 1 }));
                Assert.Null(await login.LoginConductor(new PLoginConductor { Documento = "<DOCUMENTO_CONDUCTOR>" }));
            }
            finally
            {
                // Restored even when an assertion fails, because Constants is static and shared by
                // every later test.
                Constants.Services_Selberio_API_NG = url;
            }
        }
    }
}
