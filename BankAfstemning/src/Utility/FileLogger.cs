using System;
using System.IO;

namespace BankAfstemning.Utility
{
    /// <summary>
    /// Writes timestamped lines to two alternating files so that disk use stays near two times the
    /// size limit.
    /// </summary>
    public class FileLogger
    {
        private readonly int _maxsize;
        private readonly string _filePath1;
        private readonly string _filePath2;
        protected readonly object LockObj = new object();

        public FileLogger(string path, int maxsize)
        {
            _filePath1 = Path.Combine(path, "BankAfstemningUI1.log");
            _filePath2 = Path.Combine(path, "BankAfstemningUI2.log");
            _maxsize = maxsize;
        }

        public FileLogger(string path, string filename, int maxsize)
        {
            _filePath1 = Path.Combine(path, filename + ".lg1");
            _filePath2 = Path.Combine(path, filename + ".lg2");
            _maxsize = maxsize;
        }

        public void Log(string message)
        {
            // The lock only orders writers within this instance; separate instances on the same
            // folder are not coordinated.
            lock (LockObj)
            {
                var filepath = SwitchFile();
                WriteToFile(message, filepath);
            }
        }

        private string SwitchFile()
        {
            return File.Exists(_filePath1) ? SwitchToFile(new FileInfo(_filePath1)) : _filePath1;
        }

        /// <summary>
        /// A file is only switched away from once its length exceeds the limit, so the file in use
        /// can grow past it by one message.
        /// </summary>
        private string SwitchToFile(FileInfo file1)
        {
            if (file1.Length <= _maxsize)
            {
                return _filePath1;
            }

            // file 1 is to big - check file 2
            if (!File.Exists(_filePath2))
            {
                // File 2 doesn't exists, so use that
                return _filePath2;
            }

            // Ok file 2 also exists. Check for size and time.

            // first check for size
            var file2 = new FileInfo(_filePath2);
            if (file2.Length <= _maxsize)
            {
                // file 2 is not to big - use it
                return _filePath2;
            }

            // we will need to delete one of them - then use.
            // find the oldest.
            if (file1.CreationTime < file2.CreationTime)
            {
                // use file 1 since it's the oldest
                File.Delete(_filePath1);
                return _filePath1;
            }

            // else use file 2
            File.Delete(_filePath2);
            return _filePath2;
        }

        /// <summary>
        /// Both branches write the same line; the split only chooses between creating and
        /// appending.
        /// </summary>
        private static void WriteToFile(string message, string file)
        {
            if (!File.Exists(file))
            {
                using (var sw = File.CreateText(file))
                {
                    sw.WriteLine(string.Format("{0}: {1}", DateTime.Now, message));
                }
            }
            else
            {
                using (var sw = File.AppendText(file))
                {
                    sw.WriteLine(string.Format("{0}: {1}", DateTime.Now, message));
                }
            }
        }
    }
}
