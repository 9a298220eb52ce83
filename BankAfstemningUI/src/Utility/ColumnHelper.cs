namespace BankAfstemningUI.Utility
{
    public static class ColumnHelper
    {
        /// <summary>
        /// The name that a grid column gets from Columns.AddField: "col" and the field name.
        /// </summary>
        public static string MakeColName(string fieldName)
        {
            return "col" + fieldName;
        }
    }
}
