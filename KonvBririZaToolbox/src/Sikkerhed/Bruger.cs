/*
 * Answers whether a user with the given initials exists in the Bruger table, using the stored
 * procedure spValdafenKonvPrg_FindesBruger. The connection-string constructor creates that
 * procedure in the target database when it is missing. A static flag makes this check run once per
 * process, and the server/database constructor skips it.
 */
using System.Data.SqlClient;
using System.Linq;
using KonvBririZaToolbox.Db;

namespace KonvBririZaToolbox.Sikkerhed
{
  public class Bruger : DbAware
  {
    /// <summary>
    /// Static, so it is shared by every instance across databases. Once it is set, later instances
    /// never check again.
    /// </summary>
    static bool _storedProcedureExist;

    readonly string _createSpFindesBruger =
      @"
CREATE PROCEDURE [dbo].[spValdafenKonvPrg_FindesBruger] 
	@BrugerInit varchar(10),
	@result bit OUTPUT
AS
BEGIN
	SET NOCOUNT ON;
	IF EXISTS (SELECT BrugerInit FROM Bruger b WHERE BrugerInit = @BrugerInit)
		BEGIN
			SET @result = 1
		END
	ELSE
		BEGIN
	
		SET @result = 0
		END
		SET NOCOUNT OFF;
SELECT @result as Result
END";

    public Bruger(string server, string database, string user, string psw, bool integrated = false) : base(server, database, user, psw, integrated)
    {
    }

    public Bruger(string connectionString) : base(connectionString)
    {
      if (!_storedProcedureExist)
        EnsureStoredProcedureExists();
    }


    void EnsureStoredProcedureExists()
    {
      string name = "spValdafenKonvPrg_FindesBruger";

      // A result of 0 is taken to mean the procedure is absent, and the CREATE script then runs.
      var value = DoSql<int>($"SELECT 1 WHERE EXISTS (SELECT * FROM sys.objects WHERE Name = '{name}' AND TYPE = 'P')");
      if (value == 0)
        DoSql<string>(_createSpFindesBruger ?? "");
      // Set after either outcome, so a procedure that already existed and one just created are
      // treated alike.
      _storedProcedureExist = true;
    }

    int LaesBruger(SqlDataReader dataReader)
    {
      // Reads the procedure's Result column and falls back to 0.
      return GetValue(dataReader["Result"],0);
    }

    /// <summary>
    /// Kald den stored procedure som undersøger om der findes en bruger i bririza med den givne initial
    /// </summary>
    /// <param name="valdafenInit"></param>
    /// <returns></returns>
    public bool FindesBrugerIValdafen(string valdafenInit)
    {
      byte ikkeSystemAdmin = 0;
      // The initials are turned into a SQL string literal by SqlHelper before being put into the
      // call.
      var result = GetData<int>($"dbo.spValdafenKonvPrg_FindesBruger {KonvBririZaToolbox.Db.SqlHelper.ConvertToSqlString(valdafenInit)},{ikkeSystemAdmin}", LaesBruger);
      // True only when the single returned value is 1. No row gives 0 and so false, and more than
      // one row makes SingleOrDefault throw.
      if (result.SingleOrDefault() == 1) return true;
      return false;
    }
  }
}
