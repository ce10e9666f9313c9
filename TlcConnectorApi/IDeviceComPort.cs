/*
 * Pairs a read-only device with its read-only virtual COM channel.
 */
namespace TlcConnectorApi
{
    public interface IDeviceComPort
    {
        IDevice Device { get; }
        IIoChannelVirtualCom VirtualCom { get; }

    }
}
