// Headless host for the app: starts the stand-in API on a loopback port and points the app's two URL settings
// at it, builds the app with MauiProgram.CreateMauiApp(), opens its window and shows the shell's page. Its
// screen and touch are text: Ejecutar takes one command (show, type, pick, tap, tab, date, go) and returns
// what the app printed meanwhile; alerts print as "ALERT title: message [button]".
using System.Collections;
using System.Text;
using MelnoRen.Data;
using MelnoRen.Stubs.Api;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;
using Telerik.Maui.Controls;
using Telerik.Maui.Controls.Compatibility.Barcode;

namespace MelnoRen.Stubs.Host
{
    public sealed class Anfitrion : IDisposable
    {
        readonly StringBuilder salida = new();
        readonly Dictionary<(ItemsView, object), View> itemsRealizados = new();
        HiloPrincipal hilo;
        Page paginaActual;

        public WebApplication Api { get; private set; }

        public string UrlApi { get; private set; }

        public Window Ventana { get; private set; }

        public IServiceProvider Servicios { get; private set; }

        public static Anfitrion Iniciar()
        {
            var anfitrion = new Anfitrion();
            anfitrion.Arrancar();
            return anfitrion;
        }

        void Arrancar()
        {
            Api = ApiSimulada.Crear("http://127.0.0.1:0");
            Api.StartAsync().GetAwaiter().GetResult();
            UrlApi = Api.Urls.First().TrimEnd('/') + "/";

            hilo = new HiloPrincipal(Escribir);
            Esenciales.Instalar(hilo);
            Constants.Services_Selberio_API_NG = UrlApi + "{0}";
            Constants.SolicitudVehiculo_Api = UrlApi;

            EnHilo(() =>
            {
                var mauiApp = MauiProgram.CreateMauiApp();
                Servicios = new ServiciosAnfitrion(mauiApp.Services, MostrarAlerta);
                var contexto = new MauiContext(Servicios);
                var aplicacion = (App)mauiApp.Services.GetRequiredService<IApplication>();
                aplicacion.Handler = new ManejadorElemento<IApplication>();
                aplicacion.Handler.SetMauiContext(contexto);
                aplicacion.Handler.SetVirtualView(aplicacion);
                Ventana = (Window)((IApplication)aplicacion).CreateWindow(new ActivationState(contexto));
                var manejador = new ManejadorElemento<IWindow>();
                manejador.SetMauiContext(contexto);
                Ventana.Handler = manejador;
                ((IWindow)Ventana).Created();
                ((IWindow)Ventana).Activated();
            });
            ActualizarPagina();
        }

        Task<bool> MostrarAlerta(Page pagina, AlertArguments argumentos)
        {
            string alerta = $"ALERT {argumentos.Title}: {argumentos.Message.Replace("\n", " ")} [{argumentos.Accept ?? argumentos.Cancel}]";
            Escribir(alerta);
            // Every alert resolves to false, as if its cancel button were chosen; on a device a
            // two-button DisplayAlert gives true when the user taps accept.
            return Task.FromResult(false);
        }

        void Escribir(string linea) => salida.AppendLine(linea);

        void EnHilo(Action accion)
        {
            hilo.Post(_ => accion(), null);
            hilo.Bombear(TimeSpan.FromSeconds(30));
        }

        /// <summary>The page on screen: the top of the shell's section, the navigation page's, or the window's.</summary>
        public Page PaginaEnPantalla()
        {
            switch (Ventana.Page)
            {
                case Shell shell:
                    var seccion = shell.CurrentItem?.CurrentItem;
                    if (seccion == null)
                    {
                        return null;
                    }
                    var pila = seccion.Navigation.NavigationStack;
                    if (pila.Count > 1 && pila[^1] != null)
                    {
                        return pila[^1];
                    }
                    return ((IShellContentController)seccion.CurrentItem).GetOrCreateContent();
                case NavigationPage navegacion:
                    return navegacion.CurrentPage;
                default:
                    return Ventana.Page;
            }
        }

        /// <summary>A page that comes on screen gets a handler and Appearing; the one it replaces, Disappearing.</summary>
        void ActualizarPagina()
        {
            // Appearing and Disappearing are sent here by the host, not by platform handlers as on
            // a device; the loop repeats, up to 10 rounds, because a page's Appearing can navigate
            // and put yet another page on screen.
            for (int i = 0; i < 10; i++)
            {
                Page nueva = null;
                EnHilo(() => nueva = PaginaEnPantalla());
                if (nueva == paginaActual)
                {
                    return;
                }
                var anterior = paginaActual;
                paginaActual = nueva;
                itemsRealizados.Clear();
                EnHilo(() =>
                {
                    (anterior as IPageController)?.SendDisappearing();
                    // The window's page with a handler subscribes the window's alerts.
                    DarManejador(Ventana.Page);
                    if (nueva != null)
                    {
                        DarManejador(nueva);
                        ((IPageController)nueva).SendAppearing();
                    }
                });
            }
        }

