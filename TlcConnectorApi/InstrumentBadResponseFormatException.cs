namespace TlcConnectorApi
{
    /// <summary>
    /// The exception that is thrown when a communication with the instrument is successful but response expected is not delivered.
    /// </summary>
    public class InstrumentBadResponseFormatException : InstrumentException
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public InstrumentBadResponseFormatException()
        {
        }
    }
}
