/*
 * Version ids the client already holds; the service skips modules among them.
 */
namespace ALVEZA.Cranium.Library.DataCaster
{
    using System.Collections.Generic;

    public class GetSystemModulesRequest
    {
        public List<int> VersionIds { get; set; }
    }
}
