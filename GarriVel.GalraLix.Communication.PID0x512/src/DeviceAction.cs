/*
 * Enum naming a device action: none, connected, or disconnected.
 */
namespace GarriVel.GalraLix.Communication.PID0x512.Classes
{
    public enum DeviceAction
    {
        /// <summary>
        /// As the first member, None is the default value, zero.
        /// </summary>
        None,
        Connected,
        Disconnected
    }
}
