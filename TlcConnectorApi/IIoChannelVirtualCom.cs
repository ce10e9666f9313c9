namespace TlcConnectorApi
{
    /// <summary>
    /// Interface for channel virtual com.
    /// </summary>
    public interface IIoChannelVirtualCom : IIoChannel, IPolymorphObject
    {
        /// <summary>
        /// Settable directly or through SetPortIndex; the index is unsigned.
        /// </summary>
        uint PortIndex { get; set; }
        void SetPortIndex(uint portIndex);
    }
}
