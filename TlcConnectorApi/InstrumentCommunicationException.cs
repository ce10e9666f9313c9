namespace TlcConnectorApi
{
    /// <summary>
    /// The exception that is thrown when an unexpected error occur during communication with the instrument.
    /// </summary>
    public class InstrumentCommunicationException : InstrumentException
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public InstrumentCommunicationException()
        {
        }
    }
}
