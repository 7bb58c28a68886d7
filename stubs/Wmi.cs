// Stand-in for WMI (System.Management), whose Mono assembly throws NotImplementedException: only the
// members that USBEventWatcherProviderClass and HIDDeviceWatcher use. A started watcher gets the
// events of its EventClassName that the HID device stand-in raises when it is plugged in or pulled out.
using System;
using System.Collections.Generic;

namespace System.Management
{
    public class ConnectionOptions
    {
        public bool EnablePrivileges { get; set; }
    }

    public class ManagementScope
    {
        public ManagementScope(string path)
        {
            Options = new ConnectionOptions();
        }

        public ConnectionOptions Options { get; private set; }
    }

    public class WqlEventQuery
    {
        public WqlEventQuery(string queryString)
        {
        }

        public string EventClassName { get; set; }
        public TimeSpan WithinInterval { get; set; }
        public string Condition { get; set; }
    }

    public class EventArrivedEventArgs : EventArgs
    {
    }

    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    public class ManagementEventWatcher : IDisposable
    {
        private static readonly List<ManagementEventWatcher> started = new List<ManagementEventWatcher>();

        public ManagementEventWatcher(ManagementScope scope, WqlEventQuery query)
        {
            Query = query;
        }

        public WqlEventQuery Query { get; private set; }

        public event EventArrivedEventHandler EventArrived;

        public void Start()
        {
            lock (started)
                started.Add(this);
        }

        public void Stop()
        {
            lock (started)
                started.Remove(this);
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>
        /// Delivers one event of the given class to every started watcher that asks for it.
        /// </summary>
        internal static void Raise(string eventClassName)
        {
            List<ManagementEventWatcher> watchers;
            lock (started)
                watchers = started.FindAll(w => w.Query.EventClassName == eventClassName);

            foreach (var watcher in watchers)
            {
                var handler = watcher.EventArrived;
                if (handler != null)
                    handler(watcher, new EventArrivedEventArgs());
            }
        }
    }
}
