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
        T Servicio<T>() => app.Servicios.GetRequiredService<T>();

        [Fact]
        public void SinTokenCadaServicioDevuelveLoQueDiceSuComentario()
        {
            Preferences.Default.Remove("Token");

            Assert.Null(Servicio<IIpssService>().GetIpss().Result);
            Assert.Empty(Servicio<IProfesionesService>().GetProfesionesActivas().Result);
            Assert.Empty(Servicio<IProgramaService>().GetProgramas().Result);
            Assert.Null(Servicio<IServicioDatosAdicionalesService>().PostLeeProfesionalesEnTurnosServiciosProgramados(new PPostLeeProfesionalesEnTurnosServiciosProgramados { IpsId = 1 }).Result);
            var usuario = Servicio<IUsuarioPasajeroPorDocumentoService>().GetRCDUsuarioPasajeroPorDocumento(new PUsuarioPasajeroPorDocumento { documento = "52000001", clienteId = Constants.midenexClienteId }).Result;
            Assert.Equal(0, usuario.Id);
            Assert.Null(usuario.direccion);
            Assert.Null(Servicio<IConductorVehiculoService>().ConductorVehiculosGetConductorVehiculoId(901).Result);
            var turnos = Servicio<IServiciosMidenexTurnosService>();
            Assert.Null(turnos.UpdateAsignarSiguienteVehiculoEnTurno(new PUpdateAsignarSiguienteVehiculoEnTurno { YET = 2026, MOT = 1, DIT = 1 }).Result);
            Assert.Null(turnos.UpdateAsignarVehiculoFijoEnTurno(new PUpdateAsignarVehiculoFijoEnTurno { servicioId = 5001, YET = 2026, MOT = 1, DIT = 1 }).Result);
        }

        [Fact]
        public void UnLoginRechazadoOUnApiInalcanzableDanSusRespuestasDeError()
        {
            string url = Constants.Services_Selberio_API_NG;
            var login = Servicio<ILoginConductor>();
            try
            {
                Constants.Services_Selberio_API_NG = app.UrlApi + "otra/{0}";
                Assert.Null(login.LoginConductor(new PLoginConductor { Documento = "<DOCUMENTO_CONDUCTOR>" }).Result);

                // Only this service tells an exception (an empty list) from an error status (null).
                Constants.Services_Selberio_API_NG = "http://127.0.0.1:1/{0}";
                Assert.Empty(Servicio<IServicioDatosAdicionalesService>().PostLeeProfesionalesEnTurnosServiciosProgramados(new PPostLeeProfesionalesEnTurnosServiciosProgramados { IpsId = 1 }).Result);
                Assert.Null(login.LoginConductor(new PLoginConductor { Documento = "<DOCUMENTO_CONDUCTOR>" }).Result);
            }
            finally
            {
                Constants.Services_Selberio_API_NG = url;
            }
        }
    }
}
