/*
 * Recognises and parses a headerless semicolon-separated SDC export with seven fields per line,
 * the first of which is a dd-MM-yyyy date. TestBankFileType and TestFil look only at the first
 * line. TestBankFileType answers Ukendt when that line does not fit, while TestFil either throws
 * or returns false. Map turns each seven-field line into a TransactionLine and stamps it with the
 * registration and account number held by the base class.
 */
using System.Collections.Generic;
using BankFileParser.Enums;
using BankFileParser.Extensions;
using BankFileParser.Interfaces;
using BankFileParser.Models;

namespace BankFileParser.BankFileFormats
{
    // Format for Sdc CSV V3
    // Used by all banks (not kreditFlex) that uses Sdc for import
    // When making changes to file please make corresponding changes to SdcCsvV2Fil

    public class SdcCsvV3Fil : BankFile, IBankFileType
    {
        public override string GetCaption()
        {
            return "Sdc CSV V3";
        }

        /// <summary>
        /// Throws FileTypeException when the first line does not split into exactly seven fields,
        /// but returns false when its first field fails to parse as a dd-MM-yyyy date; otherwise
        /// the base result is passed on.
        /// </summary>
        public override bool TestFil()
        {
            var filOk = base.TestFil();

           
            var linje = FilIndhold[0];

            var splitted = linje.SafeSplitToArray(';');

            if (splitted.Length != 7)
                throw new FileTypeException($"Ikke Sdc CSV V3 format");

            try
            {
                splitted[0].ToDateTime("dd-MM-yyyy");
            }
            catch
            {
                return false;
            }
            return filOk;
        }

        public override bool Map(string linje, TransactionLine trans, int linjeNo)
        {
            var splittet = linje.SafeSplitToArray(';');
            // Any other field count, such as a blank line, makes the line count as skipped by
            // returning false.
            if (splittet.Length == 7)
            {
                trans.BankRegNr = BankRegNr;
                trans.BankkontoNr = BankKontoNr;

                // 0: Dato
                // 1: Tekst
                // 2: Beløb
                // 3: Valuta
                // 4: Reference
                // 5: Afsender
                // 6: Bilagsnr

                trans.Valutakode = splittet[3];
                trans.BogfDato = splittet[0].ToDateTime("dd-MM-yyyy");
                // The format carries only one date, so it serves as both booking and value date.
                trans.ValorDato = trans.BogfDato;
                trans.Tekst = splittet[1];

                decimal beløb = splittet[2].ToDecimal();

                trans.Belob = beløb;

                // Sender and voucher number go into LangTekst on separate lines.
                trans.LangTekst = splittet[5] + System.Environment.NewLine + splittet[6];

                return true;
            }
            return false;
        }

        public FileBankType TestBankFileType(List<string> fileData, string fileName = "")
        {
            var linje = fileData[0];

            var splitted = linje.SafeSplitToArray(';');
            if (splitted.Length != 7)
                return FileBankType.Ukendt;

            try
            {
                splitted[0].ToDateTime("dd-MM-yyyy");
            }
            catch (System.Exception e)
            {
                return FileBankType.Ukendt;
            }

            return FileBankType.SdcCsvV3Fil;
        }
    }
}
