/*
 * The client's shared state: the HTTP client to its service, the service's public certificate and
 * the logo of the startup configuration, and the check of signed tokens against that certificate,
 * which must be the one pinned by its SHA-256 hash in CRANIUM_CERT_SHA256.
 */
using Microsoft.IdentityModel.Tokens;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace ALVEZA.Cranium.AppWpf.Classes
{
    public sealed class Global
    {
        /// <summary>
        /// The private constructor makes this the only instance, so the client, certificate, logo
        /// and pin are shared by every caller, tests included.
        /// </summary>
        public static Global Instance { get; } = new Global();

        private Global()
        {
        }

        public HttpClient Client { get; set; }

        public byte[] PublicCertificate { get; set; }

        public byte[] Logo { get; set; }

        /// <summary>
        /// Read once, when Instance is built; if the variable is unset the pin is null and every
        /// certificate fails the hash check.
        /// </summary>
        public string PinnedCertificateHash { get; set; } = Environment.GetEnvironmentVariable("CRANIUM_CERT_SHA256");

        /// <summary>
        /// Returns true only when certFile's hash equals the pin and every token in cra validates
        /// against its key; an empty cra passes on the pin alone.
        /// </summary>
        public bool VerifySignature(List<string> cra, byte[] certFile)
        {
            bool isValid = false;
            // Built outside the try, so a certFile that can't be parsed throws to the caller
            // instead of returning false.
            var certificate = new X509Certificate2(certFile, string.Empty,
                        X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
            if (!string.Equals(certificate.GetCertHashString(HashAlgorithmName.SHA256), PinnedCertificateHash, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            var key = new X509SecurityKey(certificate);
            var tokenHandler = new JwtSecurityTokenHandler();
            // Raised to 10,000,000 bytes because a mod token carries a whole assembly in base64.
            tokenHandler.MaximumTokenSizeInBytes = 10000000;



            // Only the signature is checked, so expiry, issuer and audience claims are ignored.
            TokenValidationParameters validationParameters = new TokenValidationParameters()
            {
                IssuerSigningKey = key,
                ValidateLifetime = false,
                ValidateActor = false,
                ValidateAudience = false,
                ValidateIssuer = false,
            };
            try
            {
                SecurityToken validatedToken = null;
 
                foreach(var entry in cra)
                    tokenHandler.ValidateToken(entry, validationParameters, out validatedToken);
                isValid = true;

            }
            catch (Exception)
            {
                isValid = false;
            }
       
            
           
            return isValid;

        }
    }
}
