/*
 * Carries the URL that a module's APIUrl has just changed to.
 */
namespace Calsavex.Cranium.ICranium
{
    using System;

    public class APIUrlLoadedArgs : EventArgs
    {
        public string APIUrl { get; set; }
    }
}
