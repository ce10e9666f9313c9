namespace TlcConnectorApi
{
    /// <summary>
    /// The exception that is thrown when a communication with the instrument is unsuccessful and instrument is disconnected or device is not powered.
    /// </summary>
    public class InstrumentNotConnectedException : InstrumentException
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public InstrumentNotConnectedException()
        {
        }
    }
}
