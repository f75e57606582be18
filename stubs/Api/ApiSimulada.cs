// Stand-in for the backends the app calls, which cannot be had here: the Selberio API (every path that
// src/Data/Services calls, as they call it) and the request API of SolicitudVehiculoHttp. One ASP.NET Core
// program on loopback with in-memory data. The sign-in is a plain stand-in that gives a token; the other
// Selberio paths answer only to a token it gave.
using System.Collections.Concurrent;

namespace MelnoRen.Stubs.Api
{
    public static class ApiSimulada
    {
        /// <summary>
        /// Builds the program on the given loopback address; the caller starts it.
        /// </summary>
        public static WebApplication Crear(string url)
        {
            var builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(url);
            builder.Services.AddSingleton<DatosSelberio>();
            builder.Services.AddSingleton<DatosSolicitudes>();
            var app = builder.Build();

            var tokens = new ConcurrentDictionary<string, bool>();
            // Every Selberio path but the sign-in needs "Authorization: Bearer <token it gave>".
            app.Use(async (context, next) =>
            {
                string ruta = context.Request.Path.Value ?? "";
                bool libre = ruta.StartsWith("/api/login/", StringComparison.OrdinalIgnoreCase)
                    || ruta.StartsWith("/api/SolicitudVehiculo", StringComparison.OrdinalIgnoreCase);
                string auth = context.Request.Headers.Authorization.ToString();
                if (!libre && !(auth.StartsWith("Bearer ") && tokens.ContainsKey(auth.Substring(7))))
                {
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    return;
                }
                await next();
            });

            app.MapPost("/api/login/loginconductorLG04", () =>
            {
                string token = Guid.NewGuid().ToString("N");
                tokens[token] = true;
                return Results.Ok(new { resultado = true, token });
            });
            DatosSelberio.Mapear(app);
            DatosSolicitudes.Mapear(app);
            return app;
        }
    }
}
