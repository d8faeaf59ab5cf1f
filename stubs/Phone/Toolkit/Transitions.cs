// Stand-in for the Windows Phone Toolkit's page transitions (Microsoft.Phone.Controls): the frame
// that would play them, the transition elements a page names and the service that holds them.
// Nothing is drawn, so the frame plays none.
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Microsoft.Phone.Controls
{
    /// <summary>
    /// Transitions named in a page resolve to ones that report Completed the moment Begin is
    /// called, so code waiting on them carries on at once.
    /// </summary>
    public interface ITransition
    {
        event EventHandler Completed;
        void Begin();
        void Stop();
        void Pause();
        void Resume();
    }

    public abstract class TransitionElement : DependencyObject
    {
        public abstract ITransition GetTransition(UIElement element);
    }

    public enum SlideTransitionMode { SlideUpFadeIn, SlideUpFadeOut, SlideDownFadeIn, SlideDownFadeOut, SlideLeftFadeIn, SlideLeftFadeOut, SlideRightFadeIn, SlideRightFadeOut }
    public enum RotateTransitionMode { In90Clockwise, In90Counterclockwise, In180Clockwise, In180Counterclockwise, Out90Clockwise, Out90Counterclockwise, Out180Clockwise, Out180Counterclockwise }

    /// <summary>A transition of the toolkit's own kinds: it has nothing to move, so it ends at once.</summary>
    internal class ShownTransition : ITransition
    {
        public event EventHandler Completed;
        public void Begin() { Completed?.Invoke(this, EventArgs.Empty); }
        public void Stop() { }
        public void Pause() { }
        public void Resume() { }
    }

    public class SlideTransition : TransitionElement
    {
        public SlideTransitionMode Mode { get; set; }
        /// <summary>
        /// Mode and element are ignored; the toolkit's SlideTransition animates the element by its
        /// mode.
        /// </summary>
        public override ITransition GetTransition(UIElement element) { return new ShownTransition(); }
    }

    public class RotateTransition : TransitionElement
    {
        public RotateTransitionMode Mode { get; set; }
        public override ITransition GetTransition(UIElement element) { return new ShownTransition(); }
    }

    public class NavigationTransition : DependencyObject
    {
        public TransitionElement Backward { get; set; }
        public TransitionElement Forward { get; set; }
    }

    public class NavigationInTransition : NavigationTransition { }
    public class NavigationOutTransition : NavigationTransition { }

    public static class TransitionService
    {
        public static readonly DependencyProperty NavigationInTransitionProperty = DependencyProperty.RegisterAttached("NavigationInTransition", typeof(NavigationInTransition), typeof(TransitionService), null);
        public static readonly DependencyProperty NavigationOutTransitionProperty = DependencyProperty.RegisterAttached("NavigationOutTransition", typeof(NavigationOutTransition), typeof(TransitionService), null);
        public static void SetNavigationInTransition(UIElement element, NavigationInTransition value) { element.SetValue(NavigationInTransitionProperty, value); }
    }

    public class TransitionFrame : PhoneApplicationFrame { }
}
