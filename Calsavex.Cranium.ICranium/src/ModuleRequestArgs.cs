/*
 * Data of ModuleRequest, passed through IModule.RaiseModuleRequest; it declares no members.
 */
namespace Calsavex.Cranium.ICranium
{
    using System;

    public class ModuleRequestArgs : EventArgs
    {
    }
}
