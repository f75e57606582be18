// Stand-in for Telerik's RadAutoComplete (Telerik UI for .NET MAUI is not served here). MAUI's Entry keeps the
// text; choosing a suggestion (SelectedItem) writes its TextSearchPath value and raises SuggestionItemSelected
// with the item.
using Telerik.Maui.Controls.AutoComplete;

namespace Telerik.Maui.Controls.AutoComplete
{
    public class SuggestionItemSelectedEventArgs : EventArgs
    {
        public SuggestionItemSelectedEventArgs(object dataItem)
        {
            DataItem = dataItem;
        }

        public object DataItem { get; }
    }
}

namespace Telerik.Maui.Controls
{
    public class RadAutoComplete : Entry
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(System.Collections.IEnumerable), typeof(RadAutoComplete), null,
                propertyChanged: (b, o, n) => ((RadAutoComplete)b).SelectedItem = null);

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(RadAutoComplete), null,
                propertyChanged: (b, o, n) => ((RadAutoComplete)b).OnSelectedItemChanged(n));

        public System.Collections.IEnumerable ItemsSource
        {
            get => (System.Collections.IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public int SelectedIndex
        {
            get => ItemsSource?.Cast<object>().ToList().IndexOf(SelectedItem) ?? -1;
            set => SelectedItem = ItemsSource?.Cast<object>().ElementAtOrDefault(value);
        }

        public string TextSearchPath { get; set; }

        /// <summary>
        /// These four properties are only stored: no clear button or suggestion list is drawn,
        /// unlike Telerik's control, which shows matching suggestions as the user types.
        /// </summary>
        public bool IsClearButtonVisible { get; set; }

        public Color SuggestionViewBorderColor { get; set; }

        public Color SuggestionViewBackgroundColor { get; set; }

        public DataTemplate SuggestionItemTemplate { get; set; }

        public event EventHandler<SuggestionItemSelectedEventArgs> SuggestionItemSelected;

        public RadAutoComplete()
        {
            // Text that no longer names the chosen item ends the choice, so the same item can be chosen again.
            TextChanged += (s, e) =>
            {
                if (SelectedItem != null && e.NewTextValue != TextoDe(SelectedItem))
                {
                    SelectedItem = null;
                }
            };
        }

        public string TextoDe(object item) => RadComboBox.TextoDe(item, TextSearchPath);

        void OnSelectedItemChanged(object item)
        {
            if (item != null)
            {
                Text = TextoDe(item);
                SuggestionItemSelected?.Invoke(this, new SuggestionItemSelectedEventArgs(item));
            }
        }
    }
}
