/*
 * A pop-up prompt that hosts arbitrary content in a grid body and reports an Ok or Cancelled
 * outcome through the inherited OnCompleted. The constructor creates two round buttons, adds them
 * to ActionPopUpButtons and applies their visibility from the two bool dependency properties.
 * Later changes to those properties pass through static change callbacks into the same private
 * setters. Ok completes with the current Value as its result, while Cancel reports only the
 * Cancelled outcome. SendOk and SendCancel let code trigger the same completion as a click.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;


namespace Coding4Fun.Phone.Controls
{
    public class MyPrompt : ActionPopUp<object, PopUpResult>
    {
        /// <summary>
        /// Unlike the button flags, this is a Visibility rather than a bool, defaults to Visible,
        /// and nothing in this class reacts when it changes.
        /// </summary>
        public static readonly DependencyProperty IsTitleVisibileProperty = DependencyProperty.Register("IsTitleVisible",
            typeof (Visibility), typeof (MyPrompt),
            new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Body dependency property; each prompt gets its own grid in the constructor
        /// </summary>
        public static readonly DependencyProperty BodyProperty = DependencyProperty.Register("Body",
            typeof (MyPromptGrid), typeof (MyPrompt),
            new PropertyMetadata((MyPromptGrid) null));

        /// <summary>
        /// Value is untyped and defaults to an empty string; Ok reports whatever it holds at the
        /// moment of the click.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
            typeof (object), typeof (MyPrompt),
            new PropertyMetadata(""));

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title",
            typeof (string), typeof (MyPrompt),
            new PropertyMetadata(""));

        /// <summary>
        /// Both button flags default to false, so a new prompt shows neither button until a flag is
        /// set to true.
        /// </summary>
        public static readonly DependencyProperty IsOkVisibileProperty = DependencyProperty.Register("IsOkVisible",
            typeof (bool), typeof (MyPrompt),
            new PropertyMetadata(false, OnOkButtonVisibilityChanged));

        public static readonly DependencyProperty IsCancelVisibileProperty = DependencyProperty.Register("IsCancelVisible",
            typeof (bool), typeof (MyPrompt),
            new PropertyMetadata(false, OnCancelButtonVisibilityChanged));

        private readonly RoundButton _cancelButton;
        private readonly RoundButton _okButton;

        public MyPrompt()
        {
            // This first grid has no Prompt back-reference; only grids built by SetBody get one.
            Body = new MyPromptGrid();

            _okButton = new RoundButton();
            _okButton.Click += ok_Click;
            ActionPopUpButtons.Add(_okButton);

            // The change callback fires only when the value changes, and the default false is not
            // a change, so without this call the Ok button would keep its own default visibility
            // instead of being collapsed.
            SetOkButtonVisibility(IsOkVisible);

            // Only the cancel button gets an icon here, loaded from an image packed in this
            // assembly.
            _cancelButton = new RoundButton {ImageSource = new BitmapImage(new Uri("/Coding4Fun.Phone.Controls;component/Media/icons/appbar.cancel.rest.png", UriKind.RelativeOrAbsolute))};
            _cancelButton.Click += cancelled_Click;
            ActionPopUpButtons.Add(_cancelButton);

            SetCancelButtonVisibility(IsCancelVisible);

            DefaultStyleKey = typeof (MyPrompt);
        }

        /// <summary>
        /// Gets the MyPrompt.Body property
        /// </summary>
        public MyPromptGrid Body // yes, it really is a grid
        {
            get { return (MyPromptGrid) GetValue(BodyProperty); }
            private set { SetValue(BodyProperty, value); }
        }

        /// <summary>
        /// Each call replaces Body with a fresh grid holding b as its only child, so earlier
        /// content is dropped; alignments default to Stretch.
        /// </summary>
        public void SetBody(UIElement b, VerticalAlignment va = VerticalAlignment.Stretch,
            HorizontalAlignment ha = HorizontalAlignment.Stretch)
        {
            Body = new MyPromptGrid
                       {
                           VerticalAlignment = va,
                           HorizontalAlignment = ha,
                           Prompt = this
                       };
            Body.Children.Add(b);
        }

        public Visibility IsTitleVisible
        {
            get { return (Visibility) GetValue(IsTitleVisibileProperty); }
            set { SetValue(IsTitleVisibileProperty, value); }
        }

        public bool IsOkVisible
        {
            get { return (bool) GetValue(IsOkVisibileProperty); }
            set { SetValue(IsOkVisibileProperty, value); }
        }

        public bool IsCancelVisible
        {
            get { return (bool) GetValue(IsCancelVisibileProperty); }
            set { SetValue(IsCancelVisibileProperty, value); }
        }

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public string Title
        {
            get { return (string) GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        private static void OnCancelButtonVisibilityChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // Callbacks on objects that are not a MyPrompt are ignored.
            var mpr = o as MyPrompt;
            if (mpr != null)
            {
                if (e.NewValue != e.OldValue)
                {
                    mpr.SetCancelButtonVisibility((bool) e.NewValue);
                }
            }
        }

        private static void OnOkButtonVisibilityChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var mpr = o as MyPrompt;
            if (mpr != null)
            {
                if (e.NewValue != e.OldValue)
                {
                    mpr.SetOkButtonVisibility((bool) e.NewValue);
                }
            }
        }

        private void SetCancelButtonVisibility(bool value)
        {
            _cancelButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }

        private void SetOkButtonVisibility(bool value)
        {
            _okButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }

        private void ok_Click(object sender, RoutedEventArgs e)
        {
            // Result captures Value at click time, so later edits to Value do not change what
            // listeners receive.
            OnCompleted(new PopUpEventArgs<object, PopUpResult> {Result = Value, PopUpResult = PopUpResult.Ok});
        }

        public void SendOk()
        {
            // The handler ignores its sender and arguments, so nulls are enough to reuse it.
            ok_Click(null, null);
        }

        private void cancelled_Click(object sender, RoutedEventArgs e)
        {
            // Result is left unset, so a cancelled prompt carries no value.
            OnCompleted(new PopUpEventArgs<object, PopUpResult> {PopUpResult = PopUpResult.Cancelled});
        }

        public void SendCancel()
        {
            cancelled_Click(null, null);
        }
    }

    /// <summary>
    /// A plain Grid with a back-reference to its owning prompt, filled in by SetBody, so code
    /// holding the grid can reach the prompt, for example to call SendOk.
    /// </summary>
    public class MyPromptGrid : Grid
    {
        public MyPrompt Prompt { get; set; }
    }
}
