// Stand-in for the USB HID device driver that APIClass talks to: it simulates one device, attached
// at start with product id 0x0515, and keeps the reports it receives. PlugIn and PullOut simulate
// attaching and removing a device and raise the matching WMI event.
using System;
using System.Collections.Generic;
using System.Management;

namespace GarriVel.MasterIOBoard.Communication.Core
{
    public enum AfxCollections
    {
        ELCColor,
        UICOutput
    }

    public static class Hid
    {
        public static bool isConnected;
        public static bool isOpen;

        private static bool attached = true;
        private static int attachedProductId = 0x0515;
        private static int openCollection = -1;

        public static readonly List<byte[]> OutputReports = new List<byte[]>();
        public static readonly List<byte[]> FeatureReports = new List<byte[]>();

        public static bool IsConnected { get { return isConnected; } }
        public static bool IsOpen { get { return isOpen; } }

        public static void PlugIn(int productId)
        {
            attached = true;
            attachedProductId = productId;
            ManagementEventWatcher.Raise("__InstanceCreationEvent");
        }

        public static void PullOut()
        {
            attached = false;
            openCollection = -1;
            ManagementEventWatcher.Raise("__InstanceDeletionEvent");
        }

        public static void ConnectDevice()
        {
            isConnected = attached;
        }

        public static int GetPID()
        {
            return attachedProductId;
        }

        public static bool FindAfxCapableDeviceInterface(int productId, int collection)
        {
            isOpen = isConnected && attached && productId == attachedProductId;
            openCollection = isOpen ? collection : -1;
            return isOpen;
        }

        public static IntPtr GetDeviceHandle()
        {
            return new IntPtr(openCollection + 1);
        }

        public static void CloseDevice(IntPtr handle)
        {
            if (handle.ToInt32() == openCollection + 1)
                openCollection = -1;
        }

        public static bool SendOutReport(IntPtr handle, byte[] report, int length)
        {
            return receive(handle, AfxCollections.ELCColor, report, length, OutputReports);
        }

        public static bool SendFeatureReport(IntPtr handle, byte[] report, int length)
        {
            return receive(handle, AfxCollections.UICOutput, report, length, FeatureReports);
        }

        private static bool receive(IntPtr handle, AfxCollections collection, byte[] report, int length, List<byte[]> received)
        {
            if (openCollection != (int)collection || handle.ToInt32() != openCollection + 1)
                return false;

            var copy = new byte[length];
            Array.Copy(report, copy, length);
            received.Add(copy);
            return true;
        }
    }
}
