// Stand-in for the Coding4Fun toast (Coding4Fun.Phone.Controls.ToastPrompt), compiled into the
// assembly Coding4Fun.Phone.Controls: a pop-up with its title and message that hides itself after
// a few seconds, as the phone's toast does.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Coding4Fun.Phone.Controls
{
    public class ToastPrompt : PopUp<string, PopUpResult>
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public ImageSource ImageSource { get; set; }
        public Orientation TextOrientation { get; set; }
        public TextWrapping TextWrapping { get; set; }

        public override void Show()
        {
            base.Show();
            var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(4) };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                OnCompleted(new PopUpEventArgs<string, PopUpResult> { PopUpResult = PopUpResult.NoResponse });
            };
            timer.Start();
        }
    }
}
