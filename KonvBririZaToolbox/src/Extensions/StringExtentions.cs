/*
 * Converts between single-letter J/N strings and booleans, comparing case-insensitively, and maps
 * blank strings to null or to a given default.
 */
using System;

namespace KonvBririZaToolbox.Extensions
{
	public static class StringExtentions
	{
		public const string JaStreng = "J";
		public const string NejStreng = "N";

		public static string WhiteSpaceToNull(this string streng)
		{
			return string.IsNullOrWhiteSpace(streng) ? null : streng;
		}

		public static string WhiteSpaceToDefault(this string streng, string @default)
		{
			return streng.WhiteSpaceToNull() ?? @default;
		}

		/// <summary>
		/// Null or any string other than J or N gives true, so "x" maps to true here but to false
		/// in NejJaStrengTilBoolean.
		/// </summary>
		public static bool JaNejStrengTilBoolean(this string jaNejStreng)
		{
			return jaNejStreng.JaNejStrengTilNullableBoolean() ?? true;
		}

		public static bool NejJaStrengTilBoolean(this string jaNejStreng)
		{
			return jaNejStreng.JaNejStrengTilNullableBoolean() ?? false;
		}

		public static bool? JaNejStrengTilNullableBoolean(this string jaNejStreng)
		{
			if (string.Compare(jaNejStreng, JaStreng, StringComparison.OrdinalIgnoreCase) == 0) return true;
			if (string.Compare(jaNejStreng, NejStreng, StringComparison.OrdinalIgnoreCase) == 0) return false;

			return null;
		}

		public static string BooleanTilJaNejStreng(this bool b)
		{
			return b ? JaStreng : NejStreng;
		}

		/// <summary>
		/// A null flag becomes "N" here but "J" in NullableBooleanTilJaNejStreng.
		/// </summary>
		public static string NullableBooleanTilNejJaStreng(this bool? b)
		{
			if (!b.HasValue) return NejStreng;

			return b.Value ? JaStreng : NejStreng;
		}

        public static string NullableBooleanTilJaNejStreng(this bool? b)
        {
            if (!b.HasValue) return JaStreng;

            return b.Value ? JaStreng : NejStreng;
        }

        public static bool ErGyldigJaNejStreng(this string jaNejStreng)
		{
			// && binds tighter than ||, so null passes only if NejStreng.Equals(null) holds, which
			// it does not; "j" gives true and "x" gives false.
			return jaNejStreng != null && JaStreng.Equals(jaNejStreng, StringComparison.OrdinalIgnoreCase)
					|| NejStreng.Equals(jaNejStreng, StringComparison.OrdinalIgnoreCase);
		}
	}
}
