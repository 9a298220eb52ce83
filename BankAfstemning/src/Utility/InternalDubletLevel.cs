/*
 * Thirty-two levels valued 0 to 31 in declaration order. From Amount (2) on, each comparison is
 * followed by its State twin at the next odd value. The exception is the pair at 14 and 15, where
 * the State member comes first. Inserting a member shifts every later value.
 */
namespace BankAfstemning.Utility
{
    /// <summary>
    /// Defines the internal duplicate level.
    /// </summary>
    public enum InternalDubletLevel
    {
        None,
        MarkedAsChild,
        Amount,
        AmountState,
        AmountLess,
        AmountLessState,
        Text,
        TextState,
        TextLess,
        TextLessState,
        Balance,
        BalanceState,
        BalanceLess,
        BalanceLessState,
        NordeaCompareState,
        NordeaCompare,
        FullBalanceCompare,
        FullBalanceCompareState,
        FullBalanceCompareLess,
        FullBalanceCompareLessState,
        FullCompareMapped,
        FullCompareMappedState,
        FullCompareMappedLess,
        FullCompareMappedLessState,
        FullCompare,
        FullCompareState,
        FullCompareLessId,
        FullCompareLessIdState,
        NordeaFullCompareNagId,
        NordeaFullCompareNagIdState,
        NordeaFullCompareNagIdMapped,
        NordeaFullCompareNagIdMappedState,
    }
}
