/*
 * Creates a device through ObjectFactory on the first read of Instance and caches it in a static
 * field, so every repository object shares the same device.
 */
using GarriVel.GalraLix.Communication.Core.Classes;

namespace GarriVel.GalraLix.Communication.PID0x515.Classes
{
    public class GalraLixCapableDeviceRepository : GalraLixCapableDeviceRepositoryBase
    {
        static private GalraLixCapableDevice instance;

        public GalraLixCapableDevice Instance
        {
            get
            {
                if (instance == null)
                    instance = ObjectFactory.NewGalraLixCapableDevice();
                return instance;
            }
        }
    }
}
