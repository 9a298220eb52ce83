using BankFileParser.Extensions;

namespace BankFileParser.Enums
{
    /// <summary>
    /// The actual format of the bank file - what structure the file is in
    /// </summary>
    public enum FileBankType
    {

        /// <summary>
        /// AutoDetect is -1 so that it stays apart from Ukendt (0), the default value. The
        /// StringValue texts are captions and do not always match GetCaption.
        /// </summary>
        [StringValue("AutoDetect")]
        AutoDetect = -1,
        /// <summary>
        /// File type is unknown Can be default value
        /// </summary>
        [StringValue("Ukendt")]
        Ukendt = 0,

        /// <summary>
        /// When exporting using the PSD2 format from Nordea
        /// </summary>
        [StringValue("Nordea PSD2")]
        NordeaPsd2Fil = 1,
        /// <summary>
        /// When exporting using the Standard format from Nordea
        /// </summary>
        [StringValue("Nordea Standard")]
        NordeaStandardFil = 2,
        /// <summary>
        /// Not implemented yet - should be as udbetalinger in Danske bank
        /// </summary>
        [StringValue("Danske Bank Standard")]
        DanskeBankStandardFil = 3,

        /// <summary>
        /// When exporting CSV file from Nykredit
        /// </summary>
        [StringValue("Nykredit CSV")]
        NykreditCsvFil = 4,

        /// <summary>
        /// When exporting using withdrawerd/deposits format from Danske bank
        /// </summary>
        [StringValue("Danske Bank PTX")]
        DanskeBankPtxFil = 5,

        /// <summary>
        /// Sdc import file - cover many banks
        /// </summary>
        [StringValue("SDC")]
        SdcFil = 6,

        /// <summary>
        /// When exporting using BEC (Ingeniørbanken/JyskeBank)
        /// </summary>
        [StringValue("BEC")]
        JyskeBankFil = 7,

        /// <summary>
        /// When exporting using withdrawerd/deposits format from Danske bank
        /// </summary>
        [StringValue("Danske Bank PT0")]
        DanskeBankPtoFil = 8,

        /// <summary>
        /// When exporting 'account from other banks' from Danske bank
        /// </summary>
        [StringValue("Danske Bank, Account from other banks")]
        DanskeBankXlsxFil = 9,


        /// <summary>
        /// File type for Bankdata CSV version  7 - ie csv og firmauni
        /// </summary>
        [StringValue("Bankdata, CSV version 7 ")]
        BankDataCsv7Fil = 10,

        /// <summary>
        /// File type for Bankdata
        /// </summary>
        [StringValue("Bank Data")]
        BankDataFil = 11,

        /// <summary>
        /// File type for SDC Dat
        /// </summary>
        [StringValue("SDC Dat-file")]
        SdcDatFil = 12,


        /// <summary>
        /// File type for SDC Csv
        /// </summary>
        [StringValue("SDC CSV")]
        SdcCsvFil = 13,


        /// <summary>
        /// File type for SEB Csv
        /// </summary>
        [StringValue("SEB CSV")]
        SebCsvFil = 14,


        /// <summary>
        /// Account taked from another account. File type for internal (own formatted) files
        /// </summary>
        [StringValue("Internal account")]
        InternalAccount = 15,

        /// <summary>
        /// File type for SDC V2 
        /// </summary>
        [StringValue("SDC V2 CSV")]
        SdcCsvV2Fil = 16,

        /// <summary>
        /// File type for Sdc Detaljer
        /// </summary>
        [StringValue("Sdc Detaljer CSV")]
        SdcCsvPosteringsDetaljerFil = 17,

        /// <summary>
        /// File type for Dynamics CRM
        /// </summary>
        [StringValue("Dynamics CRM")]
        DynamicsCrmFil = 18,

        /// <summary>
        /// File type for G/L Journal Xml Framework Range 1.0,
        /// </summary>
        [StringValue("Generel Xml")]
        GeneralXmlV1Fil = 19,

        /// <summary>
        /// File type for Sdc V3 CSV                          
        /// </summary>                                        
        [StringValue("SDC V3 CSV")]                          
        SdcCsvV3Fil = 20,                                    

        /// <summary>
        /// Other names of Ukendt: an account without an import type
        /// </summary>
        UnKnown = Ukendt,
        None = Ukendt,

        /// <summary>
        /// Other names of InternalAccount: an account whose postings are taken from the housing system
        /// </summary>
        InternAccount = InternalAccount,
        ManualAccount = InternalAccount,
        DsBoligApi = InternalAccount,
        Panda = InternalAccount,

        /// <summary>
        /// Other names of GeneralXmlV1Fil: a bank's own Xml format, named by ImportTypeId and turned by its
        /// XSLT into the General Xml layout
        /// </summary>
        ExtendedXml = GeneralXmlV1Fil,
        XmlXslType = GeneralXmlV1Fil,
        XlsAmpelX = GeneralXmlV1Fil,
        XmlConvertedByXsl = GeneralXmlV1Fil,
    }
    
}
