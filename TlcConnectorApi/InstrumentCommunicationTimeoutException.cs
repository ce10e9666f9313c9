namespace TlcConnectorApi
{
    /// <summary>
    /// The exception that is thrown when a timeout occured during communication with the instrument.
    /// </summary>
    public class InstrumentCommunicationTimeoutException : InstrumentCommunicationException
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public InstrumentCommunicationTimeoutException()
        {
        }
    }
}
