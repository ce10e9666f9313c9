namespace TlcConnectorApi
{
    /// <summary>
    /// Application Communication CSV
    /// </summary>
    public interface IApplicationCommunicationCsv : IApplicationCommunication, IPolymorphObject
    {
        /// <summary>
        /// Value export
        /// </summary>
        bool ExportValue { get; set; }
        /// <summary>
        /// Date export
        /// </summary>
        bool ExportDate { get; set; }
        /// <summary>
        /// Time export
        /// </summary>
        bool ExportTime { get; set; }
        /// <summary>
        /// Name export
        /// </summary>
        bool ExportInstrumentName { get; set; }
        /// <summary>
        /// Serial Number export
        /// </summary>
        bool ExportSerialNumber { get; set; }
        /// <summary>
        /// Reference export
        /// </summary>
        bool ExportReference { get; set; }
        /// <summary>
        /// FIle path
        /// </summary>
        string FilePath { get; set; }
    }
}