        void DarManejador(Page pagina)
        {
            if (pagina.Handler == null)
            {
                var manejador = new ManejadorVista();
                manejador.SetMauiContext(Ventana.Handler.MauiContext);
                pagina.Handler = manejador;
            }
        }

        /// <summary>Runs one command and returns what the app printed meanwhile (or the screen, for show).</summary>
        public string Ejecutar(string comando)
        {
            salida.Clear();
            string[] partes = comando.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (partes.Length == 0)
            {
                return "";
            }
            try
            {
                EnHilo(() => Orden(partes[0], partes.Length > 1 ? partes[1] : "", partes.Length > 2 ? partes[2] : "", comando.Trim()));
                ActualizarPagina();
            }
            catch (Exception ex)
            {
                Escribir($"ERROR {ex.GetType().Name}: {ex.Message}");
            }
            return salida.ToString();
        }

        void Orden(string verbo, string nombre, string resto, string comando)
        {
            switch (verbo)
            {
                case "show":
                    Mostrar();
                    break;
                // The whole text is set in one step, so the app sees a single TextChanged and no
                // focus change, unlike typing on a device, which changes the text key by key.
                case "type":
                    ((InputView)Buscar(nombre)).Text = resto;
                    break;
                case "pick":
                    Elegir(Buscar(nombre), int.Parse(resto));
                    break;
                case "tap":
                    Tocar(comando.Substring(4).Trim());
                    break;
                case "tab":
                    var pestanas = Vistas(paginaActual).OfType<RadTabView>().First();
                    pestanas.Items[int.Parse(nombre)].IsSelected = true;
                    break;
                case "date":
                    ((DatePicker)Buscar(nombre)).Date = DateTime.ParseExact(resto, "yyyy-MM-dd", null);
                    break;
                case "go":
                    if (Shell.Current == null)
                    {
                        Escribir("ERROR no shell on screen");
                        break;
                    }
                    Shell.Current.GoToAsync("//" + nombre);
                    break;
                default:
                    Escribir("ERROR unknown command: " + verbo);
                    break;
            }
        }

        static string Nombre(Element vista) => vista.StyleId ?? "";

        /// <summary>A visible view of the page on screen by its name.</summary>
        public View Buscar(string nombre) =>
            Vistas(paginaActual).FirstOrDefault(v => Nombre(v) == nombre)
            ?? throw new InvalidOperationException("no view named " + nombre);

        void Elegir(View vista, int indice)
        {
            switch (vista)
            {
                case RadAutoComplete autoComplete:
                    autoComplete.SelectedItem = autoComplete.ItemsSource.Cast<object>().ElementAt(indice);
                    break;
                case Picker combo:
                    combo.SelectedItem = combo.ItemsSource[indice];
                    break;
            }
        }

        /// <summary>
        /// Taps the first visible button whose name or text is the given one, or the image button whose image
        /// file it is; "TEXT N" taps the Nth such button (from 0).
        /// </summary>
        void Tocar(string texto)
        {
            int indice = 0;
            int espacio = texto.LastIndexOf(' ');
            var vistas = Vistas(paginaActual).ToList();
            bool Coincide(View v, string t) => v is Button b ? Nombre(b) == t || b.Text == t
                : v is ImageButton i && (Nombre(i) == t || (i.Source as FileImageSource)?.File == t);
            if (!vistas.Any(v => Coincide(v, texto)) && espacio > 0 && int.TryParse(texto[(espacio + 1)..], out indice))
            {
                texto = texto[..espacio];
            }
            var vista = vistas.Where(v => Coincide(v, texto)).ElementAtOrDefault(indice)
                ?? throw new InvalidOperationException("no button " + texto);
            if (!vista.IsEnabled)
            {
                Escribir("DISABLED " + texto);
                return;
            }
            // Clicked is raised alone, without the Pressed and Released that a real tap raises
            // first; a disabled button prints DISABLED where a device would ignore the tap
            // silently.
            if (vista is Button boton)
            {
                ((IButton)boton).Clicked();
            }
            else
            {
                ((IImageButton)vista).Clicked();
            }
        }

