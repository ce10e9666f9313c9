namespace TlcConnectorApi
{
    /// <summary>
    /// Manage the application communication.
    /// </summary>
    public interface IApplicationCommunication : IPolymorphObject
    {
        /// <summary>
        /// Name of the current application connection.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Obtain the string to send to the application.
        /// </summary>
        string GetApplicationInfo(string deviceId);
    }
}
