/*
 * File-system helpers for deleting, renaming and moving files and for turning arbitrary text into
 * a valid file name. Rename and move pick a free target name instead of colliding with an existing
 * file. Errors are swallowed unless the caller asks for a rethrow, and MoveFileToLocation always
 * swallows them.
 */
using System.IO;
using System.Linq;
using System.Text;

namespace BankAfstemning.Utility
{
    public static class FileHandler
    {
        /// <summary>
        /// Lazily filled with Path.GetInvalidFileNameChars on the first MakeValidFileName call and
        /// reused after that.
        /// </summary>
        private static char[] _invalids;

        public static void TryDeleteFile(string fileName, bool rethrowIfError = false)
        {
            try
            {
                if (File.Exists(fileName))
                    File.Delete(fileName);
            }
            catch
            {
                // Without rethrowIfError, any failure, such as a locked file, is silently ignored.
                if (rethrowIfError) throw;
            }
        }

        /// <summary>
        /// Returns fileName if it is free, otherwise counts up: for report.csv it tries "report
        /// (1).csv", then "report (2).csv", and so on. Each try recurses with the original name, so
        /// suffixes never stack.
        /// </summary>
        public static string GetNextFreeFileNumber(string fileName, int no = 0)
        {
            if (no == 0)
            {
                if (File.Exists(fileName))
                    return GetNextFreeFileNumber(fileName, ++no);
                return fileName;
            }

            var path = Path.GetDirectoryName(fileName) ?? string.Empty;
            var name = Path.GetFileNameWithoutExtension(fileName);
            var extension = Path.GetExtension(fileName);
            name += $" ({no})";

            var testPath = Path.Combine(path, name + extension);
            if (!File.Exists(testPath))
                return testPath;
            return GetNextFreeFileNumber(fileName, ++no);
        }

        public static void TryRenameFile(string fileName, string prefix, string postfix = "", string newFilePath = "", bool rethrowIfError = false)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    var path = Path.GetDirectoryName(fileName) ?? string.Empty;
                    var name = Path.GetFileNameWithoutExtension(fileName);
                    var extension = Path.GetExtension(fileName);

                    if (!string.IsNullOrWhiteSpace(prefix))
                        name = prefix + name;

                    if (!string.IsNullOrWhiteSpace(postfix))
                        name += postfix;

                    // A non-blank newFilePath replaces the directory but keeps the prefixed and
                    // postfixed name and its extension.
                    if (!string.IsNullOrWhiteSpace(newFilePath))
                        path = newFilePath;

                    var newFileName = Path.Combine(path, name + extension);
                    File.Move(fileName, GetNextFreeFileNumber(newFileName));
                }
            }
            catch
            {
                if (rethrowIfError) throw;
            }
        }
        /// <summary>
        /// Each invalid character becomes replacement. With fancy, a double quote, apostrophe or
        /// slash becomes a look-alike character instead. When replacement is null and no look-alike
        /// applies, the character is dropped.
        /// </summary>
        public static string MakeValidFileName(string text, char? replacement = '_', bool fancy = true)
        {
            var sb = new StringBuilder(text.Length);
            var invalids = _invalids ?? (_invalids = Path.GetInvalidFileNameChars());
            var changed = false;
            foreach (var c in text)
            {
                if (invalids.Contains(c))
                {
                    changed = true;
                    var replace = replacement ?? '\0';
                    if (fancy)
                    {
                        switch (c)
                        {
                            case '"':
                                replace = '”';
                                break; // U+201D right double quotation mark
                            case '\'':
                                replace = '’';
                                break; // U+2019 right single quotation mark
                            case '/':
                                replace = '⁄';
                                break; // U+2044 fraction slash
                            default:
                                break;
                        }
                    }

                    if (replace != '\0')
                        sb.Append(replace);
                }
                else
                    sb.Append(c);
            }

            // An empty input, or one made only of dropped characters, becomes "_" so the name is
            // never empty.
            if (sb.Length == 0)
                return "_";

            // Unchanged text is returned as the original instance rather than the rebuilt copy.
            return !changed ? text : sb.ToString();
        }

        public static string MoveFileToLocation(string filename, string destination, string prefix, string postfix, bool overwrite)
        {
            try
            {
                if (File.Exists(filename))
                {
                    var fileToMove = Path.GetFileName(filename);
                    var name = Path.GetFileNameWithoutExtension(fileToMove);
                    var extension = Path.GetExtension(fileToMove);

                    // Only the prefix, name and postfix are sanitized; the extension is taken as
                    // it is.
                    var fileName = $"{MakeValidFileName($"{prefix}{name}{postfix}")}{extension}";

                    // With overwrite, an existing file at the target is deleted first. Otherwise
                    // "_(1)", "_(2)" and so on are appended before the extension until a free name
                    // is found.
                    if (overwrite)
                    {
                        var toDelete = Path.Combine(destination, fileName);
                        if (File.Exists(toDelete))
                            File.Delete(toDelete);
                    }
                    else
                    {
                        var i = 0;
                        while (File.Exists(Path.Combine(destination, fileName)))
                        {
                            i++;
                            fileName = $"{MakeValidFileName($"{prefix}{name}{postfix}")}_({i}){extension}";
                        }
                    }

                    var finalFilename = Path.Combine(destination, fileName);
                    File.Move(filename, finalFilename);
                    return finalFilename;
                }
            }
            catch
            { }

            // Reached when the source file does not exist or any step threw, so an empty string
            // means nothing was moved.
            return "";
        }
    }
}
