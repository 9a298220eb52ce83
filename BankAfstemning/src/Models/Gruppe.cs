/*
 * Holds a user group's id, name, description, user type and id lists.
 */
using System.Collections.Generic;

namespace BankAfstemning.Models
{
    public class Gruppe
    {
        /// <summary>
        /// All three lists start empty, so callers can add to them without null checks unless a
        /// list is replaced.
        /// </summary>
        public Gruppe()
        {
            OwnedAccounts = new List<int>();
            LoadedUserList = new List<int>();
            SaveUserList = new List<int>();
        }

        public int GruppeId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public List<int> OwnedAccounts { get; set; }

        public List<int> LoadedUserList { get; set; }

        public List<int> SaveUserList { get; set; }

        public int UserType { get; set; }
    }
}
