/*
 * Reads and creates ForrStat rows in a SQL Server database; each row carries a ForrStatArkiv blob
 * linked to a Lejer or Lejemaal. Template lookups first resolve a ForrDefId through sp_AktForrDef
 * and then pick the newest matching ForrStat, returning either its archive bytes or its id.
 * Creation paths start from a FaellesOpdateringLeases row, a Lejemaal or Lejer id, or
 * Selskab/Ejendom/Lejemaal numbers. Depending on the path, they may insert a new Lejer and then
 * insert a ForrStat in the same transaction, either storing a given archive or copying the archive
 * of an existing ForrStat. Connections come from a SqlConnection factory registered in the "DB"
 * IoC container, and that factory reads a static connection string shared by all instances.
 */
using System;
using System.Data.SqlClient;
using System.Linq;

namespace KonvBririZaToolbox.BrReader
{
    /// <summary>
    /// Besides the static connection string, the only state is the container reference. Every
    /// public method gets a connection from the container and opens it, either directly or through
    /// the methods it delegates to.
    /// </summary>
    public class ForrStat
    {
        /// <summary>
        /// Because this field is static, each constructor call overwrites it for all instances. The
        /// registered factory lambdas read it when a connection is created, not when they are
        /// registered, so every instance connects with the most recently set string. Kode.Koder in
        /// both CopyGuide overloads is also built from it.
        /// </summary>
        static string _connectionString = String.Empty;
        /// <summary>
        /// Every data method obtains its SqlConnection from this container through
        /// Create&lt;SqlConnection&gt;, so where connections point is governed by the registration
        /// made in the constructors.
        /// </summary>
        private readonly IocToolbox.IoC _ioccontainer;

        /// <summary>
        /// With integrated set, the string uses Integrated Security=True and user and psw are
        /// ignored. Otherwise it carries User ID and Password. Both forms set Persist Security
        /// Info=False and put database into Initial Catalog and server into Data Source,
        /// interpolating each value as given.
        /// </summary>
        private void DoconnectionString(string server, string database, string user, string psw, bool integrated = false)
        {
            _connectionString = integrated ? $"Persist Security Info=False;Integrated Security=True;Initial Catalog={database};Data Source={server}" : $"Persist Security Info=False;User ID={user};Password={psw};Initial Catalog={database};Data Source={server}";
        }
        /// <summary>
        /// The connection string must be set before the factory is registered. Any connection the
        /// factory later creates uses whatever value the static field holds at that moment.
        /// </summary>
        public ForrStat(string server, string database, string user, string psw, bool integrated = false)
        {
            DoconnectionString(server, database, user, psw, integrated);

            _ioccontainer = IocToolbox.IocHandler.Instance.GetIoC("DB");
            // The lambda closes over the static field rather than a copy of its current value. A
            // later ForrStat built for another database therefore also redirects the connections
            // this instance creates.
            _ioccontainer.Register<SqlConnection>( b => new SqlConnection(_connectionString), false);
        }

