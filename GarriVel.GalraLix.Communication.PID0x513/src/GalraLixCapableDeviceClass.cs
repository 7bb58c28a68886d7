/*
 * Represents the device with product id 0x513: it exposes identity values and resolves the model
 * lazily, shortening it and writing it back to the board and the registry. Board operations go
 * through the controller, reader and writer objects that the factory assigns.
 */
using System;
using GarriVel.CommandCenter.Tools;
using GarriVel.CommandCenter.Tools.Classes;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.MasterIOBoard.Communication.Core;

namespace GarriVel.GalraLix.Communication.PID0x513.Classes
{
	public class GalraLixCapableDeviceClass : 
	    GarriVel.GalraLix.Communication.Core.Classes.GalraLixCapableDeviceBase,
	    GalraLixCapableDevice,
		LightColorController,
	    PersistentDataReader,
	    PersistentDataWriter,
	    FirmwareUpgrader,
	    ConnectionController
	{
	    public GarriVel.GalraLix.Communication.Core.ModelParser ModelParser { get; set; }

		public DeviceType DeviceType
		{
			get { return DeviceType.GalraLix; }
		}

		public string ProductId
		{
			// Formats as four uppercase hex digits, giving "0513".
			get { return 0x513.ToString("X4"); }
		}

	    private string model;
		public string Model
		{
			get {
                // Retried on every access while the cached value is still null or empty.
                if(string.IsNullOrEmpty(model))
                    initModel();
				return model;
			}
        }
        private void initModel()
        {
            if(!((ModelProviderWithBoardSupport)ModelProvider).ReadRealtimeModelAndSyncWithRegistryValueIfNeeded(out model)) return;

            // Drops a trailing R3 or R4, so "ABR3" becomes "AB"; the shortened name is what gets
            // written back.
            if(model.EndsWith("R3") || model.EndsWith("R4"))
                model = model.Substring(0, model.Length - 2);

            WriteModel(model);

            ModelRegistryWriter.TryWrite(model);
        }

		public string Description
		{
			get { return string.Format("{0} {1}", Model, DeviceType); }
		}

		public bool IsPresent { get; set; }
		public bool IsInstalled { get; set; }


        public bool WriteModel(string modelName)
        {
            // Short-circuits at the first failing step; the reset keeps calibration before the
            // parsed model code is written.
            return ConnectIfNeeded() && Reset(ResetModifiers.DoNotResetCalibration) && PersistentDataWriter.WriteModel(ModelParser.ModelCodeFor(modelName));
        }
    }
}
