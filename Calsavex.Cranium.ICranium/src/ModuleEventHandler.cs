/*
 * Signature of ModuleEvent handlers: the raising module as sender, then the event data.
 */
namespace Calsavex.Cranium.ICranium
{
    public delegate void ModuleEventHandler(object sender, ModuleEventArgs e);
}
