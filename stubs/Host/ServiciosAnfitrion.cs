// The app's services as the host's window hands them on: the app's own, plus MAUI's keyed DisplayAlert service
// that sends the alerts to the host's screen.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;

namespace MelnoRen.Stubs.Host
{
    class ServiciosAnfitrion : IKeyedServiceProvider
    {
        const string ClaveAlerta = "Microsoft.Maui.Controls.DisplayAlert";

        readonly IServiceProvider app;
        readonly Func<Page, AlertArguments, Task<bool>> alerta;

        public ServiciosAnfitrion(IServiceProvider app, Func<Page, AlertArguments, Task<bool>> alerta)
        {
            this.app = app;
            this.alerta = alerta;
        }

        public object GetService(Type serviceType) => app.GetService(serviceType);

        public object GetKeyedService(Type serviceType, object serviceKey) =>
            ClaveAlerta.Equals(serviceKey) && serviceType == alerta.GetType()
                ? alerta
                : ((IKeyedServiceProvider)app).GetKeyedService(serviceType, serviceKey);

        public object GetRequiredKeyedService(Type serviceType, object serviceKey) =>
            GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException("No service " + serviceType);
    }
}
