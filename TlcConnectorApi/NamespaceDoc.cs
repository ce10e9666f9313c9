/*
 * Declares a memberless internal class, visible only within its own assembly.
 */
using System.Runtime.CompilerServices;

namespace TlcConnectorApi
{
    internal class NamespaceDoc
    {
    }
}
