/*
 * Settings record that stores when the last bank synchronization happened.
 */
using System;
using BankAfstemning.Interface;

namespace BankAfstemning
{
    public class SyncSettings : Identifier
    {
        public DateTime LastBankSync{ get; set; }
    }
}
