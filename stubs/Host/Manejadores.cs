// Stand-in handlers: what a platform's handlers give the app, without a screen. With them the window has the
// app's services (MauiContext), and pages count as shown, so their alerts reach the host.
using Microsoft.Maui.Handlers;

namespace MelnoRen.Stubs.Host
{
    class ManejadorElemento<T> : ElementHandler<T, object> where T : class, IElement
    {
        public ManejadorElemento() : base(new PropertyMapper<T, ElementHandler<T, object>>())
        {
        }

        protected override object CreatePlatformElement() => new object();
    }

    class ManejadorVista : ViewHandler<IView, object>
    {
        // A navigation page's request is done at once: there is no screen to animate.
        static readonly CommandMapper<IView, ManejadorVista> comandos = new()
        {
            [nameof(IStackNavigation.RequestNavigation)] = (manejador, vista, pedido) =>
                ((IStackNavigation)vista).NavigationFinished(((NavigationRequest)pedido).NavigationStack),
        };

        public ManejadorVista() : base(new PropertyMapper<IView, ViewHandler<IView, object>>(), comandos)
        {
        }

        protected override object CreatePlatformView() => new object();
    }
}
