using System.Collections.Generic;

namespace TlcConnectorApi
{
    /// <summary>
    /// Application Communication Qdas.
    /// </summary>
    public interface IApplicationCommunicationQdas : IApplicationCommunication, IPolymorphObject
    {
        /// <summary>
        /// Allow the Port Com index
        /// </summary>
        bool SendUnit { get; set; }
        /// <summary>
        /// Port Com index
        /// </summary>
        uint ComPortIndex { get; set; }
        /// <summary>
        /// List device port Com index
        /// </summary>
        IEnumerable<IDeviceChannelConfig> DevicesChannel { get; }
        /// <summary>
        /// Set port index
        /// </summary>
        void SetComPortIndex(uint comPortIndex);

        /// <summary>
        /// Must refresh devices to get values before calling this property.
        /// </summary>
        uint[] AvailableComPorts { get; }
    }
}
