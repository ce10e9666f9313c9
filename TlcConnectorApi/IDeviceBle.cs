using System;

namespace TlcConnectorApi
{
    /// <summary>
    /// An interface to access BLE devices.
    /// </summary>
    public interface IDeviceBle : IDevice, IPolymorphObject
    {
        /// <summary>
        /// The battery level.
        /// </summary>
        double BatteryLevel { get; }

        /// <summary>
        /// Indicate whether the RSSI is set or not.
        /// </summary>
        bool HasRssi { get; }

        /// <summary>
        /// The RSSI (Received Signal Strength Indicator) in dB.
        /// </summary>
        /// <remarks>Range from -127 to 20.</remarks>
        double Rssi { get; }

        /// <summary>
        /// Refresh RSSI.
        /// </summary>
        void RefreshRssi();

        /// <summary>
        /// The delay before the device goes in sleep mode after the last communication in minutes.
        /// </summary>
        int SleepDelayMin { get; set; }

        /// <summary>
        /// Set delay before device sleeps in minutes.
        /// </summary>
        /// <param name="sleepDelayMin">Sleep delay in minutes.</param>
        void SetSleepDelay(int sleepDelayMin);

        /// <summary>
        /// Refresh Sleep Delay.
        /// </summary>
        void RefreshSleepDelay();
    }
}
