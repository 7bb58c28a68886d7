/*
 * Builds a ConnectionControllerClass that reaches the hardware through the API it is given.
 */
namespace GarriVel.MasterIOBoard.Communication.Core
{
    using GarriVel.GalraLix.Communication.Core.Classes;

    public class ObjectFactory
    {
        public ConnectionController NewConnectionController(API api)
        {
            return new ConnectionControllerClass { API = api };
        }
    }
}
