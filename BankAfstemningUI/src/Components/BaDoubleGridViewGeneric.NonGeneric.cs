/*
 * Gives the designer's resource lookup a non-generic type of the same name.
 */
namespace BankAfstemningUI.Components
{
    public class BaDoubleGridViewGeneric
    {
        public BaDoubleGridViewGeneric() { }
    }
}
