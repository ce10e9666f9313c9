namespace TlcConnectorApi
{
    /// <summary>
    /// An interface to access devices.
    /// </summary>
    public interface IDevice : IPolymorphObject
    {
        /// <summary>
        /// The attached instrument.
        /// </summary>
        IInstrumentTlc Instrument { get; }

        /// <summary>
        /// The device name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The device label.
        /// </summary>
        string Label { get; }

        /// <summary>
        /// Indicate whether the device is connected or not.
        /// </summary>
        /// <remarks>The device is connected when it's recognized by the windows operating system.</remarks>
        bool IsConnected { get; }

        /// <summary>
        /// Indicate the device is connecting or not.
        /// </summary>
        bool IsConnecting { get; }

        /// <summary>
        /// Indicate whether the device is a master or not.
        /// </summary>
        bool HasInstrument { get; }
        
        /// <summary>
        /// Connect to the device.
        /// </summary>
        void Connect();

        /// <summary>
        /// Send a command to the device.
        /// </summary>
        /// <param name="command">Command.</param>
        void SendCommand(string command);

        /// <summary>
        /// Read a response from the device.
        /// </summary>
        /// <returns>A response to a previously sent command.</returns>
        string ReadResponse();

        /// <summary>
        /// Disconnect to the device.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Uninstall the device.
        /// </summary>
        void Uninstall();
    }
}
