/*
 * Declares the contract between the device parts and the hardware. API is the low-level command
 * set, and five controller interfaces split the device-facing operations that
 * GalraLixCapableDevice combines. VisualizationData carries one effect as raw packets plus
 * playback settings; VisualizationDataEx adds a transition animation. Most operations report
 * success as a bool, return results through out or ref parameters, and describe connection state
 * as a DeviceStatus.
 */
namespace GarriVel.MasterIOBoard.Communication
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The commands a lighting device understands; each device part talks to its hardware through it.
    /// </summary>
    public interface API
    {
        DeviceStatus Status { get; }
        bool IsWritingFirmware { get; }
        bool IsConnected { get; }

        DeviceStatus OpenDevice();
        DeviceStatus ForceConnection();
        DeviceStatus SendResetCommand(ResetModifiers resetModifier);
        bool SendTimingCommand(int timing, double shortActionDuration);
        bool SendCommand(byte[] packet);
        bool SendStartCommand(bool overridePowerStatus);
        bool ReadModel(out string response);
        bool GetFirmwareVersion(out int version);
        bool WriteModel(string modelName);
        bool WriteStart(DataID id);
        bool WriteFinished();
        bool ClearVisualization(DataID id);
        bool WriteFirmware(string romFile, bool verify);
        void EnteringIntoS3();
        void ResumingFromS3();
        /// <summary>
        /// The flags are ref parameters, so callers must assign both before the call.
        /// </summary>
        void ReadPseudoDeviceStatus(ref bool isPseudoDeviceConnected, ref bool isPseudoDeviceON);
    }

    public interface LightsAPI : API
    {
    }

    public interface LightColorController
    {
        bool SetVisualization(VisualizationData data);
    }

    public interface PersistentDataReader
    {
        bool ReadModelFromBoard(out string response);
        bool GetFirmwareVersion(out int version);
        bool DefaultLigthsAreEqualTo(List<uint> data);
        bool CanReadLigthsColors();
    }

    public interface PersistentDataWriter
    {
        bool WriteModel(string modelName);
        bool WriteVisualization(DataID id, VisualizationData data);
        bool ClearVisualization(DataID id);
        bool SetDimligths(bool dimligthsonbattery, DimLigthsMode mode, int brightness);
    }

    public interface FirmwareUpgrader
    {
        string FirmwareFilesPath { get; set; }
        /// <summary>
        /// Takes no file name, unlike API.WriteFirmware. The tests set FirmwareFilesPath first and
        /// expect the version of the file that LatestFirmwareFile names.
        /// </summary>
        bool WriteFirmware(bool verify);
        string LatestFirmwareFile();
    }

    /// <summary>
    /// Because this interface is IDisposable, every GalraLixCapableDevice is disposable too.
    /// </summary>
    public interface ConnectionController : IDisposable
    {
        DeviceStatus Status { get; }
        bool ConnectIfNeeded();
        bool ForceConnection();
        bool Reset(ResetModifiers modifier);
        void EnteringIntoS3();
        void ResumingFromS3();
        void ReadPseudoDeviceStatus(ref bool isPseudoDeviceConnected, ref bool isPseudoDeviceON);
    }

    /// <summary>
    /// One lighting effect: the packets to send and how to play them.
    /// </summary>
    public interface VisualizationData
    {
        /// <summary>
        /// A ResetModifiers value, the same type that SendResetCommand and Reset take.
        /// </summary>
        ResetModifiers TransitionType { get; }
        List<byte[]> Commands { get; }
        int Tempo { get; }
        double ShortActionDuration { get; }
        bool OverridePowerStatus { get; }
    }

    public interface VisualizationDataEx : VisualizationData
    {
        LightingTransitionAnimation LightingTransition { get; }
    }
}
