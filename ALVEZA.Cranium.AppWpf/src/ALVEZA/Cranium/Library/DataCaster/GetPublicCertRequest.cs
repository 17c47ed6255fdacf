/*
 * Empty request body for getpubliccert, which takes no parameters.
 */
namespace ALVEZA.Cranium.Library.DataCaster
{
    public class GetPublicCertRequest
    {
    }
}
