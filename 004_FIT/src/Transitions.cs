/*
 * Defines a page transition that fades its element out: GetTransition builds a storyboard whose
 * single animation takes Opacity from 1 to 0, targets it at the given element and wraps it in a
 * CustomTransition.
 */
using System.Linq;
using Microsoft.Phone.Controls;
using System.Windows.Media.Animation;
using System.Windows;

namespace FIT
{
    public class Transitions : TransitionElement
    {
        public override ITransition GetTransition(UIElement element)
        {
            Storyboard storyboard = this.CreateStoryboard(1, 0);
            Storyboard.SetTarget(storyboard, element);
            return new CustomTransition(storyboard);
        }

        private Storyboard CreateStoryboard(double from, double to)
        {
            Storyboard sb = new Storyboard();

            DoubleAnimation d = new DoubleAnimation();
            d.From = from;
            d.To = to;

            Storyboard.SetTargetProperty(d, new PropertyPath(UIElement.OpacityProperty));

            sb.Children.Add(d);

            return sb;
        }
    }

}
