/*
 * Exercises the fourth tab, where the accepted professional's vehicle requests are listed, and
 * calls SolicitudVehiculoHttp directly, both against the stub API and against a local ASP.NET Core
 * server that returns malformed answers. AbrirSolicitudes confirms a professional, opens tab 3 and
 * taps Actualizar so the lists are loaded; Numeros then reads one list's request numbers from the
 * screen dump in the order shown. The tests cover the split between this month and earlier months,
 * the search text and day filter, the empty and failed states, and insert, status update and
 * return marking.
 */
using MelnoRen.Data;
using MelnoRen.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Xunit;

namespace MelnoRen.Tests
{
    /// <summary>
    /// The professional's vehicle requests on the page's fourth tab, and the request API's calls.
    /// </summary>
    public class SolicitudesProfesionalTests : AppEnAnfitrion
    {
        /// <summary>Accepts the professional of the clinic and opens the requests tab, loaded.</summary>
        void AbrirSolicitudes(int ips, int funcionario, string cedula) =>
            Hacer($"pick cboIps {ips}", $"pick cboFuncionario {funcionario}", $"type txtCedula {cedula}", "tap Confirmar Datos", "tab 3", "tap Actualizar");

        /// <summary>The request numbers of a list, in the order shown.</summary>
        string[] Numeros(string lista)
        {
            // Lines are trimmed at the end, so the checks below compare against the text alone.
            var lineas = Pantalla().Split('\n').Select(l => l.TrimEnd()).ToList();
            int inicio = lineas.FindIndex(l => l.StartsWith(lista + " "));
            // A list whose header line is not on the screen yields no numbers instead of an
            // exception.
            if (inicio < 0)
            {
                return Array.Empty<string>();
            }
            // Reading stops at the past-requests label, which ends the recent list; the past list
            // still gets its numbers, so that label sits above its header and its read runs to the
            // end of the screen.
            return lineas.Skip(inicio + 1).TakeWhile(l => !l.StartsWith("Label: Solicitudes Pasadas"))
                .Where(l => l.StartsWith("Label: Solicitud #")).Select(l => l.Substring("Label: Solicitud #".Length)).ToArray();
        }

        [Fact]
        public void ElProfesionalAceptadoVeSusSolicitudesPorMesYAbreSuDetalle()
        {
            AbrirSolicitudes(0, 0, "52000001");

            // Three requests this month and three before it for this professional.
            Assert.Equal("lblCantidadSolicitudes Label: 3", Linea("lblCantidadSolicitudes"));
            Assert.Equal("lblCantidadPasadas Label: 3", Linea("lblCantidadPasadas"));
            // This month's oldest first; the others newest first, the same month a year ago among them.
            Assert.Equal(new[] { "1002", "1003", "1001" }, Numeros("ContenedorSolicitudesRecientes"));
            Assert.Equal(new[] { "1004", "1005", "1006" }, Numeros("ContenedorSolicitudesPasadas"));
            // Linea gives "" when no line starts with the name, so the empty-month message is not
            // on the screen.
            Assert.Equal("", Linea("lblEmptyRecientes"));

            // Ver Detalle 3 counts cards from zero across both lists: 1002, 1003 and 1001 are 0 to
            // 2, so 3 is the first past request, 1004.
            Hacer("tap Ver Detalle 3");
            string detalle = Pantalla();
            Assert.Contains("PAGE DetalleSolicitudVehiculo Solicitud #1004", detalle);
            Assert.Contains("Label: Destino: Vereda La Palma", detalle);
            Assert.Contains("Label: Motivo: Terapia respiratoria", detalle);
        }

