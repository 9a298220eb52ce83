-- Stand-in for SQL Server (stubs/SqlServer): the host ERP's own tables and routines that the
-- program reads and writes, in their plainest form. The SQL Server stand-in runs this script on
-- every new database. The program's own DS* tables and Ds* routines are not here:
-- BankAfstemning.Update.DatabaseOpdatering creates them.

CREATE TABLE IdTabel (TabelNavn nvarchar(128) NOT NULL PRIMARY KEY, SidsteId int NOT NULL)

CREATE TABLE Kode (KodeId int NOT NULL PRIMARY KEY, KodeTabel nvarchar(50) NOT NULL, KodeTabelGruppe int NULL,
    KodeTekst nvarchar(100) NULL, KodeOrden int NULL, Synlig bit NULL)

CREATE TABLE FinSelskabsGrp (FinSelskabsGrpNr int NOT NULL PRIMARY KEY, FinSelskabsGrpNavn nvarchar(100) NULL)

CREATE TABLE Finselskab (FinSelskabId int NOT NULL PRIMARY KEY, FinSelskabNr int NOT NULL, FinSelskabNavn nvarchar(100) NULL,
    FinSelskabsGrpNr int NULL, AdmStartDato datetime NULL, AdmStopDato datetime NULL)

CREATE TABLE Ejendom (EjendomId int NOT NULL PRIMARY KEY, FinSelskabNr int NULL, SelskabNr int NULL, EjendomNr int NULL,
    EjendomNavn nvarchar(100) NULL, Lobedage int NULL)

CREATE TABLE FinKtoPlanArter (FinKtoPlanArterId int NOT NULL PRIMARY KEY, FinSelskabNr int NOT NULL, Art nvarchar(20) NOT NULL,
    KontoTekst nvarchar(100) NULL, Alias nvarchar(50) NULL, LeveTidFra datetime NULL, LeveTidTil datetime NULL, Kontotype int NULL)

CREATE TABLE CheckKonto (CheckKontoId int NOT NULL PRIMARY KEY, FinSelskabNr int NOT NULL, CheckKontoNavn nvarchar(40) NULL,
    FinKtoPlanArterId int NULL, PengeInstitut nvarchar(50) NULL, PIRegNr nvarchar(10) NULL, PIKontoNr nvarchar(20) NULL, Art nvarchar(20) NULL,
    FuldMagtTilBankJN char(1) NULL, TilMeldtTilBankJN char(1) NULL, TilMeldtTilPBSJN char(1) NULL, TilMeldtTilOSJN char(1) NULL,
    MedtagILikvidPlanJN char(1) NULL, VendFortegnVedIndlaes char(1) NULL, LikvidStatus int NULL)

CREATE TABLE FinPos (FinPosId int NOT NULL PRIMARY KEY, FinSelskabNr int NOT NULL, Art nvarchar(20) NOT NULL, FinKtoPlanArterId int NULL,
    BogforingsDato datetime NOT NULL, BilagsNr nvarchar(20) NULL, OprettetDato datetime NULL, OprettetAf nvarchar(10) NULL,
    ValutaEnhed nvarchar(3) NULL, Tekst nvarchar(100) NULL, Belob decimal(15,2) NOT NULL DEFAULT 0, BelobVal decimal(15,2) NULL,
    AfstemningsNote nvarchar(40) NULL, AfstemtJN char(1) NOT NULL DEFAULT 'N', AfstemtAf nvarchar(10) NULL, AfstemtDen datetime NULL,
    AfstemId int NULL, TransaktionId int NULL, KorselID int NULL, AutoOprettetJN char(1) NULL, MellemRegnJN char(1) NULL, ScanId nvarchar(50) NULL)

