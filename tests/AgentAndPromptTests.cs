/*
 * Boots the background web server sample in the phone host to check that its agent reports
 * completion and writes a one-byte marker. It also drives MyPrompt directly to check how OK and
 * Cancel complete it, how its buttons follow their flags, and how its body is built and replaced.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Coding4Fun.Phone.Controls;
using Xunit;

namespace Tests
{
    public class AgentTests
    {
        [Fact]
        public void BootWritesTheOneByteMarkerThenReportsCompletion()
        {
            var host = Phone.Start("002_BackgroundWebServer");
            var screen = host.Screen();
            // On the first screen, the completion report must come before the listing of the
            // marker file.
            Assert.True(screen.IndexOf("reported completion") < screen.IndexOf("x.p (1 byte)"));
            // A second boot replaces the marker: still one byte.
            Assert.Contains("x.p (1 byte)", host.Send("boot"));
        }

        [Theory]
        [InlineData("restart-termination")]
        [InlineData("restart-update")]
        public void RestartsReportCompletion(string restart)
        {
            var host = Phone.Start("002_BackgroundWebServer");
            Assert.Contains("WebServerAgent reported completion", host.Send(restart));
        }
    }

    public class MyPromptTests
    {
        /// <summary>
        /// The Completed arguments go into a one-element array so the handler can store them and
        /// the test can read them after Show returns; both buttons are made visible before showing.
        /// </summary>
        private static (MyPrompt, PopUpEventArgs<object, PopUpResult>[]) Shown()
        {
            var prompt = new MyPrompt { Value = "v1", IsOkVisible = true, IsCancelVisible = true };
            var got = new PopUpEventArgs<object, PopUpResult>[1];
            prompt.Completed += (s, e) => got[0] = e;
            prompt.Show();
            return (prompt, got);
        }

        /// <summary>
        /// The tests take the OK button to be the first action button and Cancel to be the second.
        /// </summary>
        private static Button OkButton(MyPrompt p) { return p.ActionPopUpButtons[0]; }
        private static Button CancelButton(MyPrompt p) { return p.ActionPopUpButtons[1]; }

        [Fact]
        public void OkCompletesWithTheCurrentValue()
        {
            var (prompt, got) = Shown();
            // The value changes after Show, so OK must report the value current when OK is sent,
            // not the one set before showing.
            prompt.Value = "v2";
            prompt.SendOk();
            Assert.Equal(PopUpResult.Ok, got[0].PopUpResult);
            Assert.Equal("v2", got[0].Result);
            Assert.False(prompt.IsOpen);
        }

        [Fact]
        public void CancelCompletesWithNoResult()
        {
            var (prompt, got) = Shown();
            prompt.SendCancel();
            Assert.Equal(PopUpResult.Cancelled, got[0].PopUpResult);
            Assert.Null(got[0].Result);
        }

        [Fact]
        public void ButtonsAreCollapsedUntilTheirFlagsAreSetAndFollowThem()
        {
            var prompt = new MyPrompt();
            Assert.Equal(Visibility.Collapsed, OkButton(prompt).Visibility);
            Assert.Equal(Visibility.Collapsed, CancelButton(prompt).Visibility);
            prompt.IsOkVisible = true;
            Assert.Equal(Visibility.Visible, OkButton(prompt).Visibility);
            Assert.Equal(Visibility.Collapsed, CancelButton(prompt).Visibility);
            prompt.IsCancelVisible = true;
            prompt.IsOkVisible = false;
            Assert.Equal(Visibility.Collapsed, OkButton(prompt).Visibility);
            Assert.Equal(Visibility.Visible, CancelButton(prompt).Visibility);
        }

        [Fact]
        public void EveryPromptHasABodyOfItsOwn()
        {
            var first = new MyPrompt();
            var second = new MyPrompt();
            first.Body.Children.Add(new TextBlock { Text = "one" });
            // Adding to the first prompt's body must leave the second one empty, so no body may be
            // shared between instances.
            Assert.Empty(second.Body.Children);
        }

        [Fact]
        public void SetBodyReplacesTheBodyKeepingTheTitle()
        {
            var prompt = new MyPrompt { Title = "T" };
            var first = new TextBlock { Text = "one" };
            var second = new TextBlock { Text = "two" };
            prompt.SetBody(first);
            prompt.SetBody(second, VerticalAlignment.Top, HorizontalAlignment.Left);
            Assert.Same(second, prompt.Body.Children.Single());
            // The alignments passed to the second SetBody call end up on the Body, and the earlier
            // child is gone.
            Assert.Equal(VerticalAlignment.Top, prompt.Body.VerticalAlignment);
            Assert.Equal(HorizontalAlignment.Left, prompt.Body.HorizontalAlignment);
            Assert.Same(prompt, prompt.Body.Prompt);
            Assert.Equal("T", prompt.Title);
        }
    }
}
