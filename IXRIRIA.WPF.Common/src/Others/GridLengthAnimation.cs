/*
 * Animates a GridLength, such as a grid row height or column width, from From to To as the clock's
 * progress runs from 0 to 1, keeping the unit type of one end.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace IXRIRIA.WPF.Common.Others
{
    /// <summary>
    /// A Freezable timeline; CreateInstanceCore supplies the blank instance WPF fills when it
    /// clones or freezes the animation.
    /// </summary>
    public class GridLengthAnimation : AnimationTimeline
    {
        #region GridLengthAnimation
        // use to store parameter
        public static readonly DependencyProperty FromProperty = DependencyProperty.Register("From", typeof(GridLength), typeof(GridLengthAnimation));
        public static readonly DependencyProperty ToProperty = DependencyProperty.Register("To", typeof(GridLength), typeof(GridLengthAnimation));

        public GridLength From
        {
            get
            {
                return (GridLength)GetValue(GridLengthAnimation.FromProperty);
            }
            set
            {
                SetValue(GridLengthAnimation.FromProperty, value);
            }
        }
 
  
        public GridLength To
        {
            get
            {
                return (GridLength)GetValue(GridLengthAnimation.ToProperty);
            }
            set
            {
                SetValue(GridLengthAnimation.ToProperty, value);
            }
        }

        public override Type TargetPropertyType
        {
            get
            {
                return typeof(GridLength);
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new GridLengthAnimation();
        }

        /// <summary>
        /// Both branches give the same linear value, From + progress × (To − From). They differ
        /// only in the unit type: From's when shrinking, To's when growing or equal. Example: From
        /// 200, To 50 and progress 0.25 give 0.75 × 150 + 50 = 162.5.
        /// </summary>
        public override object GetCurrentValue(object defaultOriginValue, object defaultDestinationValue, AnimationClock animationClock)
        {
            double fromValue = ((GridLength)GetValue(FromProperty)).Value;
            double toValue = ((GridLength)GetValue(ToProperty)).Value;

            if (fromValue > toValue)
            {
                return new GridLength((1 - animationClock.CurrentProgress.Value) * (fromValue - toValue) + toValue, ((GridLength)GetValue(FromProperty)).GridUnitType);
            }
            else
            {
                return new GridLength(animationClock.CurrentProgress.Value * (toValue - fromValue) + fromValue, ((GridLength)GetValue(ToProperty)).GridUnitType);
            }
        }
        #endregion
    }
}
