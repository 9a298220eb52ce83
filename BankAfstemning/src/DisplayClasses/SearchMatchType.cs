/*
 * Match kinds, implicitly numbered 0 to 5 by their order.
 */
namespace BankAfstemning.DisplayClasses
{
    public enum SearchMatchType
    {
        /// <summary>
        /// Reordering these members changes the integers that SearchMatchTypeStr maps.
        /// </summary>
        Belob,
        Delelig,
        Delbar,
        Modulus9,
        DatoSum,
        Ingen
    }
}
