/*
 * Finds the newest firmware ROM file for this product under FirmwareFilesPath and passes it to the
 * API's WriteFirmware. WriteFirmware returns false when the path is empty or when no matching file
 * exists.
 */
using System;
using GarriVel.MasterIOBoard.Communication;
using System.IO;

namespace GarriVel.GalraLix.Communication.PID0x515.Classes
{
    public class FirmwareUpgraderClass : FirmwareUpgrader
    {
        #region Properties

        public string FirmwareFilesPath { get; set; }
        public LightsAPI API { get; set; }

        #endregion

        #region Methods

        public bool WriteFirmware(bool verify)
        {
            if (string.IsNullOrEmpty(FirmwareFilesPath))
                return false;

            string romFile = LatestFirmwareFile();
            if (!File.Exists(romFile))
                return false;

            return API.WriteFirmware(romFile, verify);
        }

        /// <summary>
        /// Gets the latest firmware rom file stored on the firmware files path.
        /// </summary>
        /// <returns>The latest firmware rom file.</returns>
        public string LatestFirmwareFile()
        {
            // With ProductId 0x0515, the hex text is "0515", so the mask becomes "FW?_0515_*" with
            // the extension from BinaryFilename.ROM; the ? matches exactly one character.
            string productHexid = DeviceSettings.ProductId.ToString("X").PadLeft(4, '0');
            string firmwareMask = string.Format("FW?_{0}_*.{1}", productHexid, BinaryFilename.ROM);
            // A folder that does not exist holds no firmware file.
            if (!Directory.Exists(FirmwareFilesPath))
                return "";
            // Subfolders are searched too.
            string[] firmwareFiles = Directory.GetFiles(FirmwareFilesPath, firmwareMask, SearchOption.AllDirectories);

            if (firmwareFiles.Length == 0)
                return "";

            // Find the latest firmware file
            int biggestVersion = 0;
            string result = "";
            foreach (string firmware in firmwareFiles)
            {
                try
                {
                    string fileName = Path.GetFileNameWithoutExtension(firmware);
                    int lastUnderscore = fileName.LastIndexOf('_');

                    int version;
                    // The version is the text after the last underscore, so "FW1_0515_23" gives
                    // 23. Only a strictly larger value replaces the current pick, so the first
                    // file wins a tie, and names with non-numeric or non-positive versions are
                    // never chosen.
                    if (int.TryParse(fileName.Substring(lastUnderscore + 1), out version) && version > biggestVersion)
                    {
                        biggestVersion = version;
                        result = firmware;
                    }
                }
                catch { }
            }

            return result;
        }

        #endregion
    }
}
