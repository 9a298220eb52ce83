/*
 * One chart point: a text label (Argument) and its numeric Value.
 */
namespace BankAfstemningUI.DisplayClasses
{
    public interface IDataPoint
    {

        string Argument { get; set; }

        double Value { get; set; }

    }
}
