using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BankAfstemning.Models;
using BankAfstemningUI.Properties;

namespace BankAfstemningUI.Utility
{
    public static class ExtensionClass
    {
        /// <summary>
        /// A form that no screen's working area shows (e.g. a saved position on a display that is gone)
        /// gets the given size, within the primary screen, centred on it.
        /// </summary>
        public static void EnsureFormIsVisible(this Form form, int width, int height)
        {
            if (Screen.AllScreens.Any(s => s.WorkingArea.IntersectsWith(form.Bounds)))
                return;
            var area = Screen.PrimaryScreen.WorkingArea;
            form.Size = new Size(Math.Min(width, area.Width), Math.Min(height, area.Height));
            form.Location = new Point(area.Left + (area.Width - form.Width) / 2, area.Top + (area.Height - form.Height) / 2);
        }

        /// <summary>
        /// 0 nothing to show, 1 a comment, 2 tag values, 3 both.
        /// </summary>
        public static int GetAccountInfoLevel(this BankAccount account)
        {
            var level = string.IsNullOrWhiteSpace(account.Kommentar) ? 0 : 1;
            if (account.TagValue != null && account.TagValue.Values.Any(v => !string.IsNullOrWhiteSpace(v)))
                level += 2;
            return level;
        }

        /// <summary>
        /// The account's comment, then "Tags:" and a line "title: value" for each tag with a value.
        /// </summary>
        public static string GetAccountInfo(this BankAccount account, DsRecordTags tags)
        {
            var sb = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(account.Kommentar))
                sb.AppendLine(account.Kommentar);
            var tagLines = tags.Where(t => account.TagValue != null && account.TagValue.TryGetValue(t.DsRecordTagId, out var value) && !string.IsNullOrWhiteSpace(value))
                .Select(t => t.Title + ": " + account.TagValue[t.DsRecordTagId]).ToList();
            if (tagLines.Count > 0)
            {
                if (sb.Length > 0)
                    sb.AppendLine();
                sb.AppendLine(Resources.ExtensionClass_GetAccountInfo_Tags__);
                tagLines.ForEach(l => sb.AppendLine(l));
            }
            return sb.ToString().TrimEnd();
        }
    }
}
