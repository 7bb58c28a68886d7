/*
 * Presents product 0x0515 through several device interfaces. Identity properties return fixed
 * values built from DeviceSettings. Each explicit interface member forwards to a member of the
 * same name that this class does not declare, so the call reaches the inherited implementation.
 * This keeps the interface surface separate from the base class logic.
 */
using System;
using System.Collections.Generic;
using GarriVel.GalraLix.Communication.Core.Classes;
using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.GalraLix.Communication.PID0x515.Classes
{
    public class GalraLixCapableDeviceClass : GalraLixCapableDeviceBase, GalraLixCapableDevice, LightColorController, PersistentDataReader, PersistentDataWriter, FirmwareUpgrader, ConnectionController, IDisposable
    {
        #region Properties
        public DeviceType DeviceType
        {
            // Fixed value; Description is built from it.
            get { return DeviceType.Merciless; }
        }

        public string VendorId
        {
            // Four upper-case hex digits, so 0x187C reads as "187C".
            get { return string.Format("{0:X4}", DeviceSettings.VendorId); }
        }

        public string ProductId
        {
            get { return string.Format("{0:X4}", DeviceSettings.ProductId); }
        }

        public string Model
        {
            get { return "Merciless"; }
        }

        public string Description
        {
            // Formats the enum name, giving "TactX Merciless".
            get { return string.Format("TactX {0}", DeviceType); }
        }

        /// <summary>
        /// Plain settable flags; nothing here derives them from the device state.
        /// </summary>
        public bool IsPresent { get; set; }
        public bool IsInstalled { get; set; }
        #endregion

        #region Methods
        
        /// <summary>
        /// Reports success without writing anything.
        /// </summary>
        public bool WriteModel(string modelName)
        {
            return true;
        }
        #region LightColorController Members

        /// <summary>
        /// Explicit implementation, reachable only through a LightColorController reference; it
        /// calls the inherited SetVisualization.
        /// </summary>
        bool LightColorController.SetVisualization(VisualizationData data)
        {
            return SetVisualization(data);
        }

        #endregion

        #region PersistentDataReader Members

        bool PersistentDataReader.ReadModelFromBoard(out string response)
        {
            // Passes the interface's out parameter to the base method's out parameter.
            return ReadModelFromBoard(out response);
        }
        bool PersistentDataReader.GetFirmwareVersion(out int version)
        {
            // Passes the out parameter on in the same way.
            return GetFirmwareVersion(out version);
        }

        bool PersistentDataReader.DefaultLigthsAreEqualTo(List<uint> data)
        {
            return DefaultLigthsAreEqualTo(data);
        }

        bool PersistentDataReader.CanReadLigthsColors()
        {
            return CanReadLigthsColors();
        }

        #endregion

        #region PersistentDataWriter Members

        bool PersistentDataWriter.WriteVisualization(DataID id, VisualizationData data)
        {
            return WriteVisualization(id, data);
        }

        bool PersistentDataWriter.ClearVisualization(DataID id)
        {
            return ClearVisualization(id);
        }

        bool PersistentDataWriter.SetDimligths(bool dimligthsonbattery, DimLigthsMode mode, int brightness)
        {
            return SetDimligths(dimligthsonbattery, mode, brightness);
        }
        #endregion

        #region FirmwareUpgrader Members

        bool FirmwareUpgrader.WriteFirmware(bool verify)
        {
            return WriteFirmware(verify);
        }

        string FirmwareUpgrader.LatestFirmwareFile()
        {
            return LatestFirmwareFile();
        }

        /// <summary>
        /// Reads and writes the FirmwareFilesPath found by simple name, that is, the inherited
        /// property, so both views share one value.
        /// </summary>
        string FirmwareUpgrader.FirmwareFilesPath
        {
            get
            {
                return FirmwareFilesPath;
            }
            set
            {
                FirmwareFilesPath = value;
            }
        }

        #endregion

        #region ConnectionController Members

        bool ConnectionController.ForceConnection()
        {
            return ForceConnection();
        }

        void ConnectionController.EnteringIntoS3()
        {
            EnteringIntoS3();
        }

        void ConnectionController.ResumingFromS3()
        {
            ResumingFromS3();
        }

        void ConnectionController.ReadPseudoDeviceStatus(ref bool isPseudoDeviceConnected, ref bool isPseudoDeviceON)
        {
            ReadPseudoDeviceStatus(ref isPseudoDeviceConnected, ref isPseudoDeviceON);
        }

        /// <summary>
        /// Exposes the inherited Status through the ConnectionController interface.
        /// </summary>
        DeviceStatus ConnectionController.Status
        {
            get { return Status; }
        }

        #endregion

        /// <summary>
        /// Reachable only through an IDisposable reference; the plain Dispose call binds to the
        /// inherited method.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose();
        }
        #endregion
    }
}
