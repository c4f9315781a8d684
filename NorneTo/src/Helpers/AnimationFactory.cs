/*
 * Builds a 200 ms slide animation that moves an element horizontally. It does this by animating
 * the X of a TranslateTransform set as the element's RenderTransform.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;

namespace NorneTo.Helpers
{
        public class AnimationFactory
        {
            public static AnimationFactory Instance
            {
                get
                {
                    // Each access creates a new instance; none is cached.
                    return new AnimationFactory();
                }
            }

            /// <summary>
            /// The parameter order is to before from. The target needs a TranslateTransform as its
            /// RenderTransform, or the property path cannot be resolved when the storyboard begins.
            /// </summary>
            public Storyboard GetAnimation(DependencyObject target, double to, double from)
            {

                Storyboard slideMotion = new Storyboard();
                Storyboard.SetTargetProperty(slideMotion, new PropertyPath("(TextBlock.RenderTransform).(TranslateTransform.X)"));
                Storyboard.SetTarget(slideMotion, target);

                DoubleAnimationUsingKeyFrames slideMotionKeyFrames = new DoubleAnimationUsingKeyFrames();
                EasingDoubleKeyFrame slideMotionFrameStart = new EasingDoubleKeyFrame(from);
                slideMotionFrameStart.EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseOut };
                // The value is set to from at 0 ms, then eases out exponentially to to by 200 ms.
                // For example, from -300 to 0 slides the element in from the left, fast at first
                // and slowing at the end.
                slideMotionFrameStart.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(0));

                EasingDoubleKeyFrame slideMotionFrameEnd = new EasingDoubleKeyFrame(to);
                slideMotionFrameEnd.EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseOut };
                slideMotionFrameEnd.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(200));

                slideMotionKeyFrames.KeyFrames.Add(slideMotionFrameStart);
                slideMotionKeyFrames.KeyFrames.Add(slideMotionFrameEnd);

                slideMotion.Children.Add(slideMotionKeyFrames);

                return slideMotion;
            }
        
    }
}