        /// <summary>
        /// Takes a complete connection string and makes the same container registration as the
        /// other constructor.
        /// </summary>
        public ForrStat(string connectionstring)
        {
            _connectionString = connectionstring;
            _ioccontainer = IocToolbox.IocHandler.Instance.GetIoC("DB");
            _ioccontainer.Register<SqlConnection>(b => new SqlConnection(_connectionString), false);
        }
        /// <summary>
        /// Reads Sel, Afd and Lejemaal from one FaellesOpdateringLeases row and delegates to the
        /// three-number GetTemplateId. Returns null when the lease row is missing or when no
        /// ForrStat matches at any scope.
        /// </summary>
        public int? GetTemplateId(int faellesOpdateringsLeasesId)
        {

            using (var connection = _ioccontainer.Create<SqlConnection>())
            using (var command = connection.CreateCommand())
            {
                // SqlClient matches the parameter name given without '@' to
                // @FaellesOpdateringLeasesId in the query text.
                command.Parameters.AddWithValue("FaellesOpdateringLeasesId", faellesOpdateringsLeasesId);
                // The column order must stay Sel, Afd, Lejemaal, because the row is read by
                // ordinal below as selskabNr, ejendomNr and lejemaalNr.
                command.CommandText = @"
                    SELECT
                        Sel,
                        Afd,
                        Lejemaal
                    FROM FaellesOpdateringLeases (NOLOCK)
                    WHERE FaellesOpdateringLeasesId = @FaellesOpdateringLeasesId
                ";
                connection.Open();
                try
                {
                    using (var reader = command.ExecuteReader())
                    {
                        if (!reader.Read())
                        {
                            return null;
                        }

                        // The delegated call creates and opens its own connection, so it does not
                        // compete with the reader still open on this one.
                        return GetTemplateId(reader.GetInt32(0), reader.GetInt32(1), reader.GetInt32(2));
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Same lease-row lookup as GetTemplateId(int), but returns the archive bytes from the
        /// three-number GetTemplate. Returns null when the lease row or a matching archive is
        /// missing.
        /// </summary>
        public byte[] GetTemplate(int faellesOpdateringsLeasesId)
        {
            using (var connection = _ioccontainer.Create<SqlConnection>())
            using (var command = connection.CreateCommand())
            {
                command.Parameters.AddWithValue("FaellesOpdateringLeasesId", faellesOpdateringsLeasesId);
                command.CommandText = @"
                    SELECT
                        Sel,
                        Afd,
                        Lejemaal
                    FROM FaellesOpdateringLeases (NOLOCK)
                    WHERE FaellesOpdateringLeasesId = @FaellesOpdateringLeasesId
                ";
                connection.Open();
                try
                {
                    using (var reader = command.ExecuteReader())
                    {
                        if (!reader.Read())
                        {
                            return null;
                        }

                        return GetTemplate(reader.GetInt32(0), reader.GetInt32(1), reader.GetInt32(2));
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Finds the Lejemaal-level ForrDefId (KodeTabelGruppe 1, 'LEJEMAAL'), then returns the
        /// ForrStatArkiv of the ForrStat with the highest ForrStatId that has this definition and
        /// points at a Lejer on the same Lejemaal. Both helpers run on the one connection opened
        /// here.
        /// </summary>
        public byte[] GetTemplate(int selskabNr, int ejendomNr, int lejemaalNr)
        {
            using (var connection = _ioccontainer.Create<SqlConnection>())
            {
                connection.Open();

                var forrDefId = GetForrDefId(connection, selskabNr, ejendomNr, lejemaalNr);
                var archive = GetLatestArchive(connection, forrDefId, selskabNr, ejendomNr, lejemaalNr);

                connection.Close();

                return archive;
            }
        }
        /// <summary>
        /// The ForrDefId comes from the Lejer-level lookup (KodeTabelGruppe 2, 'LEJER', the Lejer's
        /// id). The archive search is still the Lejemaal-scoped query restricted to group 1 codes,
        /// so lejerNr only affects which definition is searched for.
        /// </summary>
        public byte[] GetTemplate(int selskabNr, int ejendomNr, int lejemaalNr, int lejerNr)
        {
            using (var connection = _ioccontainer.Create<SqlConnection>())
            {
                connection.Open();

                var forrDefId = GetForrDefId(connection, selskabNr, ejendomNr, lejemaalNr, lejerNr);
                var archive = GetLatestArchive(connection, forrDefId, selskabNr, ejendomNr, lejemaalNr);

                connection.Close();

                return archive;
            }
        }

        /// <summary>
        /// Returns the id, not the bytes, of the best ForrStat for a Lejer. The ForrDefId comes
        /// from the group 2 lookup, and GetLatestArchiveId runs with kodetabelgruppe 2.
        /// CreateFraflytGuideCopy uses this when it is given no source id.
        /// </summary>
        public int? GetTemplateId(int selskabNr, int ejendomNr, int lejemaalNr, int lejerNr)
        {
            using (var connection = _ioccontainer.Create<SqlConnection>())
            {
                connection.Open();

                var forrDefId = GetForrDefId(connection, selskabNr, ejendomNr, lejemaalNr, lejerNr);
                // The final 2 makes the search accept only ForrStat rows whose ForretningsGang is
                // a FORRETNINGSGANG code of KodeTabelGruppe 2.
                var archiveid = GetLatestArchiveId(connection, forrDefId, selskabNr, ejendomNr, lejemaalNr,2);

                connection.Close();

                return archiveid;
            }
        }

        /// <summary>
        /// Lejemaal-level counterpart: the ForrDefId comes from the group 1 lookup, and
        /// GetLatestArchiveId uses its default group 1. Returns null when no matching ForrStat
        /// exists at any scope.
        /// </summary>
        public int? GetTemplateId(int selskabNr, int ejendomNr, int lejemaalNr)
        {

            using (var connection = _ioccontainer.Create<SqlConnection>())
            {
                connection.Open();

                var forrDefId = GetForrDefId(connection, selskabNr, ejendomNr, lejemaalNr);
                var archiveid = GetLatestArchiveId(connection, forrDefId, selskabNr, ejendomNr, lejemaalNr);

                connection.Close();

                return archiveid;
            }
        }

        /// <summary>
        /// Looks up the template archive for the lease, then creates a new Lejer and a ForrStat
        /// storing those bytes. When GetTemplate yields null, CreateGuide stores the archive as a
        /// binary NULL.
        /// </summary>
        public int CreateIndflytGuide(int faellesOpdateringsLeasesId, string bruger)
        {
            return CreateGuide(faellesOpdateringsLeasesId, bruger, GetTemplate(faellesOpdateringsLeasesId));
        }

        public int CreateIndflytGuideCopy(int faellesOpdateringsLeasesId, string bruger,  bool onlyCreateGuide = false)
        {
            // Only the id of the source ForrStat is passed on; the archive is copied inside the
            // database by CopyGuide's INSERT.
            return CreateGuideCopy(faellesOpdateringsLeasesId, bruger, GetTemplateId(faellesOpdateringsLeasesId), onlyCreateGuide);
        }
        /// <summary>
        /// A null lejemaalId is looked up as 0. When no Lejemaal row matches, all three numbers
        /// stay 0 and the copy still runs with those values.
        /// </summary>
        public int CreateIndflytGuideCopy(int? lejemaalId, DateTime inflyt, string bruger, int? forrstatcopyfromid, bool onlyCreateGuide = false)
        {
            var lejemaal = GetLejemaal(lejemaalId ?? 0);
            return CreateIndflytGuideCopy(lejemaal.SelskabNr,lejemaal.EjendomNr,lejemaal.LejemaalNr, inflyt,bruger,forrstatcopyfromid, onlyCreateGuide);             
        }

        /// <summary>
        /// Fills SelskabNr, EjendomNr and LejemaalNr from the Lejemaal row. LejerNr is always left
        /// at 0, and every field stays 0 when no row matches.
        /// </summary>
        private LejerData GetLejemaal(int lejemaalId)
        {
            var data = new LejerData();

            using (var connection = _ioccontainer.Create<SqlConnection>())
            using (var command = connection.CreateCommand())
            {
                 command.Parameters.AddWithValue("LejemaalId", lejemaalId);
                 command.CommandText = @"select selskabNr, EjendomNr, LejemaalNr from lejemaal (NOLOCK) where lejemaalid = @LejemaalId";
                 connection.Open();
                 var reader = command.ExecuteReader();

                 if (reader.Read())
                 {                     
                     data.SelskabNr = reader.GetInt32(0);
                     data.EjendomNr = reader.GetInt32(1);
                     data.LejemaalNr = reader.GetInt32(2);
                 }

            }


            return data;
        }

        /// <summary>
        /// Like GetLejemaal, but reads the Lejer row and also fills LejerNr. All four fields stay 0
        /// when no row matches.
        /// </summary>
        private LejerData GetLejer(int lejerId)
        {
            var data = new LejerData();

            using (var connection = _ioccontainer.Create<SqlConnection>())
            using (var command = connection.CreateCommand())
            {
                command.Parameters.AddWithValue("LejerId", lejerId);
                command.CommandText = @"select selskabNr, EjendomNr, LejemaalNr,  LejerNr from lejer (NOLOCK) where lejerid = @LejerId";
                connection.Open();
                var reader = command.ExecuteReader();

                if (reader.Read())
                {
                    data.SelskabNr = reader.GetInt32(0);
                    data.EjendomNr = reader.GetInt32(1);
                    data.LejemaalNr = reader.GetInt32(2);
                    data.LejerNr = reader.GetInt32(3);
                }

            }


            return data;
        }
        public int CreateFraflytGuideCopy(int? lejerId, DateTime indflytDato, string bruger, int? forrstatcopyfromid, bool onlyCreateGuide = false)
        {
            // A null lejerId is looked up as 0, and a missing row gives four zeros to the numeric
            // overload.
            var lejer = GetLejer(lejerId ?? 0);

            return CreateFraflytGuideCopy(lejer.SelskabNr, lejer.EjendomNr, lejer.LejemaalNr,lejer.LejerNr, indflytDato, bruger, forrstatcopyfromid, onlyCreateGuide);

            
        }


        /// <summary>
        /// The connection opened here is not passed to GetTemplateId or CopyGuide, because both
        /// create their own. The finally block only closes this outer connection.
        /// </summary>
        public int CreateFraflytGuideCopy(int selskabNr, int ejendomNr, int lejemaalNr,int lejerNr, DateTime indflytDato, string bruger, int? forrstatcopyfromid, bool onlyCreateGuide = false)
        {
            using (var connection = _ioccontainer.Create<SqlConnection>())
            {
              
                connection.Open();

                try
                {
                    // An explicit source id wins. Otherwise the Lejer-level search picks the
                    // nearest ForrStat from Lejemaal scope outward, and a null result still goes
                    // on to CopyGuide.
                    var forrstatid = forrstatcopyfromid ?? GetTemplateId(selskabNr, ejendomNr, lejemaalNr, lejerNr);

                    // Because an int is in the fifth position, this binds to the CopyGuide
                    // overload that validates the current Lejer and inserts no new Lejer.
                    var leasesId = CopyGuide(selskabNr, ejendomNr, lejemaalNr, indflytDato,lejerNr, bruger, forrstatid, 1, onlyCreateGuide);


                    return leasesId;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Uses forrstatcopyfromid when given, otherwise the Lejemaal-level GetTemplateId. It then
        /// calls the CopyGuide overload that, unless onlyCreateGuide is set, adds a new Lejer
        /// before the ForrStat.
        /// </summary>
        public int CreateIndflytGuideCopy(int selskabNr,int ejendomNr,int lejemaalNr, DateTime inflyt, string bruger, int? forrstatcopyfromid, bool onlyCreateGuide = false)
        {
            using (var connection = _ioccontainer.Create<SqlConnection>())
            {
                connection.Open();
            
                try
                {
                    var forrstatid = forrstatcopyfromid ?? GetTemplateId(selskabNr, ejendomNr, lejemaalNr);

                    // Because bruger is in the fifth position, this binds to the first CopyGuide
                    // overload. The 2 becomes the KodeTabelGruppe used to pick the new Lejer's
                    // LejerStatus.
                    var leasesId = CopyGuide(selskabNr, ejendomNr, lejemaalNr, inflyt, bruger,forrstatid, 2, onlyCreateGuide);


                    return leasesId;
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Reads Sel, Afd, Lejemaal and Indflyt from the lease row and passes them to the Indflyt
        /// CopyGuide, so the new Lejer gets the lease's Indflyt date as IndflytDato.
        /// </summary>
        public int CreateGuideCopy(int faellesOpdateringsLeasesId, string bruger, int? forrstatcopyfromid, bool onlyCreateGuide = false)
        {
            using (var connection = _ioccontainer.Create<SqlConnection>())
            {
                connection.Open();
            
                try
                {
                    using (var command = connection.CreateCommand())
                    {
                        command.Parameters.AddWithValue("FaellesOpdateringLeasesId", faellesOpdateringsLeasesId);
                        command.CommandText = @"
                            SELECT 
                                Sel,
                                Afd,
                                Lejemaal,
                                Indflyt
                            FROM FaellesOpdateringLeases (NOLOCK)
                            WHERE FaellesOpdateringLeasesId = @FaellesOpdateringLeasesId;
                        ";
                        // The reader stays open while CopyGuide runs. This works because CopyGuide
                        // opens its own connection instead of using this one.
                        using (var reader = command.ExecuteReader())
                        {
                            if (!reader.Read())
                            {
                            }

                            var leasesId = CopyGuide(
                                reader.GetInt32(0),
                                reader.GetInt32(1),
                                reader.GetInt32(2),
                                reader.GetDateTime(3),
                                bruger,forrstatcopyfromid,2, onlyCreateGuide);

                            return leasesId;
                        }
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Reads the same lease columns as CreateGuideCopy and passes them with the given archive
        /// to the numeric CreateGuide. That method always inserts a new Lejer with the next
        /// LejerNr.
        /// </summary>
        public int CreateGuide(int faellesOpdateringsLeasesId, string bruger, byte[] arkiv)
        {
            using (var connection = _ioccontainer.Create<SqlConnection>())
            {
                connection.Open();
            
                try
                {
                    using (var command = connection.CreateCommand())
                    {
                        command.Parameters.AddWithValue("FaellesOpdateringLeasesId", faellesOpdateringsLeasesId);
                        command.CommandText = @"
                            SELECT 
                                Sel,
                                Afd,
                                Lejemaal,
                                Indflyt
                            FROM FaellesOpdateringLeases (NOLOCK)
                            WHERE FaellesOpdateringLeasesId = @FaellesOpdateringLeasesId;
                        ";
                        using (var reader = command.ExecuteReader())
                        {
                            if (!reader.Read())
                            {
                            }

                            var temp = CreateGuide(
                                reader.GetInt32(0),
                                reader.GetInt32(1),
                                reader.GetInt32(2),
                                reader.GetDateTime(3),
                                bruger,
                                arkiv);
                            
                            return temp;
                        }
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }


        /// <summary>
        /// Unless onlyCreateGuide is set, validates the newest Lejer on the Lejemaal and inserts
        /// the next Lejer. It then inserts a ForrStat copied from forrstatcopyfromid and returns
        /// the new ForrStatId. Both inserts share one transaction that commits only at the end. Any
        /// exception before Commit leaves neither row, because disposing an uncommitted
        /// SqlTransaction rolls it back.
        /// </summary>
        public int CopyGuide(int selskabNr,int ejendomNr,int lejemaalNr,DateTime indflytDato, string bruger, int? forrstatcopyfromid, int lejerstatus =2, bool onlyCreateGuide = false)
        {
            using (var connection = _ioccontainer.Create<SqlConnection>())
            {
                connection.Open();
            
                try
                {
                    // While a local transaction is pending, SqlClient refuses to execute a command
                    // on this connection unless the command's Transaction is set. Each command
                    // that executes is therefore bound to the transaction first.
                    using (var transaction = connection.BeginTransaction())
                    using (var createLejerCommand = connection.CreateCommand())
                    using (var readLejerCommand = connection.CreateCommand())
                    using (var createForrstatCommand = connection.CreateCommand())
                    {
                        createForrstatCommand.Transaction = transaction;
                        var lejerId = 0;
                        
                            // Stays 0 when onlyCreateGuide skips the Lejer part; lejerId then also
                            // stays 0.
                            var tomagnsnr = 0;

                        if (!onlyCreateGuide)
                        {
                            readLejerCommand.Transaction = transaction;

                            // Fetches the Lejer with the highest LejerNr on the Lejemaal. Its
                            // parity and LejerStatus decide whether a new Lejer may follow.
                            readLejerCommand.CommandText =
                                "select top 1 lejernr, lejerStatus from Lejer (NOLOCK) WHERE SelskabNr = @SelskabNr AND EjendomNr = @EjendomNr AND LejemaalNr = @LejemaalNr order by LejerNr desc";
                            readLejerCommand.Parameters.AddWithValue("SelskabNr", selskabNr);
                            readLejerCommand.Parameters.AddWithValue("EjendomNr", ejendomNr);
                            readLejerCommand.Parameters.AddWithValue("LejemaalNr", lejemaalNr);

                            var readreader = readLejerCommand.ExecuteReader();
                            if (readreader.Read())
                            {
                                var sisteLejerNr = readreader.GetInt32(0);
                                var LejerStatus = readreader.GetInt32(1);
                                // The reader is closed before another command executes on this
                                // connection, because a connection without MARS allows only one
                                // open reader.
                                readreader.Close();

                                // The newest LejerNr must be odd, and its status code must belong
                                // to KodeTabelGruppe 1. The new Lejer then gets the next number.
                                // Example: a newest LejerNr of 5 in group 1 gives a new LejerNr of
                                // 6. A newest LejerNr of 4 throws the tomgangslejernr message. A
                                // newest 5 in another group throws with its KodeTekst.
                                if (sisteLejerNr % 2 == 1)
                                {
                                    var kodeSource = new Kode.Koder(_connectionString);
                                    var kode = kodeSource.GetKoderByKodeId(LejerStatus);
                                    if (kode.KodeTabelGruppe != 1)
                                    {
                                        throw new Exception(
                                            $"Aktuelle Lejer '{selskabNr}-{ejendomNr}-{lejemaalNr}-{sisteLejerNr}{Environment.NewLine}'skal være tomgang, aktuelt '{kode.KodeTekst}'");
                                    }
                                    tomagnsnr = sisteLejerNr + 1;
                                }
                                else
                                {
                                    throw new Exception(
                                        $"Aktuelle Lejer har ikke et tomgangslejernr.: '{selskabNr}-{ejendomNr}-{lejemaalNr}-{sisteLejerNr}'");
                                }
                            }
                            else
                                throw new Exception(
                                    $"Der mangler en lejer på lejemål '{selskabNr}-{ejendomNr}-{lejemaalNr}'");

                            createLejerCommand.Transaction = transaction;

                            createLejerCommand.Parameters.AddWithValue("SelskabNr", selskabNr);
                            createLejerCommand.Parameters.AddWithValue("EjendomNr", ejendomNr);
                            createLejerCommand.Parameters.AddWithValue("LejemaalNr", lejemaalNr);

                            createLejerCommand.Parameters.AddWithValue("IndflytDato", indflytDato);
                            // The value is the number computed from the newest Lejer, not a MAX
                            // taken inside the INSERT as CreateGuide does.
                            createLejerCommand.Parameters.AddWithValue("LejerNr", tomagnsnr);
                            // lejerstatus is not stored directly. The SQL turns it into the first
                            // KodeId of KodeTabel 'LejerStatus' within that KodeTabelGruppe.
                            createLejerCommand.Parameters.AddWithValue("LejerStatusGruppe", lejerstatus);
                            // OpkrMomsJN is copied from the Lejemaal's Momspligtig. SCOPE_IDENTITY
                            // returns the identity generated by this INSERT in the same scope,
                            // which becomes the Lejer id.
                            createLejerCommand.CommandText = @"
                            INSERT INTO Lejer (SelskabNr, EjendomNr, LejemaalNr, IndflytDato, LejerNr, LejerStatus, OpkrMomsJN)
                            SELECT
                                @SelskabNr,
                                @EjendomNr,
                                @LejemaalNr,
                                @IndflytDato,
	                             @LejerNr,
	                            (
                                    SELECT top 1 KodeId
                                    FROM Kode (NOLOCK)
                                    WHERE KodeTabel = 'LejerStatus' AND KodeTabelGruppe = @LejerStatusGruppe
	                            ) LejerStatus,
	                            (
                                    SELECT top 1 Momspligtig
                                    FROM Lejemaal (NOLOCK)
                                    WHERE SelskabNr = @SelskabNr AND EjendomNr = @EjendomNr AND LejemaalNr = @LejemaalNr
	                            ) OpkrMomsJN;

                            SELECT SCOPE_IDENTITY();
                        ";

                            // SCOPE_IDENTITY arrives as a decimal, so it is converted rather than
                            // cast to int.
                            lejerId = Convert.ToInt32(createLejerCommand.ExecuteScalar());
                        }



                        createForrstatCommand.Parameters.AddWithValue("Bruger", bruger);
                        // With onlyCreateGuide the new ForrStat's RecordId is the literal -42
                        // instead of a Lejer id.
                        if (onlyCreateGuide)
                            createForrstatCommand.Parameters.AddWithValue("LejerId", -42);
                        else
                            createForrstatCommand.Parameters.AddWithValue("LejerId", lejerId);

                        createForrstatCommand.Parameters.AddWithValue("Dato", DateTime.Now);
                        // A null source id is sent as DBNull. Every lookup on it in the SQL then
                        // finds no row, so ForrDefId, ForretningsGang and ForrStatArkiv are
                        // inserted as NULL.
                        createForrstatCommand.Parameters.AddWithValue("forrstatcopyfromid", (object)forrstatcopyfromid ?? DBNull.Value);
                        // Takes the next id from sp_GetNextId 'FORRSTAT' and reads the source
                        // row's ForrDefId. It then inserts the new ForrStat with TabelNavn
                        // 'LEJER', both dates set to @Dato, AktFaseNr 0, the user in both user
                        // columns, and ForretningsGang and ForrStatArkiv copied from the source
                        // row.
                        createForrstatCommand.CommandText = @"
                            DECLARE @ForrStatId ForrStatId;
                            EXEC sp_GetNextId 'FORRSTAT', 1, @ForrStatId OUT;
                            DECLARE @ForrDefID int = (select forrdefid from forrstat (NOLOCK) where forrstatid = @forrstatcopyfromid);

                            -- This might break in the future, since the sp_AktForrDef uses SELECT *
                            DECLARE @forrDef TABLE (
	                            ForrDefId Nummerator,
	                            Navn Tekst,
	                            ForretningsGang KodeId,
	                            BeskrivelseStartRTF RTF,
	                            BeskrivelseSlutRTF RTF,
	                            ForrDefArkiv Arkiv,
	                            ForrDefXml XML
                            );

                            INSERT @forrDef
                            EXEC sp_AktForrDef @ForrDefID, 'LEJEMAAL', 2;

                            INSERT INTO ForrStat (
	                            ForrStatID, 
	                            BrugerOprettet, 
	                            ForretningsGang, 
	                            TabelNavn, 
	                            RecordId, 
	                            DatoOprettet, 
	                            DatoRettet, 
	                            AktFaseNr, 
	                            ForrStatArkiv, 
	                            ForrDefId, 
	                            BrugerRettet
                            ) 
                            VALUES (
	                            @ForrStatId,
	                            @Bruger,
	                            (select ForretningsGang from ForrStat (NOLOCK) where ForrStatId = @forrstatcopyfromid ),
	                            'LEJER',
	                            @LejerId,
	                            @Dato,
	                            @Dato,
	                            0, -- Skal saettes dynamisk senere
	                            (select ForrStatArkiv from ForrStat (NOLOCK) where ForrStatId = @forrstatcopyfromid ),
	                            @ForrDefID, 
	                            @Bruger
                            );

                            SELECT @ForrStatId;
                        ";
                        // The scalar is the id selected by the last statement of the batch.
                        var temp = (int)createForrstatCommand.ExecuteScalar();

                        // Committing makes the optional Lejer insert and the ForrStat insert
                        // visible together.
                        transaction.Commit();

                        return temp;
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }


        /// <summary>
        /// Reads the newest Lejer on the Lejemaal outside any transaction and validates it. It then
        /// inserts one ForrStat, copied from forrstatcopyfromid, whose RecordId is that newest
        /// Lejer's id. No Lejer row is inserted.
        /// </summary>
        public int CopyGuide(int selskabNr, int ejendomNr, int lejemaalNr, DateTime indflytDato,int lejerNr, string bruger, int? forrstatcopyfromid, int lejerstatus = 1, bool onlyCreateGuide = false)
        {
            using (var connection = _ioccontainer.Create<SqlConnection>())
            {
                connection.Open();
                // Set from the newest Lejer row whatever its LejerNr. This becomes RecordId unless
                // onlyCreateGuide is set.
                var lejerId = 0;

                using (var readLejerCommand = connection.CreateCommand())
                {
                    readLejerCommand.CommandText =
                        "select top 1 lejerid, lejernr, lejerStatus from Lejer (NOLOCK) WHERE SelskabNr = @SelskabNr AND EjendomNr = @EjendomNr AND LejemaalNr = @LejemaalNr order by LejerNr desc";
                    readLejerCommand.Parameters.AddWithValue("SelskabNr", selskabNr);
                    readLejerCommand.Parameters.AddWithValue("EjendomNr", ejendomNr);
                    readLejerCommand.Parameters.AddWithValue("LejemaalNr", lejemaalNr);

                    // This reader is closed only on the path where a row was read; the other path
                    // throws.
                    var readreader = readLejerCommand.ExecuteReader();
                    if (readreader.Read())
                    {
                        var acticeLejernr = readreader.GetInt32(1);
                        var LejerStatus = readreader.GetInt32(2);

                        lejerId = readreader.GetInt32(0);
                        readreader.Close();

                        // Checks run only when the newest LejerNr is even: it must equal lejerNr,
                        // and its status code must be in KodeTabelGruppe 2 or 3. Example: lejerNr
                        // 4 with newest 4 in group 2 passes, and newest 6 throws. Newest 5 skips
                        // all checks, and its lejerid becomes the RecordId.
                        if (acticeLejernr % 2 == 0)
                        {
                            if (acticeLejernr != lejerNr)
                                throw new Exception(
                                    $"Input Lejer er ikke den boende.: '{selskabNr}-{ejendomNr}-{lejemaalNr}-{acticeLejernr}'");

                            var kodeSource = new Kode.Koder(_connectionString);
                            var kode = kodeSource.GetKoderByKodeId(LejerStatus);
                            if (new[] { 2, 3 }.Contains(kode.KodeTabelGruppe) == false)
                            {
                                throw new Exception(
                                    $"Aktuelle Lejer '{selskabNr}-{ejendomNr}-{lejemaalNr}-{acticeLejernr}{Environment.NewLine}'skal være boende, aktuelt '{kode.KodeTekst}'");
                            }
                        }
                    }
                    else
                        throw new Exception(
                            $"Der mangler en lejer på lejemål '{selskabNr}-{ejendomNr}-{lejemaalNr}'");
                }
                // The read above ran before BeginTransaction, so its command needed no
                // Transaction. Only the ForrStat insert runs inside this one.
                try
                {
                    using (var transaction = connection.BeginTransaction())
                    using (var createForrstatCommand = connection.CreateCommand())
                    {
                        createForrstatCommand.Transaction = transaction;
                      
                        createForrstatCommand.Parameters.AddWithValue("Bruger", bruger);
                        if (onlyCreateGuide)
                            createForrstatCommand.Parameters.AddWithValue("LejerId", -42);
                        else
                            createForrstatCommand.Parameters.AddWithValue("LejerId", lejerId);

                        createForrstatCommand.Parameters.AddWithValue("Dato", DateTime.Now);
                        createForrstatCommand.Parameters.AddWithValue("forrstatcopyfromid", (object)forrstatcopyfromid ?? DBNull.Value);
                        // Same batch as in the Indflyt CopyGuide, including the copy from the
                        // source row and the NULL results when no source id is given.
                        createForrstatCommand.CommandText = @"
                            DECLARE @ForrStatId ForrStatId;
                            EXEC sp_GetNextId 'FORRSTAT', 1, @ForrStatId OUT;
                            DECLARE @ForrDefID int = (select forrdefid from forrstat (NOLOCK) where forrstatid = @forrstatcopyfromid);

                            -- This might break in the future, since the sp_AktForrDef uses SELECT *
                            DECLARE @forrDef TABLE (
	                            ForrDefId Nummerator,
	                            Navn Tekst,
	                            ForretningsGang KodeId,
	                            BeskrivelseStartRTF RTF,
	                            BeskrivelseSlutRTF RTF,
	                            ForrDefArkiv Arkiv,
	                            ForrDefXml XML
                            );

                            INSERT @forrDef
                            EXEC sp_AktForrDef @ForrDefID, 'LEJEMAAL', 2;

                            INSERT INTO ForrStat (
	                            ForrStatID, 
	                            BrugerOprettet, 
	                            ForretningsGang, 
	                            TabelNavn, 
	                            RecordId, 
	                            DatoOprettet, 
	                            DatoRettet, 
	                            AktFaseNr, 
	                            ForrStatArkiv, 
	                            ForrDefId, 
	                            BrugerRettet
                            ) 
                            VALUES (
	                            @ForrStatId,
	                            @Bruger,
	                            (select ForretningsGang from ForrStat (NOLOCK) where ForrStatId = @forrstatcopyfromid ),
	                            'LEJER',
	                            @LejerId,
	                            @Dato,
	                            @Dato,
	                            0, -- Skal saettes dynamisk senere
	                            (select ForrStatArkiv from ForrStat (NOLOCK) where ForrStatId = @forrstatcopyfromid ),
	                            @ForrDefID, 
	                            @Bruger
                            );

                            SELECT @ForrStatId;
                        ";
                        // Returns the new ForrStatId selected at the end of the batch.
                        var result = (int)createForrstatCommand.ExecuteScalar();


                        transaction.Commit();

                        return result;
                    }
                }
                finally
                {
                    connection.Close();
                }
            }

        }


        /// <summary>
        /// Inserts a new Lejer on the Lejemaal and a ForrStat holding the given archive for it, in
        /// one transaction. Unlike CopyGuide, it checks neither parity nor status of existing Lejer
        /// rows. Example: existing LejerNr 1 to 4 give a new LejerNr of 5. With no existing Lejer,
        /// MAX is NULL, so the computed LejerNr is NULL.
        /// </summary>
        public int CreateGuide(int selskabNr, int ejendomNr, int lejemaalNr, DateTime indflytDato, string bruger, byte[] arkiv)
        {
            using (var connection = _ioccontainer.Create<SqlConnection>())
            {
                connection.Open();
            
                try
                {
                    using (var transaction = connection.BeginTransaction())
                    using (var createLejerCommand = connection.CreateCommand())
                    using (var createForrstatCommand = connection.CreateCommand())
                    {
                        // Both commands must be bound to the transaction before they execute on
                        // this connection.
                        createLejerCommand.Transaction = transaction;
                        createForrstatCommand.Transaction = transaction;

                        createLejerCommand.Parameters.AddWithValue("SelskabNr", selskabNr);
                        createLejerCommand.Parameters.AddWithValue("EjendomNr", ejendomNr);
                        createLejerCommand.Parameters.AddWithValue("LejemaalNr", lejemaalNr);
                        createLejerCommand.Parameters.AddWithValue("IndflytDato", indflytDato);
                        // These subqueries have no TOP 1, so each must return at most one row, or
                        // the INSERT fails. The LejerStatus is the KodeId of KodeTabel
                        // 'LejerStatus' in KodeTabelGruppe 2.
                        createLejerCommand.CommandText = @"
                            INSERT INTO Lejer (SelskabNr, EjendomNr, LejemaalNr, IndflytDato, LejerNr, LejerStatus, OpkrMomsJN)
                            SELECT
                                @SelskabNr,
                                @EjendomNr,
                                @LejemaalNr,
                                @IndflytDato,
	                            (
                                    SELECT MAX(LejerNr) + 1
                                    FROM Lejer (NOLOCK)
                                    WHERE SelskabNr = @SelskabNr AND EjendomNr = @EjendomNr AND LejemaalNr = @LejemaalNr
	                            ) LejerNr,
	                            (
                                    SELECT KodeId
                                    FROM Kode (NOLOCK)
                                    WHERE KodeTabel = 'LejerStatus' AND KodeTabelGruppe = 2
	                            ) LejerStatus,
	                            (
                                    SELECT Momspligtig
                                    FROM Lejemaal (NOLOCK)
                                    WHERE SelskabNr = @SelskabNr AND EjendomNr = @EjendomNr AND LejemaalNr = @LejemaalNr
	                            ) OpkrMomsJN;

                            SELECT SCOPE_IDENTITY();
                        ";

                        // The new Lejer id from SCOPE_IDENTITY, converted from decimal.
                        var lejerId = Convert.ToInt32(createLejerCommand.ExecuteScalar());

                        createForrstatCommand.Parameters.AddWithValue("Bruger", bruger);
                        createForrstatCommand.Parameters.AddWithValue("LejerId", lejerId);
                        createForrstatCommand.Parameters.AddWithValue("Dato", DateTime.Now);
                        // A null arkiv is sent as a typed binary DBNull.
                        createForrstatCommand.Parameters.Add("Arkiv", System.Data.SqlDbType.VarBinary, -1).Value = (object)arkiv ?? DBNull.Value;
                        // ForretningsGang and the sp_AktForrDef code are the fixed value 235, and
                        // ForrDefId is read from the table variable the procedure filled. That
                        // result must hold a single row for the scalar subquery to succeed.
                        createForrstatCommand.CommandText = @"
                            DECLARE @ForrStatId ForrStatId;
                            EXEC sp_GetNextId 'FORRSTAT', 1, @ForrStatId OUT;

                            -- This might break in the future, since the sp_AktForrDef uses SELECT *
                            DECLARE @forrDef TABLE (
	                            ForrDefId Nummerator,
	                            Navn Tekst,
	                            ForretningsGang KodeId,
	                            BeskrivelseStartRTF RTF,
	                            BeskrivelseSlutRTF RTF,
	                            ForrDefArkiv Arkiv,
	                            ForrDefXml XML
                            );

                            INSERT @forrDef
                            EXEC sp_AktForrDef 235, 'LEJEMAAL', 2;

                            INSERT INTO ForrStat (
	                            ForrStatID, 
	                            BrugerOprettet, 
	                            ForretningsGang, 
	                            TabelNavn, 
	                            RecordId, 
	                            DatoOprettet, 
	                            DatoRettet, 
	                            AktFaseNr, 
	                            ForrStatArkiv, 
	                            ForrDefId, 
	                            BrugerRettet
                            ) 
                            VALUES (
	                            @ForrStatId,
	                            @Bruger,
	                            235,
	                            'LEJER',
	                            @LejerId,
	                            @Dato,
	                            @Dato,
	                            0, -- Skal saettes dynamisk senere
	                            @Arkiv,
	                            (SELECT ForrDefId FROM @forrDef), 
	                            @Bruger
                            );

                            SELECT @ForrStatId;
                        ";
                        // The new ForrStatId chosen by sp_GetNextId.
                        var temp = (int)createForrstatCommand.ExecuteScalar();

                        // Until this commit, a failure in either insert discards both rows when
                        // the transaction is disposed.
                        transaction.Commit();

                        return temp;
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Replaces ForrStatArkiv of one ForrStat with archive.ToBytes(). ToBytes runs before the
        /// connection opens, so archive must not be null. An id with no row updates nothing and
        /// raises no error.
        /// </summary>
        public void UpdateGuide(int forrStatId, BrData archive)
        {
            using (var connection = _ioccontainer.Create<SqlConnection>())
            using (var command = connection.CreateCommand())
            {
                command.Parameters.AddWithValue("Archive", archive.ToBytes());
                command.Parameters.AddWithValue("ForrStatId", forrStatId);
                command.CommandText = @"
                    UPDATE ForrStat 
                    SET ForrStatArkiv = @Archive
                    WHERE ForrStatId = @ForrStatId
                ";
                connection.Open();
                try
                {
                    command.ExecuteNonQuery();
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Returns the stored ForrStatArkiv bytes, or null when no ForrStat has that id.
        /// </summary>
        public byte[] LoadArchiveById(int forrStatId)
        {
            using (var connection = _ioccontainer.Create<SqlConnection>())
            using (var command = connection.CreateCommand())
            {
                command.Parameters.AddWithValue("ForrStatId", forrStatId);
                command.CommandText = "SELECT ForrStatArkiv FROM ForrStat (NOLOCK) WHERE ForrStatId = @ForrStatId";
                connection.Open();
                try
                {
                    using (var reader = command.ExecuteReader())
                    {
                        if (!reader.Read())
                        {
                            return null;
                        }
                        // The column is read by name and cast to byte[].
                        return (byte[])(reader)["ForrStatArkiv"];
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Same query as LoadArchiveById, but the blob is parsed into a ForrstatData. Returns null
        /// when no row has that id.
        /// </summary>
        public ForrstatData LoadForrStatById(int forrStatId)
        {
            using (var connection = _ioccontainer.Create<SqlConnection>())
            using (var command = connection.CreateCommand())
            {
                command.Parameters.AddWithValue("ForrStatId", forrStatId);
                command.CommandText = "SELECT ForrStatArkiv FROM ForrStat (NOLOCK) WHERE ForrStatId = @ForrStatId";
                connection.Open();
                try
                {
                    using (var reader = command.ExecuteReader())
                    {
                        if (!reader.Read())
                        {
                            return null;
                        }
                        var toreturn = new ForrstatData();
                        // GetStream reads from the open reader, so the stream is only usable
                        // inside this using block, before the reader and connection are disposed.
                        toreturn.LoadFromStream(reader.GetStream(0));

                        return toreturn;
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Runs sp_AktForrDef for the Lejer identified by the four numbers. The code passed is the
        /// lowest FORRETNINGSGANG KodeId in KodeTabelGruppe 2. Returns the ForrDefId of the result.
        /// The caller supplies an open connection.
        /// </summary>
        private int GetForrDefId(SqlConnection connection, int selskabNr, int ejendomNr, int lejemaalNr, int lejerNr)
        {
            using (var command = connection.CreateCommand())
            {
                command.Parameters.AddWithValue("SelskabNr", selskabNr);
                command.Parameters.AddWithValue("EjendomNr", ejendomNr);
                command.Parameters.AddWithValue("LejemaalNr", lejemaalNr);
                command.Parameters.AddWithValue("LejerNr", lejerNr);
                // @Lejerid is NULL when no Lejer matches, and its subquery must return at most one
                // row. If the procedure yields no row, ExecuteScalar returns null and the cast to
                // int throws.
                command.CommandText = @"
                    DECLARE @ForrDef TABLE (
	                    ForrDefId Nummerator,
	                    Navn Tekst,
	                    ForretningsGang KodeId,
	                    BeskrivelseStartRTF RTF,
	                    BeskrivelseSlutRTF RTF,
	                    ForrDefArkiv Arkiv,
	                    ForrDefXml XML
                    );
                    declare @Lejerid int = (select Lejerid from lejer where Selskabnr = @SelskabNr and ejendomNr = @EjendomNr and lejemaalNr = @LejemaalNr and lejerNr = @LejerNr)

                    DECLARE @kodeid int
                    select top 1  @Kodeid = kodeid from Kode (NOLOCK) 
                                   where KodeTabelGruppe = 2
                                   and kodetabel = 'FORRETNINGSGANG'
                                   order by kodeid


                    INSERT @forrDef
                    EXEC sp_AktForrDef @Kodeid, 'LEJER', @Lejerid;

                    SELECT ForrDefId FROM @ForrDef;
                ";
                return (int)command.ExecuteScalar();
            }
        }
        /// <summary>
        /// Lejemaal counterpart: it uses the lowest FORRETNINGSGANG KodeId in KodeTabelGruppe 1,
        /// 'LEJEMAAL' and the Lejemaal's id.
        /// </summary>
        private int GetForrDefId(SqlConnection connection, int selskabNr, int ejendomNr, int lejemaalNr)
        {
            using (var command = connection.CreateCommand())
            {
                command.Parameters.AddWithValue("SelskabNr", selskabNr);
                command.Parameters.AddWithValue("EjendomNr", ejendomNr);
                command.Parameters.AddWithValue("LejemaalNr", lejemaalNr);
                // As in the Lejer version, an empty procedure result makes the cast below throw,
                // and a missing Lejemaal passes NULL as the id.
                command.CommandText = @"
                    DECLARE @ForrDef TABLE (
	                    ForrDefId Nummerator,
	                    Navn Tekst,
	                    ForretningsGang KodeId,
	                    BeskrivelseStartRTF RTF,
	                    BeskrivelseSlutRTF RTF,
	                    ForrDefArkiv Arkiv,
	                    ForrDefXml XML
                    );
                    declare @Lejemaalid int = (select Lejemaalid from lejemaal where Selskabnr = @SelskabNr and ejendomNr = @EjendomNr and lejemaalNr = @LejemaalNr)

                    DECLARE @kodeid int
                    select top 1  @Kodeid = kodeid from Kode (NOLOCK) 
                                   where KodeTabelGruppe = 1
                                   and kodetabel = 'FORRETNINGSGANG'
                                   order by kodeid


                    INSERT @forrDef
                    EXEC sp_AktForrDef @Kodeid, 'LEJEMAAL', @Lejemaalid;

                    SELECT ForrDefId FROM @ForrDef;
                ";
                return (int)command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Returns the ForrStatArkiv of the highest ForrStatId that has this definition and a group
        /// 1 FORRETNINGSGANG code, among Lejer rows of one Selskab.
        /// </summary>
        private byte[] GetLatestArchive(SqlConnection connection, int forrDefId,int selskabNr)
        {
            // A connection that is not open yields null instead of an exception.
            if (connection.State != System.Data.ConnectionState.Open)
            {
                return null;
            }
            using (var command = connection.CreateCommand())
            {
                command.Parameters.AddWithValue("ForrDefId", forrDefId);
                command.Parameters.AddWithValue("SelskabNr", selskabNr);
                command.CommandText = @"
                    SELECT TOP 1 fs.ForrStatArkiv
                    FROM Lejer l (NOLOCK)
                    JOIN ForrStat fs (NOLOCK) ON fs.RecordId = l.LejerID
                    WHERE fs.ForrDefId = @ForrDefId
                      AND fs.ForretningsGang in ( select kodeid from Kode (NOLOCK)
                                                where KodeTabelGruppe = 1
                                                and kodetabel = 'FORRETNINGSGANG')
                      AND l.SelskabNr = @SelskabNr
                    ORDER BY fs.ForrStatId DESC;
                ";

                using (var reader = command.ExecuteReader())
                {
                    if (!reader.Read())
                    {
                        return null;
                    }

                    return (byte[])reader["ForrStatArkiv"];
                }
            }
        }
        /// <summary>
        /// Same search as the Selskab version, narrowed to one Ejendom.
        /// </summary>
        private byte[] GetLatestArchive(SqlConnection connection, int forrDefId, int selskabNr, int ejendomNr)
        {
            if (connection.State != System.Data.ConnectionState.Open)
            {
                return null;
            }
            using (var command = connection.CreateCommand())
            {
                command.Parameters.AddWithValue("ForrDefId", forrDefId);
                command.Parameters.AddWithValue("SelskabNr", selskabNr);
                command.Parameters.AddWithValue("EjendomNr", ejendomNr);
                command.CommandText = @"
                    SELECT TOP 1 fs.ForrStatArkiv
                    FROM Lejer l (NOLOCK)
                    JOIN ForrStat fs (NOLOCK) ON fs.RecordId = l.LejerID
                    WHERE fs.ForrDefId = @ForrDefId
                      AND fs.ForretningsGang in ( select kodeid from Kode (NOLOCK)
                                                where KodeTabelGruppe = 1
                                                and kodetabel = 'FORRETNINGSGANG')
                      AND l.SelskabNr = @SelskabNr
                      AND l.EjendomNr = @EjendomNr
                    ORDER BY fs.ForrStatId DESC;
                ";
                using (var reader = command.ExecuteReader())
                {
                    if (!reader.Read())
                    {
                        return null;
                    }

                    return (byte[])reader["ForrStatArkiv"];
                }
            }
        }
        /// <summary>
        /// Returns the id of the nearest matching ForrStat, widening the scope from Lejemaal to
        /// Ejendom to Selskab and then to any Lejer. Only rows with this ForrDefId and a
        /// FORRETNINGSGANG code in the given KodeTabelGruppe count. Returns null when nothing
        /// matches or the connection is not open.
        /// </summary>
        private int? GetLatestArchiveId(SqlConnection connection, int forrDefId, int selskabNr, int ejendomNr, int lejemaalNr,int kodetabelgruppe = 1)
        {
            if (connection.State != System.Data.ConnectionState.Open)
            {
                return null;
            }
            using (var command = connection.CreateCommand())
            {
                command.Parameters.AddWithValue("ForrDefId", forrDefId);
                command.Parameters.AddWithValue("SelskabNr", selskabNr);
                command.Parameters.AddWithValue("EjendomNr", ejendomNr);
                command.Parameters.AddWithValue("LejemaalNr", lejemaalNr);
                command.Parameters.AddWithValue("KodeTabelGruppe", kodetabelgruppe);
                // Each branch takes its newest ForrStatId and tags it with a Sort rank of 0 to 3,
                // from the narrowest scope to the widest. The outer query orders by Sort, so the
                // narrowest scope that has a match wins. The WHERE tests on l drop unmatched rows
                // in branches 0 to 2, making those joins behave as inner joins. Example: with no
                // match on the Lejemaal but one on the Ejendom, the Sort 1 row is returned.
                command.CommandText = @"
select top 1 * from
( select * from  (SELECT top  1 0 as Sort, fs.ForrStatId
                    FROM ForrStat fs  (NOLOCK)
                      LEFT JOIN Lejer l (NOLOCK) ON (fs.RecordId = l.LejerID and fs.TabelNavn = 'LEJER')
                    WHERE fs.ForrDefId = @ForrDefId
                      AND fs.ForretningsGang in ( select kodeid from Kode (NOLOCK)
                                                where KodeTabelGruppe = @KodeTabelGruppe
                                                and kodetabel = 'FORRETNINGSGANG')
                      AND l.SelskabNr = @SelskabNr
                      AND l.EjendomNr = @EjendomNr
                      AND l.LejemaalNr =  @LejemaalNr
                    ORDER BY  fs.ForrStatId DESC) as tmp
					union
					select * from  (SELECT top  1 1 as Sort, fs.ForrStatId
                    FROM ForrStat fs  (NOLOCK)
                      LEFT JOIN Lejer l (NOLOCK) ON (fs.RecordId = l.LejerID and fs.TabelNavn = 'LEJER')
                    WHERE fs.ForrDefId = @ForrDefId
                      AND fs.ForretningsGang in ( select kodeid from Kode (NOLOCK)
                                                where KodeTabelGruppe = @KodeTabelGruppe
                                                and kodetabel = 'FORRETNINGSGANG')
                      AND l.SelskabNr = @SelskabNr
                      AND l.EjendomNr = @EjendomNr
					    ORDER BY  fs.ForrStatId DESC) as tmp
					  union
					select * from  (SELECT top  1 2 as Sort,  fs.ForrStatId
                    FROM ForrStat fs  (NOLOCK)
                      LEFT JOIN Lejer l (NOLOCK) ON (fs.RecordId = l.LejerID and fs.TabelNavn = 'LEJER')
                    WHERE fs.ForrDefId = @ForrDefId
                      AND fs.ForretningsGang in ( select kodeid from Kode (NOLOCK)
                                                where KodeTabelGruppe = @KodeTabelGruppe
                                                and kodetabel = 'FORRETNINGSGANG')
                      AND l.SelskabNr = @SelskabNr
					    ORDER BY  fs.ForrStatId DESC) as tmp 
						union
					select * from  (SELECT top  1 3 as Sort,  fs.ForrStatId
                    FROM ForrStat fs  (NOLOCK)
                      LEFT JOIN Lejer l (NOLOCK) ON (fs.RecordId = l.LejerID and fs.TabelNavn = 'LEJER')
                    WHERE fs.ForrDefId = @ForrDefId
                      AND fs.ForretningsGang in ( select kodeid from Kode (NOLOCK)
                                                where KodeTabelGruppe =@KodeTabelGruppe
                                                and kodetabel = 'FORRETNINGSGANG')
					    ORDER BY  fs.ForrStatId DESC) as tmp) as mdl
						order by Sort;
                ";

                using (var reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // The result is converted with Convert.ToInt32 after a DBNull check; an
                        // empty result reaches the null return below.
                        if (!Convert.IsDBNull(reader["ForrStatId"]))
                            return Convert.ToInt32(reader["ForrStatId"]);
                    }
                    return null;
                }
            }
        }
        /// <summary>
        /// Same search narrowed to one Lejemaal; this is the overload both GetTemplate number
        /// overloads call.
        /// </summary>
        private byte[] GetLatestArchive(SqlConnection connection, int forrDefId, int selskabNr, int ejendomNr, int lejemaalNr)
        {
            if (connection.State != System.Data.ConnectionState.Open)
            {
                return null;
            }
            using (var command = connection.CreateCommand())
            {
                command.Parameters.AddWithValue("ForrDefId", forrDefId);
                command.Parameters.AddWithValue("SelskabNr", selskabNr);
                command.Parameters.AddWithValue("EjendomNr", ejendomNr);
                command.Parameters.AddWithValue("LejemaalNr", lejemaalNr);
                // The join matches ForrStat.RecordId against Lejer ids without checking TabelNavn.
                // The ordering picks the highest ForrStatId.
                command.CommandText = @"
                    SELECT TOP 1 fs.ForrStatArkiv
                    FROM Lejer l (NOLOCK)
                    JOIN ForrStat fs (NOLOCK) ON fs.RecordId = l.LejerID
                    WHERE fs.ForrDefId = @ForrDefId
                      AND fs.ForretningsGang in ( select kodeid from Kode (NOLOCK)
                                                where KodeTabelGruppe = 1
                                                and kodetabel = 'FORRETNINGSGANG')
                      AND l.SelskabNr = @SelskabNr
                      AND l.EjendomNr = @EjendomNr
                      AND l.LejemaalNr = @LejemaalNr
                    ORDER BY fs.ForrStatId DESC;
                ";
                using (var reader = command.ExecuteReader())
                {
                    if (!reader.Read())
                    {
                        return null;
                    }

                    return (byte[])reader["ForrStatArkiv"];
                }
            }
        }

        /// <summary>
        /// Holds the numbers read by GetLejemaal and GetLejer. Fields that are not read keep their
        /// default of 0.
        /// </summary>
        private class LejerData
        {
            public LejerData()
            {
                
            }
            public int SelskabNr { get; set; }
            public int EjendomNr { get; set; }
            public int LejemaalNr { get; set; }
            public int LejerNr { get; set; }
        }

    }
}
