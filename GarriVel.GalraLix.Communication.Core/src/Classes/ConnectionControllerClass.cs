/*
 * Wraps the API object so that connecting, forcing a connection and resetting are refused with
 * false while firmware is being written. The S3 and pseudo-device calls pass straight through to
 * API.
 */
using System;
using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.GalraLix.Communication.Core.Classes
{
	public class ConnectionControllerClass : ConnectionController, IDisposable
	{
		public API API { get; set; }
		
		public DeviceStatus Status {get{return API.Status;}}
		
		/// <summary>
		/// Tries a normal open first and forces the connection only if that did not connect. The
		/// result is the final connection state.
		/// </summary>
		public bool ConnectIfNeeded()
		{
			if(API.IsWritingFirmware)
				return false;
			if(!API.IsConnected)
				API.OpenDevice();
			if(!API.IsConnected)
				API.ForceConnection();
			return API.IsConnected;
		}
		
		public bool ForceConnection()
		{
			if(API.IsWritingFirmware)
				return false;
			API.ForceConnection();
			return API.IsConnected;
		}
			
		public bool Reset(ResetModifiers modifier)
		{
			if(API.IsWritingFirmware)
				return false;
			// Any returned status other than ResetAllOk counts as failure.
			return (API.SendResetCommand(modifier) == DeviceStatus.ResetAllOk);
		}
		
		public void EnteringIntoS3()
		{
			API.EnteringIntoS3();
		}
		
		public void ResumingFromS3()
		{
			API.ResumingFromS3();
		}
		
		public void ReadPseudoDeviceStatus(ref bool isPseudoDeviceConnected, ref bool isPseudoDeviceON)
		{
			API.ReadPseudoDeviceStatus(ref isPseudoDeviceConnected, ref isPseudoDeviceON);
		}
		
		public void Dispose()
		{
			((IDisposable)API).Dispose();
		}
	}
}
