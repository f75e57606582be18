using MelnoRen.Stubs.Host;
using Xunit;

// MAUI keeps static state (Application.Current, the dispatcher, Preferences): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelnoRen.Tests
{
    /// <summary>
    /// Each test starts the app through the headless host, as the README's start command does, and drives it
    /// with the host's commands.
    /// </summary>
    public abstract class AppEnAnfitrion : IDisposable
    {
        protected readonly Anfitrion app = Anfitrion.Iniciar();

        protected string Pantalla() => app.Ejecutar("show");

        /// <summary>Runs the commands in order and returns what the last one printed.</summary>
        protected string Hacer(params string[] comandos)
        {
            string salida = "";
            foreach (var comando in comandos)
            {
                salida = app.Ejecutar(comando);
                Assert.DoesNotContain("ERROR", salida);
            }
            return salida;
        }

        /// <summary>The screen line of the named view.</summary>
        protected string Linea(string nombre) =>
            Pantalla().Split('\n').FirstOrDefault(l => l.StartsWith(nombre + " "))?.TrimEnd() ?? "";

        public void Dispose() => app.Dispose();
    }
}
