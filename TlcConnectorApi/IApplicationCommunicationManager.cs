/*
 * Exposes a sequence of application communications plus five typed properties, one per kind, and
 * read-only state: the active name, a changing flag and the current instance, beside a settable
 * selection index.
 */
using System.Collections.Generic;

namespace TlcConnectorApi
{
    /// <summary>
    /// Application Communication Manager.
    /// </summary>
    public interface IApplicationCommunicationManager
    {
        IEnumerable<IApplicationCommunication> ApplicationCommunications { get; }
        IApplicationCommunicationQdas ApplicationCommunicationQdas { get; }
        IApplicationCommunicationStatExpress ApplicationCommunicationStatExpress { get; }
        IApplicationCommunicationExcel ApplicationCommunicationExcel { get; }
        IApplicationCommunicationCsv ApplicationCommunicationCsv { get; }
        IApplicationCommunicationCustom ApplicationCommunicationCustom { get; }
        string ActiveApplicationCommunication { get; }
        bool ActiveApplicationCommunicationIsChanging { get; }
        /// <summary>
        /// The only settable member; the active name and current instance expose no setters.
        /// </summary>
        int SelectedApplicationCommunicationIndex { get; set; }
        IApplicationCommunication CurrentApplicationCommunication { get; }
    }
}
