namespace TlcConnectorApi
{
    /// <summary>
    /// The exception that is thrown when the device answer to a BLE request indicate that the communication channel is already in use.
    /// </summary>
    public class ChannelAlreadyInUseException : DallavelException
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public ChannelAlreadyInUseException()
        {
        }
    }
}
