/*
 * Holds a record tag's id, title, TagType and formula text.
 */
namespace BankAfstemning.Models
{
	public class DsRecordTag
	{
		public int DsRecordTagId { get; set; }
		public string Title { get; set; }
		public TagType TagType { get; set; }
		public string Formula { get; set; }
	}
}
