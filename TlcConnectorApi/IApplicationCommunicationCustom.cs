using System;
using System.Collections.Generic;

namespace TlcConnectorApi
{
    /// <summary>
    /// Application Communication Custom.
    /// </summary>
    public interface IApplicationCommunicationCustom : IApplicationCommunication, IPolymorphObject
    {
        /// <summary>
        /// Format of the measure
        /// </summary>
        string Format { get; set; }
        /// <summary>
        /// Decimal separator
        /// </summary>
        string DecimalSeparator { get; set; }
        /// <summary>
        /// No setter here; callers cannot assign the channel object directly.
        /// </summary>
        IIoChannel IoChannel { get; }
        IEnumerable<Tuple<string>> IoChannelTypeList { get; }
        IEnumerable<IDeviceChannelConfig> DevicesChannel { get; }
        int SelectedIndexIoChannelType { get; set; }
        /// <summary>
        /// Takes the channel as a string, unlike the index-based SelectedIndexIoChannelType.
        /// </summary>
        void SetIoChannel(string ioChannel);
    }
}
