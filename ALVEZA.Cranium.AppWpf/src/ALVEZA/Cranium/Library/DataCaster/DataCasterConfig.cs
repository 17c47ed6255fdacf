namespace ALVEZA.Cranium.Library.DataCaster
{
    using System;
    using System.IO;

    /// <summary>
    /// Where the client keeps its files, under the user's local application data. Each directory is
    /// created when it is read, so it exists even after it was deleted.
    /// </summary>
    public class DataCasterConfig
    {
        private static readonly string Root = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ALVEZA", "Cranium");

        /// <summary>
        /// The cached .cra files, the startup configuration and the public-certificate file.
        /// </summary>
        public DirectoryInfo ConfigDirectory => Directory.CreateDirectory(Path.Combine(Root, "Config"));

        /// <summary>
        /// A working folder, emptied when the main window closes.
        /// </summary>
        public DirectoryInfo ICraniumDirectory => Directory.CreateDirectory(Path.Combine(Root, "ICranium"));

        public FileInfo StartupFile => new FileInfo(Path.Combine(ConfigDirectory.FullName, "startup.cfg"));

        public FileInfo PubCertFile => new FileInfo(Path.Combine(ConfigDirectory.FullName, "pubcert.cfg"));
    }
}
