/*
 * Empty abstract base class; it gives subclasses no members or behavior.
 */
namespace GarriVel.GalraLix.Communication.Core.Classes
{
    public abstract class GalraLixCapableDeviceRepositoryBase
    {
    }
}
