namespace TlcConnectorApi
{
    /// <summary>
    /// Interface for channel file.
    /// </summary>
    public interface IIoChannelFile : IIoChannel, IPolymorphObject
    {
        /// <summary>
        /// Name of the file path
        /// </summary>
        string FilePath { get; set; }
    }
}
