/*
 * Two signed tokens: one holding the public certificate, one holding startup settings.
 */
namespace ALVEZA.Cranium.Library.DataCaster
{
    public class GetInitialDataResponse
    {
        public string PubCertCFG { get; set; }
        public string StartupCFG { get; set; }
    }
}
