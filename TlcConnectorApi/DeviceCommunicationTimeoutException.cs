namespace TlcConnectorApi
{
    /// <summary>
    /// The exception that is thrown when a timeout occured during communication with the device.
    /// </summary>
    public class DeviceCommunicationTimeoutException : DeviceCommunicationException
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public DeviceCommunicationTimeoutException()
        {
        }
    }
}
