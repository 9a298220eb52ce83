using System.Data.SqlClient;

namespace KonvBririZaToolbox.Tabeller.Kladde
{
  /// <summary>
  /// A kladdelin on a finance account: FinselskabNr and Art give the account and BogforBelob the
  /// signed amount.
  /// </summary>
  public class FinansGemKladdelin : GemKladdelin
  {
    public FinansGemKladdelin(SqlConnection connection, string connectionString) : base(connection, connectionString)
    {
    }

    /// <summary>
    /// Writes the finance account as "FinselskabNr-Art", the same form as ModKontoStreng, and splits
    /// the amount into Belob and a positive DebetBelob or KreditBelob. For example -250 on 10-5810
    /// gives Belob -250, DebetBelob 0 and KreditBelob 250. A counter account makes ModKontoType the
    /// same account type.
    /// </summary>
    public override SqlCommand GetSaveSql()
    {
      KontoStreng = FinselskabNr + "-" + Art;
      Belob = BogforBelob;
      DebetBelob = BogforBelob > 0 ? BogforBelob : 0;
      KreditBelob = BogforBelob < 0 ? -BogforBelob : 0;
      if (!string.IsNullOrEmpty(ModKontoStreng)) ModKontoType = KontoType;
      return base.GetSaveSql();
    }
  }
}
