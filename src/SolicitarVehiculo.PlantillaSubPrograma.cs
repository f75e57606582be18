/*
 * Creates a white-text label whose text is bound to the SubPrograma property of its binding
 * context.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace MelnoRen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SolicitarVehiculo : ContentPage
    {
        private static object LoadSubProgramaTemplate()
        {
            var label = new Label();
            // The path resolves against the label's BindingContext, so the text stays empty until
            // a context is assigned.
            label.SetBinding(Label.TextProperty, new Binding("SubPrograma"));
            label.SetValue(Label.TextColorProperty, Colors.White);
            return label;
        }
    }
}
