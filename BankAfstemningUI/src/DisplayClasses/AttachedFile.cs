/*
 * Wraps a file path and displays only its file name, so "folder\report.pdf" shows as "report.pdf".
 */
using System.IO;

namespace BankAfstemningUI.DisplayClasses
{
    public class AttachedFile
    {
        public string FileName { get; set; }

        public override string ToString()
        {
            return Path.GetFileName(FileName);
        }

    }
}
