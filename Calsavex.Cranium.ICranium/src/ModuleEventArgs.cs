/*
 * Data of ModuleEvent; it declares no members, so handlers learn only its type.
 */
namespace Calsavex.Cranium.ICranium
{
    using System;

    public class ModuleEventArgs : EventArgs
    {
    }
}
