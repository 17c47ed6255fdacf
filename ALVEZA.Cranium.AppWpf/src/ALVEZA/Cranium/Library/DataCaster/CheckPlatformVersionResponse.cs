/*
 * Answer to checkplatformversion: whether the client must upgrade before it runs.
 */
namespace ALVEZA.Cranium.Library.DataCaster
{
    public class CheckPlatformVersionResponse
    {
        public bool RequiresUpgrade { get; set; }
    }
}
