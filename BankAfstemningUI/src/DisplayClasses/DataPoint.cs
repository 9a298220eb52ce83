namespace BankAfstemningUI.DisplayClasses
{
    /// <summary>
    /// One chart point: a text argument paired with a numeric value.
    /// </summary>
    public class DataPoint : IDataPoint
    {
        public string Argument { get; set; }
        public double Value { get; set; }
    }
}
