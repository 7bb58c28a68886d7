/*
 * Holds one shared device built by the factory on first access; later reads return the same
 * object, and there is no locking around creation.
 */
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;

namespace GarriVel.GalraLix.Communication.PID0x513.Classes
{
	public class GalraLixCapableDeviceRepository
	{
		private static GalraLixCapableDevice instance;
		public static GalraLixCapableDevice Instance
		{
			get
			{
				if(instance == null)
				{
                    instance = new ObjectFactory().NewGalraLixCapableDevice();
				}
				return instance;
			}
		}
	}
}
