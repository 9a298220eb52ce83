/*
 * Provides cached code lists for three code tables, read from SystemData.Instance.BoligKodeList,
 * plus helpers to look codes up by id or group. Each cache is filled on first access and kept
 * until Reset. The group helper also feeds a comma-separated id string for SQL.
 */
using System.Collections.Generic;
using System.Linq;
using KonvBririZaToolbox.Kode;

// ReSharper disable once CheckNamespace
namespace BankAfstemning.Models
{
    public static class BoligKoder
    {
        private static List<Kode> _likvidKoder;

        private static List<Kode> _adresseFunktionsKoder;

        private static List<Kode> _noteTypeKoder;

        /// <summary>
        /// Clears all three caches so the next property access reloads from BoligKodeList, for
        /// example after that list has been replaced.
        /// </summary>
        public static void Reset()
        {
            _likvidKoder = null;
            _adresseFunktionsKoder = null;
            _noteTypeKoder = null;
        }

        public static List<Kode> LikvidKoder
        {
            get
            {
                // While BoligKodeList is null nothing is cached, so this returns null and tries
                // again on the next access. The other two properties follow the same rule.
                if (_likvidKoder == null && SystemData.Instance.BoligKodeList != null)
                {
                    _likvidKoder = SystemData.Instance.BoligKodeList.GetKoderByKodeTabel("LikvidStatus");
                }
                return _likvidKoder;
            }
        }

        public static List<Kode> AdresseFunktionsKoder
        {
            get
            {
                if (_adresseFunktionsKoder == null && SystemData.Instance.BoligKodeList != null)
                {
                    _adresseFunktionsKoder = SystemData.Instance.BoligKodeList.GetKoderByKodeTabel("FUNKTION");
                }
                return _adresseFunktionsKoder;
            }
        }

        public static List<Kode> NoteTypeKoder
        {
            get
            {
                if (_noteTypeKoder == null && SystemData.Instance.BoligKodeList != null)
                {
                    _noteTypeKoder = SystemData.Instance.BoligKodeList.GetKoderByKodeTabel("NOTETYPE");
                }
                return _noteTypeKoder;
            }
        }

        /// <summary>
        /// Returns null for a null list, and also when no code has that KodeId, because List.Find
        /// returns the default value.
        /// </summary>
        public static Kode GetByKodeId(List<Kode> koder, int kodeId)
        {
            if (koder == null)
            {
                return null;
            }

            return koder.Find(k => k.KodeId == kodeId);
        }

        public static List<Kode> GetByKodeGruppe(List<Kode> koder, int kodeGruppe)
        {
            // Never returns null: a null list gives an empty list.
            return koder == null ? new List<Kode>() : koder.Where(k => k.KodeTabelGruppe == kodeGruppe).ToList();
        }

        /// <summary>
        /// Joins the matching KodeIds, so ids 3 and 5 give "3, 5". With no match it returns "-1",
        /// so an IN (...) clause built from the result is never empty.
        /// </summary>
        public static string GetInSqlByKodeGruppe(List<Kode> koder, int kodeGruppe = (int)LikvidkontoStatus.Åben)
        {
            List<Kode> foundKoder = GetByKodeGruppe(koder, kodeGruppe);

            if (!foundKoder.Any())
            {
                return "-1";
            }

            return string.Join(", ", foundKoder.Select(k => k.KodeId));
        }
    }
}