        [Fact]
        public void LaBusquedaFiltraPorCadaCampoYLaFechaPorDia()
        {
            AbrirSolicitudes(0, 0, "52000001");

            // Each term matches one request through a different field; case is ignored, as "palma"
            // finding the destination "Vereda La Palma" and "solicitada" finding the status shown
            // as "Solicitada" show.
            var busquedas = new (string texto, string[] recientes, string[] pasadas)[]
            {
                ("CARRERA", new[] { "1003" }, new string[0]),
                ("1005", new string[0], new[] { "1005" }),
                ("campero", new string[0], new[] { "1004" }),
                ("solicitada", new[] { "1002" }, new string[0]),
                ("asignada", new[] { "1001" }, new string[0]),
                ("curacion", new[] { "1002" }, new string[0]),
                ("palma", new string[0], new[] { "1004" }),
            };
            foreach (var (texto, recientes, pasadas) in busquedas)
            {
                Hacer($"type txtBuscar {texto}");
                Assert.Equal(recientes, Numeros("ContenedorSolicitudesRecientes"));
                Assert.Equal(pasadas, Numeros("ContenedorSolicitudesPasadas"));
            }
            // After the last search the recent count carries the "(resultados)" suffix and the
            // empty-month message is shown.
            Assert.Equal("lblCantidadSolicitudes Label: 0 (resultados)", Linea("lblCantidadSolicitudes"));
            Assert.Equal("lblEmptyRecientes Label: No hay solicitudes este mes", Linea("lblEmptyRecientes"));

            var mes = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // "sede" with the second day of this month leaves only 1002, so the date is compared
            // by day and combined with the text.
            Hacer("type txtBuscar sede", $"date fechaFiltro {mes.AddDays(1):yyyy-MM-dd}");
            Assert.Equal(new[] { "1002" }, Numeros("ContenedorSolicitudesRecientes"));
            Assert.Empty(Numeros("ContenedorSolicitudesPasadas"));
            // A blank search text filters nothing here; the 15th of last month (first of that
            // month plus 14 days) leaves only 1004.
            Hacer("type txtBuscar  ", $"date fechaFiltro {mes.AddMonths(-1).AddDays(14):yyyy-MM-dd}");
            Assert.Empty(Numeros("ContenedorSolicitudesRecientes"));
            Assert.Equal(new[] { "1004" }, Numeros("ContenedorSolicitudesPasadas"));
        }

        [Fact]
        public void LimpiarVaciaElTextoYLaFechaYMuestraTodas()
        {
            AbrirSolicitudes(0, 0, "52000001");
            var mes = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            Hacer("type txtBuscar palma", $"date fechaFiltro {mes.AddMonths(-1).AddDays(14):yyyy-MM-dd}", "tap Limpiar Busqueda");

            // Limpiar empties both fields, hides its own button (Linea gives ""), and restores
            // both full lists in their first order.
            Assert.Equal("txtBuscar Entry: \"\" (Buscar)", Linea("txtBuscar"));
            Assert.Equal("fechaFiltro DatePicker: (none)", Linea("fechaFiltro"));
            Assert.Equal("", Linea("btnLimpiarBusqueda"));
            Assert.Equal(new[] { "1002", "1003", "1001" }, Numeros("ContenedorSolicitudesRecientes"));
            Assert.Equal(new[] { "1004", "1005", "1006" }, Numeros("ContenedorSolicitudesPasadas"));
        }

        [Fact]
        public void SinSolicitudesOConLaCargaFallidaLaPaginaLoDice()
        {
            // Clinic 1's first professional has no requests, so both empty messages show and the
            // count is 0.
            AbrirSolicitudes(1, 0, "1010000003");
            Assert.Equal("lblCantidadSolicitudes Label: 0", Linea("lblCantidadSolicitudes"));
            Assert.Equal("lblEmptyRecientes Label: No hay solicitudes este mes", Linea("lblEmptyRecientes"));
            Assert.Equal("lblEmptySolicitudesPasadas Label: No hay solicitudes pasadas", Linea("lblEmptySolicitudesPasadas"));

            string url = Constants.SolicitudVehiculo_Api;
            try
            {
                // A path the stub API does not serve makes the load fail, and the count label
                // shows Error in place of a number.
                Constants.SolicitudVehiculo_Api = app.UrlApi + "otra/";
                Hacer("tap Actualizar");
                Assert.Equal("lblCantidadSolicitudes Label: Error", Linea("lblCantidadSolicitudes"));
            }
            finally
            {
                Constants.SolicitudVehiculo_Api = url;
            }
        }

