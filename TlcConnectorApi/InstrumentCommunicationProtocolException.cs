using System;

namespace TlcConnectorApi
{
    /// <summary>
    /// Exception when message content between device and instrument is not respected.
    /// </summary>
    public class InstrumentCommunicationProtocolException : InstrumentException
    {
        /// <summary>
        /// Error describing the protocol issue.
        /// </summary>
        public string Error { get; }

        /// <summary>
        /// Initialisation constructor.
        /// </summary>
        public InstrumentCommunicationProtocolException(string error)
        {
            // Stored as given; the property has no setter, so handlers read exactly this text.
            Error = error;
        }
    }
}
