using BankAfstemning.Noter;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;

namespace KonvUiToolbox
{
    /// <summary>
    /// Shows the notes of the ERP database and the icons of their file types.
    /// </summary>
    public static class NoteView
    {
        private static readonly Dictionary<string, Bitmap> IconCache = new Dictionary<string, Bitmap>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Writes the note to a file under the data path (NoteReader) and opens it in the program that
        /// the system associates with its type. A note that cannot be read throws.
        /// </summary>
        public static void ShowNote(int noteId)
        {
            var file = NoteReader.GetNote(noteId);
            if (string.IsNullOrWhiteSpace(file))
                throw new InvalidOperationException("Note " + noteId + " could not be read");
            Process.Start(new ProcessStartInfo(file) { UseShellExecute = true });
        }

        /// <summary>
        /// The icon that the system associates with the file extension (with or without its dot),
        /// scaled to width x height; null when there is none.
        /// </summary>
        public static Bitmap ExtractAssociatedIconEx(string fileType, int width, int height)
        {
            var extension = (fileType ?? "").Trim().TrimStart('.');
            if (extension.Length == 0)
                return null;
            var key = extension + "|" + width + "|" + height;
            lock (IconCache)
            {
                if (IconCache.TryGetValue(key, out var cached))
                    return cached;
                Bitmap bitmap = null;
                var file = Path.Combine(Path.GetTempPath(), "icon." + extension);
                try
                {
                    if (!File.Exists(file))
                        File.WriteAllBytes(file, new byte[0]);
                    using (var icon = Icon.ExtractAssociatedIcon(file))
                    {
                        if (icon != null)
                            bitmap = new Bitmap(icon.ToBitmap(), width, height);
                    }
                }
                catch (Exception)
                {
                    // no icon for this type
                }
                IconCache[key] = bitmap;
                return bitmap;
            }
        }
    }
}
