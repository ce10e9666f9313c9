namespace TlcConnectorApi
{
    /// <summary>
    /// The exception that is thrown when an unexpected error occur during connection to the device or after loss of connection.
    /// </summary>
    public class DeviceCommunicationBleConnectionException : DeviceCommunicationBleException
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public DeviceCommunicationBleConnectionException()
        {
        }
    }
}
