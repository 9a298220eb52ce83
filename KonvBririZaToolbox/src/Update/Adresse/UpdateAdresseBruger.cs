/*
 * Saves changed address data for a user as a new dated version of that user's address row in SQL
 * Server, instead of editing the row in place. UpdateUserFromAD takes a filled-in
 * UpdateAdresseBruger (the AdresseDto fields plus BrugerInit) and checks the initials through
 * Bruger. It then sends one parameterised T-SQL batch that finds the address linked to the user
 * and tests whether any supplied field differs from what is stored. If one does, the batch closes
 * the current row and inserts its successor in a single transaction. A null field means "keep the
 * stored value", and SQL errors from the batch are printed to the console through FlattenException
 * rather than thrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

using KonvBririZaToolbox.Dto.Adresse;
using KonvBririZaToolbox.Sikkerhed;

namespace KonvBririZaToolbox.Update.Adresse
{
	/// <summary>
	/// Holds the AdresseDto address fields plus the user's initials. UpdateUserFromAD reads every
	/// value from its UAB argument and never from this, so the instance it is called on and the
	/// instance it updates can differ.
	/// </summary>
	public class UpdateAdresseBruger : AdresseDto
	{
		
		/// <summary>
		/// Matched against Bruger.BrugerInit in the batch to find the address to version. The empty
		/// string makes UpdateUserFromAD return without touching the database.
		/// </summary>
		public String BrugerInit { get; set; }

		bool DoesUserExist(UpdateAdresseBruger UAB)
		{
			return true;
		}

		/// <summary>
		/// Runs two guards (non-empty initials, then Bruger's check) and then executes one batch
		/// that may close the user's current Adresse row and insert a replacement. It returns
		/// nothing and raises nothing for SQL errors during execution. The caller cannot tell
		/// whether a new version was written, whether nothing differed, or whether the batch
		/// failed.
		/// </summary>
		public void UpdateUserFromAD(UpdateAdresseBruger UAB,string connectionstring)
		{
            // Built from the same connection string as the update connection and used only for the
            // existence check below.
            Bruger b = new Bruger(connectionstring);
            
                // Only the empty string is stopped here. A null BrugerInit is not equal to "" and
                // goes on to FindesBrugerIValdafen.
                if (UAB.BrugerInit != "")
                {
                    // Nothing is opened or written unless this returns true for the initials.
                    if (b.FindesBrugerIValdafen(UAB.BrugerInit))
                    {
                        // The using blocks dispose the command and connection on every path,
                        // including when the catch below swallows an error.
                        using (SqlConnection conn = new SqlConnection(connectionstring))
                        {
                            using (var sqlComm = new SqlCommand())
                            {
                                // Open is outside the try, so a failure to connect reaches the
                                // caller as an exception instead of being printed.
                                conn.Open();
                                // Ten seconds covers the whole batch. When it runs out,
                                // ExecuteNonQuery raises a SqlException, which the catch below
                                // only prints.
                                sqlComm.CommandTimeout = 10;
                                sqlComm.Connection = conn;
                                // First step of the batch: it joins Bruger to AdrFunk rows with
                                // Tabelnavn 'BRUGER' and a Funktion code from KODE group 45, then
                                // to Adresse, to get @OldAdrId and @AdresseIdent. If no row
                                // matches, both stay NULL, the change test finds no row, @Rettet
                                // stays NULL and the batch writes nothing. If several rows match,
                                // the variables keep the values from the last row SQL Server
                                // assigns.
                                sqlComm.CommandType = CommandType.Text;
                                // @Rettet is 1 only if some supplied value differs from the stored
                                // one. Under XACT_ABORT a runtime error rolls back everything.
                                // With fn_Dato() giving day D, the old row's TilDato becomes D-1
                                // when its FraDato is D-10, or D+1 when its FraDato is D. The
                                // successor starts the next day (D or D+2), keeps AdresseIdent,
                                // takes an AdresseId from sp_GetNextId and has TilDato NULL. A
                                // nonzero sp_GetNextId result rolls back the closing update and
                                // ends the batch without raising an error.
                                sqlComm.CommandText = @"

DECLARE @OldAdrId INT
DECLARE @AdresseIdent INT
DECLARE @ErrorNo INTEGER
DECLARE @FraDato DateTime
DECLARE @Id INTEGER
DECLARE @Rettet INT                                

SELECT 
@OldAdrId = Ad.AdresseID,
								@AdresseIdent = ad.AdresseIdent
                                FROM Bruger b (NOLOCK)
                                join AdrFunk af (NOLOCK) on (b.BrugerId = af.RecordID and af.Tabelnavn = 'BRUGER')
                                join Adresse ad (NOLOCK) on (af.AdresseIdent = ad.AdresseIdent)
                                WHERE b.BrugerInit = @BrugerInit
AND AF.Funktion IN (SELECT KODEID FROM KODE (nolock) WHERE KODETABEL  = 'FUNKTION' AND KODETABELGRUPPE = 45)


select @Rettet =       
(SELECT 1
                                       FROM Adresse(NOLOCK)
                                        WHERE AdresseId = @OldAdrId
                                        AND       (COALESCE(@SogeNavn, SogeNavn,'')                                         <> COALESCE(SogeNavn, '')
                                                OR COALESCE(@Titel,Titel,'')                                                <> COALESCE(Titel,'')
                                                OR COALESCE(@Navn1,Navn1,'')                                                <> COALESCE(Navn1,'')
                                                OR COALESCE(@Navn2,Navn2,'')                                                <> COALESCE(Navn2,'')
                                                OR COALESCE(@Adresse1,Adresse1,'')                                          <> COALESCE(Adresse1,'')
                                                OR COALESCE(@Adresse2,Adresse2,'')                                          <> COALESCE(Adresse2,'')
                                                OR COALESCE(@PostNr,PostNr,'')                                              <> COALESCE(PostNr,'')
                                                OR COALESCE(@TelefonPrivat,TelefonPrivat,'')                                <> COALESCE(TelefonPrivat,'')
                                                OR COALESCE(@TelefonArbejde,TelefonArbejde,'')                              <> COALESCE(TelefonArbejde,'')
                                                OR COALESCE(@TelefaxPrivat,TelefaxPrivat,'')                                <> COALESCE(TelefaxPrivat,'')
                                                OR COALESCE(@TelefaxArbejde,TelefaxArbejde,'')                              <> COALESCE(TelefaxArbejde,'')
                                                OR COALESCE(@TelefonMobil,TelefonMobil,'')                                  <> COALESCE(TelefonMobil,'')
                                                OR COALESCE(@Email,Email,'')                                                <> COALESCE(Email,'')
                                                OR COALESCE(@Fodselsdato,Fodselsdato, -1)                                   <> COALESCE(Fodselsdato,-1)
                                                OR COALESCE(@CPRnrSEnr,CPRnrSEnr,'')                                        <> COALESCE(CPRnrSEnr,'')
                                                OR COALESCE(@FirmaJN,FirmaJN,'')                                            <> COALESCE(FirmaJN,'')
                                                OR COALESCE(@Traeffetid,Traeffetid,'')                                      <> COALESCE(Traeffetid,'')
                                                OR COALESCE(@BeskyttetJN,BeskyttetJN,'')                                    <> COALESCE(BeskyttetJN,'')
                                                OR COALESCE(@Hjemmeside,Hjemmeside,'')                                      <> COALESCE(Hjemmeside,'')
                                                OR COALESCE(@Nationalitet,Nationalitet, -1)                                 <> COALESCE(Nationalitet,-1)
                                                OR COALESCE(@UddannelsesNr,UddannelsesNr,-1)                                <> COALESCE(UddannelsesNr,-1)
                                                OR COALESCE(@AdresseType,AdresseType,-1)                                    <> COALESCE(AdresseType,-1)
                                                OR COALESCE(@KontaktNavn1,KontaktNavn1,'')                                  <> COALESCE(KontaktNavn1,'')
                                                OR COALESCE(@KontaktNavn2,KontaktNavn2,'')                                  <> COALESCE(KontaktNavn2,'')
                                                OR COALESCE(@TelefonDirekte,TelefonDirekte,'')                              <> COALESCE(TelefonDirekte,'')
                                                OR COALESCE(@MasterAdresseIdent,MasterAdresseIdent,-1)                      <> COALESCE(MasterAdresseIdent,-1)
                                                OR COALESCE(@KontaktFraDato,KontaktFraDato, -1)                             <> COALESCE(KontaktFraDato, -1)
                                                OR COALESCE(@KontaktTilDato,KontaktTilDato, -1)                             <> COALESCE(KontaktTilDato, -1)
                                                OR COALESCE(@EmailKorrespondanceJN,EmailKorrespondanceJN,'')                <> COALESCE(EmailKorrespondanceJN,'')
                                                OR COALESCE(@NemKontoUdbetalingJN,NemKontoUdbetalingJN,'')                  <> COALESCE(NemKontoUdbetalingJN,'')
                                                OR COALESCE(@NemKontoStartDato,NemKontoStartDato, -1)                       <> COALESCE(NemKontoStartDato, -1)
                                                OR COALESCE(@NemKontoGodkendtAfModtagerJN,NemKontoGodkendtAfModtagerJN,'')  <> COALESCE(NemKontoGodkendtAfModtagerJN,'')
                                                OR COALESCE(@NemKontoGodkendtDato,NemKontoGodkendtDato, -1)                 <> COALESCE(NemKontoGodkendtDato, -1)
                                                OR COALESCE(@NemKontoBemaerkninger,NemKontoBemaerkninger,'')                <> COALESCE(NemKontoBemaerkninger,'')
                                                OR COALESCE(@PiRegNrAdr,PiRegNrAdr,'')                                      <> COALESCE(PiRegNrAdr,'')
                                                OR COALESCE(@PiKontoNrAdr,PiKontoNrAdr,'')                                  <> COALESCE(PiKontoNrAdr,'')
                                                OR COALESCE(@PaamindelseViaSMSJN,PaamindelseViaSMSJN,'')                    <> COALESCE(PaamindelseViaSMSJN,'')
                                                OR COALESCE(@KontaktFirmaSEnr,KontaktFirmaSEnr,'')                          <> COALESCE(KontaktFirmaSEnr,'')
                                                OR COALESCE(@CprNrValideret,CprNrValideret,-1)                              <> COALESCE(CprNrValideret,-1)
                                                OR COALESCE(@TelefonInternHemmelig,TelefonInternHemmelig,'')                <> COALESCE(TelefonInternHemmelig,'')
                                                OR COALESCE(@AdresseAnonymiseretJN,AdresseAnonymiseretJN,'')                <> COALESCE(AdresseAnonymiseretJN,'')))

                                   IF @Rettet = 1
                                   BEGIN
                                   SET XACT_ABORT ON
                                   BEGIN TRANSACTION

                                   UPDATE Adresse--Luk oprindelig adresse
                                   SET TilDato = CASE
                                   WHEN FraDato >= DATEADD(""d"", -1, dbo.fn_Dato())

                                   THEN DATEADD(""d"", 1, FraDato)
                                   ELSE DATEADD(""d"", -1, dbo.fn_Dato())
                                   END
                                   WHERE AdresseId = @OldAdrID

                                   Select @FraDato = (SELECT DATEADD(""d"", 1, TilDato) FROM Adresse WHERE AdresseId = @OldAdrID)
                                   EXEC @ErrorNo = sp_GetNextId 'AdresseId',1, @Id OUTPUT
                                   IF @ErrorNo <> 0
                                   BEGIN
                                   ROLLBACK TRANSACTION
                                   RETURN
                                   END

                                   INSERT INTO[dbo].[Adresse]
                                   ([AdresseIdent]
                                            ,[FraDato]
                                            ,[AdresseId]
                                            ,[SogeNavn]
                                            ,[Titel]
                                            ,[Navn1]
                                            ,[Navn2]
                                            ,[Adresse1]
                                            ,[Adresse2]
                                            ,[PostNr]
                                            ,[TelefonPrivat]
                                            ,[TelefonArbejde]
                                            ,[TelefaxPrivat]
                                            ,[TelefaxArbejde]
                                            ,[TelefonMobil]
                                            ,[Email]
                                            ,[Fodselsdato]
                                            ,[CPRnrSEnr]
                                            ,[FirmaJN]
                                            ,[Traeffetid]
                                            ,[BeskyttetJN]
                                            ,[TilDato]
                                            ,[Hjemmeside]
                                            ,[Nationalitet]
                                            ,[UddannelsesNr]
                                            ,[AdresseType]
                                            ,[KontaktNavn1]
                                            ,[KontaktNavn2]
                                            ,[TelefonDirekte]
                                            ,[MasterAdresseIdent]
                                            ,[KontaktFraDato]
                                            ,[KontaktTilDato]
                                            ,[EmailKorrespondanceJN]
                                            ,[NemKontoUdbetalingJN]
                                            ,[NemKontoStartDato]
                                            ,[NemKontoGodkendtAfModtagerJN]
                                            ,[NemKontoGodkendtDato]
                                            ,[NemKontoBemaerkninger]
                                            ,[PiRegNrAdr]
                                            ,[PiKontoNrAdr]
                                            ,[PaamindelseViaSMSJN]
                                            ,[KontaktFirmaSEnr]
                                            ,[CprNrValideret]
                                            ,[TelefonInternHemmelig]
                                            ,[AdresseAnonymiseretJN])

                                     SELECT
                                             @AdresseIdent
                                             ,@FraDato
                                             ,@Id
                                             ,COALESCE(@SogeNavn, [SogeNavn])
                                             ,COALESCE(@Titel, [Titel])
                                             ,COALESCE(@Navn1, [Navn1])
                                             ,COALESCE(@Navn2, [Navn2])
                                             ,COALESCE(@Adresse1, [Adresse1])
                                             ,COALESCE(@Adresse2, [Adresse2])
                                             ,COALESCE(@PostNr, [PostNr])
                                             ,COALESCE(@TelefonPrivat, [TelefonPrivat])
                                             ,COALESCE(@TelefonArbejde, [TelefonArbejde])
                                             ,COALESCE(@TelefaxPrivat, [TelefaxPrivat])
                                             ,COALESCE(@TelefaxArbejde, [TelefaxArbejde])
                                             ,COALESCE(@TelefonMobil, [TelefonMobil])
                                             ,COALESCE(@Email, [Email])
                                             ,COALESCE(@Fodselsdato, [Fodselsdato])
                                             ,COALESCE(@CPRnrSEnr, [CPRnrSEnr])
                                             ,COALESCE(@FirmaJN, [FirmaJN])
                                             ,COALESCE(@Traeffetid, [Traeffetid])
                                             ,COALESCE(@BeskyttetJN, [BeskyttetJN])
                                             ,NULL
                                             ,COALESCE(@Hjemmeside, [Hjemmeside])
                                             ,COALESCE(@Nationalitet, [Nationalitet])
                                             ,COALESCE(@UddannelsesNr, [UddannelsesNr])
                                             ,COALESCE(@AdresseType, [AdresseType])
                                             ,COALESCE(@KontaktNavn1, [KontaktNavn1])
                                             ,COALESCE(@KontaktNavn2, [KontaktNavn2])
                                             ,COALESCE(@TelefonDirekte, [TelefonDirekte])
                                             ,COALESCE(@MasterAdresseIdent, [MasterAdresseIdent])
                                             ,COALESCE(@KontaktFraDato, [KontaktFraDato])
                                             ,COALESCE(@KontaktTilDato, [KontaktTilDato])
                                             ,CASE WHEN COALESCE(@Email, Email,'') <> '' THEN  'J' ELSE 'N' END
                                             ,COALESCE(@NemKontoUdbetalingJN, [NemKontoUdbetalingJN])
                                             ,COALESCE(@NemKontoStartDato, [NemKontoStartDato])
                                             ,COALESCE(@NemKontoGodkendtAfModtagerJN, [NemKontoGodkendtAfModtagerJN])
                                             ,COALESCE(@NemKontoGodkendtDato, [NemKontoGodkendtDato])
                                             ,COALESCE(@NemKontoBemaerkninger, [NemKontoBemaerkninger])
                                             ,COALESCE(@PiRegNrAdr, [PiRegNrAdr])
                                             ,COALESCE(@PiKontoNrAdr, [PiKontoNrAdr])
                                             ,COALESCE(@PaamindelseViaSMSJN, [PaamindelseViaSMSJN])
                                             ,COALESCE(@KontaktFirmaSEnr, [KontaktFirmaSEnr])
                                             ,COALESCE(@CprNrValideret, [CprNrValideret])
                                             ,COALESCE(@TelefonInternHemmelig, [TelefonInternHemmelig])
                                             ,COALESCE(@AdresseAnonymiseretJN, [AdresseAnonymiseretJN])

                                          FROM Adresse(NOLOCK)
                                          WHERE AdresseId = @OldAdrId
                                                  --AND(COALESCE(@SogeNavn,'')                    <> Coalesce(SogeNavn,'')
                                                  -- OR COALESCE(@Titel,'')                       <> COALESCE(Titel,'')
                                                  -- OR COALESCE(@Navn1,'')                       <> COALESCE(Navn1,'')
                                                  -- OR COALESCE(@Navn2,'')                       <> COALESCE(Navn2,'')
                                                  -- OR COALESCE(@Adresse1,'')                    <> COALESCE(Adresse1,'')
                                                  -- OR COALESCE(@Adresse2,'')                    <> COALESCE(Adresse2,'')
                                                  -- OR COALESCE(@PostNr,'')                      <> COALESCE(PostNr,'')
                                                  -- OR COALESCE(@TelefonPrivat,'')               <> COALESCE(TelefonPrivat,'')
                                                  -- OR COALESCE(@TelefonArbejde,'')              <> COALESCE(TelefonArbejde,'')
                                                  -- OR COALESCE(@TelefaxPrivat,'')               <> COALESCE(TelefaxPrivat,'')
                                                  -- OR COALESCE(@TelefaxArbejde,'')              <> COALESCE(TelefaxArbejde,'')
                                                  -- OR COALESCE(@TelefonMobil,'')                <> COALESCE(TelefonMobil,'')
                                                  -- OR COALESCE(@Email,'')                       <> COALESCE(Email,'')
                                                  -- OR COALESCE(@Fodselsdato, -1)                <> COALESCE(Fodselsdato,-1)
                                                  -- OR COALESCE(@CPRnrSEnr,'')                   <> COALESCE(CPRnrSEnr,'')
                                                  -- OR COALESCE(@FirmaJN,'')                     <> COALESCE(FirmaJN,'')
                                                  -- OR COALESCE(@Traeffetid,'')                  <> COALESCE(Traeffetid,'')
                                                  -- OR COALESCE(@BeskyttetJN,'')                 <> COALESCE(BeskyttetJN,'')
                                                  -- OR COALESCE(@TilDato,-1)                     <> COALESCE(TilDato, -1)
                                                  -- OR COALESCE(@Hjemmeside,'')                  <> COALESCE(Hjemmeside,'')
                                                  -- OR COALESCE(@Nationalitet, -1)               <> COALESCE(Nationalitet,-1)
                                                  -- OR COALESCE(@UddannelsesNr,-1)               <> COALESCE(UddannelsesNr,-1)
                                                  -- OR COALESCE(@AdresseType,-1)                 <> COALESCE(AdresseType,-1)
                                                  -- OR COALESCE(@KontaktNavn1,'')                <> COALESCE(KontaktNavn1,'')
                                                  -- OR COALESCE(@KontaktNavn2,'')                <> COALESCE(KontaktNavn2,'')
                                                  -- OR COALESCE(@TelefonDirekte,'')              <> COALESCE(TelefonDirekte,'')
                                                  -- OR COALESCE(@MasterAdresseIdent,-1)          <> COALESCE(MasterAdresseIdent,-1)
                                                  -- OR COALESCE(@KontaktFraDato, -1)             <> COALESCE(KontaktFraDato, -1)
                                                  -- OR COALESCE(@KontaktTilDato, -1)             <> COALESCE(KontaktTilDato, -1)
                                                  -- OR COALESCE(@EmailKorrespondanceJN,'')       <> COALESCE(EmailKorrespondanceJN,'')
                                                  -- OR COALESCE(@NemKontoUdbetalingJN,'')        <> COALESCE(NemKontoUdbetalingJN,'')
                                                  -- OR COALESCE(@NemKontoStartDato, -1)          <> COALESCE(NemKontoStartDato, -1)
                                                  -- OR COALESCE(@NemKontoGodkendtAfModtagerJN,'')<> COALESCE(NemKontoGodkendtAfModtagerJN,'')
                                                  -- OR COALESCE(@NemKontoGodkendtDato, -1)       <> COALESCE(NemKontoGodkendtDato, -1)
                                                  -- OR COALESCE(@NemKontoBemaerkninger,'')       <> COALESCE(NemKontoBemaerkninger,'')
                                                  -- OR COALESCE(@PiRegNrAdr,'')                  <> COALESCE(PiRegNrAdr,'')
                                                  -- OR COALESCE(@PiKontoNrAdr,'')                <> COALESCE(PiKontoNrAdr,'')
                                                  -- OR COALESCE(@PaamindelseViaSMSJN,'')         <> COALESCE(PaamindelseViaSMSJN,'')
                                                  -- OR COALESCE(@KontaktFirmaSEnr,'')            <> COALESCE(KontaktFirmaSEnr,'')
                                                  -- OR COALESCE(@CprNrValideret,-1)              <> COALESCE(CprNrValideret,-1)
                                                  -- OR COALESCE(@TelefonInternHemmelig,'')       <> COALESCE(TelefonInternHemmelig,'')
                                                  -- OR COALESCE(@AdresseAnonymiseretJN,'')       <> COALESCE(AdresseAnonymiseretJN,''))
                                   COMMIT TRANSACTION
                               
                                                    END
                                                     ";

                                // Specify the parameters.
                                sqlComm.Parameters.Add("@BrugerInit", SqlDbType.VarChar).Value = (Object)UAB.BrugerInit ?? DBNull.Value;
                                // A null DTO value is sent as DBNull, and the batch reads NULL as
                                // "keep the stored value". COALESCE(@SogeNavn, SogeNavn, '') then
                                // equals the column, so it neither starts a new version nor
                                // overwrites anything. An empty string is a real value: '' against
                                // a stored 'ABC' counts as a change and the new row gets '', while
                                // '' against a NULL column counts as no change and keeps NULL.
                                sqlComm.Parameters.Add("@SogeNavn", SqlDbType.VarChar, 40).Value = (Object)UAB.SogeNavn ?? DBNull.Value;
                                sqlComm.Parameters.Add("@Titel", SqlDbType.VarChar, 40).Value = (Object)UAB.Titel ?? DBNull.Value;
                                sqlComm.Parameters.Add("@Navn1", SqlDbType.VarChar, 40).Value = (Object)UAB.Navn1 ?? DBNull.Value;
                                sqlComm.Parameters.Add("@Navn2", SqlDbType.VarChar, 40).Value = (Object)UAB.Navn2 ?? DBNull.Value;
                                sqlComm.Parameters.Add("@Adresse1", SqlDbType.VarChar, 40).Value = (Object)UAB.Adresse1 ?? DBNull.Value;
                                sqlComm.Parameters.Add("@Adresse2", SqlDbType.VarChar, 40).Value = (Object)UAB.Adresse2 ?? DBNull.Value;
                                // For these VarChar parameters the size is the largest number of
                                // characters sent to the server. Longer DTO strings are cut to
                                // that length rather than rejected.
                                sqlComm.Parameters.Add("@PostNr", SqlDbType.VarChar, 20).Value = (Object)UAB.PostNr ?? DBNull.Value;
                                sqlComm.Parameters.Add("@TelefonPrivat", SqlDbType.VarChar, 20).Value = (Object)UAB.TelefonPrivat ?? DBNull.Value;
                                sqlComm.Parameters.Add("@TelefonArbejde", SqlDbType.VarChar, 20).Value = (Object)UAB.TelefonArbejde ?? DBNull.Value;
                                sqlComm.Parameters.Add("@TelefaxPrivat", SqlDbType.VarChar, 20).Value = (Object)UAB.TelefaxPrivat ?? DBNull.Value;
                                sqlComm.Parameters.Add("@TelefaxArbejde", SqlDbType.VarChar, 20).Value = (Object)UAB.TelefaxArbejde ?? DBNull.Value;
                                sqlComm.Parameters.Add("@TelefonMobil", SqlDbType.VarChar, 20).Value = (Object)UAB.TelefonMobil ?? DBNull.Value;
                                // Besides its own column, the effective email drives
                                // EmailKorrespondanceJN in the inserted row: 'J' when the supplied
                                // value, or else the stored one, is non-empty, and 'N' otherwise.
                                sqlComm.Parameters.Add("@Email", SqlDbType.VarChar, 255).Value = (Object)UAB.Email ?? DBNull.Value;
                                // For date columns the change test uses -1 only as a NULL marker
                                // on both sides, so two NULLs compare equal. An explicit value
                                // against a NULL column counts as a change.
                                sqlComm.Parameters.Add("@Fodselsdato", SqlDbType.DateTime, 8).Value = (Object)UAB.Fodselsdato ?? DBNull.Value;
                                sqlComm.Parameters.Add("@CPRnrSEnr", SqlDbType.VarChar, 11).Value = (Object)UAB.CPRnrSEnr ?? DBNull.Value;
                                sqlComm.Parameters.Add("@FirmaJN", SqlDbType.VarChar, 1).Value = (Object)UAB.FirmaJN ?? DBNull.Value;
                                sqlComm.Parameters.Add("@Traeffetid", SqlDbType.VarChar, 250).Value = (Object)UAB.Traeffetid ?? DBNull.Value;
                                sqlComm.Parameters.Add("@BeskyttetJN", SqlDbType.VarChar, 1).Value = (Object)UAB.BeskyttetJN ?? DBNull.Value;
                                // The batch's active statements never read @TilDato. The new row's
                                // TilDato is always NULL, and the old row's is computed from
                                // FraDato and fn_Dato().
                                sqlComm.Parameters.Add("@TilDato", SqlDbType.DateTime, 8).Value = (Object)UAB.TilDato ?? DBNull.Value;
                                sqlComm.Parameters.Add("@Hjemmeside", SqlDbType.VarChar, 250).Value = (Object)UAB.Hjemmeside ?? DBNull.Value;
                                // Int parameters also use -1 as the NULL marker in the change
                                // test. A supplied -1 against a NULL column compares equal, so on
                                // its own it does not start a new version.
                                sqlComm.Parameters.Add("@Nationalitet", SqlDbType.Int, 4).Value = (Object)UAB.Nationalitet ?? DBNull.Value;
                                // The DTO property UdannelesNR supplies the batch's
                                // @UddannelsesNr.
                                sqlComm.Parameters.Add("@UddannelsesNr", SqlDbType.Int, 4).Value = (Object)UAB.UdannelsesNR ?? DBNull.Value;
                                sqlComm.Parameters.Add("@AdresseType", SqlDbType.Int, 4).Value = (Object)UAB.AdresseType ?? DBNull.Value;
                                sqlComm.Parameters.Add("@KontaktNavn1", SqlDbType.VarChar, 40).Value = (Object)UAB.KontaktNavn1 ?? DBNull.Value;
                                sqlComm.Parameters.Add("@KontaktNavn2", SqlDbType.VarChar, 40).Value = (Object)UAB.KontaktNavn2 ?? DBNull.Value;
                                sqlComm.Parameters.Add("@TelefonDirekte", SqlDbType.VarChar, 20).Value = (Object)UAB.TelefonDirekte ?? DBNull.Value;
                                sqlComm.Parameters.Add("@MasterAdresseIdent", SqlDbType.Int, 4).Value = (Object)UAB.MasterAdresseIdent ?? DBNull.Value;
                                sqlComm.Parameters.Add("@KontaktFraDato", SqlDbType.DateTime, 8).Value = (Object)UAB.KontaktFraDato ?? DBNull.Value;
                                sqlComm.Parameters.Add("@KontaktTilDato", SqlDbType.DateTime, 8).Value = (Object)UAB.KontaktTilDato ?? DBNull.Value;
                                // This value only takes part in the change test. The inserted
                                // EmailKorrespondanceJN is always derived from the email, so a
                                // differing flag can produce a new version whose flag is still the
                                // derived one.
                                sqlComm.Parameters.Add("@EmailKorrespondanceJN", SqlDbType.VarChar, 1).Value = (Object)UAB.EmailKorrespondanceJN ?? DBNull.Value;
                                sqlComm.Parameters.Add("@NemKontoUdbetalingJN", SqlDbType.VarChar, 1).Value = (Object)UAB.NemKontoUdbetalingJN ?? DBNull.Value;
                                sqlComm.Parameters.Add("@NemKontoStartDato", SqlDbType.DateTime, 8).Value = (Object)UAB.NemKontoStartDato ?? DBNull.Value;
                                sqlComm.Parameters.Add("@NemKontoGodkendtAfModtagerJN", SqlDbType.VarChar, 1).Value = (Object)UAB.NemKontoGodkendtAfModtagerJN ?? DBNull.Value;
                                sqlComm.Parameters.Add("@NemKontoGodkendtDato", SqlDbType.DateTime, 8).Value = (Object)UAB.NemKontoGodkendtDato ?? DBNull.Value;
                                // A size of -1 declares the parameter as varchar(max), so the
                                // remarks text is sent without a length cap.
                                sqlComm.Parameters.Add("@NemKontoBemaerkninger", SqlDbType.VarChar, -1).Value = (Object)UAB.NemKontoBemaerkninger ?? DBNull.Value;
                                sqlComm.Parameters.Add("@PiRegNrAdr", SqlDbType.VarChar, 5).Value = (Object)UAB.PiRegNrAdr ?? DBNull.Value;
                                sqlComm.Parameters.Add("@PiKontoNrAdr", SqlDbType.VarChar, 15).Value = (Object)UAB.PiKontoNrAdr ?? DBNull.Value;
                                sqlComm.Parameters.Add("@PaamindelseViaSMSJN", SqlDbType.VarChar, 1).Value = (Object)UAB.PaamindelseViaSMSJN ?? DBNull.Value;
                                sqlComm.Parameters.Add("@KontaktFirmaSEnr", SqlDbType.VarChar, 11).Value = (Object)UAB.KontaktFirmaSEnr ?? DBNull.Value;
                                sqlComm.Parameters.Add("@CprNrValideret", SqlDbType.Int, 4).Value = (Object)UAB.CprNrValideret ?? DBNull.Value;
                                sqlComm.Parameters.Add("@TelefonInternHemmelig", SqlDbType.VarChar, 20).Value = (Object)UAB.TelefonInternHemmelig ?? DBNull.Value;
                                sqlComm.Parameters.Add("@AdresseAnonymiseretJN", SqlDbType.VarChar, 1).Value = (Object)UAB.AdresseAnonymiseretJN ?? DBNull.Value;

                                // Only the execution is guarded. Connection opening and parameter
                                // setup above it can still throw to the caller.
                                try
                                {
                                    // The affected-row count is discarded. A batch that ends
                                    // early, either because nothing changed or through the RETURN
                                    // after a failed sp_GetNextId, completes here without an
                                    // exception.
                                    sqlComm.ExecuteNonQuery();
                                }
                                catch (SqlException e)
                                {
                                    // The error is written after two blank lines and then dropped.
                                    // Execution continues to the end of the using blocks, and the
                                    // method returns normally.
                                    Console.WriteLine(Environment.NewLine + Environment.NewLine + UpdateAdresseBruger.FlattenException(e));
                                }
                            }
                        }
                    }
                }
            
        }


                                

		/// <summary>
		/// Turns an exception and its whole InnerException chain into one string, outermost first.
		/// Each level adds its message line and then its stack trace line.
		/// </summary>
		public static string FlattenException(Exception exception)
		{
			var stringBuilder = new StringBuilder();
			// For a SqlException wrapping one inner exception, the loop runs twice and produces
			// four lines. A null argument skips the loop entirely.
			while (exception != null)
			{
				stringBuilder.AppendLine(exception.Message);
				// An exception that was never thrown has no stack trace, and AppendLine then adds
				// only a line break for it.
				stringBuilder.AppendLine(exception.StackTrace);

				// Moving to the inner exception ends the loop once the innermost one, whose
				// InnerException is null, has been written.
				exception = exception.InnerException;
			}
			// Returns an empty string when the argument itself was null.
			return stringBuilder.ToString();
		}
	}

}
