namespace TlcConnectorApi
{
    /// <summary>
    /// The exception that is thrown when a command is not supported by the instrument.
    /// </summary>
    public class CommandNotFoundException : InstrumentException
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public CommandNotFoundException()
        {
        }
    }
}
