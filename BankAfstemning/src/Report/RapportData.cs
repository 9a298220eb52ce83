/*
 * Builds the rows of a bank reconciliation report for one external account into itself, as a list
 * of RapportTransaction. LoadDataNew adds title, heading and sum rows and loads postings and bank
 * transactions through FinancialDataFetch and BankDataFetch. HandleOppsiteSettings then adds the
 * postings, folds each linked bank transaction's amount and text into its posting and drops those
 * bank rows. Links to bank transactions that were not loaded are resolved from the database by
 * HandleOutOfDateTransactions. The remaining bank rows are then added, and open amounts are summed
 * into the difference row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BankAfstemning.Models;
using BankAfstemning.Properties;
using BankAfstemning.Utility;
using KonvBririZaToolbox.Db;
using BankafstemningEnum = BankAfstemning.BankafstemningEnum;

namespace BankAfstemning.Report
{
	public class RapportData : List<RapportTransaction>
	{
		private readonly ExternalAccount _account;
		private readonly BririZaDatabase _valdafenDb;

		/// <summary>
		/// Leaves the account and database null, so LoadDataNew on such an instance adds nothing.
		/// </summary>
		public RapportData()
		{ }

		public RapportData(BririZaDatabase valdafenDb, ExternalAccount chosenAccount)
		{
			_account = chosenAccount;
			_valdafenDb = valdafenDb;
		}

		public int RapCount { get; set; }
		public bool AddBanktitle { get; set; }
		public bool AddColumnsHeaders { get; set; }
		public bool AddAccountComment { get; set; }
		
		/// <summary>
		/// Sets the static RapCount of the three readers before any fetch, so the rows they create
		/// share the report's value. The UI culture is switched to lanuage for the Resource texts
		/// and restored in finally, even when a step throws. Sum rows such as extReceiptsSum and
		/// columnHeaders are added first and their Saldo is changed afterward; since the list holds
		/// the same objects, the later values appear in the report.
		/// </summary>
		public void LoadDataNew(DateTime fra, DateTime til, bool loadold, bool benytKontoSaldo, bool loadall, bool korrigersaldo, string lanuage)
		{
			if (_account == null)
			{
				return;
			}

			CultureInfo originalCulture = System.Threading.Thread.CurrentThread.CurrentUICulture; // gemmer den originale kultur
			try
			{
				SystemData.Instance.LogHandler.LogDebug("LoadDataNew Start");

				BankReader.RapCount = RapCount;
				FinanceReader.RapCount = RapCount;
				MappingDataReader.RapCount = RapCount;

				if (!System.Threading.Thread.CurrentThread.CurrentUICulture.Equals(System.Globalization.CultureInfo.GetCultureInfo(lanuage)))
				{
					System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo(lanuage);
				}

				RapportTransaction columnHeaders = null;

				if (AddColumnsHeaders)
				{
					columnHeaders = new RapportTransaction(RapCount)
					{
						HiddenSort = 0
					};
					Add(columnHeaders);
				}

				if (AddAccountComment && !string.IsNullOrWhiteSpace(_account.Kommentar))
				{
					Add(GetAccountComments());
				}

				if (AddBanktitle)
				{
					Add(AddBankTitle(fra));
					Add(AddBankTitleEnd(til));
					AddEmptyRow();
					AddEmptyRow();
				}

				SystemData.Instance.LogHandler.LogDebug("LoadDataNew 1");
				
				var valdafenDBCS = _valdafenDb.Connectionstring;

				decimal sumBookKeepStatuskonto =  FinansSum.FetchUltimoSaldoStatuskonto(valdafenDBCS, _account.FinSelskabNr.GetValueOrDefault(), _account.Art, til, _account.BenytValuta, _account.ExternalTableName);
                BankAccountList bankaccountlist = new BankAccountList();

				// The bank balance is asked for at the day after til, and the same value seeds
				// both the bank sum row and extReceiptsSum.
				decimal sumBankStatuskonto = bankaccountlist.GePrimoBank(_valdafenDb, _account.LinkedAccountId.GetValueOrDefault(), til.AddDays(1), benytKontoSaldo, korrigersaldo);


				SystemData.Instance.LogHandler.LogDebug("LoadDataNew 2");

				var missingBankAccountHeader = new RapportTransaction(RapCount)
				{
					Bank = Resource.NotInBank,
					ExtText = Resource.NotInBankExt,
					HiddenSort = 3,
				};

				Add(missingBankAccountHeader);
					
				var bankSum = new RapportTransaction(RapCount)
				{
					Bank = Convert.ToString(til.ToShortDateString()),
					ExtText = Resource.BankSum,
					Art = _account.Art,
					FinselskabNr = _account.FinSelskabNr,
					HiddenSort = 2,
					Saldo = sumBankStatuskonto,
				};

				Add(bankSum);

				var emptyTransAct = new RapportTransaction(RapCount)
				{
					HiddenSort = 9,
				};

				Add(emptyTransAct);

				var extReceiptsSum = new RapportTransaction(RapCount)
				{
					Bank = Convert.ToString(til.ToShortDateString()),
					ExtText = Resource.AccountExtSum,
					Saldo = sumBankStatuskonto,
					BankAmount = null,
					Art = _account.Art,
					FinselskabNr = _account.FinSelskabNr,
					HiddenSort = 6,
				};

				Add(extReceiptsSum);
				SystemData.Instance.LogHandler.LogDebug("LoadDataNew financialData");

				var financialData = FinancialDataFetch.RapportTransactions(fra, til, loadall, _account, _valdafenDb);
				SystemData.Instance.LogHandler.LogDebug("LoadDataNew bankData");
				var bankData = BankDataFetch.RapportTransactions(fra, til, loadall, _account, _valdafenDb);

				if (loadold)
				{
					if( SystemData.Instance.SystemSetting.CheckGamleBankPoster)
					{
						// gamle bank postesr skal altid tages med her og linkes.
						var oldBankData = BankDataFetch.OldRapportTransactions(fra, til, _account, _valdafenDb);
						bankData.AddRange(oldBankData);
					}

					if (SystemData.Instance.SystemSetting.CheckGamleFinansPoster)
					{
						var oldfinanceData = FinancialDataFetch.OldRapportTransactions(fra, SystemData.Instance.GetBaseDateFromDate(), _account, _valdafenDb);
						financialData.AddRange(oldfinanceData);
					}
				}
				
				// Sum over nullable amounts skips nulls and gives 0 when there are no reversed
				// postings. In that case, and also when the reversed amounts cancel out (+100 and
				// -100), the pairing query is skipped.
				decimal? sumFinance = financialData.Where(b => b.IsTilbageFoert).Sum(transaction => transaction.Saldo);
                if(sumFinance != 0)
                {
                    var findFoerte = FinancialDataFetch.FetchTilbageFoerte(_valdafenDb, _account, til);

					// Unpaired reversed postings found in financialData get HiddenSort 5, which
					// the sum loop below treats separately; ids not among the loaded postings are
					// skipped.
					foreach (var id in findFoerte)
					{
						var item = financialData.Find(f => f.Id == id);

						if(item != null)
						{
							item.HiddenSort = 5;
						}
					}
				}

				SystemData.Instance.LogHandler.LogDebug("LoadDataNew HandleOppsiteSettings");
				HandleOppsiteSettings(loadall, financialData, bankData);
				SystemData.Instance.LogHandler.LogDebug("LoadDataNew HandleOppsiteSettings Done");
				decimal sumTransTilbageFoertFinans = 0;


				// Bank rows still left after matching are added. Only those that are not ignored,
				// unmapped, not reversed and carry HiddenSort 12 add to the correction of the
				// bookkeeping sum.
				foreach (RapportTransaction rapportTransaction in bankData)
				{
					if (!rapportTransaction.Ignored && !rapportTransaction.HasMapping() && !rapportTransaction.IsTilbageFoert && rapportTransaction.HiddenSort == 12)
					{
						sumTransTilbageFoertFinans += rapportTransaction.Saldo.GetValueOrDefault();
					}
				
					Add(rapportTransaction);
				}

				// Open postings (not ignored, unmapped, not reversed) raise extReceiptsSum, so a
				// bank sum of 1000 with open postings 50 and -20 gives 1030. Reversed postings
				// marked 5 above are added or subtracted depending on the experimental
				// AddTilbageFortAlone setting.
				foreach (RapportTransaction rapportTransaction in financialData)
				{
					if (!rapportTransaction.Ignored && !rapportTransaction.HasMapping() && !rapportTransaction.IsTilbageFoert)
					{
						extReceiptsSum.Saldo += rapportTransaction.Saldo.GetValueOrDefault();
					}
					else if (rapportTransaction.HiddenSort == 5 && rapportTransaction.IsTilbageFoert)
					{
						if (ExperimentalFeatures.Instance.IsExperimentalTypeActive(BankafstemningEnum.Experimental.AddTilbageFortAlone))
						{
							extReceiptsSum.Saldo += rapportTransaction.Saldo.GetValueOrDefault();
						}
						else
						{
							extReceiptsSum.Saldo -= rapportTransaction.Saldo.GetValueOrDefault();
						}
					}
				}
               
				var rapportTransaction11 = new RapportTransaction(RapCount)
				{
					Bank = Resource.NotPosted,
					ExtText = Resource.NotPostedExt,
					HiddenSort = 11,
				};

				Add(rapportTransaction11);

				var sumBookKeepStatuskontoReport = new RapportTransaction(RapCount)
				{
					Bank = Convert.ToString(til.ToShortDateString()),
					ExtText = Resource.BookKeepSum,
					HiddenSort = 10,
					Saldo = sumBookKeepStatuskonto,
					Art = _account.Art,
					FinselskabNr = _account.FinSelskabNr,
				};

				Add(sumBookKeepStatuskontoReport);

				var sumTransTilbageFoertFinansReport = new RapportTransaction(RapCount)
				{
					Bank = Convert.ToString(til.ToShortDateString()),
					ExtText = Resource.BookKeepKorrSum,
					Saldo = sumBookKeepStatuskonto + sumTransTilbageFoertFinans,
					Art = _account.Art,
					FinselskabNr = _account.FinSelskabNr,
					HiddenSort = 13,
				};

				Add(sumTransTilbageFoertFinansReport);

				// Difference is extReceiptsSum minus the bookkeeping sum plus its correction: 1030
				// - (1000 + 10) = 20. The same value is copied to the column header row when that
				// row exists.
				var sumDiff = new RapportTransaction(RapCount)
				{
					Bank = Convert.ToString(til.ToShortDateString()),
					ExtText = Resource.BookKeepDiff,
					Saldo = extReceiptsSum.Saldo - sumTransTilbageFoertFinansReport.Saldo,
					Art = _account.Art,
					FinselskabNr = _account.FinSelskabNr,
					HiddenSort = 14,
				};

				if (columnHeaders != null)
				{
					columnHeaders.Saldo = sumDiff.Saldo;
				}

				Add(sumDiff);
			}
			finally
			{
				System.Threading.Thread.CurrentThread.CurrentUICulture = originalCulture; // gendanner den originale kultur
			}

			SystemData.Instance.LogHandler.LogDebug("LoadDataNew End ");
		}

		/// <summary>
		/// Adds every posting to the report and passes each of its linked bank ids to AddToList,
		/// and a posting with several links gets the Postcount text appended to BankText. Matched
		/// bank rows are removed from bankData so they are not listed again. Ids missing from
		/// bankData go on to HandleOutOfDateTransactions.
		/// </summary>
		private void HandleOppsiteSettings(bool loadall, List<RapportTransaction> financialData, List<RapportTransaction> bankData)
		{
			SystemData.Instance.LogHandler.LogDebug("HandleOppsiteSettings start ");
			var notFound = new List<int>();
			var found = new List<int>();
			foreach (RapportTransaction finansTransaction in financialData)
			{
				Add(finansTransaction);
				if (finansTransaction.LinkedTransactionIds.Any())
				{
					foreach(int banktransactionId in finansTransaction.LinkedTransactionIds)
					{
						AddToList( bankData, banktransactionId, finansTransaction, notFound, found);
					}

					if (finansTransaction.LinkedTransactionIds.Count > 1)
					{
						finansTransaction.BankText += string.Format(Resource.Postcount, finansTransaction.LinkedTransactionIds.Count);
					}
				}
			}
			SystemData.Instance.LogHandler.LogDebug("HandleOppsiteSettings end 1 ");
			// The query is deferred, so each Find runs against bankData while rows are being
			// removed; a duplicate id then finds nothing and is skipped.
			var foundRemove = found.Select(id => bankData.Find(b => b.Id == id)).Where(find => find != null);

			foreach (RapportTransaction rapportTransaction in foundRemove)
			{
				bankData.Remove(rapportTransaction);
			}

			if (notFound.Any())
			{
				SystemData.Instance.LogHandler.LogDebug("LoadDataNew HandleOutOfDateTransactions: " + notFound.Count);
				HandleOutOfDateTransactions(loadall, financialData, bankData, notFound);
				SystemData.Instance.LogHandler.LogDebug("HandleOppsiteSettings end 2 ");
			}
		}

		/// <summary>
		/// Loads the missing bank transactions in one query, then adds that bank amount and text to
		/// each posting whose link is still absent from bankData. notfoundIds is nonempty here, so
		/// FindRead does not return null. A null BankAmount starts from the found amount or 0.
		/// </summary>
		private void HandleOutOfDateTransactions(bool loadall, List<RapportTransaction> financialData, List<RapportTransaction> bankData, List<int> notfoundIds)
		{
			List<RapportTransaction> financeNotFoundBankRead = FinancialDataFetch.FindRead(notfoundIds, loadall, _valdafenDb);

			foreach (RapportTransaction finansTransaction in financialData)
			{
				if (finansTransaction.LinkedTransactionIds.Any())
				{
					foreach (var id in finansTransaction.LinkedTransactionIds)
					{
						if (bankData.Find(b => b.Id == id) == null)
						{
							var find = financeNotFoundBankRead.Find(c => c.Id == id);

							if(find != null)
							{
								if (finansTransaction.BankAmount == null)
								{
									finansTransaction.BankAmount = find.BankAmount ?? 0;
								}
								else
								{
									finansTransaction.BankAmount += find.BankAmount;
								}
								finansTransaction.BankText = finansTransaction.BankText + (find.BankText ?? " ");
							}
						}
					}
				}
			}
		}



		private static  void AddToList(List<RapportTransaction> bankData, int id, RapportTransaction finanstrans, List<int> notfoundIds, List<int> foundIds)
		{
			var find = bankData.Find(b => b.Id == id);

			if (find != null)
			{
				// Each found link adds its amount to BankAmount, so with several loaded links
				// both the amounts and the texts add up.
				finanstrans.BankAmount = (finanstrans.BankAmount ?? 0) + (find.BankAmount ?? 0);
				finanstrans.BankText = finanstrans.BankText + (find.BankText ?? " ");
				foundIds.Add(id);
			}
			else
			{
				// Keeps each unmatched id once, so the follow-up query lists it once.
				if (!notfoundIds.Contains(id))
				{
					notfoundIds.Add(id);
				}
			}
		}
		
		private void AddEmptyRow()
		{
			var emptyTransAct = new RapportTransaction(RapCount)
			{
				HiddenSort = 17,
			};

			Add(emptyTransAct);
		}

		/// <summary>
		/// Closing title row dated til; line breaks in the account name become spaces in the
		/// formatted title, while Bank keeps the name unchanged.
		/// </summary>
		private RapportTransaction AddBankTitleEnd(DateTime til)
		{
			var bankComment = new RapportTransaction(RapCount)
			{
				ExtText = string.Format(Resource.Finansenhed_kontoTitle, _account.Name.Replace('\n', ' ').Replace('\r', ' ').Replace(Environment.NewLine, ""), _account.FinSelskabNr, _account.FinSelskabsNavn, _account.Art),
				Art = _account.Art,
				FinselskabNr = _account.FinSelskabNr,
				Bank = _account.Name,
				Date = til,
				HiddenSort = 16,
			};

			return bankComment;
		}

		/// <summary>
		/// Opening title row with the same text as AddBankTitleEnd but dated fra.
		/// </summary>
		private RapportTransaction AddBankTitle(DateTime fra)
		{
			var bankComment = new RapportTransaction(RapCount)
			{
				ExtText = string.Format(Resource.Finansenhed_kontoTitle, _account.Name.Replace('\n', ' ').Replace('\r', ' ').Replace(Environment.NewLine, ""), _account.FinSelskabNr, _account.FinSelskabsNavn, _account.Art),
				Art = _account.Art,
				FinselskabNr = _account.FinSelskabNr,
				Bank = _account.Name,
				Date = fra,
				HiddenSort = 1,
			};

			return bankComment;
		}

		/// <summary>
		/// Called from LoadDataNew only when Kommentar is not blank, and the comment goes into
		/// ExtText.
		/// </summary>
		private RapportTransaction GetAccountComments()
		{
			var bankComment = new RapportTransaction(RapCount)
			{
				ExtText = _account.Kommentar ?? "",
				Art = _account.Art,
				FinselskabNr = _account.FinSelskabNr,
				Bank = Resource.Finansenhed_commennt,
				HiddenSort = 15,
			};

			return bankComment;
		}
	}
}
