/*
 * Detects the format of a bank file on disk. It reads the file as code page 1252 lines, then
 * offers those lines and the file name to every class in the executing assembly that implements
 * IBankFileType, collecting each answer that is not Ukendt. When several detectors accept the
 * file, a fixed priority list decides which type is returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using BankFileParser.Enums;
using BankFileParser.Interfaces;

namespace BankFileParser
{
    /// <summary>
    /// This class takes a filepath and name, attempts to figure out the file type via Filgenkendelse
    /// </summary>
    public class FindBankType
    {
        /// <summary>
        /// Holds the lines of the last parsed file, filled by Parse and read by GetFileType.
        /// </summary>
        private List<string> _filIndhold = new List<string>();

        public FileBankType BankTypeType { get; set; }
        public string FileName { get; set; }

        private void Validate(string filename)
        {
            if (string.IsNullOrWhiteSpace(filename))
                throw new FileLoadException("Filename is empty");

            if (!File.Exists(filename))
                throw new FileLoadException("File '" + filename + "' does not exist");
        }

        /// <summary>
        /// BankTypeType is reset before Validate, so a blank name or missing file throws
        /// FileLoadException with the property left at Ukendt.
        /// </summary>
        public FileBankType Parse(string filename)
        {

            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance); // denne skal indstilles inden der åbnes finansfiler
            BankTypeType = FileBankType.Ukendt;
            Validate(filename);
            FileName = filename;
            _filIndhold = BankFileReader.HentFilIndhold(filename, null);
            BankTypeType = GetFileType();
            return BankTypeType;
        }

        private FileBankType GetFileType()
        {

            // Each matching class is created through its parameterless constructor. Detectors that
            // cannot be created, or that throw, are skipped silently by the empty catch.
            IEnumerable<Type> types = Assembly.GetExecutingAssembly().GetTypes()
                .Where(t => typeof(IBankFileType).IsAssignableFrom(t) && t.IsClass);

            List<FileBankType> acceptedTypes = new List<FileBankType>();
            foreach (Type item in types)
            {
                try
                {
                    FileBankType fileBankType = ((IBankFileType)Activator.CreateInstance(item)).TestBankFileType(_filIndhold, FileName);
                    if (fileBankType != FileBankType.Ukendt)
                        acceptedTypes.Add(fileBankType);
                }
                catch { }
            }

            if (!acceptedTypes.Any())
                return FileBankType.Ukendt;

            return GetFirstCorrectType(acceptedTypes);
        }

        /// <summary>
        /// The first type in this list that any detector accepted wins, regardless of detector
        /// order: if both SdcFil and JyskeBankFil were accepted, JyskeBankFil is returned. A type
        /// not in the list is returned only when no listed type was accepted, and then it is the
        /// first accepted in reflection order.
        /// </summary>
        private FileBankType GetFirstCorrectType(List<FileBankType> acceptedTypes)
        {
            List<FileBankType> bankTypes = new List<FileBankType>
            {
                FileBankType.BankDataCsv7Fil,
                FileBankType.DanskeBankPtoFil,
                FileBankType.DanskeBankPtxFil,
                FileBankType.DanskeBankStandardFil,
                FileBankType.JyskeBankFil,
                FileBankType.NordeaPsd2Fil,
                FileBankType.NordeaStandardFil,
                FileBankType.NykreditCsvFil,
                FileBankType.SdcFil,
                FileBankType.SdcDatFil,
                FileBankType.BankDataFil,
                FileBankType.SdcCsvFil,
                FileBankType.SdcCsvV2Fil,
                FileBankType.SdcCsvV3Fil,
                FileBankType.SdcCsvPosteringsDetaljerFil,
                FileBankType.DynamicsCrmFil,
                FileBankType.SebCsvFil,
                FileBankType.GeneralXmlV1Fil
            };

            if (bankTypes.Exists(acceptedTypes.Contains))
                return bankTypes.Find(acceptedTypes.Contains);
            else if (!acceptedTypes.Any())
                return FileBankType.Ukendt;
            else
                return acceptedTypes.FirstOrDefault();
        }
    }
}
