namespace TlcConnectorApi
{
    /// <summary>
    /// Direction of the virtual keyboard after a value is written.
    /// </summary>
    public enum IoChannelVirtualKeyboardDirection
    {
        /// <summary>
        /// New column.
        /// </summary>
        NewColumn = 0,

        /// <summary>
        /// New row.
        /// </summary>
        NewRow = 1,
    }
}
