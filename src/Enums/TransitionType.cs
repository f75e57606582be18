/*
 * Names the page transition styles; None is -1 and Default is 0.
 */
namespace MelnoRen.Enums
{
    public enum TransitionType
    {
        None = -1,
        Default,

        Fade,

        Flip,

        Scale,

        SlideFromLeft,

        SlideFromRight,

        SlideFromTop,

        SlideFromBottom
    }
}
