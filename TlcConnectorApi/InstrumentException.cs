namespace TlcConnectorApi
{
    /// <summary>
    /// The exception that is thrown when an unexpected error occur during communication with the instrument.
    /// </summary>
    public abstract class InstrumentException : DallavelException
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        protected InstrumentException()
        {
        }
    }
}
