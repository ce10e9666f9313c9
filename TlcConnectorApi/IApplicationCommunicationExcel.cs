/*
 * Adds to the base application communication a settable virtual keyboard direction, column or row.
 */
namespace TlcConnectorApi
{
    /// <summary>
    /// Application Communication Excel.
    /// </summary>
    public interface IApplicationCommunicationExcel : IApplicationCommunication, IPolymorphObject
    {
        IoChannelVirtualKeyboardDirection Direction { get; set; }
    }
}
