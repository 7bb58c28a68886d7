/*
 * Holds the vendor and product id constants used for lookup and naming.
 */
namespace GarriVel.GalraLix.Communication.PID0x515.Classes
{
    public class DeviceSettings
    {
        public const ushort VendorId = 0x187C;
        public const ushort ProductId = 0x0515;
    }
}
