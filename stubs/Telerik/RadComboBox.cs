// Stand-in for Telerik's RadComboBox (Telerik UI for .NET MAUI is not served here). MAUI's Picker keeps the
// items and the selection; Text is the selected item's DisplayMemberPath value, and a new selection raises
// SelectionChanged.
namespace Telerik.Maui.Controls
{
    public class ComboBoxSelectionChangedEventArgs : EventArgs
    {
    }

    public class RadComboBox : Picker
    {
        public static readonly BindableProperty DisplayMemberPathProperty =
            BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(RadComboBox), null,
                propertyChanged: (b, o, n) => ((RadComboBox)b).OnDisplayMemberPathChanged());

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(RadComboBox), string.Empty);

        public static readonly BindableProperty DropDownWidthProperty =
            BindableProperty.Create(nameof(DropDownWidth), typeof(double), typeof(RadComboBox), -1d);

        public string DisplayMemberPath
        {
            get => (string)GetValue(DisplayMemberPathProperty);
            set => SetValue(DisplayMemberPathProperty, value);
        }

        /// <summary>
        /// The selected item's DisplayMemberPath value, or empty when nothing is selected.
        /// </summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public double DropDownWidth
        {
            get => (double)GetValue(DropDownWidthProperty);
            set => SetValue(DropDownWidthProperty, value);
        }

        public string Placeholder { get => Title; set => Title = value; }

        public Color PlaceholderColor { get => TitleColor; set => TitleColor = value; }

        public bool IsEditable { get; set; }

        public bool IsClearButtonVisible { get; set; }

        public Color DropDownBorderColor { get; set; }

        public Color DropDownBackgroundColor { get; set; }

        public DataTemplate ItemTemplate { get; set; }

        public event EventHandler<ComboBoxSelectionChangedEventArgs> SelectionChanged;

        public RadComboBox()
        {
            // Telerik's combo box draws its text at 14 unless told otherwise.
            FontSize = 14;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(SelectedItem))
            {
                ActualizarTexto();
                SelectionChanged?.Invoke(this, new ComboBoxSelectionChangedEventArgs());
            }
        }

        /// <summary>
        /// The value shown for an item: its DisplayMemberPath property, or the item itself.
        /// </summary>
        public string TextoDe(object item) => TextoDe(item, DisplayMemberPath);

        /// <summary>
        /// The item's property at the path, as text; the item itself without a path.
        /// </summary>
        internal static string TextoDe(object item, string ruta)
        {
            if (item == null)
            {
                return string.Empty;
            }
            var propiedad = string.IsNullOrEmpty(ruta) ? null : item.GetType().GetProperty(ruta);
            return (propiedad == null ? item : propiedad.GetValue(item))?.ToString() ?? string.Empty;
        }

        void OnDisplayMemberPathChanged()
        {
            ItemDisplayBinding = string.IsNullOrEmpty(DisplayMemberPath) ? null : new Binding(DisplayMemberPath);
            ActualizarTexto();
        }

        void ActualizarTexto() => Text = TextoDe(SelectedItem);
    }
}
