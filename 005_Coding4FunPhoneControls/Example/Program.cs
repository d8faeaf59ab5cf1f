using System;
using System.Windows.Controls;
using Coding4Fun.Phone.Controls;

namespace Coding4Fun.Phone.Controls.Example
{
    /// <summary>
    /// Shows a MyPrompt with a body and a value, presses OK and prints what Completed delivered;
    /// then shows one and cancels it.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var prompt = new MyPrompt { Title = "Rename", Value = "notes.txt", IsOkVisible = true, IsCancelVisible = true };
            prompt.SetBody(new TextBlock { Text = "New name of the file" });
            prompt.Completed += (s, e) => Console.WriteLine("completed: " + e.PopUpResult + ", result: " + (e.Result ?? "(none)"));
            prompt.Show();
            Console.WriteLine("shown: " + prompt.Title + " / " + ((TextBlock)prompt.Body.Children[0]).Text + ", open: " + prompt.IsOpen);
            prompt.SendOk();
            Console.WriteLine("open after OK: " + prompt.IsOpen);

            var second = new MyPrompt { Title = "Delete", Value = "notes.txt", IsOkVisible = true, IsCancelVisible = true };
            second.Completed += (s, e) => Console.WriteLine("completed: " + e.PopUpResult + ", result: " + (e.Result ?? "(none)"));
            second.Show();
            second.SendCancel();
        }
    }
}
