/*
 * Holds one titled message together with the user messages grouped under it.
 */
using BankAfstemning.Models;

namespace BankAfstemningUI.Cache
{
    public class InfoMessageGroup
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public UserMessages InfoMessageList { get; set; }
    }
}
