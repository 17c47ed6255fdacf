/*
 * Tests VerifySignature with self-signed RSA certificates made per run and JWTs holding one name
 * claim: a pair signed by the pinned certificate passes, while a tampered payload, a token from
 * another key and a pair signed by an unpinned certificate each fail.
 */
using ALVEZA.Cranium.AppWpf.Classes;
using Microsoft.IdentityModel.Tokens;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Xunit;

namespace ALVEZA.Cranium.AppWpf.Tests
{
    public class GlobalTests
    {
        private static X509Certificate2 NewCertificate()
        {
            var request = new CertificateRequest("CN=Test", RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return request.CreateSelfSigned(System.DateTimeOffset.Now.AddDays(-1), System.DateTimeOffset.Now.AddDays(1));
        }

        private static string Sign(X509Certificate2 certificate, string name)
        {
            var token = new JwtSecurityToken(new JwtHeader(new X509SigningCredentials(certificate)), new JwtPayload { ["name"] = name });
            return new JwtSecurityTokenHandler().WriteToken(token);
        }

        [Fact]
        public void VerifySignatureAcceptsOnlyTokensSignedWithThePinnedCertificatesKey()
        {
            var certificate = NewCertificate();
            byte[] publicCertificate = certificate.Export(X509ContentType.Cert);
            var tokens = new List<string>() { Sign(certificate, "PresentationLoader"), Sign(certificate, "mod") };
            // Pins on the shared singleton, overriding whatever CRANIUM_CERT_SHA256 gave.
            Global.Instance.PinnedCertificateHash = certificate.GetCertHashString(HashAlgorithmName.SHA256);

            Assert.True(Global.Instance.VerifySignature(tokens, publicCertificate));

            string[] parts = tokens[1].Split('.');
            // Swaps the payload but keeps the old signature, which then no longer matches the
            // signed header and payload.
            parts[1] = Base64UrlEncoder.Encode("{\"name\":\"other\"}");
            Assert.False(Global.Instance.VerifySignature(new List<string>() { tokens[0], string.Join(".", parts) }, publicCertificate));

            Assert.False(Global.Instance.VerifySignature(new List<string>() { tokens[0], Sign(NewCertificate(), "mod") }, publicCertificate));

            var served = NewCertificate();
            // Each token is validly signed, but the certificate's hash is not the pin, so the
            // check fails before any token is read.
            Assert.False(Global.Instance.VerifySignature(new List<string>() { Sign(served, "PresentationLoader"), Sign(served, "mod") }, served.Export(X509ContentType.Cert)));
        }
    }
}
