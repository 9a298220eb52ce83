using System;
using System.IO;
using System.Linq;

namespace KonvToolbox
{
    public static class PathHelper
    {
        /// <summary>
        /// The program's folder under the user's application data; it is created when missing.
        /// </summary>
        public static string DataPath(string app)
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), app);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// A new file name with the given extension in the temp folder, for exports that are opened
        /// right after.
        /// </summary>
        public static string GetRandomFileName(string extension)
        {
            return Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + "." + extension);
        }

        /// <summary>
        /// The full path of fileName in the program's data folder, with each character that a file
        /// name cannot hold replaced by '_'.
        /// </summary>
        public static string MakeValidFilename(string app, string fileName)
        {
            var invalid = Path.GetInvalidFileNameChars();
            var validName = new string(fileName.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
            return Path.Combine(DataPath(app), validName);
        }
    }
}
