/*
 * Answer to getpubliccert: the service's certificate in base64, without its private key.
 */
namespace ALVEZA.Cranium.Library.DataCaster
{
    public class GetPublicCertResponse
    {
        public string Certificate { get; set; }
    }
}
