using System.Xml.Linq;
using KonvToolbox;

namespace BankAfstemning.ConvertUserClass
{
    /// <summary>
    /// Reads user settings stored in another form than a bare UserSettingsClass element: with an
    /// XML declaration, or under an older root element name. The elements keep their names, so
    /// the root is renamed and the XML is read as UserSettingsClass; text that is no XML gives
    /// fresh settings.
    /// </summary>
    public static class UserSettingToUserSettingClass
    {
        public static UserSettingsClass FixUsersettings(string data)
        {
            try
            {
                var doc = XDocument.Parse(data);
                doc.Root.Name = nameof(UserSettingsClass);
                return doc.Root.ToString().LoadXmlString<UserSettingsClass>() ?? new UserSettingsClass();
            }
            catch (System.Xml.XmlException)
            {
                return new UserSettingsClass();
            }
        }
    }
}
