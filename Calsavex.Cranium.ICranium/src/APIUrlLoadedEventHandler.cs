/*
 * Signature of APIUrlLoaded handlers: the module as sender, the new URL in e.
 */
namespace Calsavex.Cranium.ICranium
{
    public delegate void APIUrlLoadedEventHandler(object sender, APIUrlLoadedArgs e);
}
