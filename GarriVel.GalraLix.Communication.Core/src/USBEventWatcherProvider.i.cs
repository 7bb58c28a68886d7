/*
 * Supplies separate WMI watchers for USB device insertion and removal.
 */
using System.Management;

namespace GarriVel.GalraLix.Communication.Core
{
	public interface USBEventWatcherProvider
	{
		ManagementEventWatcher WatcherForInsertion
		{
			get;
		}
		ManagementEventWatcher WatcherForRemoval
		{
			get;
		}
	}
}
