using System.Data.SqlClient;
using System.Linq;
using KonvBririZaToolbox.Db;

namespace BankAfstemning.Update
{
    /// <summary>
    /// Creates and upgrades the program's own tables and database routines in the housing
    /// system's database. A missing table is created, a missing column is added, and each routine
    /// is dropped and created again, so running it twice changes nothing.
    /// </summary>
    public static class DatabaseOpdatering
    {
        private const string Tekst = "nvarchar(255)";
        private const string LangTekst = "nvarchar(max)";
        private const string Belob = "decimal(18,2)";
        private const string JaNej = "bit DEFAULT 0";

        /// <summary>
        /// Each table: its name, then its columns with their types (the key first, where there is one).
        /// </summary>
        private static readonly string[][] Tabeller =
        {
            new[] { "DSBankAccount", "DSBankAccountId int IDENTITY(1,1) PRIMARY KEY", "CustomerId int DEFAULT 0", "DSUserId int",
                "Id " + Tekst, "ProviderId " + Tekst, "ProviderName " + Tekst, "Name " + Tekst,
                "BookedBalance " + Belob + " DEFAULT 0", "AvailableBalance " + Belob + " DEFAULT 0", "ReservedAmount " + Belob + " DEFAULT 0",
                "Currency " + Tekst, "Type " + Tekst, "BbanType " + Tekst, "Bban " + Tekst, "Iban " + Tekst, "BankCode " + Tekst, "AccountNumber " + Tekst,
                "LinkedAccountId int", "LastBankSync datetime", "SidstOpdateret datetime", "SidstOpdateretOk datetime", "SidstePostDato datetime",
                "SidstOpdateretResultat " + LangTekst, "SyncStatus " + LangTekst, "Status int",
                "UseValuta " + JaNej, "IsCashPool " + JaNej, "BenytTilGaengeligSaldo " + JaNej, "ValiderDubletter " + JaNej,
                "ImportType int DEFAULT 0", "ImportTypeId " + Tekst, "ReconciliationType int DEFAULT 1", "ReconciliationFileBankType int DEFAULT 0",
                "ReportLanguage " + Tekst, "AccountImportSetup " + LangTekst, "PrimoSaldo " + Belob, "PrimoSaldoDate datetime",
                "AnsvarligId int", "Kommentar " + LangTekst, "KreditRamme " + Belob, "DatoFml " + LangTekst, "TilDato datetime",
                "AfstemtAf " + Tekst, "GodkendtAf " + Tekst, "Godkendt datetime", "SidstLaast datetime", "SidstLaastAf " + Tekst,
                "LevetidFra datetime", "LevetidTil datetime" },
            new[] { "DSBankTransaction", "DSBankTransactionId int IDENTITY(1,1) PRIMARY KEY", "DSBankAccountId int", "CustomerId int DEFAULT 0",
                "DSUserId int", "Id " + Tekst, "NagId " + Tekst, "[Date] datetime", "CreationDate datetime", "[Text] " + LangTekst,
                "Amount " + Belob, "Type " + Tekst, "Currency " + Tekst, "State " + Tekst, "IsTilbageFoert " + JaNej, "[Ignore] " + JaNej,
                "IsMapped " + JaNej, "IsAutoMapped " + JaNej, "AccountBalance " + Belob, "ExtraData " + LangTekst, "UserMessage " + LangTekst,
                "KladdeLinId int", "MarkedDate datetime", "Markedcomment " + LangTekst, "MarkedBy " + Tekst },
            new[] { "DSTransactionMapping", "DSExternTransactionId int", "DSBankTransactionId int", "DSUserId int", "Mapped datetime",
                "CustomerId int DEFAULT 0" },
            new[] { "DSExternalTransaction", "FinPosId int PRIMARY KEY", "[Ignore] " + JaNej, "IsMapped " + JaNej, "IsTilbageFoert " + JaNej,
                "UserMessage " + LangTekst },
            new[] { "DSExternalFinancialTransaction", "FinPosId int PRIMARY KEY", "[Ignore] " + JaNej, "IsMapped " + JaNej,
                "IsTilbageFoert " + JaNej, "UserMessage " + LangTekst },
            new[] { "DSFinancialTransaction", "FinPosId int IDENTITY(1,1) PRIMARY KEY", "BilagsNr " + Tekst, "FinSelskabNr int", "Art " + Tekst,
                "BogforingsDato datetime", "Tekst " + Tekst, "Belob " + Belob, "BelobVal " + Belob, "ExternId " + Tekst, "Dimension1 " + Tekst,
                "ValutaEnhed " + Tekst, "AfstemtAf " + Tekst, "AfstemtDen datetime", "AfstemId int", "OprettetDato datetime", "OprettetAf " + Tekst,
                "AfstemtJN nvarchar(1) DEFAULT 'N'", "AfstemningsNote " + Tekst },
            new[] { "DSUser", "DSUserId int IDENTITY(1,1) PRIMARY KEY", "UserInit " + Tekst, "UserType int DEFAULT 0", "AccessToken " + LangTekst,
                "LoginToken " + LangTekst, "DsGruppeid int", "CustomerId int DEFAULT 0", "OwnedAccounts " + LangTekst,
                "UserSetupSettings " + LangTekst, "UserList " + LangTekst, "AdrFunctionList " + LangTekst, "Settings " + LangTekst },
            new[] { "DsGruppe", "DsGruppeId int IDENTITY(1,1) PRIMARY KEY", "Navn " + Tekst, "Description " + LangTekst,
                "OwnedAccounts " + LangTekst, "UserType int DEFAULT 0" },
            new[] { "DsRecordTag", "DsRecordTagID int IDENTITY(1,1) PRIMARY KEY", "Title " + Tekst, "TagType int DEFAULT 0", "Formula " + LangTekst },
            new[] { "DsRecordTagReference", "DsRecordTagReferenceId int IDENTITY(1,1) PRIMARY KEY", "DsRecordTagID int", "Tabelnavn " + Tekst,
                "RecordId int", "Value " + LangTekst },
            new[] { "DSSetting", "Program " + Tekst, "Klasse " + Tekst, "Navn " + Tekst, "Data " + LangTekst },
            new[] { "DsVersionData", "Navn " + Tekst, "ProgramCode int", "Data " + LangTekst },
            new[] { "DsXsltConverter", "Program " + Tekst, "Name " + Tekst, "DisplayName " + Tekst, "Settings " + LangTekst,
                "DetectString " + LangTekst, "XsltVersion " + Tekst, "Type int DEFAULT 0" },
            new[] { "DsVinduesOpsaetning", "DsVinduesOpsaetningId int IDENTITY(1,1) PRIMARY KEY", "Program " + Tekst, "Navn " + Tekst,
                "FormNavn " + Tekst, "GridNavn " + Tekst, "Bruger " + Tekst, "Settings varbinary(max)" }
        };

