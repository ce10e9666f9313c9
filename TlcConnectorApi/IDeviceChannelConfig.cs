/*
 * Pairs a read-only device with a settable unsigned channel number.
 */
namespace TlcConnectorApi
{
    public interface IDeviceChannelConfig
    {
        IDevice Device { get; }
        uint Channel { get; set; }

    }
}
