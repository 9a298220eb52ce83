using System;
using System.Collections.Generic;
using KonvBririZaToolbox.Db;

namespace KonvBririZaToolbox.Kode
{
    /// <summary>
    /// Reads the whole code table once, when created, and filters it in memory. Table names are
    /// compared ignoring case, as the database does, so "NoteType" finds the NOTETYPE codes.
    /// </summary>
    public class Koder : DbAware
    {
        private readonly List<Kode> _koder;

        public Koder(string connectionString) : base(connectionString)
        {
            _koder = GetData("select KodeId, KodeTabel, KodeTabelGruppe, KodeTekst, Synlig from Kode (NOLOCK) order by KodeId", reader => new Kode
            {
                KodeId = reader.SafeGet<int>("KodeId"),
                KodeTabel = reader.SafeGet<string>("KodeTabel"),
                KodeTabelGruppe = reader.SafeGet<int>("KodeTabelGruppe"),
                KodeTekst = reader.SafeGet<string>("KodeTekst"),
                Synlig = reader.SafeGet<bool>("Synlig", true)
            });
        }

        /// <summary>
        /// Null when no code has the id.
        /// </summary>
        public Kode GetKoderByKodeId(int kodeId)
        {
            return _koder.Find(k => k.KodeId == kodeId);
        }

        public List<Kode> GetKoderByKodeTabel(string kodeTabel)
        {
            return _koder.FindAll(k => string.Equals(k.KodeTabel, kodeTabel, StringComparison.OrdinalIgnoreCase));
        }

        public List<Kode> GetKoderByKodeTabelAndGruppe(string kodeTabel, int kodeTabelGruppe)
        {
            return GetKoderByKodeTabel(kodeTabel).FindAll(k => k.KodeTabelGruppe == kodeTabelGruppe);
        }
    }
}
