/*
 * Declares an empty internal class with no members.
 */
namespace GarriVel.GalraLix.Communication.PID0x515.Classes
{
    internal class BootloaderCommunication
    {
    }
}
