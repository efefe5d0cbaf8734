// Stand-in for LibUsbDotNet, the USB library, which is not served here. A module is a device and
// is not rebuilt: no USB device is ever attached, so UsbDevice.OpenUsbDevice finds nothing and the
// device notifier raises nothing. Only the types and members that AnalisadorLogico2 uses are here.
using System;
using System.Collections.Generic;
using System.Linq;
using LibUsbDotNet.DeviceNotify;
using LibUsbDotNet.DeviceNotify.Info;
using LibUsbDotNet.Main;
using LibUsbDotNet.WinUsb;

namespace LibUsbDotNet
{
    public interface IUsbDevice
    {
        bool SetConfiguration(byte config);

        bool ClaimInterface(int interfaceID);
    }

    public abstract class UsbDevice
    {
        /// <summary>
        /// The devices attached to this machine: none.
        /// </summary>
        public static IReadOnlyList<UsbRegistry> AllDevices { get; } = new UsbRegistry[0];

        public static UsbDevice OpenUsbDevice(Predicate<UsbRegistry> usbRegistryPredicate) =>
            AllDevices.Where(n => usbRegistryPredicate(n)).Select(n => n.Device).FirstOrDefault();

        public abstract bool IsOpen { get; }

        public abstract bool Open();

        public abstract bool Close();

        public abstract UsbEndpointReader OpenEndpointReader(ReadEndpointID readEndpointID);

        public abstract UsbEndpointWriter OpenEndpointWriter(WriteEndpointID writeEndpointID);
    }

    /// <summary>
    /// An endpoint that reads from a device; DataReceived is raised on the reader's own thread.
    /// </summary>
    public abstract class UsbEndpointReader : IDisposable
    {
        public event EventHandler<EndpointDataEventArgs> DataReceived;

        public virtual bool DataReceivedEnabled { get; set; }

        public abstract ErrorCode Read(byte[] buffer, int timeout, out int transferLength);

        public abstract bool Flush();

        public abstract void ReadFlush();

        public abstract void Dispose();

        protected void OnDataReceived(EndpointDataEventArgs e) => DataReceived?.Invoke(this, e);
    }

    public abstract class UsbEndpointWriter : IDisposable
    {
        public abstract ErrorCode Write(byte[] buffer, int timeout, out int transferLength);

        public abstract bool Flush();

        public abstract void Dispose();
    }
}

namespace LibUsbDotNet.Main
{
    public enum ErrorCode
    {
        Success = 0
    }

    public enum ReadEndpointID : byte
    {
        Ep01 = 0x81,
        Ep03 = 0x83
    }

    public enum WriteEndpointID : byte
    {
        Ep01 = 0x01,
        Ep03 = 0x03
    }

    /// <summary>
    /// One attached device as the system lists it.
    /// </summary>
    public abstract class UsbRegistry
    {
        public abstract int Vid { get; }

        public abstract int Pid { get; }

        public abstract UsbDevice Device { get; }
    }

    public class UsbDeviceFinder
    {
        public UsbDeviceFinder(int vid, int pid)
        {
            Vid = vid;
            Pid = pid;
        }

        public int Vid { get; }

        public int Pid { get; }

        public bool Check(UsbRegistry usbRegistry) => usbRegistry.Vid == Vid && usbRegistry.Pid == Pid;
    }

    public class EndpointDataEventArgs : EventArgs
    {
        public EndpointDataEventArgs(byte[] buffer, int count)
        {
            Buffer = buffer;
            Count = count;
        }

        public byte[] Buffer { get; }

        public int Count { get; }
    }
}

namespace LibUsbDotNet.WinUsb
{
    public abstract class WinUsbDevice : UsbDevice
    {
        public abstract bool GetAssociatedInterface(byte associatedInterfaceIndex, out WinUsbDevice usbDevice);
    }
}

namespace LibUsbDotNet.DeviceNotify.Info
{
    public interface IUsbDeviceNotifyInfo
    {
        int IdVendor { get; }

        int IdProduct { get; }
    }
}

namespace LibUsbDotNet.DeviceNotify
{
    public enum EventType
    {
        DeviceArrival,
        DeviceRemoveComplete
    }

    public class DeviceNotifyEventArgs : EventArgs
    {
        public DeviceNotifyEventArgs(EventType eventType, IUsbDeviceNotifyInfo device)
        {
            EventType = eventType;
            Device = device;
        }

        public EventType EventType { get; }

        public IUsbDeviceNotifyInfo Device { get; }
    }

    public interface IDeviceNotifier
    {
        bool Enabled { get; set; }

        event EventHandler<DeviceNotifyEventArgs> OnDeviceNotify;
    }

    public static class DeviceNotifier
    {
        public static IDeviceNotifier OpenDeviceNotifier() => new SilentDeviceNotifier();

        /// <summary>
        /// No device is ever plugged in or out here, so it raises nothing.
        /// </summary>
        private sealed class SilentDeviceNotifier : IDeviceNotifier
        {
            public bool Enabled { get; set; }

            public event EventHandler<DeviceNotifyEventArgs> OnDeviceNotify
            {
                add { }
                remove { }
            }
        }
    }
}
