namespace TlcConnectorApi
{
    /// <summary>
    /// The exception that is thrown when a reference is not found.
    /// </summary>
    public class ReferenceNotFound : DallavelException
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public ReferenceNotFound()
        {
        }
    }
}
