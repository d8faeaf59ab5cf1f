using System;
using System.IO;
using PhoneStandIn;
using Xunit;

// The phone's stand-in has one UI thread and one app at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts a part on clean storage of its own, as a fresh phone would.</summary>
    public static class Phone
    {
        public static PhoneHost Start(string part)
        {
            var storage = Path.Combine(Path.GetTempPath(), "phone-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(storage);
            return PhoneHost.Start(part, storage);
        }

        /// <summary>Lets time pass in short steps while the screen shows this text (a worker's splash or progress), for at most about 15 s; returns the last screen.</summary>
        public static string WaitWhile(PhoneHost host, string text)
        {
            var screen = host.Send("wait 100");
            for (int i = 0; i < 150 && screen.Contains(text); i++) screen = host.Send("wait 100");
            return screen;
        }
    }
}
