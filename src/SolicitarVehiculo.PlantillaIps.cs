/*
 * Builds a data template in which each bound item appears as a white label showing its IpsNombre
 * value.
 */
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Telerik.Maui.Controls;

namespace MelnoRen
{
    public partial class SolicitarVehiculo : ContentPage
    {
        private static DataTemplate CreateIpsNombreTemplate()
        {
            // The factory runs for each rendered item, giving every item its own Label.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    TextColor = Colors.White
                };
                // The path is resolved against each item's binding context.
                label.SetBinding(Label.TextProperty, "IpsNombre");
                return label;
            });
        }
    }
}