CREATE TABLE Adresse (AdresseId int NOT NULL PRIMARY KEY, AdresseIdent int NOT NULL, FraDato datetime NULL, TilDato datetime NULL, AdresseType int NULL,
    Titel nvarchar(40) NULL, Navn1 nvarchar(40) NULL, Navn2 nvarchar(40) NULL, SogeNavn nvarchar(40) NULL, KontaktNavn1 nvarchar(40) NULL,
    KontaktNavn2 nvarchar(40) NULL, Adresse1 nvarchar(40) NULL, Adresse2 nvarchar(40) NULL, PostNr nvarchar(20) NULL,
    TelefonPrivat nvarchar(20) NULL, TelefonArbejde nvarchar(20) NULL, TelefonDirekte nvarchar(20) NULL, TelefonMobil nvarchar(20) NULL,
    TelefaxPrivat nvarchar(20) NULL, TelefaxArbejde nvarchar(20) NULL, TelefonInternHemmelig nvarchar(20) NULL, Email nvarchar(255) NULL)

CREATE TABLE AdrFunk (AdresseIdent int NOT NULL, Tabelnavn nvarchar(30) NOT NULL, RecordID int NOT NULL, Funktion int NOT NULL,
    FraDato datetime NULL, TilDato datetime NULL)

CREATE TABLE Bruger (BrugerId int NOT NULL PRIMARY KEY, BrugerInit nvarchar(10) NOT NULL, BrugerNavn nvarchar(100) NULL, FratraadtDato datetime NULL)

CREATE TABLE Note (NoteID int NOT NULL PRIMARY KEY, Tabelnavn nvarchar(30) NULL, RecordID int NULL, Dato datetime NULL, BrugerInit nvarchar(10) NULL,
    NoteType int NULL, NoteRTF varbinary(max) NULL, NoteFoersteLinie nvarchar(255) NULL, OLEObjectJN char(1) NULL, Skrivebeskyttet char(1) NULL,
    AttachmentJN char(1) NULL, ScanId nvarchar(50) NULL, Bemaerkning nvarchar(max) NULL, Beskrivelse nvarchar(255) NULL, Type int NULL,
    Filnavn nvarchar(255) NULL, MIMEType nvarchar(100) NULL, FilExt nvarchar(20) NULL, OprettetDato datetime NULL, RettetDato datetime NULL,
    OprettetAf nvarchar(10) NULL, RettetAf nvarchar(10) NULL, XslVersion int NULL, Henvisning nvarchar(255) NULL, ExternReferenceID int NULL)

CREATE TABLE XMLTyper (Version int NOT NULL PRIMARY KEY, MetaData varbinary(max) NULL)

CREATE TABLE KladdeType (KladdeTypeNr int NOT NULL PRIMARY KEY, KladdeArt int NULL)

CREATE TABLE Kladdehoved (KladdeHovedId int NOT NULL PRIMARY KEY, KladdeNavn nvarchar(100) NULL, EjetAf nvarchar(10) NULL,
    KladdeTypeNr int NULL, SkabelonJN char(1) NULL)

CREATE TABLE Kladdelin (KladdeLinId int NOT NULL PRIMARY KEY, KladdeHovedId int NOT NULL, BogforingsDato datetime NULL, KontoType int NULL,
    KontoStreng nvarchar(100) NULL, Maengde decimal(15,4) NULL, DebetBelob decimal(15,2) NULL, Belob decimal(15,2) NULL, KreditBelob decimal(15,2) NULL,
    AfventJN char(1) NULL, ModKontoType int NULL, ModKontoStreng nvarchar(100) NULL, BilagsNr nvarchar(20) NULL, LinieNr int NULL,
    Tekst nvarchar(40) NULL, KontoTypeFelter nvarchar(max) NULL, EksterntBilagsNr nvarchar(50) NULL, ExternRevisionsspor nvarchar(255) NULL, PostType int NULL)

CREATE TABLE Kladdelindim (KladdeLinId int NOT NULL, Nr int NOT NULL, Dimension int NOT NULL)

CREATE TABLE OpsaetningProperty (PropertyNavn nvarchar(100) NOT NULL PRIMARY KEY, PropertyValue nvarchar(max) NULL)

CREATE TABLE sysparam (ParamNr int NOT NULL PRIMARY KEY, Paramdata varbinary(max) NULL)

