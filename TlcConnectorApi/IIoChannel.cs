namespace TlcConnectorApi
{
    /// <summary>
    /// Base interface for the input/output channels of an application communication.
    /// </summary>
    public interface IIoChannel : IPolymorphObject
    {
    }
}
