namespace TlcConnectorApi
{
    /// <summary>
    /// Device Detector Manager.
    /// </summary>
    public interface IDeviceDetectorManager
    {
        /// <summary>
        /// The USB Device detector
        /// </summary>
        IDeviceDetector DeviceDetectorUsb { get; }
        /// <summary>
        /// The BLE Device detector
        /// </summary>
        IDeviceDetector DeviceDetectorBle { get; }
        /// <summary>
        /// Read-only BLE flag; the interface does not tie it to DeviceDetectorBle.
        /// </summary>
        bool HasBle { get; }
    }
}
