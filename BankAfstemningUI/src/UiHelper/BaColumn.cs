/*
 * Plain data holder for a column's caption, field name, width and visibility, settable after
 * parameterless construction.
 */
namespace BankAfstemningUI.UiHelper
{
    public class BaColumn
    {
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public int Width { get; set; }
        public bool Visible { get; set; }

        public BaColumn()
        {
        }
    }
}
