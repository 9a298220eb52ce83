/*
 * Shows Windows toast notifications with the program title, a message and a logo image. Images
 * arrive as base64 text and are written once to the program's data folder under their file name,
 * and the toast then points at that file; a file that already exists is reused without being
 * rewritten. The two-argument constructor sets the program icon in the static IconConst, which
 * SendNewVersionNotification uses. The new-version toast has a button whose action argument comes
 * back through HandleNotificationAction, which opens the download site. Both send methods swallow
 * every exception, so a failed toast is silently dropped.
 */
using System;
using System.IO;
using BankAfstemning;
using BankAfstemningUI.Properties;
using KonvToolbox;
using Microsoft.Toolkit.Uwp.Notifications;

namespace BankAfstemningUI.UiHelper
{
    public class NotificationClass
    {
        private const string ConstAction = "action";
        private const string ConstGoToDownLoadSite = "gotodownloadsite";
        private const int ConstConvId = 42;

        public NotificationClass()
        {
        }

        public NotificationClass(string programName, string base64ProgramImage)
        {
            IconConst.ProgramIconName = programName;
            IconConst.ProgramIcon = base64ProgramImage;
        }

        /// <summary>
        /// The attribution line is added only when the hint has non-blank text.
        /// </summary>
        public void SendNotification(Notification notification)
        {
            try
            {
                ToastContentBuilder defaultToast = GetDefaultToast(notification.Info);
                var path = new Uri(SaveImageFilesToCommonFolder(notification));
                defaultToast.AddAppLogoOverride(path);
                if (!string.IsNullOrWhiteSpace(notification.HintText)) defaultToast.AddAttributionText(notification.HintText);
                defaultToast.Show();
            }
            catch
            {
            }
            
        }

        private void SaveDataUrlToFile(string dataUrl, string savePath)
        {
            var bytes = Convert.FromBase64String(dataUrl);
            File.WriteAllBytes(savePath, bytes);
        }

        private string SaveImageFilesToCommonFolder(Notification notification)
        {
            return SaveImageFilesToCommonFolder(notification.IconName, notification.IconPng);
        }

        /// <summary>
        /// Nothing is decoded or written when the file is already there, so a changed image under
        /// the same file name does not replace the old one.
        /// </summary>
        private string SaveImageFilesToCommonFolder(string filename, string base64File)
        {
            string path = System.IO.Path.Combine(PathHelper.DataPath("BankAfstemning"), filename);
            if (!File.Exists(path))
            {
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                var dataUrl = base64File;
                SaveDataUrlToFile(dataUrl, path);
            }

            return path;
        }

        private ToastContentBuilder GetDefaultToast(string text)
        {
            return new ToastContentBuilder().AddArgument(ConstAction, "viewConversation")
                .AddArgument("conversationId", ConstConvId)
                .AddText(SystemData.Instance.GetProgramTitle())
                .AddText(text);
        }

        public void SendNewVersionNotification(string text)
        {
            try
            {
                var toast = GetDefaultToast(text);
                var path = new Uri(SaveImageFilesToCommonFolder(IconConst.ProgramIconName, IconConst.ProgramIcon));
                toast.AddAppLogoOverride(path);
                // Background activation means a click on the button is delivered to the
                // application as toast arguments, with action set to the download value, rather
                // than by bringing a window forward.
                toast.AddButton(new ToastButton().SetContent(Resources.NotificationClass_SendNewVersionNotification_Gå_til_downloadsite)
                                    .AddArgument(ConstAction, ConstGoToDownLoadSite).SetBackgroundActivation());
                toast.Show();
            }
            catch
            {
                // ignore
            }
        }

        /// <summary>
        /// Only the download action is handled; any other arguments, including a tap on the toast
        /// body, do nothing.
        /// </summary>
        public void HandleNotificationAction(ToastArguments args)
        {
            if (args.Contains(ConstAction) && args.Get(ConstAction) == ConstGoToDownLoadSite) ProcessStarter.Start(SystemData.Instance.DownloadSiteUrl, false);
        }
    }
}
