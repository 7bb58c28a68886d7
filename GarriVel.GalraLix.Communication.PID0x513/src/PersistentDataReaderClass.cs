/*
 * Reads the model and firmware version from the board; each read is refused while firmware is
 * being written, and any exception yields false.
 */
using System.Collections.Generic;
using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.GalraLix.Communication.PID0x513.Classes
{
    public class PersistentDataReaderClass : PersistentDataReader
    {
        public API API { get; set; }

        public bool ReadModelFromBoard(out string response)
        {
            // Callers get an empty string, or -1 for the version, whenever the read does not
            // happen.
            response = "";

            try
            {
                return !API.IsWritingFirmware && API.ReadModel(out response);
            }
            catch
            {
            }
            return false;
        }

        public bool GetFirmwareVersion(out int version)
        {
            version = -1;

            try
            {
                return !API.IsWritingFirmware && API.GetFirmwareVersion(out version);
            }
            catch
            {
            }
            return false;
        }

        public bool DefaultLigthsAreEqualTo(List<uint> data)
        {
            // Both light queries always answer false.
            return false;
        }

        public bool CanReadLigthsColors()
        {
            return false;
        }
    }
}
