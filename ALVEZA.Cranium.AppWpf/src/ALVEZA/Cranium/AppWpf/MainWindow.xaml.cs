using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ALVEZA.Cranium.AppWpf.Classes;
using ALVEZA.Cranium.AppWpf.Views.Platform;
using ALVEZA.Cranium.ILoader;
using ALVEZA.Cranium.Library.DataCaster;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using WpfApp = System.Windows.Application;
using WinformsApp = System.Windows.Forms.Application;

namespace ALVEZA.Cranium.AppWpf
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Assemblies loaded from a verified bundle's dependency lines. MyResolveEventHandler
        /// searches them by full name. The list is created lazily through the Dependencies
        /// property.
        /// </summary>
        private List<Assembly> m_Dependencies;
        /// <summary>
        /// Shared path settings: the startup file, the certificate file, the config directory
        /// holding the .cra bundles, and the working directory that Cleanup empties.
        /// </summary>
        private static DataCasterConfig DataCasterConfig { get; set; } = new DataCasterConfig();
        /// <summary>
        /// The CRANIUM_API_URL environment variable overrides the built-in default. Relative
        /// request paths such as "system/getinitialdata" resolve against this base under standard
        /// URI rules, so a base without a trailing slash would drop its last segment.
        /// </summary>
        private static string CraniumAPIUrl { get; set; } = Environment.GetEnvironmentVariable("CRANIUM_API_URL") ?? "https://app.service.example/api/";
        public MainWindow()
        {
            App.SplashScreen.SetMainWindow(this);

            App.SplashScreen.AddMessage("Creating client...");
            CreateClient();

            App.SplashScreen.AddMessage("Update check...");
            // NeedsUpdate returns null after any network or parsing failure, and it has already
            // switched the splash to show its exit button. A null result skips both branches
            // below, so nothing else is loaded.
            var UpgradeResp = NeedsUpdate();
            // A mandatory upgrade releases the splash and blocks on the modal Upgrade dialog. The
            // application then shuts down without fetching any modules.
            if (UpgradeResp != null && UpgradeResp.RequiresUpgrade == true)
            {
                App.SplashScreen.LoadComplete();
                var upgr = new Upgrade(UpgradeResp);
                upgr.Topmost = true;
                upgr.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                upgr.ShowDialog();
                this.Close();
                WpfApp.Current.Shutdown();
                return;
            }

            // GetInitialData throws on server errors, and those exceptions leave the constructor.
            // A failed loader fetch instead makes Initialize return null.
            if (UpgradeResp != null)
            {
                App.SplashScreen.AddMessage("Initializing...");
                GetInitialData();

                App.SplashScreen.AddMessage("Processing...");
                var _RawModule = Initialize();

                // The XAML is built before LoadPresentation because the loader receives this
                // window. Initialize sets Icon earlier, which needs no XAML content.
                InitializeComponent();
                // Null means GetLoderModule failed. The window then keeps only its XAML content
                // while the splash shows the network message.
                if (_RawModule != null)
                {
                    LoadPresentation(_RawModule);
                }


            }
        }

        private List<Assembly> Dependencies {
            get
            {
                if (m_Dependencies == null)
                {
                    m_Dependencies = new List<Assembly>();
                }
                return m_Dependencies;
            }
        }
        /// <summary>
        /// AssemblyResolve callback. It returns a preloaded dependency whose FullName exactly
        /// matches the requested name. Otherwise it returns null, and resolution fails as usual; a
        /// request by a shorter or partial name does not match.
        /// </summary>
        public Assembly MyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            var Dependency = Dependencies.Where(x => x.FullName == args.Name).FirstOrDefault();
            if (Dependency != null)
            {
                return Dependency;
            }

            return null;
        }

        /// <summary>
        /// Empties the working directory, then also ends any WinForms message loop.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            Cleanup();
            WinformsApp.Exit();
        }

      
        /// <summary>
        /// Reports the entry assembly's four-part version, the runtime description and the OS
        /// string to the server. Returns the server's verdict, or null when any step fails.
        /// </summary>
        private CheckPlatformVersionResponse NeedsUpdate()
        {
            var assembly = Assembly.GetEntryAssembly();
            // This exception is thrown before the try block, so it is not converted to a null
            // result and escapes to the constructor.
            if (assembly == null)
            {
                throw new Exception("System.Reflection.Assembly.GetEntryAssembly return null");
            }
            var version = assembly.GetName().Version;

            var payload = new CheckPlatformVersionRequest()
            {
                Major = version.Major,
                Minor = version.Minor,
                Build = version.Build,
                Revision = version.Revision,
                CurrentRunningFramework = RuntimeInformation.FrameworkDescription,
                OS = Environment.OSVersion.VersionString
            };

            string jsonPayload = JsonHelper.toJson(payload);
            ByteArrayContent content = new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes(jsonPayload));
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            try
            {
                // Result blocks the calling UI thread until the request completes. Network errors,
                // non-2xx statuses from EnsureSuccessStatusCode and the throws below all end in
                // the catch.
                HttpResponseMessage resp = Global.Instance.Client.PostAsync("system/checkplatformversion", content).Result;
                resp.EnsureSuccessStatusCode();
                CheckPlatformVersionResponse result = null;
                // Other 2xx codes, such as 204, pass EnsureSuccessStatusCode but land in the else
                // branch, which logs and throws.
                if (resp.StatusCode == HttpStatusCode.OK)
                {
                    // Only an exact "application/json" media type is accepted. A response without
                    // a content-type header makes ContentType null, and the resulting exception is
                    // also caught below.
                    if (resp.Content != null && resp.Content.Headers.ContentType.MediaType == "application/json")
                    {
                        using (var stream = new StreamReader(resp.Content.ReadAsStream()))
                        using (var reader = new JsonTextReader(stream))
                        {
                            JsonSerializer serializer = new JsonSerializer();
                             result = serializer.Deserialize<CheckPlatformVersionResponse>(reader);
                           
                        }

                    }
                    else
                    {
                       throw new Exception("Issue with system/checkplatformversion");
                    }

                    return result;
                }
                else
                {
                    EventLog.WriteEntry("Application", "Unknown Error during UpdateCheck");
                    throw new Exception("Unkown Error during UpdateCheck");
                }
            }
            catch (Exception)
            {
                // Every failure collapses to this: the user sees the message and an exit button,
                // and the null return tells the constructor to stop.
                App.SplashScreen.AddMessage("Network connection issue. Please try again when issue is resolved.");
                App.SplashScreen.SetExitButtonVisibility(true);
                return null;
            }
        }

       
        /// <summary>
        /// Deletes each subdirectory recursively and then each file, but keeps ICraniumDirectory
        /// itself. The first error silently stops all remaining deletions.
        /// </summary>
        private void Cleanup()
        {
            try
            {
                foreach (DirectoryInfo di in DataCasterConfig.ICraniumDirectory.EnumerateDirectories())
                {
                    di.Delete(true);
                }
                foreach (FileInfo fi in DataCasterConfig.ICraniumDirectory.EnumerateFiles())
                {
                    fi.Delete();
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Builds the one HttpClient shared through Global.Instance. The application key comes from
        /// the entry assembly's ALVEZAApplicationKeyAttribute and travels as a cookie scoped to the
        /// API address.
        /// </summary>
        private static void CreateClient()
        {
            Guid oAppKey = System.Guid.Empty;
            var uAssembly = System.Reflection.Assembly.GetEntryAssembly();
            if (uAssembly != null)
            {
                var objectArray = uAssembly.GetCustomAttributes(typeof(ALVEZAApplicationKeyAttribute), true);
                if (objectArray != null && objectArray.Length > 0)
                {
                    // Only the first attribute found is used. A key that is not a GUID is ignored
                    // rather than thrown.
                    System.Guid.TryParse(((ALVEZAApplicationKeyAttribute)objectArray[0]).Key, out oAppKey);
                }
            }


            CookieContainer cookieContaier = new CookieContainer();
            cookieContaier.Add(new Uri(CraniumAPIUrl), new Cookie("ALVEZAApplicationKey", oAppKey.ToString()));


            App.SplashScreen.AddMessage("Proxy Verification...");
            var UsingProxy = UseProxy();

            // Whether to use the proxy is decided once here. When UseProxy is true, the handler
            // goes through the system's default proxy.
            HttpClient client = new HttpClient(
                new HttpClientHandler()
                {
                    UseProxy = UsingProxy,
                    CookieContainer = cookieContaier
                }) {
                BaseAddress = new Uri(CraniumAPIUrl), 

            };
            // Every request advertises JSON. The response readers below also reject any other
            // content type.
            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            Global.Instance.Client = client;
        }
        /// <summary>
        /// Probes direct internet access by fetching a public page with proxies disabled. Any
        /// failure, such as DNS, refusal or timeout, is taken to mean a proxy is required. The call
        /// blocks until the request finishes or fails.
        /// </summary>
        private static bool UseProxy()
        {
            bool UseProxy = false;
            try
            {
                HttpClient client = new HttpClient(
                    new HttpClientHandler()
                    {
                        UseProxy = false
                    });
                client.BaseAddress = new Uri("https://www.google.com");
                var data = client.GetByteArrayAsync("").Result;
            }
            catch (Exception)
            {
                UseProxy = true;
            }

            return UseProxy;
        }

        

        /// <summary>
        /// Makes sure a signed startup configuration is cached locally. It downloads again when the
        /// certificate file or startup file is missing, or when the startup text is not a parseable
        /// JWT or fails signature verification. It then applies branding claims from the token to
        /// the splash and to Global.
        /// </summary>
        private static void GetInitialData()
        {
            // Must run first: it fills PublicCertificate for the VerifySignature calls below. It
            // may also delete the config directory, which can make the existence checks below fail
            // and force a download.
            LoadPublicCertificate();

            string StartupCFG = string.Empty;
            bool bIsStartCFGValid = false;
            JwtSecurityToken token = null;
            bool startupCFGExists = System.IO.File.Exists(DataCasterConfig.StartupFile.FullName);
            if (startupCFGExists)
            {
                StartupCFG = System.IO.File.ReadAllText(DataCasterConfig.StartupFile.FullName);
                // Text that is empty or not a JWT leaves bIsStartCFGValid false, which triggers
                // the download below.
                if (!String.IsNullOrEmpty(StartupCFG) && TryParse(StartupCFG, out token))
                {
                    bIsStartCFGValid = Global.Instance.VerifySignature(
                      new List<string>() { StartupCFG },
                           Global.Instance.PublicCertificate);
                }
            }
           


            if (System.IO.File.Exists(DataCasterConfig.PubCertFile.FullName) == false
                || startupCFGExists == false
                || bIsStartCFGValid == false
                )
            {
                // Nothing here catches errors, so a failed request or non-2xx status propagates up
                // through the constructor.
                HttpResponseMessage resp = Global.Instance.Client.PostAsync("system/getinitialdata", null).Result;
                resp.EnsureSuccessStatusCode();
                GetInitialDataResponse result = null;
                if (resp.Content != null && resp.Content.Headers.ContentType.MediaType == "application/json")
                {
                    using (var stream = new StreamReader(resp.Content.ReadAsStream()))
                    using (var reader = new JsonTextReader(stream))
                    {
                        JsonSerializer serializer = new JsonSerializer();
                        result = serializer.Deserialize<GetInitialDataResponse>(reader);
                    }

                }
                else
                {
                    throw new Exception("Issue with system/getinitialdata");
                }

                // Empty fields leave the existing files untouched. With an empty StartupCFG, token
                // and bIsStartCFGValid keep their earlier values.
                if (string.IsNullOrEmpty(result.PubCertCFG) == false)
                {
                    System.IO.File.WriteAllText(DataCasterConfig.PubCertFile.FullName, result.PubCertCFG);
                }

                if (string.IsNullOrEmpty(result.StartupCFG) == false)
                {
                    System.IO.File.WriteAllText(DataCasterConfig.StartupFile.FullName, result.StartupCFG);


                    // Reading the file back and parsing it again makes token and the validity flag
                    // describe the newly saved content.
                    StartupCFG = System.IO.File.ReadAllText(DataCasterConfig.StartupFile.FullName);
                    startupCFGExists = true;
                    if (!String.IsNullOrEmpty(StartupCFG) && TryParse(StartupCFG, out token))
                    {
                        bIsStartCFGValid = Global.Instance.VerifySignature(
                          new List<string>() { StartupCFG },
                               Global.Instance.PublicCertificate);
                    }

                }
            }

            // Branding comes only from a verified startup token; otherwise the splash keeps its
            // defaults. Each claim is optional. Claim names are matched case-sensitively exactly
            // as written, for example "labelproperties" next to "formProperties".
            if (startupCFGExists == true && bIsStartCFGValid == true)
            {
                if (token != null && token.Payload != null && token.Payload.ContainsKey("labelproperties"))
                {
                    JObject labelproperties = (JObject)token.Payload["labelproperties"];
                    App.SplashScreen.SetLabelProperties(labelproperties.ToObject<LabelProperties>());
                }

                if (token != null && token.Payload != null && token.Payload.ContainsKey("formProperties"))
                {
                    JObject formproperties = (JObject)token.Payload["formProperties"];
                    App.SplashScreen.SetFormProperties(formproperties.ToObject<FormProperties>());
                }

                if (token != null && token.Payload != null && token.Payload.ContainsKey("backgroundimage"))
                {
                    // backgroundimage and logo hold base64 image bytes. Malformed base64 throws
                    // FormatException.
                    string strBackgroundImage = (string)token.Payload["backgroundimage"];
                    App.SplashScreen.SetBackgroundImage(Convert.FromBase64String(strBackgroundImage));

                }

                if (token != null && token.Payload != null && token.Payload.ContainsKey("logo"))
                {
                    string strLogo = (string)token.Payload["logo"];
                    Global.Instance.Logo = Convert.FromBase64String(strLogo);

                }

            }
        

        }
        /// <summary>
        /// Checks only that the string is a well-formed JWT; no signature is checked here. Any
        /// constructor exception yields false with a null token.
        /// </summary>
        private static bool TryParse(string Data, out JwtSecurityToken token)
        {
            bool isValid = false;
            try
            {
                token = new JwtSecurityToken(Data);
                isValid = true;
            }
            catch (Exception)
            {
                token = null;
            }
            return isValid;
        }
        /// <summary>
        /// Downloads the server's public certificate into Global, then checks the cached
        /// certificate file against it. A missing or unverifiable file removes the whole config
        /// directory, which also discards every cached .cra bundle and forces fresh downloads.
        /// </summary>
        private static void LoadPublicCertificate()
        {
            var payload = new GetPublicCertRequest();
            string jsonPayload = JsonHelper.toJson(payload);
            ByteArrayContent content = new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes(jsonPayload));
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");



            // Unlike in NeedsUpdate, failures here are not caught and reach the constructor.
            HttpResponseMessage resp = Global.Instance.Client.PostAsync("system/getpubliccert", content).Result;
            resp.EnsureSuccessStatusCode();
            GetPublicCertResponse result = null;
            if (resp.StatusCode == HttpStatusCode.OK)
            {
                if (resp.Content != null && resp.Content.Headers.ContentType.MediaType == "application/json")
                {
                    using (var stream = new StreamReader(resp.Content.ReadAsStream()))
                    using (var reader = new JsonTextReader(stream))
                    {
                        JsonSerializer serializer = new JsonSerializer();
                        result = serializer.Deserialize<GetPublicCertResponse>(reader);
                        // The certificate arrives base64-encoded, and invalid text throws
                        // FormatException.
                        Global.Instance.PublicCertificate = Convert.FromBase64String(result.Certificate);
                    }

                }
                else
                {
                    throw new Exception("Issue with system/getpubliccert");
                }
            }
            else
            {
                EventLog.WriteEntry("Application", "Unknown Error during LoadPublicCertificate");
                throw new Exception("Unkown Error during LoadPublicCertificate");
            }


            if (Global.Instance.PublicCertificate == null)
            {
                throw new Exception("Unkown Error during LoadPublicCertificate");
            }

            string PubCertCFG = null;
            if (System.IO.File.Exists(DataCasterConfig.PubCertFile.FullName) == true)
            {
                PubCertCFG = System.IO.File.ReadAllText(DataCasterConfig.PubCertFile.FullName);

                var isValid = Global.Instance.VerifySignature(
                    new List<string>() { PubCertCFG },
                         Global.Instance.PublicCertificate);
                if (isValid == false)
                {
                    if (System.IO.Directory.Exists(DataCasterConfig.ConfigDirectory.FullName))
                    {
                        // Deletion errors are ignored, so startup continues even if some cached
                        // files survive.
                        try { System.IO.Directory.Delete(DataCasterConfig.ConfigDirectory.FullName, true); } catch { }
                    }
                }
            }
            else
            {
                if (System.IO.Directory.Exists(DataCasterConfig.ConfigDirectory.FullName))
                {
                    try { System.IO.Directory.Delete(DataCasterConfig.ConfigDirectory.FullName, true); } catch { }
                }

            }

        }

        /// <summary>
        /// Sets the window icon from the cached logo, refreshes the loader bundle, verifies it and
        /// loads its dependencies. Returns the loader module's bytes, or null when the server fetch
        /// failed.
        /// </summary>
        public byte[] Initialize()
        {
            if (Global.Instance.Logo != null)
            {
                BitmapImage Logo = new BitmapImage();
                Logo.BeginInit();
                // The logo bytes come from the logo claim of the verified startup token in
                // GetInitialData.
                Logo.StreamSource = new System.IO.MemoryStream(Global.Instance.Logo);
                Logo.EndInit();
                this.Icon = Logo;
            }

            App.SplashScreen.AddMessage("Loading Loader...");
            var LoaderUpdateCheck = GetLoderModule();
            if (LoaderUpdateCheck == true)
            {
                App.SplashScreen.AddMessage("Verifing Loader...");
                List<string> presentationLoader = GetLoaderCRA();
                // A bundle needs at least the payload and module lines. A missing file yields an
                // empty list and fails here.
                if (presentationLoader == null || presentationLoader.Count < 2)
                {
                    throw new Exception("Could not get loader CRA.");
                }
                // The whole list is verified together: payload, module and every dependency line.
                var valid = Global.Instance.VerifySignature(presentationLoader, Global.Instance.PublicCertificate);
                if (valid == false)
                {
                    throw new Exception("Invalid signature");
                }
                else
                {
                    App.SplashScreen.AddMessage("Loading Dependencies...");
                    LoadDependencies(presentationLoader);
                    // Registered after the dependencies are loaded, so the runtime can find them
                    // when the loader assembly asks for them by name.
                    AppDomain.CurrentDomain.AssemblyResolve +=  new ResolveEventHandler( MyResolveEventHandler);
                    byte[] rawModule = GetRawModule(presentationLoader);
                    if (rawModule == null)
                    {
                        throw new Exception("Could not get loader assembly.");
                    }
                    return rawModule;
                }
            }
            return null;
        }

        /// <summary>
        /// Sends the version ids of the cached loader bundle. When the server reports HasOutOfDate,
        /// it writes each returned CRA into the config directory. Returns true on success, or false
        /// after showing the network message.
        /// </summary>
        public bool GetLoderModule()
        {
            // GetModulesVersionIds keys its Hashtable by boxed int version ids, and Cast<Int32>
            // unboxes them.
            var payload = new GetSystemModulesRequest()
            {
                VersionIds = GetModulesVersionIds(DataCasterConfig.ConfigDirectory.FullName).Keys
                .Cast<Int32>()
                .ToList()
            };
            string jsonPayload = JsonHelper.toJson(payload);
            ByteArrayContent content = new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes(jsonPayload));
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            try
            {
                HttpResponseMessage resp = Global.Instance.Client.PostAsync("system/getloadermodule", content).Result;
                resp.EnsureSuccessStatusCode();
                GetSystemModulesResponse result = null;
                if (resp.StatusCode == HttpStatusCode.OK)
                {
                    if (resp.Content != null && resp.Content.Headers.ContentType.MediaType == "application/json")
                    {
                        using (var stream = new StreamReader(resp.Content.ReadAsStream()))
                        using (var reader = new JsonTextReader(stream))
                        {
                            JsonSerializer serializer = new JsonSerializer();
                            result = serializer.Deserialize<GetSystemModulesResponse>(reader);
                        }

                    }
                    else
                    {
                        throw new Exception("Issue with system/getloadermodule");
                    }


                    if (result != null)
                    {
                        if (result.HasOutOfDate == true)
                        {
                            if (result.CRAs == null)
                            {
                                throw new Exception("Could not load presentation module");
                            }
                            foreach (CRA cra in result.CRAs)
                            {
                                // The payload is parsed here but not verified; verification
                                // happens in Initialize when the file is read back. A payload that
                                // will not parse throws into the catch, and files written before
                                // that stay on disk.
                                var token = new JwtSecurityToken(cra.SignedPayLoad);
                                if (token != null
                                    && token.Payload != null
                                    && token.Payload.ContainsKey("name"))
                                {
                                    // The file name keeps only the letters of the name claim,
                                    // lowercased. For example, "Presentation-Loader 2" becomes
                                    // "presentationloader.cra", the file GetLoaderCRA reads.
                                    string name = new string(((string)token.Payload["name"]).Where(x => char.IsLetter(x)).ToArray());
                                    List<string> cralist = new List<string>();
                                    cralist.Add(cra.SignedPayLoad);
                                    cralist.Add(cra.SignedMod);
                                    foreach (string dep in cra.SignedDeps)
                                    {
                                        cralist.Add(dep);
                                    }
                                    // Each line is one signed string in bundle order (payload,
                                    // module, then dependencies). An existing file with the same
                                    // name is overwritten.
                                    System.IO.File.WriteAllLines(DataCasterConfig.ConfigDirectory.FullName + "\\" + name.ToLower() + ".cra", cralist.ToArray());
                                }
                            }
                        }
                    }
                    else
                    {
                        EventLog.WriteEntry("Application", "Unknown Error");
                        throw new Exception("Unkown Error");
                    }
                }
                else
                {
                    EventLog.WriteEntry("Application", "Unknown Error");
                    throw new Exception("Unkown Error");
                }
                // Also returns true when the server reported nothing out of date and no file was
                // written.
                return true;
            }
            catch (Exception)
            {
                App.SplashScreen.AddMessage("Network connection issue. Please try again when issue is resolved.");
                App.SplashScreen.SetExitButtonVisibility(true);
                return false;
            }
        }

        /// <summary>
        /// Looks only for the exact name "presentationloader.cra", so at most one file is found. A
        /// file with fewer than two lines, or one that fails verification, is deleted. A valid file
        /// is mapped from its numeric versionid claim to its path; a non-numeric versionid is
        /// skipped.
        /// </summary>
        private Hashtable GetModulesVersionIds(string path)
        {
            Hashtable result = new Hashtable();
            if (System.IO.Directory.Exists(path) == true)
            {
                var craFiles = System.IO.Directory.GetFiles(path, "presentationloader.cra");
                if (craFiles != null && craFiles.Any())
                {
                    foreach (var file in craFiles)
                    {
                        var rawPayload = System.IO.File.ReadAllLines(file).ToList();
                        if (rawPayload != null && rawPayload.Count > 1)
                        {
                            if (Global.Instance.VerifySignature(rawPayload, Global.Instance.PublicCertificate))
                            {
                                JwtSecurityToken token = new JwtSecurityToken(rawPayload[0]);
                                if (token != null && token.Payload != null && token.Payload.ContainsKey("versionid"))
                                {
                                    int versionId = 0;
                                    if (int.TryParse((string)token.Payload["versionid"], out versionId))
                                    {
                                        if (!result.ContainsKey(versionId))
                                        {
                                            result.Add(versionId, new List<string>() { file });
                                        }
                                        else
                                        {
                                            ((List<string>)result[versionId]).Add(file);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                System.IO.File.Delete(file);
                            }
                        }
                        else
                        {
                            System.IO.File.Delete(file);
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Lines from index 2 onward each hold a JWT whose "dep" claim is base64 assembly bytes.
        /// Each is loaded into the current domain and kept for MyResolveEventHandler. Lines without
        /// "dep" are skipped.
        /// </summary>
        private void LoadDependencies(List<string> cra)
        {
            foreach (string dependency in cra.Skip(2).ToList())
            {
                var token = new JwtSecurityToken(dependency);
                if (token != null && token.Payload != null && token.Payload.ContainsKey("dep"))
                {
                    string dep = (string)token.Payload["dep"];
                    Dependencies.Add(Assembly.Load(Convert.FromBase64String(dep)));
                }
            }

        }

        /// <summary>
        /// Presentation Module
        /// </summary>
        private byte[] GetRawModule(List<string> cra)
        {
            var token = new JwtSecurityToken(cra[1]);
            if (token != null && token.Payload != null && token.Payload.ContainsKey("mod"))
            {
                var raw = (string)token.Payload["mod"];
                var rawBytes = Convert.FromBase64String(raw);
                if (rawBytes != null)
                {
                    return rawBytes;
                }
            }

            return null;

        }
        /// <summary>
        /// Loads the loader assembly from bytes and instantiates only the first type named exactly
        /// "ALVEZA.Cranium.PresentationLoader.Loader". The splash is released before Load receives
        /// the certificate and this window. When no such type exists, nothing is loaded and no
        /// error is raised.
        /// </summary>
        private void LoadPresentation(byte[] loaderAssembly)
        {

            if (loaderAssembly == null)
            {
                throw new Exception("Could not get Loader Module");
            }

            Assembly assembly = Assembly.Load(loaderAssembly);
            if (assembly != null)
            {
                assembly.GetTypes();
                var typeCollection = from x in assembly.GetTypes()
                                     where x != null && x.FullName == "ALVEZA.Cranium.PresentationLoader.Loader"
                                     select x;
                foreach (var type in typeCollection)
                {
                    var loader = (ILoader.ILoader)Activator.CreateInstance(type);
                    App.SplashScreen.LoadComplete();
                    loader.Load(Global.Instance.PublicCertificate, this);
                    break;
                }

            }
        }
        private List<string> GetLoaderCRA()
        {
            // Reads the cached bundle line by line. A missing file yields an empty list, which
            // Initialize rejects.
            var path = System.IO.Path.Combine(DataCasterConfig.ConfigDirectory.FullName, "presentationloader.cra");
            if (System.IO.File.Exists(path))
            {
               

                return System.IO.File.ReadAllLines(path).ToList();
            }
            return new List<string>();

        }
    }
}
