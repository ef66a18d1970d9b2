/*
 * Lists page transition effects, from Fade 0 through SpinAndFade 8 by position.
 */
namespace IXRIRIA.MATRIX6.DesignerModule.Views
{
    public enum PageTransitionType
    {
        Fade, Slide, SlideAndFade, Grow,GrowAndFade,Flip,FlipAndFade,Spin, SpinAndFade
    }
}
