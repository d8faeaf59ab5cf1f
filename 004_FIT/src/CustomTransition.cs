/*
 * Wraps a Storyboard as a toolkit ITransition, so a page transition can play it. Begin, Stop,
 * Pause and Resume go straight to the storyboard.
 */
using System;
using Microsoft.Phone.Controls;
using System.Windows.Media.Animation;

namespace FIT
{
    /// <summary>
    /// Přechod, který přehraje zadaný Storyboard (viz Transitions).
    /// </summary>
    public class CustomTransition : ITransition
    {
        private readonly Storyboard storyboard;

        public CustomTransition(Storyboard storyboard)
        {
            this.storyboard = storyboard;
            // The storyboard's Completed is passed on with this transition as sender; nothing is
            // raised when no one has subscribed.
            storyboard.Completed += (s, e) =>
            {
                if (Completed != null)
                    Completed(this, e);
            };
        }

        public event EventHandler Completed;

        public void Begin()
        {
            storyboard.Begin();
        }

        public void Stop()
        {
            storyboard.Stop();
        }

        public void Pause()
        {
            storyboard.Pause();
        }

        public void Resume()
        {
            storyboard.Resume();
        }
    }
}
