/*
 * Runs UserHandler and GruppeHandler on a freshly updated database. The tests cover users created
 * on first lookup, the rule that keeps the last administrator, a stored login token read back, and
 * groups with their members and accounts. The tests write to DSUser directly only to plant a
 * token.
 */
using System.Collections.Generic;
using System.Linq;
using BankAfstemning.Models;
using Xunit;

namespace BankAfstemning.Tests
{
    public class UserAndGroupTests : StandInDatabase
    {
        [Fact]
        public void Users_AreCreatedOnFirstLogin_TheFirstAsAdministrator()
        {
            var handler = new UserHandler(Db);

            // GetUser creates a missing user with upper-cased initials, so 'ab' becomes AB. As the
            // first user, AB is made administrator, while 'Cd' becomes CD without the right.
            var first = handler.GetUser("ab");
            var second = handler.GetUser("Cd");

            Assert.Equal("AB", first.UserInit);
            Assert.True(first.IsAdmin);
            Assert.Equal("CD", second.UserInit);
            Assert.False(second.IsAdmin);
            // A second lookup by 'AB' returns the same id and creates no new row, so the count
            // stays at two.
            Assert.Equal(first.UserId, handler.GetUser("AB").UserId);
            Assert.Equal(2, handler.GetAllUsers().Count);
        }

        [Fact]
        public void AStoredLoginToken_GivesTheConsentOfItsUrlSafePayload()
        {
            var user = new UserHandler(Db).GetUser("ab");
            // The token is written straight into the table, so the ConsentId checked below comes
            // only from what GetUserById derives from the stored value.
            Execute($"update DSUser set LoginToken = 'h.eyJjb25zZW50SWRzIjoiPz8-In0.s' where DSUserId = {user.UserId}");

            Assert.Equal("??>", new UserHandler(Db).GetUserById(user.UserId).ConsentId);
        }

        [Fact]
        public void TheLastAdministrator_KeepsTheAdministratorRight()
        {
            var handler = new UserHandler(Db);
            var admin = handler.GetUser("ab");
            var user = handler.GetUser("cd");

            // Giving type 0 to the only administrator is refused without an error, and AB stays
            // administrator.
            handler.UpdateUserType(0, admin.UserId);
            Assert.True(handler.GetUserById(admin.UserId).IsAdmin);

            // Once CD has type 1 there are two administrators, so AB's demotion then goes through.
            handler.UpdateUserType(1, user.UserId);
            handler.UpdateUserType(0, admin.UserId);
            Assert.False(handler.GetUserById(admin.UserId).IsAdmin);
            Assert.True(handler.GetUserById(user.UserId).IsAdmin);
        }

        [Fact]
        public void Groups_AreCreatedSavedAndDeleted_WithTheirUsersAndAccounts()
        {
            var users = new UserHandler(Db);
            var ab = users.GetUser("ab");
            var cd = users.GetUser("cd");
            var groups = new GruppeHandler(Db);

            // GetGruppe creates the group on first use with an upper-cased name, and a lookup in
            // any case finds it again.
            var group = groups.GetGruppe("Drift");
            Assert.Equal("DRIFT", group.Name);
            Assert.Equal(group.GruppeId, groups.GetGruppe("drift").GruppeId);
            group.Description = "Driftskonti";
            group.OwnedAccounts = new List<int> { 3, 7 };
            group.SaveUserList = new List<int> { ab.UserId, cd.UserId };
            groups.Save(group);

            var loaded = groups.GetGroupById(group.GruppeId);
            Assert.Equal("Driftskonti", loaded.Description);
            Assert.Equal(new[] { 3, 7 }, loaded.OwnedAccounts);
            Assert.Equal(new[] { ab.UserId, cd.UserId }, loaded.LoadedUserList.OrderBy(i => i));

            // Saving with a shorter user list resets the group id of the user left out, AB, to 0.
            loaded.SaveUserList = new List<int> { cd.UserId };
            groups.Save(loaded);
            Assert.Equal(0, users.GetUserById(ab.UserId).DsGruppeid);
            Assert.Equal(group.GruppeId, users.GetUserById(cd.UserId).DsGruppeid);

            // Deleting the group also resets the group id of its remaining member to 0.
            groups.DeleteGruppe(group.GruppeId);
            Assert.Null(groups.GetGroupById(group.GruppeId));
            Assert.Equal(0, users.GetUserById(cd.UserId).DsGruppeid);
        }
    }
}
