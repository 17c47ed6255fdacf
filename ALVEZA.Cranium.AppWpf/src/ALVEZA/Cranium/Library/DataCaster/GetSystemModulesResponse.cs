/*
 * Whether any module is out of date, with the signed modules that replace them.
 */
namespace ALVEZA.Cranium.Library.DataCaster
{
    using System.Collections.Generic;

    public class GetSystemModulesResponse
    {
        public bool HasOutOfDate { get; set; }
        public List<CRA> CRAs { get; set; }
    }
}
