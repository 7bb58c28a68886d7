/*
 * Holds the sentinel name returned when a model code cannot be resolved.
 */
namespace GarriVel.GalraLix.Communication.Core
{
    public class Models
    {
        public const string Unsupported = "Unsupported";
    }
}
