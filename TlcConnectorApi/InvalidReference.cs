namespace TlcConnectorApi
{
    /// <summary>
    /// The exception that is throw when an invalid reference format was provided.
    /// </summary>
    public class InvalidReference : DallavelException
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public InvalidReference()
        {
        }
    }
}
