// Stand-in: System.Windows.Media.Effects, which FileExplorer only names in a `using`.
namespace System.Windows.Media.Effects { internal static class Placeholder { } }
