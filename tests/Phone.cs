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
    }
}
