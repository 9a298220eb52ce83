/*
 * Carries one tag's id, caption, reference id, value and type, plus an Edit flag for display.
 */
using BankAfstemning.Models;

namespace BankAfstemningUI.DisplayClasses
{
    public class TagValue
    {
        public int DsRecordTagID { get; set; }
        public string Caption { get; set; }
        public int DsRecordTagReferenceId { get; set; }
        public string Value { get; set; }
        public TagType TagType { get; set; }
        public bool Edit { get; set; }
    }
}
