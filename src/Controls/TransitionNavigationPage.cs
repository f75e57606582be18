/*
 * A NavigationPage subclass that stores a TransitionType as a bindable property, defaulting to
 * SlideFromLeft, so bindings or markup can set it per instance.
 */
using MelnoRen.Enums;

namespace MelnoRen.Controls
{
    public class TransitionNavigationPage : NavigationPage
    {
        public static readonly BindableProperty TransitionTypeProperty = BindableProperty.Create(nameof(TransitionType), typeof(TransitionType), typeof(TransitionNavigationPage), TransitionType.SlideFromLeft);

        public TransitionType TransitionType
        {
            get => (TransitionType)GetValue(TransitionTypeProperty);
            set => SetValue(TransitionTypeProperty, value);
        }

        public TransitionNavigationPage(ContentView crearServicioVarios)
        {
        }

        /// <summary>
        /// Hands root to NavigationPage, which makes it the first page on the stack.
        /// </summary>
        public TransitionNavigationPage(Page root) : base(root)
        {
        }
    }
}