CREATE TABLE Korsel (KorselId int NOT NULL PRIMARY KEY, OprettetAf nvarchar(10) NULL, OprettetDato datetime NULL)
CREATE TABLE Kreditor (KreditorId int NOT NULL PRIMARY KEY, KreditorSogeNogle nvarchar(40) NULL)
CREATE TABLE Debitor (DebitorId int NOT NULL PRIMARY KEY, DebitorSogeNogle nvarchar(40) NULL)
CREATE TABLE Vare (VareId int NOT NULL PRIMARY KEY, Beskrivelse nvarchar(100) NULL)
CREATE TABLE Aktiv (AktivId int NOT NULL PRIMARY KEY, Navn nvarchar(100) NULL)
CREATE TABLE FinLaan (FinLaanId int NOT NULL PRIMARY KEY, FinLaanNavn nvarchar(100) NULL)

CREATE TABLE FinPosDim (FinPosId int NOT NULL, Nr int NOT NULL, Dimension int NOT NULL)
CREATE TABLE BoligPosDim (BoligPosId int NOT NULL, Nr int NOT NULL, Dimension int NOT NULL)
CREATE TABLE DebPosDim (DebPosId int NOT NULL, Nr int NOT NULL, Dimension int NOT NULL)
CREATE TABLE KrePosDim (KrePosId int NOT NULL, Nr int NOT NULL, Dimension int NOT NULL)

CREATE TABLE BoligPos (BoligPosID int NOT NULL PRIMARY KEY, RecordId int NULL, TabelNavn nvarchar(30) NULL, BogfortKorselId int NULL,
    BogfortTransaktionId int NULL, BeregnKorselId int NULL, ModFinselskabnr int NULL, Modkonto nvarchar(20) NULL, OpkrTekst nvarchar(100) NULL,
    BogforingsDato datetime NULL, Belob decimal(15,2) NULL, BilagsNr nvarchar(20) NULL, ScanId nvarchar(50) NULL)

CREATE TABLE DebPos (DebPosId int NOT NULL PRIMARY KEY, DebitorId int NULL, KorselID int NULL, TransaktionId int NULL, OprettetAf nvarchar(10) NULL,
    OprettetDato datetime NULL, Finselskabnr int NULL, FinSamleKonto nvarchar(20) NULL, Tekst nvarchar(100) NULL, BogforingsDato datetime NULL,
    Belob decimal(15,2) NULL, Bilagsnr nvarchar(20) NULL, ScanId nvarchar(50) NULL)

CREATE TABLE KrePos (KrePosId int NOT NULL PRIMARY KEY, KreditorId int NULL, KorselID int NULL, TransaktionId int NULL, OprettetAf nvarchar(10) NULL,
    OprettetDato datetime NULL, Finselskabnr int NULL, FinSamleKonto nvarchar(20) NULL, Tekst nvarchar(100) NULL, BogforingsDato datetime NULL,
    Belob decimal(15,2) NULL, Bilagsnr nvarchar(20) NULL, ScanId nvarchar(50) NULL)

CREATE TABLE VarePos (VarePosId int NOT NULL PRIMARY KEY, VareId int NULL, KorselID int NULL, TransaktionId int NULL, OprettetAf nvarchar(10) NULL,
    OprettetDato datetime NULL, Finselskabnr int NULL, FinSamleKonto nvarchar(20) NULL, Tekst nvarchar(100) NULL, BogforingsDato datetime NULL,
    Belob decimal(15,2) NULL, Bilagsnr nvarchar(20) NULL)

CREATE TABLE AktivPos (AktivPosId int NOT NULL PRIMARY KEY, AktivId int NULL, KorselID int NULL, TransaktionId int NULL, OprettetAf nvarchar(10) NULL,
    OprettetDato datetime NULL, Finselskabnr int NULL, Art nvarchar(20) NULL, Tekst nvarchar(100) NULL, BogforingsDato datetime NULL,
    Belob decimal(15,2) NULL, Bilagsnr nvarchar(20) NULL)

