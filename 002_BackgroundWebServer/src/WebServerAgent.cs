/*
 * On boot, the agent writes a one-byte marker file to the application's isolated storage and then
 * reports completion; both restart callbacks report completion at once without touching storage.
 */
using System.Windows;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Windows.Networking.Sockets;
using Windows.Storage.Streams;
using System.Windows.Threading;
using Microsoft.Phone.Info;
using Microsoft.Phone.Net.NetworkInformation;
using Microsoft.Phone.DeviceManufacturers;

using System.Collections.Concurrent;

namespace BackgroundWebServer
{
    public class WebServerAgent : ServiceAgent
    {
        protected override void OnBoot()
        {
            // FileMode.Create overwrites any earlier copy, so after every boot the file holds
            // exactly one zero byte.
            var f = IsolatedStorageFile.GetUserStoreForApplication().OpenFile("x.p", FileMode.Create);
            f.WriteByte(0);
            f.Close();
            // Called after Close, so the byte is flushed before completion is reported.
            NotifyComplete();
        }

        protected override void OnRestartAfterUnexpectedTermination()
        {
            NotifyComplete();
        }

        protected override void OnRestartAfterUpdate()
        {
            NotifyComplete();
        }
    }
}
