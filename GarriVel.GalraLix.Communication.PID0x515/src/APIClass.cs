/*
 * Sends lighting commands to a device through Hid as five-byte reports and follows insert and
 * remove events on a background thread. OpenDevice connects and opens the ELCColor interface, and
 * SendCommand turns a command block into a report. WriteStart switches to the UICOutput interface
 * and to feature reports until WriteFinished switches back. RegisterForWatcherEvents starts a
 * consumer thread and subscribes handlers that queue actions under a lock on the queue and then
 * signal an AutoResetEvent. The consumer opens or closes the device for each action, and Dispose
 * stops it, unsubscribes and joins it before closing the event.
 */
using System;
using System.Collections.Generic;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.GalraLix.Communication.Core.Classes;
using GarriVel.MasterIOBoard.Communication.Core;
using GarriVel.GalraLix.Communication.PID0x512.Classes;
using System.Threading;


namespace GarriVel.GalraLix.Communication.PID0x515.Classes
{
    public class APIClass : LightsAPI, IDisposable
    {
        /// <summary>
        /// Filled by the watcher handlers and emptied by the consumer thread; both sides lock the
        /// queue object itself with Monitor.
        /// </summary>
        private readonly Queue<DeviceAction> queue = new Queue<DeviceAction>();

        private const int REPORT_LENGTH = 5;
        private const int EXPLICIT_FORMAT_LENGTH = 12;

        /// <summary>
        /// Picks the first report byte (0x06 or 0x07) and whether SendCommand sends an output
        /// report or a feature report; WriteStart sets it and WriteFinished clears it.
        /// </summary>
        bool writeMode = false;

        Thread threadDeviceAction;
        /// <summary>
        /// Auto-reset, so each Set releases a single WaitOne in the consumer loop.
        /// </summary>
        readonly AutoResetEvent threadDeviceActionWait = new AutoResetEvent(false);
        /// <summary>
        /// Cleared by Dispose to end the consumer loop.
        /// </summary>
        bool continueRunning = true;

        public HIDDeviceWatcher Watcher { private get; set; }

        /// <summary>
        /// Reflects Hid.isConnected, while Status reflects Hid.IsOpen, so a device can count as
        /// connected while Status still reports FX_Not_Connected.
        /// </summary>
        public bool IsConnected { get { return Hid.isConnected; } }

        public DeviceStatus Status
        {
            get
            {
                if (!Hid.IsOpen)
                    return DeviceStatus.FX_Not_Connected;
                return DeviceStatus.Ok;
            }
        }

        public bool IsWritingFirmware
        {
            get { return false; }
        }
        public DeviceStatus OpenDevice()
        {
            bool isConnected = Hid.IsConnected;
            // Connects only when not yet connected, then opens the ELCColor interface only if that
            // connection succeeded.
            if (!isConnected)
                {
                    Hid.ConnectDevice();
                    isConnected = Hid.IsConnected;
                }
            if (isConnected)
                Hid.FindAfxCapableDeviceInterface(DeviceSettings.ProductId, (int)AfxCollections.ELCColor);

            // The result depends on whether an interface is open, so a connection whose interface
            // was not found gives FX_Not_Connected.
            if (!Hid.IsOpen)
                return DeviceStatus.FX_Not_Connected;
            return DeviceStatus.Ok;
        }

        public DeviceStatus SendResetCommand(ResetModifiers resetModifier)
        {
            if (!Hid.IsOpen)
                return DeviceStatus.FX_Not_Connected;
            return DeviceStatus.ResetAllOk;
        }

        /// <summary>
        /// Sends a command to the board by interpreting the byte array according to the API and board specifications.
        /// </summary>
        /// <param name="packet">Byte array containing the Command Block of the current command.</param>
        /// <returns>The success or failure result of the command.</returns>
        public bool SendCommand(byte[] packet)
        {
            if (!IsConnected)
                return false;

            // Only commands with header 0x03 reach the device; any other header is reported as
            // success and nothing is sent.
            if (packet[(int)PackageLayout.CommandHeader] != 0x03)
                return true;
             
            // A 12-byte explicit packet is translated into the optimized format first; packets of
            // any other length are used as they are.
            if (packet.Length == EXPLICIT_FORMAT_LENGTH)
                packet = PackageTranslator.FromExplicit12CommandsToOptimized9CommandsFormat(packet);

            byte[] report = new byte[REPORT_LENGTH];
            report[0] = !writeMode ? (byte)0x06 : (byte)0x07;
            // Example: packet[6] = 0xAB and packet[7] = 0xCD give the report 06 0A 0B 0C 64
            // outside write mode; the low nibble of packet[7] is not sent.
            report[1] = (byte)(packet[6] >> 4);
            report[2] = (byte)(packet[6] & 0xF);
            report[3] = (byte)(packet[7] >> 4);
            report[4] = 0x64;

            IntPtr handle = Hid.GetDeviceHandle();

            return !writeMode ? Hid.SendOutReport(handle, report, REPORT_LENGTH) : Hid.SendFeatureReport(handle, report, REPORT_LENGTH);
        }
        /// <summary>
        /// Sends a command to the board by interpreting the byte array according to the API and board specifications.
        /// </summary>
        /// <param name="command">Byte array containing the Command Block of the current command.</param>
        /// <param name="timeout">Method time-out in milliseconds</param>
        /// <returns>The success or failure result of the command.</returns>
        public bool SendCommand(byte[] command, int timeout)
        {
            // Delegates to the one-argument overload, so both behave identically.
            return SendCommand(command);
        }

        public bool SendStartCommand(bool overridePowerStatus)
        {
            return true;
        }
        
