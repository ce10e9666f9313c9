using System;
using System.Collections.Generic;

namespace TlcConnectorApi
{
    /// <summary>
    /// A singleton allowing an application to access available devices.
    /// </summary>
    public interface ITlcConnector
    {
        /// <summary>
        /// The device detector manager.
        /// </summary>
        IDeviceDetectorManager DeviceDetectorManager { get; }

        /// <summary>
        /// Applicaiton communication manager.
        /// </summary>
        IApplicationCommunicationManager ApplicationCommunicationManager { get; }

        /// <summary>
        /// Available devices.
        /// </summary>
        IEnumerable<IDevice> Devices { get; }

        /// <summary>
        /// Instruments in foreground of the app.
        /// </summary>
        IEnumerable<IInstrumentTlc> Instruments { get; }

        /// <summary>
        /// Tlc-connector API version.
        /// </summary>
        string Version { get; }

        /// <summary>
        /// Uninstalls the device with the name of the Instrument.
        /// </summary>
        /// <param name="deviceName">The device name pseudo.</param>
        void UninstallDevice(string deviceName);

        /// <summary>
        /// Indicates whether the instrument is installed or not.
        /// </summary>
        /// <param name="instrumentSerial">The instrument serial number.</param>
        bool IsInstrumentInstalled(string instrumentSerial);

        /// <summary>
        /// Refresh Devices, re-use DeviceDetectorDispatchBehaviour.ChangeDeviceBehaviour
        /// </summary>
        void RefreshDevices();

        /// <summary>
        /// Indicates whether the instruments are refreshed or not.
        /// </summary>
        bool IsInstrumentRefreshing { get; }

        /// <summary>
        /// Refreshes the Instruments value by sending a command to the device.
        /// </summary>
        void RefreshInstrumentsValue();

        /// <summary>
        /// Move a device with a specific index.
        /// </summary>
        void MoveDevice(string deviceSerialNumber, int targetIndex);

        /// <summary>
        /// This is a method, unlike IsInstrumentRefreshing and the detectors' IsRunning, which are
        /// properties. Callers have to invoke it each time they need the state, because the
        /// interface has no event that signals a change. It takes no arguments, so it reports one
        /// state for the whole connector, not one per device.
        /// </summary>
        bool IsRunning();
    }
}
