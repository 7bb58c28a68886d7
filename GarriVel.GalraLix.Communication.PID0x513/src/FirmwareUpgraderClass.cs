/*
 * Finds the newest firmware file for product 0x513 under FirmwareFilesPath and passes it to the
 * API to be written. WriteFirmware refuses while a firmware write is already running, when the
 * path is empty or when no file is found, and turns any exception into false.
 */
using System;
using System.IO;
using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.GalraLix.Communication.PID0x513.Classes
{
    public class FirmwareUpgraderClass : FirmwareUpgrader
    {
        public string FirmwareFilesPath { get; set; }
        public API API { get; set; }

        public bool WriteFirmware(bool verify)
        {
            try
            {
                if (API.IsWritingFirmware)
                    return false;

                if (string.IsNullOrEmpty(FirmwareFilesPath))
                    return false;

                var firmwareFile = LatestFirmwareFile();
                // Also rejects the empty result that LatestFirmwareFile returns when nothing
                // matches.
                if (!File.Exists(firmwareFile))
                    return false;

                return API.WriteFirmware(firmwareFile, verify);
            }
            catch
            {
            }
            return false;
        }

        public string LatestFirmwareFile()
        {
            // Formats 0x513 as four uppercase hex digits, giving "0513".
            var productHexId = 0x513.ToString("X4");

            var pattern = string.Format("FW?_{0}_*.{1}", productHexId, "HEX");

            // Checked first because Directory.GetFiles throws on a missing folder.
            if (!Directory.Exists(FirmwareFilesPath))
                return "";

            var firmwareFiles = Directory.GetFiles(FirmwareFilesPath, pattern, SearchOption.AllDirectories);

            if (firmwareFiles.Length == 0)
                return "";

            // Starting at 0 means a file whose number is 0 or negative is never chosen.
            var latestVersion = 0;
            var latestFirmwareFile = "";

            foreach (var firmwareFile in firmwareFiles)
            {
                try
                {
                    var fileName = Path.GetFileNameWithoutExtension(firmwareFile);
                    var versionSeparatorPosition = fileName.LastIndexOf('_');

                    int version;
                    // Reads the text after the last underscore, skips files where it is not a
                    // number, and keeps the first file found when versions tie.
                    if (int.TryParse(fileName.Substring(versionSeparatorPosition + 1), out version))
                    {
                        if (version > latestVersion)
                        {
                            latestVersion = version;
                            latestFirmwareFile = firmwareFile;
                        }
                    }
                }
                catch
                {
                }

            }

            return latestFirmwareFile;
        }
    }
}