CREATE TABLE FinLaanPos (FinLaanPosId int NOT NULL PRIMARY KEY, FinLaanId int NULL, BogfortKorselID int NULL, TransaktionId int NULL,
    OprettetAf nvarchar(10) NULL, OprettetDato datetime NULL, Finselskabnr int NULL, Art nvarchar(20) NULL, Tekst nvarchar(100) NULL,
    BogforingsDato datetime NULL, Belob decimal(15,2) NULL, Bilagsnr nvarchar(20) NULL)
GO

-- Hands out @Count consecutive numbers for a table; @NextId is the first of them.
CREATE PROCEDURE sp_GetNextId @TabelNavn nvarchar(128), @Count int = 1, @NextId int OUTPUT
AS
BEGIN
    SET NOCOUNT ON
    BEGIN TRANSACTION
    IF NOT EXISTS (SELECT * FROM IdTabel WHERE TabelNavn = @TabelNavn)
        INSERT INTO IdTabel (TabelNavn, SidsteId) VALUES (@TabelNavn, 0)
    UPDATE IdTabel SET SidsteId = SidsteId + @Count WHERE TabelNavn = @TabelNavn
    SELECT @NextId = SidsteId - @Count + 1 FROM IdTabel WHERE TabelNavn = @TabelNavn
    COMMIT TRANSACTION
END
GO

-- The ERP version that the database holds.
CREATE PROCEDURE sp_GetDatabaseVersion
AS
    SELECT CAST('2021.1' AS varchar(20)) AS CurrentMainVersion
GO

-- Today, without the time of day.
CREATE FUNCTION fn_Dato() RETURNS datetime
AS
BEGIN
    RETURN CAST(CONVERT(varchar(10), GETDATE(), 120) AS datetime)
END
GO

-- The address that holds a function (a Kode of KodeTabel 'FUNKTION') for a record on a date.
CREATE FUNCTION sf_AktuelAdresseId (@Tabelnavn nvarchar(30), @RecordId int, @Funktion int, @Dato datetime) RETURNS int
AS
BEGIN
    RETURN (SELECT TOP 1 A.AdresseId
            FROM AdrFunk F
            JOIN Adresse A ON A.AdresseIdent = F.AdresseIdent
            WHERE F.Tabelnavn = @Tabelnavn AND F.RecordID = @RecordId AND F.Funktion = @Funktion
              AND (F.FraDato IS NULL OR F.FraDato <= @Dato) AND (F.TilDato IS NULL OR F.TilDato >= @Dato)
              AND (A.FraDato IS NULL OR A.FraDato <= @Dato) AND (A.TilDato IS NULL OR A.TilDato >= @Dato)
            ORDER BY A.FraDato DESC, A.AdresseId DESC)
END
GO

-- A readable name for a record of a table.
CREATE FUNCTION fn_TranslateTabelNavnRecordId (@Tabelnavn nvarchar(30), @RecordId int) RETURNS nvarchar(200)
AS
BEGIN
    DECLARE @Navn nvarchar(200)
    IF @Tabelnavn = 'FINSELSKAB' SELECT @Navn = FinSelskabNavn FROM Finselskab WHERE FinSelskabId = @RecordId
    ELSE IF @Tabelnavn = 'EJENDOM' SELECT @Navn = EjendomNavn FROM Ejendom WHERE EjendomId = @RecordId
    ELSE IF @Tabelnavn = 'KREDITOR' SELECT @Navn = KreditorSogeNogle FROM Kreditor WHERE KreditorId = @RecordId
    ELSE IF @Tabelnavn = 'DEBITOR' SELECT @Navn = DebitorSogeNogle FROM Debitor WHERE DebitorId = @RecordId
    ELSE IF @Tabelnavn = 'VARE' SELECT @Navn = Beskrivelse FROM Vare WHERE VareId = @RecordId
    ELSE IF @Tabelnavn = 'AKTIV' SELECT @Navn = Navn FROM Aktiv WHERE AktivId = @RecordId
    ELSE IF @Tabelnavn = 'FINLAAN' SELECT @Navn = FinLaanNavn FROM FinLaan WHERE FinLaanId = @RecordId
    RETURN @Tabelnavn + ' ' + CAST(@RecordId AS varchar(20)) + COALESCE(' ' + @Navn, '')
END
GO
