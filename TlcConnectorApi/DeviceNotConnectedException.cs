namespace TlcConnectorApi
{
    /// <summary>
    /// The exception that is thrown when a communication occured during a communication channel is not open.
    /// </summary>
    public class DeviceNotConnectedException : DeviceCommunicationException
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public DeviceNotConnectedException()
        {
        }
    }
}
