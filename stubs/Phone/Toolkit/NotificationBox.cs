// Stand-in for NotificationBox (Tomers.Phone.Controls): a message box with its own commands and a
// "show again" check box, shown over the page in a popup; tapping a command's title closes the box,
// reports the check box and runs the command.
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Tomers.Phone.Controls
{
    public class NotificationBoxCommand
    {
        public NotificationBoxCommand(string content, Action action) { Content = content; Action = action; }
        public string Content { get; private set; }
        public Action Action { get; private set; }
    }

    public static class NotificationBox
    {
        public static void ShowAgain(string title, string message, string showAgainText, bool showAgainDefault,
            Action<bool> suppression, string key, params NotificationBoxCommand[] commands)
        {
            var showAgain = new CheckBox { Content = showAgainText, IsChecked = showAgainDefault };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal };
            var box = new StackPanel();
            box.Children.Add(new TextBlock { Text = title });
            box.Children.Add(new TextBlock { Text = message });
            box.Children.Add(showAgain);
            box.Children.Add(buttons);
            var popup = new Popup { Child = box };
            foreach (var c in commands)
            {
                var b = new Button { Content = c.Content };
                var command = c;
                b.Click += (s, e) =>
                {
                    popup.IsOpen = false;
                    suppression(showAgain.IsChecked != true);
                    command.Action();
                };
                buttons.Children.Add(b);
            }
            popup.IsOpen = true;
        }
    }
}
