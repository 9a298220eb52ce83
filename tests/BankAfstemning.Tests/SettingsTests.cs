/*
 * Tests that system, group and user settings round-trip through SystemData and UserSettingsLoader.
 * Global settings start at -1PM and stay one DSSetting row however often they are saved. Group 5's
 * settings apply only when the active user is in that group. User settings, dynamic ones included,
 * are kept per user id.
 */
using BankAfstemning.Models;
using Xunit;

namespace BankAfstemning.Tests
{
    public class SettingsTests : StandInDatabase
    {
        [Fact]
        public void SystemSettings_AreSavedAndLoaded()
        {
            var settings = SystemData.Instance.GetGlobalSettings();
            // A fresh database is expected to give the default -1PM.
            Assert.Equal("-1PM", settings.FraDatoTekst);
            settings.FraDatoTekst = "-2PM";
            settings.DividedApproval = true;

            SystemData.Instance.SaveSettings(settings);
            // Saving twice still leaves one DSSetting row, so a save replaces the row rather than
            // adding one.
            SystemData.Instance.SaveSettings(settings);

            var loaded = SystemData.Instance.GetGlobalSettings();
            Assert.Equal("-2PM", loaded.FraDatoTekst);
            Assert.True(loaded.DividedApproval);
            Assert.Equal(1, Scalar<int>("select count(*) from DSSetting"));
        }

        [Fact]
        public void GroupSettings_KeepTheirOwnPart_AndTakeTheRestFromTheGlobalSettings()
        {
            var global = SystemData.Instance.GetGlobalSettings(true);
            global.BilagsAlias = "G";
            SystemData.Instance.SaveSettings(global);
            var group = SystemData.Instance.GetGroupSettings(5);
            group.BilagsAlias = "X";
            group.AfstemMetode = 2;
            SystemData.Instance.SaveSettings(group);

            // The active user's group decides whether group settings apply, so the user is set
            // before loading.
            SystemData.Instance.ActiveUser = new User { DsGruppeid = 5 };
            var loaded = SystemData.Instance.GetGlobalSettings();

            Assert.True(SystemData.Instance.HasGroupSettings(5));
            Assert.False(SystemData.Instance.HasGroupSettings(6));
            Assert.Equal(2, loaded.AfstemMetode);
            // The group's AfstemMetode of 2 is used, but its alias X is not; BilagsAlias comes
            // from the global G.
            Assert.Equal("G", loaded.BilagsAlias);
            SystemData.Instance.ActiveUser = new User { DsGruppeid = 6 };
            // A user of group 6, which has no settings, gets the global AfstemMetode of 0.
            Assert.Equal(0, SystemData.Instance.GetGlobalSettings().AfstemMetode);
        }

        [Fact]
        public void UserSettings_AreSavedAndLoadedForTheirUser()
        {
            // Users are looked up by initials. A change saved for one must not show for the other.
            var user = new UserHandler(Db).GetUser("ab");
            var other = new UserHandler(Db).GetUser("cd");
            var loader = new UserSettingsLoader(Db);
            var settings = loader.Load(user);
            settings.FraDato = "-3PM";
            settings.DokBackupType = 2;
            settings.AddDynamicSetting("cronleft", "40");

            loader.Save(settings, user);

            var loaded = loader.Load(user.UserId);
            Assert.Equal("-3PM", loaded.FraDato);
            Assert.Equal(2, loaded.DokBackupType);
            Assert.Equal(40, loaded.GetDynamicSetting<int>("cronleft"));
            Assert.Null(loader.Load(other).FraDato);
            // LoadAll is keyed by user id and holds only the user whose settings were saved.
            Assert.Equal(new[] { user.UserId }, loader.LoadAll().Keys);
        }
    }
}
