using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BankAfstemning.Models;
using BankAfstemningUI.DisplayClasses;
using BankAfstemningUI.Properties;
using DevExpress.XtraEditors;

namespace BankAfstemningUI
{
    /// <summary>
    /// The files to attach to bank lines: starts with the given attachments, files are added with
    /// a file dialog and removed from the list. The list given is not changed; the caller reads
    /// FileNames after OK.
    /// </summary>
    public partial class AddFileForm : XtraForm
    {
        public AddFileForm(List<FileAttachment> files)
        {
            InitializeComponent();
            foreach (var file in files ?? new List<FileAttachment>())
            {
                AddFile(file.FileName);
            }
        }

        /// <summary>
        /// The full paths joined with '|', empty when the list is empty.
        /// </summary>
        public string FileNames => string.Join("|", filelb.Items.Cast<AttachedFile>().Select(f => f.FileName));

        private void AddFile(string fileName)
        {
            // The same path is listed once.
            if (string.IsNullOrEmpty(fileName) || filelb.Items.Cast<AttachedFile>().Any(f => f.FileName.Equals(fileName, StringComparison.OrdinalIgnoreCase)))
                return;
            filelb.Items.Add(new AttachedFile { FileName = fileName });
        }

        private void addbtn_Click(object sender, EventArgs e)
        {
            using var openFileDialog = new OpenFileDialog
            {
                Title = Resources.Choosefile,
                CheckFileExists = true,
                Multiselect = true,
                Filter = Resources.Allfiles
            };
            if (openFileDialog.ShowDialog() != DialogResult.OK) return;

            foreach (var fileName in openFileDialog.FileNames)
            {
                AddFile(fileName);
            }
        }

        private void removebtn_Click(object sender, EventArgs e)
        {
            foreach (var file in filelb.SelectedItems.Cast<object>().ToList())
            {
                filelb.Items.Remove(file);
            }
        }
    }
}
