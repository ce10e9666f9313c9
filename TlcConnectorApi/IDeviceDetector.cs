using System.Collections.Generic;

namespace TlcConnectorApi
{
    /// <summary>
    /// An interface to manage device detector.
    /// </summary>
    public interface IDeviceDetector
    {
        /// <summary>
        /// Start.
        /// </summary>
        void Start();

        /// <summary>
        /// Stop.
        /// </summary>
        void Stop();

        /// <summary>
        /// Indicate whether the device detector is running or not.
        /// </summary>
        bool IsRunning { get; }

        /// <summary>
        /// Indicate whether the device discovery is running or not.
        /// </summary>
        bool IsDiscoveryRunning { get; }

        /// <summary>
        /// Indicate whether the auto install is enabled or not.
        /// </summary>
        bool IsAutoInstallEnabled { get; }

        /// <summary>
        /// Indicate whether the auto start as ble detector or not.
        /// </summary>
        bool IsAutoStartEnabled { get; }

        /// <summary>
        /// Indicate whether the add device is enabled or not.
        /// </summary>
        bool CanAddDevice { get; }

        /// <summary>
        /// Install a TLC-Wifi device.
        /// </summary>
        /// <param name="deviceName">The device name pseudo.</param>
        void InstallDevice(string deviceName);

        /// <summary>
        /// Available devices.
        /// </summary>
        IEnumerable<IDevice> AvailableDevices { get; }
    }
}
