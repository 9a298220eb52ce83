using System;
using BankAfstemning;
using BankAfstemning.Models;
using DevExpress.XtraGrid.Views.Grid;

namespace BankAfstemningUI.Utility
{
    /// <summary>
    /// The main form's methods that the pages call back into; MainForm.SetEventHandles fills every slot.
    /// </summary>
    public class EventHandles
    {
        /// <summary>
        /// Each slot stays null until it is assigned, and calling a null slot throws
        /// NullReferenceException, so a page must not call back before SetEventHandles has run.
        /// </summary>
        public Action UpdateAdditionalData { get; set; }
        public Action<GridView> ShowAccountsDetails { get; set; }
        public Action StartWorking { get; set; }
        public Action<string> StartWorkingDescription { get; set; }
        public Action<string, string> StartWorkingDescriptionCaption { get; set; }
        public Action StopWorking { get; set; }
        public Action<int?, string> LoadContactInfo { get; set; }
        public Action<GodkendelseType, ExternalAccountList> GodkendPossibles { get; set; }
        public Action<GodkendelseType, ExternalAccount, UserMessages, DateTime, ApproveLevel, bool> Godkend { get; set; }
        public Action<ExternalAccount, bool, DateTime, ApproveLevel> ApproveBankId { get; set; }
        public Action<string, bool> SetStatusLbl { get; set; }
        /// <summary>
        /// These two have the EventHandler shape, so they fit any event of that shape.
        /// </summary>
        public EventHandler ShowDetails { get; set; }
        public EventHandler ShowContacts { get; set; }
        public Action<BankAccountList> HandleAdditionalBankData { get; set; }
        public Action ToggleTimers { get; set; }
    }
}
