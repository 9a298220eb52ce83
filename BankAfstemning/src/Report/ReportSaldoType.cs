/*
 * Eighteen labels valued 0 (ColumnHeaders) to 17 (EmptyRow) in declaration order, so inserting a
 * member shifts every later value.
 */
namespace BankAfstemning.Report
{
    public enum ReportSaldoType
    {
        ColumnHeaders,
        BankTitle,
        Afstemning,
        AfstemningSum,
        Boghold,
        TilbageFortAlone,
        Primo,
        Ultimobank,
        SaldoEget,
        UltimoSaldoBreak,
        UltimoSaldo,
        Ultimo,
        Bankpost,
        BankKorrigeret,
        BankBogholdCompare,
        AccountComments,
        BankTitleEnd,
        EmptyRow
    }
}
