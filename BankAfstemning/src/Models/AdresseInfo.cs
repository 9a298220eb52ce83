/*
 * Property bag for one contact entry: function, type, title, full and search names, phone, mobile
 * and e-mail, with no logic.
 */
namespace BankAfstemning.Models
{
    public class AdresseInfo
    {
        public string Function { get; set; }
        public string Type { get; set; }
        public string Titel { get; set; }
        public string FullName { get; set; }
        public string SearchName { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
        public string EMail { get; set; }
    }
}
