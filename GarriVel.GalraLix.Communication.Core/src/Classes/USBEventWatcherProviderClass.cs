/*
 * Builds WMI event watchers for USB insertion and removal from one query template that differs
 * only in the event class name. Each property read creates a new scope and watcher, so the caller
 * owns starting, stopping and disposing it.
 */
using System;
using System.Management;

namespace GarriVel.GalraLix.Communication.Core.Classes
{
	public class USBEventWatcherProviderClass : USBEventWatcherProvider
	{
		const string USBDetectionQuery = "Select * from Win32_PnPEntity Where Name = 'USB Human Interface Device'";
		const string USBDetectionScope = @"root\CIMV2:Win32_PnPEntity";
		WqlEventQuery QueryFor(string eventClassName)
		{
			WqlEventQuery myWqlEventQuery = new WqlEventQuery(USBDetectionQuery);
			myWqlEventQuery.EventClassName = eventClassName;
			// WMI polls for matching events at this interval, so a change can be reported up to a
			// second late.
			myWqlEventQuery.WithinInterval = new TimeSpan(0, 0, 1);
			myWqlEventQuery.Condition = "TargetInstance ISA 'Win32_USBControllerdevice'";
			return myWqlEventQuery;
		}
		
		ManagementScope Scope
		{
			get
			{
				ManagementScope mScope=new ManagementScope(USBDetectionScope);
				mScope.Options.EnablePrivileges = true;
				return mScope;
			}
		}
		
		public ManagementEventWatcher WatcherForInsertion
		{
			get
			{
				return new ManagementEventWatcher(Scope, QueryFor("__InstanceCreationEvent"));
			}
		}
		
		
		public ManagementEventWatcher WatcherForRemoval
		{
			get
			{
				return new ManagementEventWatcher(Scope, QueryFor("__InstanceDeletionEvent"));
			}
		}
	}
}
