/*
 * Picks a BankFile subclass by the name of a FileBankType value and gives it an in-memory copy of
 * a bank file, together with account numbers, a text encoding and an optional line delimiter. The
 * type comes from the caller, from an account, or from FindBankType scanning the file. Each
 * constructor calls Clear first, so a type that is never set stays Ukendt. Execute then creates
 * the parser by reflection, checks the content with TestFil, and runs IndlaesFil and
 * HentTransaktioner into a ReadFileResult. The static HentFilIndhold helpers decode a stream to
 * text and split it into lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using BankFileParser.BankFileFormats;
using BankFileParser.Extensions;
using BankFileParser.Models;

namespace BankFileParser
{
    /// <summary>
    /// This class takes a filepath and name, attempts to figure out the file type via Filgenkendelse and parses the
    /// file into Transaction lines.
    /// </summary>
    public class BankFileReader
    {
        /// <summary>
        /// Set by Execute and read by the instance CreateBankFil; when true, a type that cannot be
        /// resolved yields null instead of an exception.
        /// </summary>
        private bool _ignoreErrors;
        /// <summary>
        /// Passed to the parser as LineDelimiter. SetFileDelimer sets it only for SdcCsvV3Fil;
        /// otherwise it stays null unless it is given to the four-argument constructor.
        /// </summary>
        private string _lineDelimiter;

        /// <summary>
        /// Takes the stream as it is, without copying or rewinding it, and sets no encoding or
        /// delimiter, so both reach the parser as null. BankType is copied from the account only
        /// when ImportType is not below Ukendt in enum order; a null account leaves both numbers
        /// null and the type Ukendt.
        /// </summary>
        public BankFileReader(FileBankAccount account, Stream fileContents)
        {
            Clear();
            FileContents = fileContents;
            BankRegNr = account?.BankCode;
            BankKontoNr = account?.AccountNumber;
            if (account != null && account.ImportType >= Enums.FileBankType.Ukendt)
                BankType = account.ImportType;
        }

        public BankFileReader(Enums.FileBankType importType, string fileName)
        {
            Clear();
            // The code-page provider must be registered before SetFileEncoding asks for code page
            // 1252, which .NET Core does not supply by default.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance); // denne skal indstilles inden der åbnes finansfiler
            // For GeneralXmlV1Fil the fileName argument is the content itself: its text is encoded
            // as UTF-8 into the stream, and no file is opened.
            if (importType == Enums.FileBankType.GeneralXmlV1Fil)
            {
                FileContents = new MemoryStream(Encoding.UTF8.GetBytes(fileName));
                FileContents.Position = 0;
            }
            else
            {
                // Other types copy the whole file into memory and close the handle in finally, so
                // the file is not held open while parsing; the copy is rewound to position 0.
                Stream fileStream = File.OpenRead(fileName);
                try
                {
                    MemoryStream memoryStream = new MemoryStream();
                    fileStream.CopyTo(memoryStream);
                    FileContents = memoryStream;
                    FileContents.Position = 0;
                }
                finally
                {
                    fileStream.Close();
                }
            }
            BankType = importType;
            SetFileEncoding(importType);
            SetFileDelimer(importType);
        }

        public BankFileReader(string fileName)
        {
            Clear();
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance); // denne skal indstilles inden der åbnes finansfiler
            // Type detection reads the file once on its own, and GetFileStream then reads it a
            // second time for the content.
            BankType = new FindBankType().Parse(fileName);
            FileContents = GetFileStream(fileName);
            SetFileEncoding(BankType);
            SetFileDelimer(BankType);
        }

        /// <summary>
        /// Uses the caller's encoding and delimiter as given; SetFileEncoding and SetFileDelimer
        /// are not called.
        /// </summary>
        public BankFileReader(Enums.FileBankType importType, Stream fileContents, Encoding encoding, string lineDelimiter)
        {
            Clear();
            FileContents = fileContents;
            BankType = importType;

            _encoding = encoding;
            _lineDelimiter = lineDelimiter;
        }

        /// <summary>
        /// Encoding and delimiter stay null with this constructor.
        /// </summary>
        public BankFileReader(Enums.FileBankType importType, Stream fileContents)
        {
            Clear();
            FileContents = fileContents;
            BankType = importType;
        }

        /// <summary>
        /// Returns an in-memory copy whose position is left at the end after CopyTo. HentFilIndhold
        /// rewinds to 0 before reading; any other reader must rewind it itself.
        /// </summary>
        public static Stream GetFileStream(string fileName)
        {
            Stream fileStream = File.OpenRead(fileName);
            try
            {
                MemoryStream memoryStream = new MemoryStream();
                fileStream.CopyTo(memoryStream);
                return memoryStream;
            }
            finally
            {
                fileStream.Close();
            }
        }

        /// <summary>
        /// The listed types keep whatever _encoding already holds, which is null in the
        /// constructors that call this. Every other type gets code page 1252. SdcCsvV3Fil is then
        /// switched to UTF-8 after the switch.
        /// </summary>
        private void SetFileEncoding(Enums.FileBankType importType)
        {
            switch (importType)
            {
                case Enums.FileBankType.DanskeBankXlsxFil:
                case Enums.FileBankType.DynamicsCrmFil:
                case Enums.FileBankType.SdcCsvV3Fil:
                case Enums.FileBankType.GeneralXmlV1Fil:
                    break;
                default:
                    _encoding = Encoding.GetEncoding(1252);
                    break;
            }

            if (importType == Enums.FileBankType.SdcCsvV3Fil)
                _encoding = Encoding.UTF8;
        }

        private void SetFileDelimer(Enums.FileBankType importType)
        {
            if (importType == Enums.FileBankType.SdcCsvV3Fil)
                _lineDelimiter = "\r\n";
        }

        private Stream FileContents { get; set; }

        private string _bankKontoNr;
        public Enums.FileBankType BankType { get; set; }
        private string _bankRegNr;
        private Encoding _encoding;
        /// <summary>
        /// Pads shorter values with leading zeros to four characters, e.g. "123" becomes "0123";
        /// null stays null and longer values are kept unchanged.
        /// </summary>
        public string BankRegNr
        {
            get => _bankRegNr;
            set
            {
                _bankRegNr = value;
                if (value?.Length < 4)
                    _bankRegNr = value.PadLeft(4, '0');
            }
        }

        /// <summary>
        /// Uses the same padding, but to ten characters: "12345" becomes "0000012345".
        /// </summary>
        public string BankKontoNr
        {
            get => _bankKontoNr;
            set
            {
                _bankKontoNr = value;
                if (value?.Length < 10)
                    _bankKontoNr = value.PadLeft(10, '0');
            }
        }

        /// <summary>
        /// RemoveBom compares this ordinally against the very start of the decoded text.
        /// </summary>
        const string ByteOrderMarkUtf8 = "ï»¿";

        /// <summary>
        /// Every constructor calls this first, so BankType defaults to Ukendt and the stream to
        /// null.
        /// </summary>
        private void Clear()
        {
            BankType = Enums.FileBankType.Ukendt;
            FileContents = null;
        }

        /// <summary>
        /// Resolves the parser class by name: the enum member's name must equal a class name in
        /// BankFile's namespace, the class must derive from BankFile, and it must have a public
        /// parameterless constructor. With ignoreErrors, a missing or non-derived type gives null;
        /// otherwise it throws InvalidOperationException.
        /// </summary>
        public static BankFile CreateBankFil(Enums.FileBankType bankType, bool ignoreErrors)
        {
            Type type = Type.GetType((typeof(BankFile).Namespace) + "." + bankType.ToString(), false);
            if (type == null)
            {
                if (ignoreErrors)
                    return null;

                throw new InvalidOperationException(
                    bankType.ToString() + " is not a known dto type");
            }

            if (typeof(BankFile).IsAssignableFrom(type) == false)
            {
                if (ignoreErrors)
                    return null;

                throw new InvalidOperationException(
                    type.Name + " does not inherit from BankFil");
            }

            return (BankFile)Activator.CreateInstance(type);
        }

        /// <summary>
        /// Does the same lookup as the static overload but is governed by _ignoreErrors, so it
        /// depends on Execute having set that field.
        /// </summary>
        public BankFile CreateBankFil(Enums.FileBankType bankType)
        {
            Type type = Type.GetType((typeof(BankFile).Namespace) + "." + bankType, false);
            if (type == null)
            {
                if (_ignoreErrors)
                    return null;

                throw new InvalidOperationException(
                    bankType.ToString() + " is not a known dto type");
            }

            if (typeof(BankFile).IsAssignableFrom(type) == false)
            {
                if (_ignoreErrors)
                    return null;

                throw new InvalidOperationException(
                    type.Name + " does not inherit from BankFil");
            }

            return (BankFile)Activator.CreateInstance(type);
        }

        public ReadFileResult Execute(bool ignoreErrors = false)
        {
            // This must be set before CreateBankFil runs, because CreateBankFil reads it.
            _ignoreErrors = ignoreErrors;
            var result = new ReadFileResult();

            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance); // denne skal indstilles inden der åbnes finansfiler

            // A null parser, which only occurs with ignoreErrors, returns an empty result with no
            // message. Without ignoreErrors, the lookup exception is thrown from here, outside the
            // try.
            BankFile dataFil = CreateBankFil(BankType);
            if (dataFil != null)
            {
                dataFil.BankKontoNr = BankKontoNr;
                dataFil.BankRegNr = BankRegNr;
                dataFil.FilInformation.FileContent = FileContents;
                dataFil.FileEncoding = _encoding;
                dataFil.LineDelimiter = _lineDelimiter;
                try
                {
                    // If TestFil rejects the content, the result is returned with no accounts, no
                    // messages and no FileDate.
                    if (dataFil.TestFil())
                    {
                        dataFil.IndlaesFil(result); // udføres før hent transaktioner
                        dataFil.HentTransaktioner(result);

                        // Adds one success message per account, e.g. the title "Konto
                        // 1234-0000012345" with the number of posts in the text.
                        foreach (FileBankAccount konti in result.Accounts)
                        {
                            result.InfoMessages.AddSucces("Konto " + konti.BankCode + "-" + konti.AccountNumber, $"Indlæst med {konti.Poster.Count} post(er)");
                        }
                        result.FileDate = dataFil.FilDato;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from TestFil, IndlaesFil or HentTransaktioner becomes one
                    // error message, whatever ignoreErrors is; accounts already added stay in the
                    // result.
                    result.InfoMessages.AddError("Læsning af bankfil",ex.Message);
                }
            }

            return result;
        }

        /// <summary>
        /// Retuns a list of strings representing the fileStream
        /// </summary>
        /// <param name="fileStream">MemoryStream representing the file on disk</param>
        /// <returns>List of strings representing the lines in the fileStream</returns>
        public static List<string> HentFilIndhold(Stream fileStream, Encoding fileEncoding, string delimiter)
        {
            // Laes hele filens indhold. 

            // https://docs.microsoft.com/en-us/dotnet/standard/io/how-to-read-text-from-a-file
            fileStream.Position = 0;
            // The source is rewound first, so a stream left at its end, as from GetFileStream, is
            // still read in full; the whole content is then decoded in one piece.
            MemoryStream memoryStream = new MemoryStream();

            fileStream.CopyTo(memoryStream);
            var filContent = fileEncoding.GetString(memoryStream.ToArray());
            // The BOM is removed from the decoded text before splitting, so only the first line
            // can be affected.
            return RemoveBom(filContent).SplitOnLineEndings(delimiter);
        }

        /// <summary>
        /// Always decodes as code page 1252. FindBankType passes a null delimiter, so lines are
        /// split on any line ending.
        /// </summary>
        public static List<string> HentFilIndhold(string fileName, string delimiter)
        {
            // Laes hele filens indhold. 
            return HentFilIndhold(GetFileStream(fileName), Encoding.GetEncoding(1252), delimiter);
        }
        /// <summary>
        /// Strips one leading match only; matches elsewhere in the text are left in place.
        /// </summary>
        private static string RemoveBom(string input)
        {
            if (input.StartsWith(ByteOrderMarkUtf8, StringComparison.Ordinal))
                input = input.Remove(0, ByteOrderMarkUtf8.Length);
            return input;
        }

    }
}
