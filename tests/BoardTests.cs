using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Runtime.Remoting;
using GarriVel.GalraLix.Communication;
using GarriVel.GalraLix.Communication.Core.Classes;
using GarriVel.GalraLix.Communication.PID0x513.Classes;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.MasterIOBoard.Communication.PID0x513;
using Microsoft.Win32;
using Xunit;
using CoreFactory = GarriVel.GalraLix.Communication.Core.ObjectFactory;

namespace Tests
{
    public class BoardTests
    {
        private readonly GalraLixCapableDevice board = GalraLixCapableDeviceRepository.Instance;
        /// <summary>
        /// The one static Board of APIRepository, cast to its class so tests can read what it
        /// received.
        /// </summary>
        private readonly Board hardware = (Board)new APIRepository().Instance;

        /// <summary>
        /// Reaches the API behind a device by casting through its concrete classes; this throws
        /// InvalidCastException if the repository hands out other types.
        /// </summary>
        private static API ApiOf(GalraLixCapableDevice device)
        {
            return ((ConnectionControllerClass)((GalraLixCapableDeviceClass)device).ConnectionController).API;
        }

        [Fact]
        public void WithoutTheServiceTheBoardIsLocal()
        {
            // Without the service running, the device's API is this process's own Board object,
            // not a copy or a proxy.
            Assert.Same(hardware, ApiOf(board));
            Assert.Equal(DeviceType.GalraLix, board.DeviceType);
            Assert.Equal("0513", board.ProductId);
        }

        [Fact]
        public void WithTheServiceRunningTheBoardIsRemote()
        {
            // Quoting the path keeps spaces in it from splitting the argument passed to mono.
            var service = Process.Start(new ProcessStartInfo("mono", '"' + Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Stubs.exe") + '"') { UseShellExecute = false });
            try
            {
                // Waits until port 45520 accepts a TCP connection, so the device below is built
                // only once the service is listening.
                Assert.True(KeyboardTests.WaitFor(() =>
                {
                    try { using (new TcpClient("localhost", 45520)) return true; }
                    catch (SocketException) { return false; }
                }));

                // Built after the service is up, so its API is expected to be a transparent
                // remoting proxy.
                var device = new ObjectFactory().NewGalraLixCapableDevice();

                Assert.True(RemotingServices.IsTransparentProxy(ApiOf(device)));
                Assert.True(device.ConnectIfNeeded());
            }
            finally
            {
                // Kills the service even when an assertion fails, so it does not keep holding the
                // port.
                service.Kill();
            }
        }

        [Fact]
        public void ConnectForceConnectStatusAndReset()
        {
            // Disposing first makes the test independent of earlier tests that left the shared
            // board connected.
            board.Dispose();
            Assert.Equal(DeviceStatus.FX_Not_Connected, board.Status);

            Assert.True(board.ConnectIfNeeded());
            Assert.Equal(DeviceStatus.Ok, board.Status);
            Assert.True(board.Reset(ResetModifiers.Default));
            // Disconnects the board directly, without going through the device, so ForceConnection
            // has to connect it again.
            hardware.Dispose();
            Assert.True(board.ForceConnection());
        }

        [Fact]
        public void ModelComesFromTheRegistryWithoutSuffixThenFromTheBoard()
        {
            // Writes under LocalMachine; the finally block removes the whole Cyberel key even if
            // an assertion fails.
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Cyberel\Cyberel GalraLix"))
                key.SetValue("Model", "VanguardR3");
            try
            {
                // The registry holds "VanguardR3", yet the test expects "Vanguard" both from Model
                // and, two lines down, from the registry value itself.
                Assert.Equal("Vanguard", board.Model);
                Assert.Equal("Vanguard GalraLix", board.Description);
                using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Cyberel\Cyberel GalraLix"))
                    Assert.Equal("Vanguard", key.GetValue("Model"));

                // With the key deleted, the model can only come from the board's code, which is
                // expected to be "0513A"; CoreTests maps that code to Vanguard.
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Cyberel");
                string code;
                Assert.True(board.ReadModelFromBoard(out code));
                Assert.Equal("0513A", code);
                Assert.Equal("Vanguard", new ObjectFactory().NewGalraLixCapableDevice().Model);
            }
            finally
            {
                // Passing false means no exception is thrown when the key is already gone, as it
                // is after the deletion above.
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Cyberel", false);
            }
        }

        [Fact]
        public void EffectsReachTheBoard()
        {
            var packets = new List<byte[]> { new byte[] { 0x03, 1, 2, 3, 4, 5, 6, 7, 8 }, new byte[] { 0x03, 9, 9, 9, 9, 9, 9, 9, 9 } };
            var data = CoreFactory.NewVisualizationData(ResetModifiers.Default, 90, 0.25, true, packets);

            Assert.True(board.SetVisualization(data));
            Assert.Equal(90, hardware.Timing);
            Assert.Equal(0.25, hardware.ShortActionDuration);
            // Assert.Equal on the two lists compares them element by element, so the board must
            // hold equal bytes in the same order.
            Assert.Equal(packets, hardware.LiveCommands);
            Assert.True(hardware.Started && hardware.OverridePowerStatus);

            Assert.True(board.WriteVisualization(DataID.Default, data));
            Assert.Equal(packets, hardware.StoredEffects[DataID.Default]);
            Assert.True(board.ClearVisualization(DataID.Default));
            Assert.False(hardware.StoredEffects.ContainsKey(DataID.Default));
        }

        [Fact]
        public void LatestHexFirmwareIsWrittenAndItsVersionReadBack()
        {
            // The 0513 files carry 3 and 10 after their last '_' and the 0515 ROM carries 20. The
            // expected pick is the 0513 HEX file with 10, which sits in a subfolder, so the search
            // must go into subfolders and skip the 0515 file.
            var folder = Firmware.Folder("FW2_0513_3.HEX", "sub/FW2_0513_10.HEX", "FW2_0515_20.ROM");

            // An empty FirmwareFilesPath must make WriteFirmware return false rather than throw.
            board.FirmwareFilesPath = "";
            Assert.False(board.WriteFirmware(false));
            board.FirmwareFilesPath = folder;
            Assert.Equal(Path.Combine(folder, "sub", "FW2_0513_10.HEX"), board.LatestFirmwareFile());
            Assert.True(board.WriteFirmware(true));

            int version;
            Assert.True(board.GetFirmwareVersion(out version));
            Assert.Equal(10, version);
        }

        [Fact]
        public void SleepAndResumeShowInThePseudoDeviceStatus()
        {
            // Both flags start opposite to the expected results, so the assertions show that the
            // call overwrote them.
            bool connected = false, on = true;

            // The test expects S3 sleep to leave the board connected but report it off, and
            // resuming to report it on again.
            board.EnteringIntoS3();
            board.ReadPseudoDeviceStatus(ref connected, ref on);
            Assert.True(connected);
            Assert.False(on);

            board.ResumingFromS3();
            board.ReadPseudoDeviceStatus(ref connected, ref on);
            Assert.True(on);
        }
    }
}
