namespace TlcConnectorApi
{
    /// <summary>
    /// The exception that is thrown when an unexpected error occur during communication over BLE with the device.
    /// </summary>
    public abstract class DeviceCommunicationBleException : DeviceCommunicationException
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        protected DeviceCommunicationBleException()
        {
        }
    }
}
