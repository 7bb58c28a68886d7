/*
 * Exercises the keyboard driver for product 0515 through the Hid test double, which can unplug or
 * plug a device by product id and records the output and feature reports sent. The constructor
 * re-plugs the keyboard and empties both report lists, so each test starts connected and checks
 * only the reports it causes. WaitFor lets tests wait for status changes the driver makes
 * asynchronously.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GarriVel.GalraLix.Communication;
using GarriVel.GalraLix.Communication.Core.Classes;
using GarriVel.GalraLix.Communication.PID0x515.Classes;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.MasterIOBoard.Communication.Core;
using Xunit;
using CoreFactory = GarriVel.GalraLix.Communication.Core.ObjectFactory;

namespace Tests
{
    public class KeyboardTests
    {
        private readonly GalraLixCapableDevice keyboard = new GalraLixCapableDeviceRepository().Instance;

        /// <summary>
        /// xUnit builds a new instance for each test, so this unplug, replug and clear sequence
        /// runs before every test.
        /// </summary>
        public KeyboardTests()
        {
            Hid.PullOut();
            Assert.True(WaitFor(() => keyboard.Status == DeviceStatus.FX_Not_Connected));
            Hid.PlugIn(DeviceSettings.ProductId);
            Assert.True(WaitFor(() => keyboard.Status == DeviceStatus.Ok));
            Hid.OutputReports.Clear();
            Hid.FeatureReports.Clear();
        }

        /// <summary>
        /// Polls up to 100 times with 100 ms sleeps, about ten seconds, then evaluates once more so
        /// the result reflects the final state.
        /// </summary>
        internal static bool WaitFor(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(100);
            return condition();
        }

        /// <summary>
        /// Wraps raw packets in visualization data; the 100 passed here reappears as the trailing
        /// 0x64 byte of each expected report.
        /// </summary>
        private static VisualizationData Effect(params byte[][] packets)
        {
            return CoreFactory.NewVisualizationData(ResetModifiers.Default, 100, 0.5, false, new List<byte[]>(packets));
        }

        [Fact]
        public void IdentityIsTheKeyboards()
        {
            Assert.Equal(DeviceType.Merciless, keyboard.DeviceType);
            Assert.Equal("187C", ((GalraLixCapableDeviceClass)keyboard).VendorId);
            Assert.Equal("0515", keyboard.ProductId);
            Assert.Equal("Merciless", keyboard.Model);
            Assert.Equal("TactX Merciless", keyboard.Description);
        }

        [Fact]
        public void LiveEffectBecomesOutputReportsOfColourNibblesAndSkipsOtherHeaders()
        {
            // Nine-byte packets yield three consecutive nibbles from bytes 6 and 7: 0xAB, 0xC0
            // gives 0A, 0B, 0C.
            var nine = new byte[] { 0x03, 1, 2, 3, 4, 5, 0xAB, 0xC0, 0 };
            // The 0x04 header is expected to produce no report at all.
            var other = new byte[] { 0x04, 1, 2, 3, 4, 5, 0xFF, 0xFF, 0 };
            // Twelve-byte packets yield the high nibble of bytes 6 to 8: 0x12, 0x34, 0x56 gives
            // 01, 03, 05.
            var twelve = new byte[] { 0x03, 1, 2, 3, 4, 5, 0x12, 0x34, 0x56, 0x78, 0x9A, 0xBC };

            Assert.True(keyboard.SetVisualization(Effect(nine, other, twelve)));

            Assert.Equal(new[] { new byte[] { 0x06, 0x0A, 0x0B, 0x0C, 0x64 }, new byte[] { 0x06, 0x01, 0x03, 0x05, 0x64 } }, Hid.OutputReports);
            Assert.Empty(Hid.FeatureReports);
        }

        [Fact]
        public void StoredEffectGoesAsFeatureReportsThenBackToLiveColour()
        {
            // The stored effect 0x21, 0x30 is expected as one feature report with header 0x07 and
            // nibbles 02, 01, 03.
            Assert.True(keyboard.WriteVisualization(DataID.Default, Effect(new byte[] { 0x03, 0, 0, 0, 0, 0, 0x21, 0x30, 0 })));
            Assert.True(keyboard.ClearVisualization(DataID.Default));
            Assert.True(keyboard.SetVisualization(Effect(new byte[] { 0x03, 0, 0, 0, 0, 0, 0x45, 0x60, 0 })));

            // ClearVisualization is expected to add no report of either kind.
            Assert.Equal(new[] { new byte[] { 0x07, 0x02, 0x01, 0x03, 0x64 } }, Hid.FeatureReports);
            Assert.Equal(new[] { new byte[] { 0x06, 0x04, 0x05, 0x06, 0x64 } }, Hid.OutputReports);
        }

        [Fact]
        public void PullingOutClosesTheKeyboardAndPluggingInReopensIt()
        {
            Hid.PullOut();
            Assert.True(WaitFor(() => keyboard.Status == DeviceStatus.FX_Not_Connected));
            // With no device present, even an empty effect is refused.
            Assert.False(keyboard.SetVisualization(Effect()));

            Hid.PlugIn(DeviceSettings.ProductId);
            Assert.True(WaitFor(() => keyboard.Status == DeviceStatus.Ok));
            Assert.True(keyboard.Reset(ResetModifiers.Default));
        }

        [Fact]
        public void ForcedConnectionDoesNotOpenADeviceWithAnotherId()
        {
            Hid.PullOut();
            Assert.True(WaitFor(() => keyboard.Status == DeviceStatus.FX_Not_Connected));
            // A device with a different product id is plugged, so a forced connection must still
            // find nothing to open.
            Hid.PlugIn(0x0999);
            keyboard.ForceConnection();

            Assert.Equal(DeviceStatus.FX_Not_Connected, keyboard.Status);
            Assert.False(keyboard.Reset(ResetModifiers.Default));
        }

        [Fact]
        public void ModelAndFirmwareVersionComeFromTheDevice()
        {
            string model;
            int version;

            Assert.True(keyboard.ReadModelFromBoard(out model));
            Assert.True(keyboard.GetFirmwareVersion(out version));
            Assert.Equal("Merciless", model);
            // The device is expected to report version 0.
            Assert.Equal(0, version);
        }

        [Fact]
        public void DimLightsAndDefaultLightsAreNotSupported()
        {
            Assert.False(keyboard.SetDimligths(true, DimLigthsMode.Default, 50));
            Assert.False(keyboard.DefaultLigthsAreEqualTo(new List<uint> { 0 }));
            Assert.False(keyboard.CanReadLigthsColors());
        }

        [Fact]
        public void LatestFirmwareIsTheHighestRomVersionInAnyFolder()
        {
            // The folder mixes a name without a number, another product id and a .HEX file among
            // the .ROM files.
            var folder = Firmware.Folder("FW1_0515_7.ROM", "old/FW1_0515_12.ROM", "FW1_0515_x.ROM", "FW1_0513_99.ROM", "FW1_0515_50.HEX");

            // An empty path and a folder with no files both make WriteFirmware fail.
            keyboard.FirmwareFilesPath = "";
            Assert.False(keyboard.WriteFirmware(false));
            keyboard.FirmwareFilesPath = Path.Combine(folder, "old", "empty");
            Directory.CreateDirectory(keyboard.FirmwareFilesPath);
            Assert.False(keyboard.WriteFirmware(false));

            keyboard.FirmwareFilesPath = folder;
            // The file in the subfolder wins because 12 is compared as a number; as text, "12"
            // sorts before "7".
            Assert.Equal(Path.Combine(folder, "old", "FW1_0515_12.ROM"), keyboard.LatestFirmwareFile());
            Assert.True(keyboard.WriteFirmware(true));
        }

        [Fact]
        public void DisposeEndsTheWatcherThreadAndStopsTheWatchers()
        {
            var device = GarriVel.GalraLix.Communication.PID0x515.Classes.ObjectFactory.NewGalraLixCapableDevice();
            var api = (APIClass)((ConnectionControllerClass)((GalraLixCapableDeviceClass)device).ConnectionController).API;
            // Reflection reaches the private worker thread and the watcher so the test can see
            // they stop.
            var thread = (Thread)typeof(APIClass).GetField("threadDeviceAction", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(api);
            var watcher = (HIDDeviceWatcher)typeof(APIClass).GetProperty("Watcher").GetValue(api, null);
            var removals = 0;
            watcher.DeviceRemoved += () => removals++;

            device.Dispose();
            // After Dispose, an unplug must not reach the watcher's removal handler, and the
            // thread must end within five seconds.
            Hid.PullOut();

            Assert.True(thread.Join(5000));
            Assert.Equal(0, removals);
        }
    }
}
