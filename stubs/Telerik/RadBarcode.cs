// Stand-in for Telerik's RadBarcode (Telerik UI for .NET MAUI is not served here): it keeps the value to encode
// and its symbology; drawing the code is the renderer's work, which a headless host does not have.
namespace Telerik.Maui.Controls.Compatibility.Barcode
{
    public enum SizingMode
    {
        Manual,
        Stretch,
    }

    public class QRCode
    {
        public SizingMode SizingMode { get; set; }
    }

    public class RadBarcode : View
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(string), typeof(RadBarcode), null);

        public static readonly BindableProperty SymbologyProperty =
            BindableProperty.Create(nameof(Symbology), typeof(QRCode), typeof(RadBarcode), null);

        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public QRCode Symbology
        {
            get => (QRCode)GetValue(SymbologyProperty);
            set => SetValue(SymbologyProperty, value);
        }
    }
}
