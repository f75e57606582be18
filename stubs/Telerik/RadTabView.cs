// Stand-in for Telerik's RadTabView (Telerik UI for .NET MAUI is not served here). It keeps its TabViewItems;
// selecting an item (IsSelected) moves SelectedIndex and the reverse, and each new index raises
// SelectionChanged.
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Telerik.Maui.Controls
{
    public class TabViewContentBase : ContentView
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(TabViewContentBase), null);

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }
    }

    public class TabViewHeader : TabViewContentBase
    {
    }

    public class TabViewHeaderItem : TabViewContentBase
    {
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(TabViewHeaderItem), null);

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }
    }

    public class TabViewItem : Element
    {
        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(TabViewItem), false,
                propertyChanged: (b, o, n) => ((b as Element).Parent as RadTabView)?.OnItemSelected((TabViewItem)b, (bool)n));

        View content;

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        public string HeaderText { get; set; }

        public View Content
        {
            get => content;
            set
            {
                if (content != null)
                {
                    RemoveLogicalChild(content);
                }
                content = value;
                if (content != null)
                {
                    AddLogicalChild(content);
                }
            }
        }
    }

    /// <summary>
    /// Nothing in this class lays out headers or the selected item's content, unlike Telerik's tab
    /// view, which shows a header strip and the selected tab's content.
    /// </summary>
    public class RadTabView : View
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(RadTabView), -1,
                propertyChanged: (b, o, n) => ((RadTabView)b).OnSelectedIndexChanged((int)n));

        bool sincronizando;

        public RadTabView()
        {
            Items.CollectionChanged += OnItemsChanged;
        }

        public ObservableCollection<TabViewItem> Items { get; } = new();

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        /// <summary>
        /// HeaderItemStyle and HeaderStyle are only stored and never applied to anything, whereas
        /// Telerik's tab view styles its headers with them.
        /// </summary>
        public Style HeaderItemStyle { get; set; }

        public Style HeaderStyle { get; set; }

        public event EventHandler SelectionChanged;

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (TabViewItem item in e.NewItems ?? Array.Empty<TabViewItem>())
            {
                AddLogicalChild(item);
            }
            // The first tab is selected as soon as there is one.
            if (SelectedIndex < 0 && Items.Count > 0)
            {
                SelectedIndex = 0;
            }
        }

        internal void OnItemSelected(TabViewItem item, bool seleccionado)
        {
            if (!sincronizando && seleccionado)
            {
                SelectedIndex = Items.IndexOf(item);
            }
        }

        void OnSelectedIndexChanged(int indice)
        {
            sincronizando = true;
            for (int i = 0; i < Items.Count; i++)
            {
                Items[i].IsSelected = i == indice;
            }
            sincronizando = false;
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
