/*
 * Gives a device one set of operations by forwarding each call to one of six pluggable components,
 * all of which must be assigned before use or the forwarding call throws. Most device-touching
 * operations first call ConnectIfNeeded and stop at the first false in their && chain.
 * Visualization writes also call Reset with the data's transition type before handing off.
 * Firmware, comparison and sleep/resume calls skip the connection step and go straight to their
 * component.
 */
namespace GarriVel.GalraLix.Communication.Core.Classes
{
    using System.Collections.Generic;
    using GarriVel.GalraLix.Communication;
    using GarriVel.CommandCenter.Tools;
    using GarriVel.MasterIOBoard.Communication;

    public abstract class GalraLixCapableDeviceBase
    {
        public LightColorController LightColorController { get; set; }
        public PersistentDataReader PersistentDataReader { get; set; }
        public PersistentDataWriter PersistentDataWriter { get; set; }
        public FirmwareUpgrader FirmwareUpgrader { get; set; }
        public ConnectionController ConnectionController { get; set; }
        public ModelProvider ModelProvider { get; set; }

        public string FirmwareFilesPath
        {
            get
            {
                return this.FirmwareUpgrader.FirmwareFilesPath;
            }

            set
            {
                this.FirmwareUpgrader.FirmwareFilesPath = value;
            }
        }

        public DeviceStatus Status
        {
            get
            {
                return this.ConnectionController.Status;
            }
        }

        /// <summary>
        /// Virtual, so a subclass override also changes the connection step used inside
        /// SetVisualization, the read/write methods and ReadPseudoDeviceStatus.
        /// </summary>
        public virtual bool ConnectIfNeeded()
        {
                return this.ConnectionController.ConnectIfNeeded();
        }

        public bool ForceConnection()
        {
                return this.ConnectionController.ForceConnection();
        }

        public virtual bool Reset(ResetModifiers modifier)
        {
            return this.ConnectionController.Reset(modifier);
        }

        public bool SetVisualization(VisualizationData data)
        {
            // Because of short-circuiting, data.TransitionType is read only after a successful
            // connect. A failed reset means the lights are never set.
            return ConnectIfNeeded() && Reset(data.TransitionType) && this.LightColorController.SetVisualization(data);
        }

        public bool ReadModelFromBoard(out string response)
        {
            // The out value must be assigned even when ConnectIfNeeded fails and the reader is
            // never called. In that case the caller gets "" with false.
            response = "";
            return (ConnectIfNeeded() && this.PersistentDataReader.ReadModelFromBoard( out response));
        }

        public bool GetFirmwareVersion(out int version)
        {
            // A failed connect returns false with version still -1.
            version = -1;
            return (ConnectIfNeeded() && this.PersistentDataReader.GetFirmwareVersion(out version));
        }

        public bool WriteVisualization(DataID id, VisualizationData data)
        {
            return ConnectIfNeeded() && Reset(data.TransitionType) && this.PersistentDataWriter.WriteVisualization(id, data);
        }

        public bool ClearVisualization(DataID id)
        {
            // Clearing has no transition type of its own, so it resets with
            // ResetModifiers.Default.
            return ConnectIfNeeded() && Reset(ResetModifiers.Default) && this.PersistentDataWriter.ClearVisualization(id);
        }

        /// <summary>
        /// Unlike the read and write calls, firmware writing does not call ConnectIfNeeded first.
        /// </summary>
        public bool WriteFirmware(bool verify)
        {
            return this.FirmwareUpgrader.WriteFirmware(verify);
        }

        public string LatestFirmwareFile()
        {
            return this.FirmwareUpgrader.LatestFirmwareFile();
        }

        public void Dispose()
        {
            this.ConnectionController.Dispose();
        }


        public bool DefaultLigthsAreEqualTo(List<uint> data)
        {
            return this.PersistentDataReader.DefaultLigthsAreEqualTo(data);
        }


        public bool CanReadLigthsColors()
        {
            return this.PersistentDataReader.CanReadLigthsColors();
        }


        public void EnteringIntoS3()
        {
            this.ConnectionController.EnteringIntoS3();
        }


        public void ResumingFromS3()
        {
            this.ConnectionController.ResumingFromS3();
        }


        public bool SetDimligths(bool dimligthsonbattery, DimLigthsMode mode, int brightness)
        {
            return ConnectIfNeeded() && this.PersistentDataWriter.SetDimligths(dimligthsonbattery, mode, brightness);
        }


        public void ReadPseudoDeviceStatus(ref bool isPseudoDeviceConnected, ref bool isPseudoDeviceON)
        {
            // If the connection fails, both ref flags keep whatever values the caller passed in.
            if (ConnectIfNeeded())
            {
                this.ConnectionController.ReadPseudoDeviceStatus(ref isPseudoDeviceConnected, ref isPseudoDeviceON);
            }
        }
    }
}
