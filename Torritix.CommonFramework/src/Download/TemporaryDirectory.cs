/*
 * Gives each download a staging folder under a shared base path and removes that folder
 * afterwards. The path is either supplied to the constructor or created from a random name the
 * first time it is read, and then kept. Because of this, CreateDirectory and DeleteDirectory act
 * on the same folder. Before deleting, file attributes are reset through the whole folder tree.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace Torritix.CommonFramework.Download
{
    /// <summary>
    /// Provides access to temporary directory attributes
    /// </summary>
    [ComVisible(false)]
    public class TemporaryDirectory
    {
        /// <summary>
        /// This value is read once, when the type is first used. Later changes to the download
        /// setting do not affect instances created after that.
        /// </summary>
        private static string __basePath = UserSettings.Default.TempDownloadDirectory;
        private string _directory = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemporaryDirectory"/> class
        /// </summary>
        public TemporaryDirectory(string path = null)
        {
            if (!string.IsNullOrWhiteSpace(path))
            {
                Path = path;
            }
        }


        /// <summary>
        /// Creates a temporary directory for staging download content
        /// </summary>
        public void CreateDirectory()
        {
            if (!Directory.Exists(Path))
            {
                Directory.CreateDirectory(Path);
            }
        }

        /// <summary>
        /// Gets or sets path of temporary directory
        /// </summary>
        public string Path
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_directory))
                {
                    // GetRandomFileName returns an 8.3 name such as 'abcd1234.xyz'. Dropping the
                    // extension leaves an eight-character folder name.
                    string subDirectory = System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetRandomFileName());
                    _directory = System.IO.Path.Combine(__basePath, subDirectory);
                }

                return _directory;
            }

            private set
            {
                _directory = value;
            }
        }

        /// <summary>
        /// Deletes the temporary content
        /// </summary>
        public void DeleteDirectory()
        {
            if (Directory.Exists(Path))
            {
                try
                {
                    // Read-only files make a recursive Directory.Delete throw, so their attributes
                    // are cleared first. Any failure here is ignored, and the folder may remain.
                    SetFileSystemFlags(Path);
                    Directory.Delete(Path, true);
                }
                catch { }
            }
        }

        private void SetFileSystemFlags(string path)
        {
            if (string.IsNullOrWhiteSpace(path) || !Directory.Exists(path))
            {
                return;
            }

            foreach (string file in Directory.GetFiles(path))
            {
                // Only files are reset here. Subdirectory attributes are left as they are.
                File.SetAttributes(file, FileAttributes.Normal);
            }

            foreach (string subDirectory in Directory.GetDirectories(path))
            {
                SetFileSystemFlags(subDirectory);
            }
        }
    }
}