        /// <summary>
        /// A bank transaction that is neither ignored, matched nor reversed still needs handling.
        /// </summary>
        private const string Ubehandlet = "COALESCE([Ignore], 0) = 0 AND COALESCE(IsMapped, 0) = 0 AND COALESCE(IsTilbageFoert, 0) = 0";

        private const string UdenReserverede = "(@KorrigerForReserved = 0 OR COALESCE(State, 'Booked') <> 'Reserved')";

        /// <summary>
        /// The routines in the order they are created (a function before those that call it):
        /// kind, name and text.
        /// </summary>
        private static readonly string[][] Rutiner =
        {
            // The bank balance at the start of @Dato. With BenytKontoSaldo it is the balance the
            // bank gave with the last earlier transaction; otherwise, or when the bank gave none,
            // the confirmed opening balance (PrimoSaldo at PrimoSaldoDate) moved by the amounts
            // between that date and @Dato. KorrigerForReserved leaves reserved transactions out.
            new[] { "FUNCTION", "Dsfn_GetBankPrimo", @"CREATE FUNCTION dbo.Dsfn_GetBankPrimo(@DSBankAccountId int, @Dato datetime, @BenytKontoSaldo bit, @KorrigerForReserved bit)
RETURNS decimal(18,2)
AS
BEGIN
    DECLARE @Saldo decimal(18,2)
    DECLARE @PrimoSaldo decimal(18,2)
    DECLARE @PrimoDato datetime
    SELECT @PrimoSaldo = PrimoSaldo, @PrimoDato = PrimoSaldoDate FROM DSBankAccount WHERE DSBankAccountId = @DSBankAccountId
    IF @BenytKontoSaldo = 1
    BEGIN
        SELECT TOP 1 @Saldo = AccountBalance FROM DSBankTransaction
        WHERE DSBankAccountId = @DSBankAccountId AND [Date] < @Dato AND AccountBalance IS NOT NULL AND " + UdenReserverede + @"
        ORDER BY [Date] DESC, DSBankTransactionId DESC
        IF @Saldo IS NOT NULL RETURN @Saldo
    END
    IF @PrimoDato IS NULL OR @Dato >= @PrimoDato
        SELECT @Saldo = COALESCE(@PrimoSaldo, 0) + COALESCE(SUM(Amount), 0) FROM DSBankTransaction
        WHERE DSBankAccountId = @DSBankAccountId AND (@PrimoDato IS NULL OR [Date] >= @PrimoDato) AND [Date] < @Dato AND " + UdenReserverede + @"
    ELSE
        SELECT @Saldo = COALESCE(@PrimoSaldo, 0) - COALESCE(SUM(Amount), 0) FROM DSBankTransaction
        WHERE DSBankAccountId = @DSBankAccountId AND [Date] >= @Dato AND [Date] < @PrimoDato AND " + UdenReserverede + @"
    RETURN @Saldo
END" },
            // The bank balance at the end of @TilDato less the ledger balance of the account's
            // postings up to that day: FinPos when the account is reconciled against the housing
            // system's ledger (ReconciliationType 1), else the imported postings.
            new[] { "FUNCTION", "Dsfn_BankBogholdDiff", @"CREATE FUNCTION dbo.Dsfn_BankBogholdDiff(@DSBankAccountId int, @TilDato datetime, @FinSelskabNr int, @Art nvarchar(255), @BenytKontoSaldo bit, @UseValuta bit, @KorrigerForReserved bit)
RETURNS decimal(18,2)
AS
BEGIN
    DECLARE @Bogholderi decimal(18,2)
    IF (SELECT COALESCE(ReconciliationType, 0) FROM DSBankAccount WHERE DSBankAccountId = @DSBankAccountId) = 1
        SELECT @Bogholderi = SUM(CASE WHEN @UseValuta = 1 THEN BelobVal ELSE Belob END) FROM FinPos
        WHERE FinSelskabNr = @FinSelskabNr AND Art = @Art AND BogforingsDato <= @TilDato
    ELSE
        SELECT @Bogholderi = SUM(CASE WHEN @UseValuta = 1 THEN BelobVal ELSE Belob END) FROM DSFinancialTransaction
        WHERE FinSelskabNr = @FinSelskabNr AND Art = @Art AND BogforingsDato <= @TilDato
    RETURN dbo.Dsfn_GetBankPrimo(@DSBankAccountId, DATEADD(day, 1, @TilDato), @BenytKontoSaldo, @KorrigerForReserved) - COALESCE(@Bogholderi, 0)
END" },
            // 0 when the account is reconciled for the period: 1 when a bank transaction, 2 when a
            // ledger posting is still unhandled (ValiderPrior also looks before the period), 3
            // when the bank and the ledger differ at the start, 4 at the end of the period (each
            // only when asked for).
            new[] { "FUNCTION", "Dsfn_AccountIsAttund", @"CREATE FUNCTION dbo.Dsfn_AccountIsAttund(@DSBankAccountId int, @FraDato datetime, @TilDato datetime, @FinSelskabNr int, @Art nvarchar(255), @BenytKontoSaldo bit, @ValiderPrimo bit, @ValiderUltimo bit, @ValiderPrior bit, @UseValuta bit, @KorrigerForReserved bit)
RETURNS int
AS
BEGIN
    IF EXISTS (SELECT * FROM DSBankTransaction WHERE DSBankAccountId = @DSBankAccountId
        AND (@ValiderPrior = 1 OR [Date] >= @FraDato) AND [Date] <= @TilDato AND " + Ubehandlet + @")
        RETURN 1
    IF (SELECT COALESCE(ReconciliationType, 0) FROM DSBankAccount WHERE DSBankAccountId = @DSBankAccountId) = 1
    BEGIN
        IF EXISTS (SELECT * FROM FinPos FP LEFT JOIN DSExternalTransaction DET ON (DET.FinPosId = FP.FinPosId)
            WHERE FP.FinSelskabNr = @FinSelskabNr AND FP.Art = @Art
            AND (@ValiderPrior = 1 OR FP.BogforingsDato >= @FraDato) AND FP.BogforingsDato <= @TilDato
            AND COALESCE(DET.[Ignore], 0) = 0 AND COALESCE(DET.IsMapped, 0) = 0 AND COALESCE(DET.IsTilbageFoert, 0) = 0)
            RETURN 2
    END
    ELSE IF EXISTS (SELECT * FROM DSFinancialTransaction FP LEFT JOIN DSExternalFinancialTransaction DET ON (DET.FinPosId = FP.FinPosId)
            WHERE FP.FinSelskabNr = @FinSelskabNr AND FP.Art = @Art
            AND (@ValiderPrior = 1 OR FP.BogforingsDato >= @FraDato) AND FP.BogforingsDato <= @TilDato
            AND COALESCE(DET.[Ignore], 0) = 0 AND COALESCE(DET.IsMapped, 0) = 0 AND COALESCE(DET.IsTilbageFoert, 0) = 0)
        RETURN 2
    IF @ValiderPrimo = 1 AND dbo.Dsfn_BankBogholdDiff(@DSBankAccountId, DATEADD(day, -1, @FraDato), @FinSelskabNr, @Art, @BenytKontoSaldo, @UseValuta, @KorrigerForReserved) <> 0
        RETURN 3
    IF @ValiderUltimo = 1 AND dbo.Dsfn_BankBogholdDiff(@DSBankAccountId, @TilDato, @FinSelskabNr, @Art, @BenytKontoSaldo, @UseValuta, @KorrigerForReserved) <> 0
        RETURN 4
    RETURN 0
END" },
            // The repeated digit sum (tværsum) of the difference between the two amounts in øre: 9
            // when the difference is a multiple of 9, as when two digits are swapped.
            new[] { "FUNCTION", "dsfn_SumDigitsAcross", @"CREATE FUNCTION dbo.dsfn_SumDigitsAcross(@Amount decimal(18,2), @SearchAmount decimal(18,2))
RETURNS int
AS
BEGIN
    DECLARE @Tal bigint = CAST(ABS(@Amount - @SearchAmount) * 100 AS bigint)
    DECLARE @Sum bigint
    WHILE @Tal > 9
    BEGIN
        SET @Sum = 0
        WHILE @Tal > 0
        BEGIN
            SET @Sum = @Sum + @Tal % 10
            SET @Tal = @Tal / 10
        END
        SET @Tal = @Sum
    END
    RETURN @Tal
END" },
            // One row per non-empty item of the list, in the column [string].
            new[] { "FUNCTION", "DsStrListToTable", @"CREATE FUNCTION dbo.DsStrListToTable(@List nvarchar(max), @Delimiter nvarchar(10))
RETURNS @Result TABLE ([string] nvarchar(4000))
AS
BEGIN
    DECLARE @Pos int
    DECLARE @Item nvarchar(4000)
    SET @List = COALESCE(@List, '')
    WHILE LEN(@List) > 0
    BEGIN
        SET @Pos = CHARINDEX(@Delimiter, @List)
        IF @Pos = 0 SET @Pos = LEN(@List) + 1
        SET @Item = LTRIM(RTRIM(SUBSTRING(@List, 1, @Pos - 1)))
        IF @Item <> '' INSERT INTO @Result ([string]) VALUES (@Item)
        SET @List = SUBSTRING(@List, @Pos + LEN(@Delimiter), LEN(@List))
    END
    RETURN
END" },
            // Locks an account for a user while it is synced (@JaNej 1) and releases it (0).
            // The account row comes back when the user holds the lock, none when another user
            // does; SidstLaast keeps the time of the last lock.
            new[] { "PROCEDURE", "Ds_LaasBankKonto", @"CREATE PROCEDURE dbo.Ds_LaasBankKonto @BrugerInit nvarchar(255), @KontoId int, @JaNej int
AS
BEGIN
    SET NOCOUNT ON
    IF @JaNej = 1
    BEGIN
        UPDATE DSBankAccount SET SidstLaast = GETDATE(), SidstLaastAf = @BrugerInit
        WHERE DSBankAccountId = @KontoId AND (SidstLaastAf IS NULL OR SidstLaastAf = @BrugerInit)
        SELECT DSBankAccountId, SidstLaast, SidstLaastAf FROM DSBankAccount WHERE DSBankAccountId = @KontoId AND SidstLaastAf = @BrugerInit
    END
    ELSE
    BEGIN
        UPDATE DSBankAccount SET SidstLaastAf = NULL WHERE DSBankAccountId = @KontoId AND SidstLaastAf = @BrugerInit
        SELECT DSBankAccountId, SidstLaast, SidstLaastAf FROM DSBankAccount WHERE DSBankAccountId = @KontoId
    END
END" }
        };

        public static void UpdateDatabase(BririZaDatabase valdafenDb)
        {
            using (var conn = new SqlConnection(valdafenDb.Connectionstring))
            {
                conn.Open();
                foreach (var tabel in Tabeller)
                {
                    var kolonner = tabel.Skip(1).ToList();
                    Execute(conn, $"IF OBJECT_ID('{tabel[0]}') IS NULL CREATE TABLE {tabel[0]} ({string.Join(", ", kolonner)})");
                    Execute(conn, string.Concat(kolonner.Select(k =>
                        $"IF COL_LENGTH('{tabel[0]}', '{k.Split(' ')[0].Trim('[', ']')}') IS NULL ALTER TABLE {tabel[0]} ADD {k}\r\n")));
                }

                foreach (var rutine in Rutiner)
                {
                    Execute(conn, $"IF OBJECT_ID('dbo.{rutine[1]}') IS NOT NULL DROP {rutine[0]} dbo.{rutine[1]}");
                    Execute(conn, rutine[2]);
                }
            }
        }

        private static void Execute(SqlConnection conn, string sql)
        {
            using (var cmd = new SqlCommand(sql, conn))
            {
                cmd.ExecuteNonQuery();
            }
        }
    }
}
