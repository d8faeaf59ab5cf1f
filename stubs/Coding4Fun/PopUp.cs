// Stand-in for the Coding4Fun phone controls' pop-ups (Coding4Fun.Phone.Controls), compiled into the
// assembly Coding4Fun.Phone.Controls beside MyPrompt: a pop-up shown over the page in a Popup, its
// action buttons, its completion, and the round button.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Coding4Fun.Phone.Controls
{
    public enum PopUpResult { Cancelled, Ok, NoResponse, UserDismissed }

    public class PopUpEventArgs<T, TPopUpResult> : EventArgs
    {
        public T Result { get; set; }
        public TPopUpResult PopUpResult { get; set; }
        public Exception Error { get; set; }
    }

    public abstract class PopUp<T, TPopUpResult> : Control
    {
        private Popup _popup;
        public bool IsOpen { get { return _popup != null && _popup.IsOpen; } }
        public event EventHandler<PopUpEventArgs<T, TPopUpResult>> Completed;

        public virtual void Show()
        {
            _popup = new Popup { Child = this };
            _popup.IsOpen = true;
        }

        public void Hide()
        {
            if (_popup == null) return;
            _popup.IsOpen = false;
            _popup.Child = null;
        }

        /// <summary>Raises Completed with the result, then closes the pop-up.</summary>
        public virtual void OnCompleted(PopUpEventArgs<T, TPopUpResult> result)
        {
            Completed?.Invoke(this, result);
            Hide();
        }

        /// <summary>What the pop-up shows: its Title, Message and Body (or Content), in that order.</summary>
        protected override IEnumerable<UIElement> GetVisualChildren()
        {
            // In this stub what the pop-up shows is found by reflecting on properties named Title,
            // Message, Body and Content: a non-empty string becomes a cached TextBlock, while a
            // UIElement is attached and shown. Any other value, such as an empty Title or a Body
            // that is neither, shows nothing, unlike the library, whose control template lays out
            // the pop-up.
            foreach (var name in new[] { "Title", "Message", "Body", "Content" })
            {
                var p = GetType().GetProperty(name);
                var v = p == null ? null : p.GetValue(this);
                if (v is string && ((string)v).Length > 0) yield return Text(name, (string)v);
                else if (v is UIElement) { PhoneStandIn.Tree.Attach(this, (UIElement)v); yield return (UIElement)v; }
            }
        }

        private readonly Dictionary<string, TextBlock> _texts = new Dictionary<string, TextBlock>();

        private TextBlock Text(string name, string text)
        {
            TextBlock t;
            if (!_texts.TryGetValue(name, out t)) { _texts[name] = t = new TextBlock(); PhoneStandIn.Tree.Attach(this, t); }
            t.Text = text;
            return t;
        }
    }

    public abstract class ActionPopUp<T, TPopUpResult> : PopUp<T, TPopUpResult>
    {
        private readonly StackPanel _buttons = new StackPanel { Orientation = Orientation.Horizontal };

        protected ActionPopUp()
        {
            ActionPopUpButtons = new List<Button>();
        }

        public List<Button> ActionPopUpButtons { get; set; }

        protected override IEnumerable<UIElement> GetVisualChildren()
        {
            foreach (var e in base.GetVisualChildren()) yield return e;
            if (!_buttons.Children.SequenceEqual(ActionPopUpButtons))
            {
                _buttons.Children.Clear();
                foreach (var b in ActionPopUpButtons) _buttons.Children.Add(b);
                PhoneStandIn.Tree.Attach(this, _buttons);
            }
            yield return _buttons;
        }
    }

    /// <summary>A round button showing an icon (or its content).</summary>
    public class RoundButton : Button
    {
        public ImageSource ImageSource { get; set; }
        public Orientation Orientation { get; set; }

        /// <summary>Its content, or its icon's name: "ok" for the default check icon.</summary>
        protected override string Label
        {
            get
            {
                if (Content is string) return (string)Content;
                var uri = ImageSource is System.Windows.Media.Imaging.BitmapImage ? ((System.Windows.Media.Imaging.BitmapImage)ImageSource).UriSource : null;
                if (uri == null) return "ok";
                var name = uri.OriginalString.Split('/').Last();
                return name.StartsWith("appbar.") ? name.Split('.')[1] : name;
            }
        }
    }
}
