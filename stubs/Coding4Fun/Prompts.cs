// Stand-in for the Coding4Fun phone controls' prompts (Coding4Fun.Phone.Controls), compiled into the
// assembly Coding4Fun.Phone.Controls: MessagePrompt (title, message or body, OK) and InputPrompt
// (title, message, a text box; OK completes it with the box's text).
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Coding4Fun.Phone.Controls
{
    public class MessagePrompt : ActionPopUp<string, PopUpResult>
    {
        public MessagePrompt()
        {
            var ok = new RoundButton();
            ok.Click += (s, e) => OnCompleted(new PopUpEventArgs<string, PopUpResult> { PopUpResult = PopUpResult.Ok });
            ActionPopUpButtons.Add(ok);
        }

        public string Title { get; set; }
        public string Message { get; set; }
        public object Body { get; set; }
    }

    public class InputPrompt : ActionPopUp<string, PopUpResult>
    {
        private readonly TextBox _box = new TextBox();

        public InputPrompt()
        {
            PhoneStandIn.Tree.Attach(this, _box);
            _box.KeyUp += (s, e) => { if (IsSubmitOnEnterKey && e.Key == Key.Enter) Submit(); };
            var ok = new RoundButton();
            ok.Click += (s, e) => Submit();
            ActionPopUpButtons.Add(ok);
        }

        public string Title { get; set; }
        public string Message { get; set; }
        public bool IsSubmitOnEnterKey { get; set; }
        public string Value { get { return _box.Text; } set { _box.Text = value; } }

        private void Submit()
        {
            OnCompleted(new PopUpEventArgs<string, PopUpResult> { Result = Value, PopUpResult = PopUpResult.Ok });
        }

        /// <summary>The title and message, then the text box, then the OK button.</summary>
        protected override IEnumerable<UIElement> GetVisualChildren()
        {
            var all = base.GetVisualChildren().ToList();
            all.Insert(all.Count - 1, _box);
            return all;
        }
    }
}