        [Fact]
        public async Task LasRespuestasDefectuosasDelApiDanListaVaciaOError()
        {
            await using var servidor = WebApplication.Create();
            // Port 0 lets the system pick a free port; after StartAsync, Urls holds the bound
            // address that Leer builds on.
            servidor.Urls.Add("http://127.0.0.1:0");
            const string Ruta = "/api/SolicitudVehiculo/ByProfesional/{id}";
            // An HTML page with leading spaces is refused with an InvalidOperationException whose
            // message mentions HTML.
            servidor.MapGet("/html" + Ruta, () => Results.Content("  <!DOCTYPE html><html><body>404</body></html>", "text/html"));
            // A 204 with no body and a body of blanks both give an empty list, not an error.
            servidor.MapGet("/vacio" + Ruta, () => Results.NoContent());
            servidor.MapGet("/blanco" + Ruta, () => Results.Content("  ", "application/json"));
            // Truncated JSON gives an InvalidOperationException starting "No se pudo parsear
            // JSON".
            servidor.MapGet("/roto" + Ruta, () => Results.Content("[{\"nuConsecutivo\":", "application/json"));
            // A 500 status surfaces as an HttpRequestException whose message starts "API devolvio
            // 500".
            servidor.MapGet("/error" + Ruta, () => Results.Problem("caido", statusCode: 500));
            await servidor.StartAsync();
            string url = Constants.SolicitudVehiculo_Api;
            try
            {
                Task<List<SolicitudVehiculoDetail>> Leer(string ruta)
                {
                    // The local function rewrites the static URL before each call, so the finally
                    // block below restores it.
                    Constants.SolicitudVehiculo_Api = servidor.Urls.First() + ruta;
                    return SolicitudVehiculoHttp.GetByProfesionalAsync(301);
                }

                Assert.Contains("HTML", (await Assert.ThrowsAsync<InvalidOperationException>(() => Leer("/html/"))).Message);
                Assert.Empty(await Leer("/vacio/"));
                Assert.Empty(await Leer("/blanco/"));
                Assert.StartsWith("No se pudo parsear JSON", (await Assert.ThrowsAsync<InvalidOperationException>(() => Leer("/roto/"))).Message);
                Assert.StartsWith("API devolvio 500", (await Assert.ThrowsAsync<HttpRequestException>(() => Leer("/error/"))).Message);
            }
            finally
            {
                Constants.SolicitudVehiculo_Api = url;
            }
        }

        [Fact]
        public async Task InsertarMarcarRetornoYActualizarContraElApi()
        {
            // Professional 303 has no requests beforehand, as the Assert.Single below relies on.
            var nueva = new SolicitudVehiculoDetail
            {
                FK_Profesional = 303,
                FechaHoraSalidaDeseada = DateTime.Now.AddDays(1),
                DireccionOrigen = "Sede Principal",
                CantidadPasajeros = 2,
                TipoVehiculoPreferido = "CAMIONETA",
                MotivoSolicitud = "Visita a proveedores",
                CD_Estado = "SOLICITADA",
            };
            Assert.True(await SolicitudVehiculoHttp.InsertarSolicitudAsync(nueva));
            nueva.CD_Estado = "ASIGNADA";
            // The same request sent again with status ASIGNADA is refused, and only the first
            // insert is stored.
            Assert.False(await SolicitudVehiculoHttp.InsertarSolicitudAsync(nueva));
            var guardada = Assert.Single(await SolicitudVehiculoHttp.GetByProfesionalAsync(303));
            // The status code SOLICITADA comes back with the display name "Solicitada".
            Assert.Equal("Solicitada", guardada.NOM_ESTADO);

            guardada.CD_Estado = "ASIGNADA";
            guardada.DireccionDestino = "Proveedor Norte";
            Assert.True(await SolicitudVehiculoHttp.ActualizarEstadoAsync(guardada.NUConsecutivo, guardada));
            // An update or return mark for a request number that does not exist returns false, not
            // an exception.
            Assert.False(await SolicitudVehiculoHttp.ActualizarEstadoAsync(99999, guardada));
            var actualizada = (await SolicitudVehiculoHttp.GetByProfesionalAsync(303)).Single();
            Assert.Equal(("Asignada", "Proveedor Norte"), (actualizada.NOM_ESTADO, actualizada.DireccionDestino));

            var retorno = new RetornoDTO { EstadoRetorno = "COMPLETA", ObservacionesRetorno = "Sin novedad" };
            Assert.True(await SolicitudVehiculoHttp.MarcarRetornoAsync(guardada.NUConsecutivo, retorno));
            Assert.False(await SolicitudVehiculoHttp.MarcarRetornoAsync(99999, retorno));
            // Marking the return sets the request's QA_ESTADO to the return status sent.
            Assert.Equal("COMPLETA", (await SolicitudVehiculoHttp.GetByProfesionalAsync(303)).Single().QA_ESTADO);
        }
    }
}
