using System;

namespace TlcConnectorApi
{
    /// <summary>
    /// Exception launch if the channel virtual com defined on the instrument is not present on the sytem.
    /// </summary>
    public class NoVirtualComDefinedException : DallavelException
    {
        /// <summary>
        /// The Instrument specific
        /// </summary>
        public IInstrumentTlc Instrument { get; }

        /// <summary>
        /// Initialisation constructor
        /// </summary>
        public NoVirtualComDefinedException(IInstrumentTlc instrument)
        {
            // Set only here and the property has no setter, so handlers always see the instrument
            // passed in.
            Instrument = instrument;
        }
    }
}
