namespace TlcConnectorApi
{
    /// <summary>
    /// The exception that is thrown when the device is busy.
    /// </summary>
    public class DeviceCommunicationBleBusyException : DeviceCommunicationBleException
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public DeviceCommunicationBleBusyException()
        {
        }
    }
}
