using System;

namespace TlcConnectorApi
{
    /// <summary>
    /// Base interface to enable for polymorphism.
    /// </summary>
    public interface IPolymorphObject
    {
        /// <summary>
        /// Type of model full name.
        /// </summary>
        string TypeModelFullName { get; }
    }
}
