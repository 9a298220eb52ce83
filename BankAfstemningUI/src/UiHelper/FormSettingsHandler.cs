/*
 * Saves and restores a form's left, top, width and height in the shared user settings, under keys
 * made from a prefix plus the property name; for prefix "main" the keys are "mainleft", "maintop",
 * "mainwidth" and "mainheight". SetLastPosition checks only the left key and then reads all four
 * as ints. SaveLastPosition writes them as strings and saves the settings to the database for the
 * active user. Both do nothing when no user settings are loaded.
 */
using System.Windows.Forms;
using BankAfstemning;

namespace BankAfstemningUI.UiHelper
{
    public class FormSettingsHandler
    {
        private readonly Form _window;

        public FormSettingsHandler(Form window, string prefix)
        {
            _window = window;
            Prefix = prefix;
        }

        private string Prefix { get; }

        public void SetLastPosition()
        {
            if (SystemData.Instance.UserSettings == null) return;
            if (SystemData.Instance.UserSettings.HasDynamicSetting(Prefix + "left"))
            {
                _window.Left = SystemData.Instance.UserSettings.GetDynamicSetting<int>(Prefix + "left");
                _window.Top = SystemData.Instance.UserSettings.GetDynamicSetting<int>(Prefix + "top");
                _window.Width = SystemData.Instance.UserSettings.GetDynamicSetting<int>(Prefix + "width");
                _window.Height = SystemData.Instance.UserSettings.GetDynamicSetting<int>(Prefix + "height");
            }
        }

        public void SaveLastPosition()
        {
            if (SystemData.Instance.UserSettings == null) return;
            SystemData.Instance.UserSettings.AddDynamicSetting(Prefix + "left", _window.Left.ToString());
            SystemData.Instance.UserSettings.AddDynamicSetting(Prefix + "top", _window.Top.ToString());
            SystemData.Instance.UserSettings.AddDynamicSetting(Prefix + "width", _window.Width.ToString());
            SystemData.Instance.UserSettings.AddDynamicSetting(Prefix + "height", _window.Height.ToString());
            SystemData.Instance.UserSettings.Save(SystemData.Instance.ValdafenDb, SystemData.Instance.ActiveUser);
        }
    }
}
