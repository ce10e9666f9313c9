using System;

namespace TlcConnectorApi
{
    /// <summary>
    /// Base class for all Dallavel exceptions.
    /// </summary>
    public class DallavelException : Exception
    {
        /// <inheritdoc/>
        public DallavelException()
            : base()
        {
        }

        /// <inheritdoc/>
        public DallavelException(string message)
            : base(message)
        {
        }

        /// <inheritdoc/>
        public DallavelException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
