/*
 * Lets a RadComboBox size its drop-down to its widest item through an attached bool property.
 * Turning the property on subscribes the box to PropertyChanged, so each new ItemsSource triggers
 * a fresh measurement, and turning it off unsubscribes. Measurement runs on a background task with
 * a SkiaSharp paint built from the box's font family and size, and the largest text width becomes
 * DropDownWidth.
 */
using System.Reflection;
using SkiaSharp;
using Telerik.Maui;
using Telerik.Maui.Controls;

namespace MelnoRen
{
    public class ComboBoxHelper
    {
        public static readonly BindableProperty AutoWidthEnabledProperty =
            BindableProperty.CreateAttached("AutoWidthEnabled",
                typeof(bool),
                typeof(ComboBoxHelper),
                false,
                propertyChanged: AutoWidthEnabledPropertyChanged);

        public static bool GetAutoWidthEnabled(BindableObject view) => (bool)view.GetValue(AutoWidthEnabledProperty);

        public static void SetAutoWidthEnabled(BindableObject view, bool value) => view.SetValue(AutoWidthEnabledProperty, value);

        private static void AutoWidthEnabledPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not RadComboBox comboBox)
            {
                return;
            }

            // A true-to-false change detaches the handler, so later ItemsSource changes no longer
            // resize the drop-down.
            if ((bool)oldValue)
            {
                comboBox.PropertyChanged -= OnComboBoxPropertyChanged;
            }

            if ((bool)newValue)
            {
                comboBox.PropertyChanged += OnComboBoxPropertyChanged;
            }

            CalculateMaxWidth(comboBox);
        }

        private static void OnComboBoxPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RadComboBox.ItemsSource))
            {
                CalculateMaxWidth((RadComboBox)sender);
            }
        }

        /// <summary>
        /// A null ItemsSource returns before measuring and keeps the previous DropDownWidth, while
        /// an empty one sets it to 0.
        /// </summary>
        private static async void CalculateMaxWidth(RadComboBox comboBox)
        {
            if(comboBox.ItemsSource == null)
            {
                return;
            }

            var width = 0d;
            var scale = GetPixelScale();

            await Task.Run(() =>
            {
                using var paint = new SKPaint
                {
                    Typeface = SKTypeface.FromFamilyName(comboBox.FontFamily),
                    TextSize = (float)(comboBox.FontSize * scale)
                };

                PropertyInfo pinfo = null;
                foreach (var item in comboBox.ItemsSource)
                {
                    // The display property is looked up once, from the first item's type, and
                    // reused for every later item. For example, Name values "Ab" and "Abcd" give
                    // the width of "Abcd".
                    if (pinfo == null && !string.IsNullOrEmpty(comboBox.DisplayMemberPath))
                    {
                        pinfo = item.GetType().GetProperty(comboBox.DisplayMemberPath);
                    }

                    // Without the property the item's own text is measured; a null value as empty.
                    var text = (pinfo != null ? pinfo.GetValue(item) : item)?.ToString() ?? string.Empty;
                    var w = paint.MeasureText(text);

                    if (w > width)
                    {
                        width = w;
                    }
                }
            });

            comboBox.DropDownWidth = width;
        }

        /// <summary>
        /// Returns 1, so text is measured at the box's FontSize without scaling.
        /// </summary>
        internal static double GetPixelScale()
        {
            return 1d;
        }

    }
}
