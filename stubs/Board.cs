// Stand-in for the 0x513 lighting board and the service that hands it out (APIRepository). The board
// keeps what it is sent: connection, the live effect, stored effects per DataID, the model code, the
// firmware version and the sleep state, and answers from that.
using System;
using System.Collections.Generic;
using System.IO;

namespace GarriVel.MasterIOBoard.Communication.PID0x513
{
    public class APIRepository : MarshalByRefObject
    {
        private static readonly Board board = new Board();

        /// <summary>
        /// One board per process.
        /// </summary>
        public API Instance
        {
            get { return board; }
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    public class Board : MarshalByRefObject, API, IDisposable
    {
        private bool connected;
        private bool writingFirmware;
        private bool asleep;
        private string modelCode = "";
        private int firmwareVersion = -1;
        private DataID? writingId;
        private List<byte[]> writing;

        public int Timing { get; private set; }
        public double ShortActionDuration { get; private set; }
        public bool Started { get; private set; }
        public bool OverridePowerStatus { get; private set; }

        public readonly List<byte[]> LiveCommands = new List<byte[]>();
        public readonly Dictionary<DataID, List<byte[]>> StoredEffects = new Dictionary<DataID, List<byte[]>>();

        public DeviceStatus Status
        {
            get { return connected ? DeviceStatus.Ok : DeviceStatus.FX_Not_Connected; }
        }

        public bool IsWritingFirmware
        {
            get { return writingFirmware; }
        }

        public bool IsConnected
        {
            get { return connected; }
        }

        public DeviceStatus OpenDevice()
        {
            connected = true;
            return Status;
        }

        public DeviceStatus ForceConnection()
        {
            return OpenDevice();
        }

        public DeviceStatus SendResetCommand(ResetModifiers resetModifier)
        {
            return connected ? DeviceStatus.ResetAllOk : DeviceStatus.FX_Not_Connected;
        }

        public bool SendTimingCommand(int timing, double shortActionDuration)
        {
            Timing = timing;
            ShortActionDuration = shortActionDuration;
            Started = false;
            LiveCommands.Clear();
            return connected;
        }

        public bool SendCommand(byte[] packet)
        {
            if (!connected)
                return false;
            (writing ?? LiveCommands).Add(packet);
            return true;
        }

        public bool SendStartCommand(bool overridePowerStatus)
        {
            Started = connected;
            OverridePowerStatus = overridePowerStatus;
            return connected;
        }

        public bool ReadModel(out string response)
        {
            response = modelCode;
            return connected && modelCode != "";
        }

        public bool GetFirmwareVersion(out int version)
        {
            version = firmwareVersion;
            return connected && firmwareVersion >= 0;
        }

        public bool WriteModel(string modelName)
        {
            if (!connected)
                return false;
            modelCode = modelName;
            return true;
        }

        /// <summary>
        /// Commands sent until WriteFinished are stored under id; a repeated WriteStart goes on with
        /// the same effect.
        /// </summary>
        public bool WriteStart(DataID id)
        {
            if (!connected)
                return false;
            if (writing == null || writingId != id)
                writing = new List<byte[]>();
            writingId = id;
            return true;
        }

        public bool WriteFinished()
        {
            if (writing == null)
                return false;
            StoredEffects[writingId.Value] = writing;
            writing = null;
            return true;
        }

        public bool ClearVisualization(DataID id)
        {
            return connected && StoredEffects.Remove(id);
        }

        /// <summary>
        /// Reads the whole file, refuses an empty one, and takes the version from the number after
        /// the last '_' of its name.
        /// </summary>
        public bool WriteFirmware(string romFile, bool verify)
        {
            if (!connected)
                return false;
            writingFirmware = true;
            try
            {
                if (File.ReadAllBytes(romFile).Length == 0)
                    return false;
                var name = Path.GetFileNameWithoutExtension(romFile);
                firmwareVersion = int.Parse(name.Substring(name.LastIndexOf('_') + 1));
                return true;
            }
            finally
            {
                writingFirmware = false;
            }
        }

        public void EnteringIntoS3()
        {
            asleep = true;
        }

        public void ResumingFromS3()
        {
            asleep = false;
        }

        public void ReadPseudoDeviceStatus(ref bool isPseudoDeviceConnected, ref bool isPseudoDeviceON)
        {
            isPseudoDeviceConnected = connected;
            isPseudoDeviceON = connected && !asleep;
        }

        public void Dispose()
        {
            connected = false;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
