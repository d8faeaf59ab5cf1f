// Stand-in: namespaces that the apps only name in a `using`; one type makes each of them exist.
namespace Windows.Storage.Streams
{
    internal class Placeholder { }
}

namespace Windows.Networking.Sockets
{
    internal class Placeholder { }
}
