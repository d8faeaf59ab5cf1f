// Stand-in: the channel through which the phone's stand-in tells the console host what the phone
// would show outside the app (a task it opens, a file it launches, what an agent reports).
using System;
using System.Collections.Generic;

namespace PhoneStandIn
{
    public static class HostLog
    {
        /// <summary>Lines the phone would show beside the app's screen, newest last.</summary>
        public static readonly List<string> Lines = new List<string>();

        public static event Action<string> Written;

        public static void Write(string line)
        {
            lock (Lines) Lines.Add(line);
            Written?.Invoke(line);
        }
    }

    /// <summary>The chooser task that waits for the host's `choose` (a phone number, say).</summary>
    public static class Chooser
    {
        public static Action<string> Pending;
    }
}
