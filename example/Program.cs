// The host application's part: gets each device from its repository and drives it through
// GalraLixCapableDevice. Usage: Example.exe [firmware folder] [packet as hex ...]
using System;
using System.Collections.Generic;
using System.Linq;
using GarriVel.GalraLix.Communication;
using GarriVel.MasterIOBoard.Communication;
using CoreFactory = GarriVel.GalraLix.Communication.Core.ObjectFactory;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The first argument is the firmware folder; with no arguments, the current directory
            // is used.
            var firmwareFolder = args.Length > 0 ? args[0] : Environment.CurrentDirectory;
            // Each later argument is read as hex, two digits per byte, so "0310FF" becomes { 0x03,
            // 0x10, 0xFF }. An odd trailing digit is dropped because Length / 2 rounds down. A
            // non-hex pair makes Convert.ToByte throw FormatException.
            var packets = args.Skip(1).Select(hex => Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray()).ToList();
            // With no packets given, two built-in packets are used, so the effect is never empty.
            if (packets.Count == 0)
                packets = new List<byte[]>
                              {
                                  new byte[] { 0x03, 0, 0, 0, 0, 0, 0xF0, 0x80, 0 },
                                  new byte[] { 0x03, 0, 0, 0, 0, 0, 0x10, 0x20, 0x30, 0x40, 0x50, 0x60 }
                              };
            // One effect is used for both devices: default transition, tempo 100, short action
            // 0.5, and no power-status override.
            var data = CoreFactory.NewVisualizationData(ResetModifiers.Default, 100, 0.5, false, packets);

            // The 0x515 repository is created here, while the 0x513 one exposes a static Instance.
            Drive(new GarriVel.GalraLix.Communication.PID0x515.Classes.GalraLixCapableDeviceRepository().Instance, data, firmwareFolder);
            Drive(GarriVel.GalraLix.Communication.PID0x513.Classes.GalraLixCapableDeviceRepository.Instance, data, firmwareFolder);
        }

        /// <summary>
        /// Runs one device through a fixed sequence and prints each result. The device is disposed
        /// at the end, so it should not be used again after Drive.
        /// </summary>
        private static void Drive(GalraLixCapableDevice device, VisualizationData data, string firmwareFolder)
        {
            Console.WriteLine("{0}: {1} {2}, status {3}, model {4}", device.Description, device.DeviceType, device.ProductId, device.Status, device.Model);
            Console.WriteLine("  SetVisualization: {0}", device.SetVisualization(data));
            Console.WriteLine("  WriteVisualization: {0}", device.WriteVisualization(DataID.Default, data));

            string model;
            int version;
            Console.WriteLine("  ReadModelFromBoard: {0} '{1}'", device.ReadModelFromBoard(out model), model);
            Console.WriteLine("  GetFirmwareVersion: {0} {1}", device.GetFirmwareVersion(out version), version);

            // Must be set before LatestFirmwareFile and WriteFirmware, which look for the file in
            // this folder.
            device.FirmwareFilesPath = firmwareFolder;
            Console.WriteLine("  LatestFirmwareFile: '{0}'", device.LatestFirmwareFile());
            Console.WriteLine("  WriteFirmware: {0}", device.WriteFirmware(true));
            Console.WriteLine("  Status: {0}", device.Status);
            device.Dispose();
        }
    }
}
