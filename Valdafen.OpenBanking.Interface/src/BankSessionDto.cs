/*
 * Holds a BankId with two token and time pairs; unset DateTime fields default to
 * DateTime.MinValue, not null.
 */
using System;

namespace Valdafen.OpenBanking.Interface
{
    public class BankSessionDto
    {
        public string BankId { get; set; }
        public string AccessToken { get; set; }
        public DateTime SessionUdloeber { get; set; }
        public string LoginToken { get; set; }
        public DateTime LoginUdloeber { get; set; }
    }
}
