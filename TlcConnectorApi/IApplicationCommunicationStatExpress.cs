using System.Collections.Generic;

namespace TlcConnectorApi
{
    /// <summary>
    /// Application Communication Stat Express.
    /// </summary>
    public interface IApplicationCommunicationStatExpress : IApplicationCommunication, IPolymorphObject
    {
        /// <summary>
        /// List of all devices port index
        /// </summary>
        IEnumerable<IDeviceComPort> DevicesPortIndex { get; }
        /// <summary>
        /// Must refresh devices to get values before calling this property.
        /// </summary>
        uint[] AvailableComPorts { get; }

    }
}