        /// <summary>The visible views of a page, in order; a tab view gives its selected tab's, a list its items'.</summary>
        IEnumerable<View> Vistas(Element elemento)
        {
            if (elemento is VisualElement visual && !visual.IsVisible)
            {
                yield break;
            }
            if (elemento is View vista)
            {
                yield return vista;
            }
            foreach (var hijo in Hijos(elemento))
            {
                foreach (var v in Vistas(hijo))
                {
                    yield return v;
                }
            }
        }

        IEnumerable<Element> Hijos(Element elemento)
        {
            switch (elemento)
            {
                case ContentPage pagina:
                    return new[] { pagina.Content };
                case RadTabView pestanas:
                    return pestanas.SelectedIndex < 0 ? Array.Empty<Element>() : new[] { pestanas.Items[pestanas.SelectedIndex].Content };
                case ItemsView lista:
                    return (lista.ItemsSource ?? Array.Empty<object>()).Cast<object>().Select(item => Realizar(lista, item));
                case Layout layout:
                    return layout.Children.OfType<Element>();
                case ScrollView scroll:
                    return new[] { scroll.Content };
                case ContentView contenido:
                    return new[] { contenido.Content };
                case Border borde:
                    return new[] { borde.Content };
                default:
                    return Array.Empty<Element>();
            }
        }

        /// <summary>A list item's view from the list's template, made once and bound to the item.</summary>
        View Realizar(ItemsView lista, object item)
        {
            if (!itemsRealizados.TryGetValue((lista, item), out var vista))
            {
                // Every item gets a view, made once per list and item until the page changes,
                // while a real CollectionView builds views only for the items it shows.
                vista = (View)lista.ItemTemplate.CreateContent();
                vista.BindingContext = item;
                lista.AddLogicalChild(vista);
                itemsRealizados[(lista, item)] = vista;
            }
            return vista;
        }

        void Mostrar()
        {
            if (Ventana.Page is Shell shell)
            {
                Escribir("FLYOUT: " + string.Join(" | ", shell.Items.Select(i => i.Title)));
            }
            Escribir($"PAGE {paginaActual?.GetType().Name} {paginaActual?.Title}".TrimEnd());
            foreach (var vista in Vistas(paginaActual))
            {
                string linea = Linea(vista);
                if (linea != null)
                {
                    Escribir((string.IsNullOrEmpty(Nombre(vista)) ? "" : Nombre(vista) + " ") + linea);
                }
            }
        }

        static string Linea(View vista)
        {
            switch (vista)
            {
                case Label etiqueta:
                    return string.IsNullOrEmpty(etiqueta.Text) ? null : "Label: " + etiqueta.Text.Replace("\n", " | ");
                case RadAutoComplete autoComplete:
                    return $"AutoComplete: \"{autoComplete.Text}\" ({autoComplete.Placeholder})" + Items(autoComplete.ItemsSource, autoComplete.TextoDe);
                case InputView entrada:
                    return $"Entry: \"{entrada.Text}\" ({entrada.Placeholder})";
                case RadComboBox combo:
                    return $"ComboBox: \"{combo.Text}\" ({combo.Placeholder}) width={combo.DropDownWidth}" + Items(combo.ItemsSource, combo.TextoDe);
                case Button boton:
                    return "Button: " + boton.Text + (boton.IsEnabled ? "" : " (disabled)");
                case ImageButton imagen:
                    return "ImageButton: " + (imagen.Source as FileImageSource)?.File;
                case DatePicker fecha:
                    return "DatePicker: " + (fecha.Date?.ToString("yyyy-MM-dd") ?? "(none)");
                case RadTabView pestanas:
                    return "Tabs: " + string.Join(" | ", pestanas.Items.Select((t, i) => $"{i} {t.HeaderText}{(t.IsSelected ? " *" : "")}"));
                case RadBarcode codigo:
                    return "Barcode: " + codigo.Value;
                case ItemsView lista:
                    return $"List: {(lista.ItemsSource ?? Array.Empty<object>()).Cast<object>().Count()} items";
                default:
                    return null;
            }
        }

        static string Items(IEnumerable items, Func<object, string> texto) =>
            items == null ? "" : " items: " + string.Join(" | ", items.Cast<object>().Select((item, i) => $"{i}) {texto(item)}"));

        public void Dispose()
        {
            Api?.StopAsync().GetAwaiter().GetResult();
            Api?.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }
    }
}