        public bool SendTimingCommand(int timing, double shortActionDuration)
        {
            return true;
        }

        public bool ReadModel(out string response)
        {
            response = "Merciless";
            return true;
        }

        public bool GetFirmwareVersion(out int version)
        {
            version = 0;
            return true;
        }

        public bool WriteModel(string modelName)
        {
            return true;
        }

        #region Write mode

        public bool WriteStart(DataID id)
        {
            // The flag is set before reopening so that later SendCommand calls use feature reports
            // on the newly opened interface.
            writeMode = true;
            closeHidDevice();
            // Any open handle is closed first, and the result is whether the UICOutput interface
            // could be opened.
            return Hid.FindAfxCapableDeviceInterface(DeviceSettings.ProductId, (int)AfxCollections.UICOutput);
        }

        public bool WriteFinished()
        {
            writeMode = false;
            closeHidDevice();
            return Hid.FindAfxCapableDeviceInterface(DeviceSettings.ProductId, (int)AfxCollections.ELCColor);
        }

        private void closeHidDevice()
        {
            // Closes only when open, so repeated calls do nothing.
            if (Hid.IsOpen)
                Hid.CloseDevice(Hid.GetDeviceHandle());
        }

        public bool ClearVisualization(DataID id)
        {
            return true;
        }

        #endregion

        #region Firmware upgrade methods
        public bool WriteFirmware(string romFile, bool percent)
        {
            return true;
        }

        #endregion

        #region LightColorController Members

        public List<uint> ReadLedColorDefaults()
        {
            return null;
        }

        #endregion

        #region Pending
        private DeviceStatus forceOpenELCDevice()
        {
            // Unlike OpenDevice, this connects even when already connected, and it opens the
            // interface only when the connected product id matches.
            Hid.ConnectDevice();
            
            if (Hid.IsConnected && (Hid.GetPID() == DeviceSettings.ProductId))
                Hid.FindAfxCapableDeviceInterface(DeviceSettings.ProductId, (int)AfxCollections.ELCColor);

            if (!Hid.IsOpen)
                return DeviceStatus.FX_Not_Connected;
            return DeviceStatus.Ok;
        }

        public DeviceStatus ForceConnection()
        {
            return forceOpenELCDevice();
        }

        public void EnteringIntoS3()
        {
        }

        public void ResumingFromS3()
        {
        }

        public bool SetDimligths(DimLigthsMode mode, int brightness)
        {
            return false;
        }

        public void ReadPseudoDeviceStatus(ref bool isPseudoDeviceConnected, ref bool isPseudoDeviceON)
        {
        }

        #endregion

        #region Watcher events
        public void RegisterForWatcherEvents()
        {
            // With no watcher, no thread is started, and Dispose then skips the Join.
            if (Watcher == null)
                return;

            queue.Clear();
            // Background thread, so it does not keep the process alive on exit; a new thread is
            // created on each call.
            threadDeviceAction = new Thread(consumeQueue) { Priority = ThreadPriority.Lowest, IsBackground = true };
            threadDeviceAction.Start();

            Watcher.DeviceInserted += watcher_DeviceInserted;
            Watcher.DeviceRemoved += watcher_DeviceRemoved;
            Watcher.Start();
        }
        private void consumeQueue()
        {
            while (continueRunning)
            {
                // When the queue is empty, the thread blocks until a handler or Dispose sets the
                // event.
                if (queue.Count > 0)
                {
                    DeviceAction nextAction = DeviceAction.None;
                    // If the lock is not taken within 5 seconds, the action stays None and the
                    // switch does nothing, and the item stays queued for the next pass.
                    if (Monitor.TryEnter(queue, 5000))
                    {
                        nextAction = queue.Dequeue();
                        Monitor.Exit(queue);
                    }

                    switch (nextAction)
                    {
                        case DeviceAction.Connected:
                            // Opens only when not connected, so repeated insert events do not
                            // reopen the device.
                            if (!IsConnected)
                                OpenDevice();
                            break;

                        case DeviceAction.Disconnected:
                            if (IsConnected)
                            {
                                // Clears the flags on Hid directly so that IsConnected and Status
                                // report the loss at once.
                                Hid.isConnected = false;
                                Hid.CloseDevice(Hid.GetDeviceHandle());
                                Hid.isOpen = false;
                            }
                            break;
                    }
                }
                else threadDeviceActionWait.WaitOne();
            }
        }
        private void watcher_DeviceInserted()
        {
            // If the lock is not taken within 5 seconds, the event is not queued.
            if (Monitor.TryEnter(queue, 5000))
            {
                queue.Enqueue(DeviceAction.Connected);
                Monitor.Exit(queue);
                threadDeviceActionWait.Set();
            }
        }

        private void watcher_DeviceRemoved()
        {
            if (Monitor.TryEnter(queue, 5000))
            {
                    queue.Enqueue(DeviceAction.Disconnected);
                Monitor.Exit(queue);
                threadDeviceActionWait.Set();
            }
        }
        #endregion

        public void Dispose()
        {
            // The flag is cleared before the event is set, so a consumer woken from WaitOne sees
            // false and leaves the loop.
            continueRunning = false;
            threadDeviceActionWait.Set();

            if (Watcher != null)
            {
                Watcher.DeviceInserted -= watcher_DeviceInserted;
                Watcher.DeviceRemoved -= watcher_DeviceRemoved;
                Watcher.Stop();
            }

            // The handle is closed only after the consumer thread has left its loop and no longer
            // waits on it.
            if (threadDeviceAction != null)
                threadDeviceAction.Join();
            threadDeviceActionWait.Close();
        }
    }
}
