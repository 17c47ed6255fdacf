/*
 * Stand-in for the client's service, on 127.0.0.1: answers the four calls that MainWindow makes
 * under /api/system/, with what it reads. At start it makes an RSA key and a self-signed
 * certificate, logs its SHA-256 hash (the client's CRANIUM_CERT_SHA256), serves the certificate's
 * public part and signs every token with that key. Settings:
 * MinimumVersion and LoaderVersionId (appsettings.json); the startup configuration's claims come
 * from startupcfg.json; the loader module is the built stubs/PresentationLoader assembly.
 */
using ALVEZA.Cranium.Library.DataCaster;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json.Linq;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

var app = WebApplication.CreateBuilder(args).Build();
var minimumVersion = Version.Parse(app.Configuration["MinimumVersion"]);
var loaderVersionId = app.Configuration.GetValue<int>("LoaderVersionId");

var certificate = new CertificateRequest("CN=CraniumApi stand-in", RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
    .CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
var publicCertificate = Convert.ToBase64String(certificate.Export(X509ContentType.Cert));
var signingCredentials = new X509SigningCredentials(certificate);
app.Logger.LogInformation("Certificate SHA-256: {Hash}", certificate.GetCertHashString(HashAlgorithmName.SHA256));

string Sign(IEnumerable<KeyValuePair<string, object>> claims)
{
    var payload = new JwtPayload();
    foreach (var claim in claims)
    {
        payload[claim.Key] = claim.Value;
    }
    return new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(new JwtHeader(signingCredentials), payload));
}

var api = app.MapGroup("/api/system");

api.MapPost("checkplatformversion", (CheckPlatformVersionRequest request) => new CheckPlatformVersionResponse()
{
    RequiresUpgrade = new Version(request.Major, request.Minor, request.Build, request.Revision) < minimumVersion,
});

api.MapPost("getpubliccert", () => new GetPublicCertResponse() { Certificate = publicCertificate });

api.MapPost("getinitialdata", (IWebHostEnvironment environment) =>
{
    var startup = JObject.Parse(File.ReadAllText(Path.Combine(environment.ContentRootPath, "startupcfg.json")));
    return new GetInitialDataResponse()
    {
        PubCertCFG = Sign(new Dictionary<string, object>() { ["cert"] = publicCertificate }),
        StartupCFG = Sign(startup.Properties().Select(x => new KeyValuePair<string, object>(x.Name, x.Value))),
    };
});

api.MapPost("getloadermodule", (GetSystemModulesRequest request) =>
{
    if (request.VersionIds != null && request.VersionIds.Contains(loaderVersionId))
    {
        return new GetSystemModulesResponse() { HasOutOfDate = false };
    }
    var module = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "ALVEZA.Cranium.PresentationLoader.dll"));
    var cra = new CRA()
    {
        SignedPayLoad = Sign(new Dictionary<string, object>() { ["name"] = "PresentationLoader", ["versionid"] = loaderVersionId.ToString() }),
        SignedMod = Sign(new Dictionary<string, object>() { ["mod"] = Convert.ToBase64String(module) }),
        SignedDeps = new List<string>(),
    };
    return new GetSystemModulesResponse() { HasOutOfDate = true, CRAs = new List<CRA>() { cra } };
});

app.Run();
