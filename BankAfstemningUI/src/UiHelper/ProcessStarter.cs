/*
 * Launches a file or program under the wait cursor, optionally blocking until the new process is
 * idle for input, and restores the previous cursor even if starting fails.
 */
using System.Diagnostics;
using System.Windows.Forms;

namespace BankAfstemningUI.UiHelper {
    public static class ProcessStarter {
        public static void Start(string fileName, bool waitForReady = false) {
            var currentCursor = Cursor.Current;
            try {
                Cursor.Current = Cursors.WaitCursor;
                Process p = new();
                p.StartInfo.FileName = fileName;
                p.Start();
                if (waitForReady) {
                    p.WaitForInputIdle();
                }
            } finally {
                Cursor.Current = currentCursor;
            }
        }
    }
}
