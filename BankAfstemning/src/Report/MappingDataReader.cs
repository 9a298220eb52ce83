/*
 * Maps one mapping row to a RapportTransaction built with the shared static RapCount; IsMapped is
 * true when FinposId is nonzero.
 */
using System;
using System.Data.SqlClient;
using BankAfstemning.Models;
using KonvBririZaToolbox.Db;

namespace BankAfstemning.Report
{
	internal static class MappingDataReader
	{
		public static int RapCount { get; set; }

		public static RapportTransaction Read(SqlDataReader reader)
		{
			return new RapportTransaction(RapCount)
			{
				Id = reader.SafeGet<int>("DSBankTransactionId"),
				BankTransDate = reader.SafeGet<DateTime?>("Date"),
				IsMapped = reader.SafeGet<int>("FinposId") != 0,
			};
		}
	}
}
