// Stand-in for Coding4Fun's MessagePrompt (Coding4Fun.Phone.Controls): a titled message shown in a
// popup until the back key closes it.
namespace Coding4Fun.Phone.Controls
{
    public class MessagePrompt : PopUp<string, PopUpResult>
    {
        public string Title { get; set; }
        public string Message { get; set; }
    }
}
