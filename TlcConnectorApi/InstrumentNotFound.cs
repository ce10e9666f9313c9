namespace TlcConnectorApi
{
    /// <summary>
    /// The exception that is thrown when an instrument is not found.
    /// </summary>
    public class InstrumentNotFound : DallavelException
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public InstrumentNotFound()
        {
        }
    }
}
