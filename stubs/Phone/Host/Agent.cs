// Stand-in for the phone calling a background service agent: the host boots it (or restarts it
// after a termination or an update), prints what the agent reported and what its app's isolated
// storage then holds.
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using Microsoft.Phone.DeviceManufacturers;

namespace PhoneStandIn
{
    public partial class PhoneHost
    {
        public ServiceAgent Agent { get; private set; }

        private void StartAgent()
        {
            var type = Assembly.GetTypes().First(t => typeof(ServiceAgent).IsAssignableFrom(t));
            Agent = (ServiceAgent)Activator.CreateInstance(type);
            Title = type.Name;
            AgentCommand("boot");
        }

        private void AgentCommand(string verb)
        {
            HostLog.Write("phone: " + verb + " " + Agent.GetType().Name);
            switch (verb)
            {
                case "boot": Agent.Call(ServiceAgent.Reason.Boot); break;
                case "restart-termination": Agent.Call(ServiceAgent.Reason.UnexpectedTermination); break;
                case "restart-update": Agent.Call(ServiceAgent.Reason.Update); break;
                default: throw new CommandException("An agent takes boot, restart-termination or restart-update");
            }
            var store = IsolatedStorageFile.GetUserStoreForApplication();
            foreach (var f in store.GetFileNames())
                using (var s = store.OpenFile(f, FileMode.Open, FileAccess.Read))
                    HostLog.Write("isolated storage: " + f + " (" + s.Length + " byte" + (s.Length == 1 ? "" : "s") + ")");
        }
    }
}

namespace Microsoft.Phone.DeviceManufacturers
{
    /// <summary>The base of a service agent that the phone calls at boot and after restarts.</summary>
    public abstract class ServiceAgent
    {
        public enum Reason { Boot, UnexpectedTermination, Update }

        protected virtual void OnBoot() { }
        protected virtual void OnRestartAfterUnexpectedTermination() { }
        protected virtual void OnRestartAfterUpdate() { }

        /// <summary>The agent tells the phone that it has finished.</summary>
        protected void NotifyComplete() { PhoneStandIn.HostLog.Write("agent: " + GetType().Name + " reported completion"); }

        public void Call(Reason reason)
        {
            if (reason == Reason.Boot) OnBoot();
            else if (reason == Reason.UnexpectedTermination) OnRestartAfterUnexpectedTermination();
            else OnRestartAfterUpdate();
        }
    }
}
