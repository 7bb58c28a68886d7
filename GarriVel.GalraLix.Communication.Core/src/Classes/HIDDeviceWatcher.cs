/*
 * Bridges the two WMI event watchers that Provider supplies to plain .NET events. Start takes the
 * insertion and removal watchers from Provider, hooks each one's EventArrived to raise
 * DeviceInserted or DeviceRemoved, and then starts both. Provider must be set before Start. Stop
 * needs Start to have run first, because until then both watcher fields are null and Stop would
 * throw NullReferenceException.
 */
namespace GarriVel.GalraLix.Communication.Core.Classes
{
    using System;
    using System.Management;

    /// <summary>
    /// Turns the provider's USB insertion and removal watchers into DeviceInserted and DeviceRemoved.
    /// </summary>
    public class HIDDeviceWatcher
    {
        private ManagementEventWatcher insertionWatcher;
        private ManagementEventWatcher removalWatcher;

        public USBEventWatcherProvider Provider { get; set; }

        public event Action DeviceInserted;
        public event Action DeviceRemoved;

        public void Start()
        {
            insertionWatcher = Provider.WatcherForInsertion;
            // The event is read when the WMI event fires, not when Start runs, so handlers added
            // after Start still receive it.
            insertionWatcher.EventArrived += (sender, e) => Raise(DeviceInserted);
            removalWatcher = Provider.WatcherForRemoval;
            removalWatcher.EventArrived += (sender, e) => Raise(DeviceRemoved);
            insertionWatcher.Start();
            removalWatcher.Start();
        }

        public void Stop()
        {
            insertionWatcher.Stop();
            insertionWatcher.Dispose();
            removalWatcher.Stop();
            removalWatcher.Dispose();
        }

        /// <summary>
        /// Takes the event's current delegate as an argument so that an event with no subscribers,
        /// which is null, is skipped instead of invoked.
        /// </summary>
        private static void Raise(Action handler)
        {
            if (handler != null)
                handler();
        }
    }
}
