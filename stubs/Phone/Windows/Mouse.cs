// Stand-in for Silverlight's pointer enter and leave events (System.Windows.Input): the console
// host has no pointer that moves, so they are never raised.
namespace System.Windows.Input
{
    public delegate void MouseEventHandler(object sender, MouseEventArgs e);
}

namespace System.Windows
{
    public partial class UIElement
    {
        public event System.Windows.Input.MouseEventHandler MouseEnter;
        public event System.Windows.Input.MouseEventHandler MouseLeave;
    }
}

// A namespace that the parts only name in a using directive.
namespace System.Windows.Documents { internal static class Placeholder { } }
