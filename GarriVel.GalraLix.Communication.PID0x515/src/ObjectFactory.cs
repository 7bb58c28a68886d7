/*
 * Assembles a 0x515 device around a single APIClass. The API gets a HID device watcher fed by a
 * USB event-watcher provider and is registered for that watcher's events. The same API instance is
 * then handed to each of the five controllers, so every controller acts through one shared API.
 */
using GarriVel.GalraLix.Communication.Core.Classes;
using GarriVel.GalraLix.Communication.PID0x513.Classes;

namespace GarriVel.GalraLix.Communication.PID0x515.Classes
{
    public static class ObjectFactory
    {
        /// <summary>
        /// One APIClass, watching USB insertion and removal, behind every controller of the device.
        /// </summary>
        public static GalraLixCapableDevice NewGalraLixCapableDevice()
        {
            var api = new APIClass { Watcher = new HIDDeviceWatcher { Provider = new USBEventWatcherProviderClass() } };
            api.RegisterForWatcherEvents();

            // All five controllers get the same api reference, and the result is returned as one
            // GalraLixCapableDevice.
            return new GalraLixCapableDeviceClass
                       {
                           LightColorController = new LightColorControllerClass { API = api },
                           PersistentDataReader = new PersistentDataReaderClass { API = api },
                           PersistentDataWriter = new PersistentDataWriterClass { API = api },
                           FirmwareUpgrader = new FirmwareUpgraderClass { API = api },
                           ConnectionController = new ConnectionControllerClass { API = api },
                       };
        }
    }
}
