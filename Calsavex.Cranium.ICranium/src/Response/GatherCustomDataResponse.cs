/*
 * Returned by IModule.GatherCustomData; it declares no members, so carries no data.
 */
namespace Calsavex.Cranium.ICranium.Response
{
    public class GatherCustomDataResponse
    {
    }
}
