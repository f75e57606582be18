/*
 * Builds a read-only page in code from one request. The title carries the request's consecutive
 * number, and each of nine fields becomes a white label in a black vertical stack. The stack sits
 * inside a ScrollView, so a long list can scroll.
 */
using MelnoRen.Models;

namespace MelnoRen;

/// <summary>
/// Shows one vehicle request, field by field.
/// </summary>
public class DetalleSolicitudVehiculo : ContentPage
{
    public DetalleSolicitudVehiculo(SolicitudVehiculoDetail solicitud)
    {
        Title = "Solicitud #" + solicitud.NUConsecutivo;
        var contenido = new VerticalStackLayout { BackgroundColor = Colors.Black, Padding = new Thickness(20) };
        // Each field is joined to its caption with string concatenation, so a null value shows as
        // empty text after the caption. The date is shown in the current culture's default format.
        string[] campos =
        {
            "Consecutivo: " + solicitud.NUConsecutivo,
            "Estado: " + solicitud.NOM_ESTADO + " (" + solicitud.QA_ESTADO + ")",
            "Salida deseada: " + solicitud.FechaHoraSalidaDeseada,
            "Origen: " + solicitud.DireccionOrigen,
            "Destino: " + solicitud.DireccionDestino,
            "Pasajeros: " + solicitud.CantidadPasajeros,
            "Vehiculo preferido: " + solicitud.TipoVehiculoPreferido,
            "Motivo: " + solicitud.MotivoSolicitud,
            "Requisitos especiales: " + solicitud.CD_Requisitos_Especiales,
        };
        foreach (var campo in campos)
        {
            contenido.Children.Add(new Label { Text = campo, TextColor = Colors.White, FontSize = 16 });
        }
        Content = new ScrollView { Content = contenido };
    }
}
