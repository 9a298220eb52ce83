using System;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace BankAfstemningUI
{
    /// <summary>
    /// Progress window of the unattended run (AutoFetch, AutoMatch, AutoKonter): the latest step on top and the
    /// steps so far below. It refuses to close until CanClose is set.
    /// </summary>
    public partial class AutoFetchInfo : XtraForm
    {
        public AutoFetchInfo()
        {
            InitializeComponent();
        }

        public bool CanClose { get; set; }

        /// <summary>
        /// Shows the step and adds it to the list; an empty text only clears the top line. DoEvents repaints at
        /// once, since the run works on the UI thread.
        /// </summary>
        public void SetInfo(string info)
        {
            infolbl.Text = info;
            if (!string.IsNullOrWhiteSpace(info))
            {
                loglb.Items.Add(DateTime.Now.ToString("T", CultureInfo.CurrentCulture) + "  " + info);
                loglb.TopIndex = loglb.Items.Count - 1;
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Handler of ViiaApi.OnShowInfo.
        /// </summary>
        public void DoShowSyncInfo(object sender, string info)
        {
            SetInfo(info);
        }

        private void AutoFetchInfo_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!CanClose && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
            }
        }
    }
}
