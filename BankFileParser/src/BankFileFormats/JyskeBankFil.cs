/*
 * Maps a fixed-width bank export in which the two characters from offset 9 of each line give the
 * record type. Header and bank-information records only fill FilInformation, a "20" record creates
 * a transaction, and "21" free-text and "90" trailer records add details to the last transaction
 * created. That transaction is kept in _workLinje, so the details land on whichever "20" record
 * came before them in file order. The format is recognised by the first 14 characters of the first
 * line matching one of two fixed values.
 */
using System;
using System.Collections.Generic;
using BankFileParser.Enums;
using BankFileParser.Extensions;
using BankFileParser.Interfaces;
using BankFileParser.Models;

namespace BankFileParser.BankFileFormats
{
    public class JyskeBankFil : BankFile, IBankFileType
    {
        /// <summary>
        /// Holds the transaction object of the most recent "20" record; later "21" and "90" records
        /// change that same object after Map has returned it.
        /// </summary>
        private TransactionLine _workLinje;

        public override string GetCaption()
        {
            return "Jyske Bank / BEC";
        }

        public override bool TestFil()
        {
            var result = base.TestFil();
            // Two header values are accepted; any other raises FileTypeException rather than
            // returning false.
            var header = FilIndhold[0].SafeSubstring(0, 14);
            if (!header.Equals("00000000100102") && !header.Equals("00000000100100"))
                throw new FileTypeException("Ikke Jyske Bank format");
            return result;
        }

        public override bool Map(string linje, TransactionLine trans, int linjeNo)
        {
            var transType = linje.SafeSubstring(9, 2);

            switch (transType)
            {
                // header
                case "00":
                    FilInformation.Leverancenr = linje.SafeSubstring(14, 16);
                    break;

                // Bankoplysninger
                case "10":
                    // Registration and account number are kept on FilInformation and copied into
                    // each following "20" record.
                    FilInformation.BankRegNr = linje.SafeSubstring(11, 4);
                    FilInformation.BankKontoNr = linje.SafeSubstring(15, 10);
                    FilInformation.KtoPstLbNr = linje.SafeSubstring(47, 7);
                    break;

                // Betalingstransaktioner
                case "20":
                    trans.BankRegNr = FilInformation.BankRegNr;
                    trans.BankkontoNr = FilInformation.BankKontoNr;
                    // Both dates come from the same eight-character yyyyMMdd field at offset 11.
                    trans.BogfDato = linje.SafeSubstring(11, 8).ToDateTime("yyyyMMdd");
                    trans.ValorDato = linje.SafeSubstring(11, 8).ToDateTime("yyyyMMdd");
                    trans.Tekst = linje.SafeSubstring(46, 35);
                    trans.Valutakode = "DKK";
                    var belob = linje.SafeSubstring(27, 18).ToDecimal(100);
                    // A "D" at offset 45 marks a debit and makes the amount negative; any other
                    // value keeps it positive.
                    if (linje.SafeSubstring(45, 1).Equals("D"))
                        trans.Belob = -belob;
                    else
                    {
                        trans.Belob = belob;
                    }
                    _workLinje = trans;
                    return true;

                // fritekst
                case "21":
                    // Free text that comes before any "20" record has no transaction to attach to
                    // and is skipped.
                    if (_workLinje == null)
                        break;

                    // The five characters from offset 11 choose the subtype: 00010 long text,
                    // 00020 extra text, 00030 and 00031 sender, 00040 rate and currency; any other
                    // subtype is ignored.
                    switch (linje.SafeSubstring(11, 5))
                    {
                        case "00010":
                            _workLinje.LangTekst = linje.SafeSubstring(16, 35) + Environment.NewLine
                                                  + linje.SafeSubstring(51, 35) + Environment.NewLine
                                                  + linje.SafeSubstring(86, 35);
                            break;
                        case "00020":
                            _workLinje.EkstraTekst = linje.SafeSubstring(16, 35) + Environment.NewLine
                                                    + linje.SafeSubstring(51, 35);
                            break;
                        case "00030":
                            _workLinje.Afsender = linje.SafeSubstring(16, 35) + Environment.NewLine
                                                 + linje.SafeSubstring(51, 35) + Environment.NewLine
                                                 + linje.SafeSubstring(86, 35);
                            break;
                        case "00031":
                            // Adds to the sender text set by 00030 instead of replacing it.
                            _workLinje.Afsender += linje.SafeSubstring(16, 35) + Environment.NewLine
                                                  + linje.SafeSubstring(51, 35);
                            break;
                        case "00040":
                            _workLinje.Kurs = linje.SafeSubstring(16, 18).ToDecimal(1000000);
                            // Replaces the DKK currency set when the "20" record was read.
                            _workLinje.Valutakode = linje.SafeSubstring(34, 3);
                            break;
                    }
                    break;

                // trailer
                case "90":
                    if (_workLinje != null)
                    {
                        // The trailer balance is set on the last transaction only, and the sign at
                        // offset 38 is compared without regard to case.
                        _workLinje.Saldo = linje.SafeSubstring(20, 18).ToDecimal(100);
                        if (linje.SafeSubstring(38, 1).Equals("D", StringComparison.InvariantCultureIgnoreCase))
                            _workLinje.Saldo = -_workLinje.Saldo;
                    }
                    break;

                // ignore
                case "99":
                    break;
            }

            // Every record other than "20" returns false, including the ones that changed
            // _workLinje.
            return false;
        }

        #region IBankFileType Members

        public FileBankType TestBankFileType(List<string> fileData, string fileName = "")
        {
            var header = fileData[0].SafeSubstring(0, 14);
            if (!header.Equals("00000000100102") && !header.Equals("00000000100100"))
                return FileBankType.Ukendt;

            return FileBankType.JyskeBankFil;
        }

        #endregion
    }
}
