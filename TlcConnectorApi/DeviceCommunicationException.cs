namespace TlcConnectorApi
{
    /// <summary>
    /// The exception that is thrown when an unexpected error occur during communication with the device.
    /// </summary>
    public class DeviceCommunicationException : DallavelException
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public DeviceCommunicationException()
        {
        }
    }
}
