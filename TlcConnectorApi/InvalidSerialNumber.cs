namespace TlcConnectorApi
{
    /// <summary>
    /// The exception that is throw when an invalid serial number format was provided.
    /// </summary>
    public class InvalidSerialNumber : DallavelException
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public InvalidSerialNumber()
        {
        }
    }
}
