/*
 * The client's version parts and environment; the stub service compares Major.Minor.Build.Revision
 * against its minimum version.
 */
namespace ALVEZA.Cranium.Library.DataCaster
{
    public class CheckPlatformVersionRequest
    {
        public int Major { get; set; }
        public int Minor { get; set; }
        public int Build { get; set; }
        public int Revision { get; set; }
        public string CurrentRunningFramework { get; set; }
        public string OS { get; set; }
    }
}
