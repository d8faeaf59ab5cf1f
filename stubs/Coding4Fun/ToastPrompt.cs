// Stand-in for Coding4Fun's ToastPrompt (Coding4Fun.Phone.Controls): a short notice shown in a popup
// that closes itself after a few seconds on the host's clock.
using System;
using System.Windows.Threading;

namespace Coding4Fun.Phone.Controls
{
    public class ToastPrompt : PopUp<string, PopUpResult>
    {
        public string Title { get; set; }
        public string Message { get; set; }

        /// <summary>Shows the toast; after 4 s it completes with NoResponse and closes.</summary>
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
