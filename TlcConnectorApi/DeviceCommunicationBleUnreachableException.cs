namespace TlcConnectorApi
{
    /// <summary>
    /// The exception that is thrown when an unexpected error occur during connection to the device like device maximum is already reached.
    /// </summary>
    public class DeviceCommunicationBleUnreachableException : DeviceCommunicationBleConnectionException
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public DeviceCommunicationBleUnreachableException()
        {
        }
    }
}
