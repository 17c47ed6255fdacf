namespace ALVEZA.Cranium.Library.DataCaster
{
    using System.Collections.Generic;

    /// <summary>
    /// One signed module: its payload (name, versionid), the module itself (mod) and its
    /// dependencies (dep), each a JWT.
    /// </summary>
    public class CRA
    {
        public string SignedPayLoad { get; set; }
        public string SignedMod { get; set; }
        public List<string> SignedDeps { get; set; }
    }
}
