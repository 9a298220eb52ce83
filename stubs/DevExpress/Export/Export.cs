// Stand-in for the DevExpress WinForms suite (not the real library): export of a grid view to an
// xlsx file, written with ClosedXML. The sheet holds the view's print header, the captions of its
// shown columns, the rows it shows (or its selected rows) with the cells' colours, and its print
// footer; a CustomizeCell handler may recolour each cell.
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;

namespace DevExpress.Export
{
    public enum ExportType { Default, DataAware, WYSIWYG }

    /// <summary>How an exported cell looks.</summary>
    public class XlFormattingObject
    {
        public Color BackColor { get; set; }
    }

    public class CustomizeCellEventArgs : EventArgs
    {
        public CustomizeCellEventArgs(int rowHandle, XlFormattingObject formatting)
        {
            RowHandle = rowHandle;
            Formatting = formatting;
        }

        public int RowHandle { get; }
        public XlFormattingObject Formatting { get; }
        /// <summary>
        /// Handled is never read in this stub, so a CustomizeCell handler's formatting is applied
        /// whether or not it sets Handled, unlike DevExpress, which applies the changes only when
        /// Handled is true.
        /// </summary>
        public bool Handled { get; set; }
    }

    public delegate void CustomizeCellEventHandler(CustomizeCellEventArgs e);

    internal static class GridXlsxExporter
    {
        public static void Export(GridView view, string filePath, XlsxExportOptionsEx options)
        {
            var columns = view.GetPrintColumns();
            using (var workbook = new XLWorkbook())
            {
                var sheet = workbook.Worksheets.Add("Sheet");
                var row = 1;
                foreach (var line in Lines(RtfToText(view.OptionsPrint.RtfPageHeader)))
                    sheet.Cell(row++, 1).Value = line;
                if (row > 1) row++;
                for (int c = 0; c < columns.Count; c++)
                {
                    var cell = sheet.Cell(row, c + 1);
                    cell.Value = columns[c].GetCaption();
                    cell.Style.Font.Bold = true;
                    cell.Style.Fill.BackgroundColor = XLColor.FromColor(SystemColors.Control);
                    sheet.Column(c + 1).Width = Math.Max(4, columns[c].Width / 7.0);
                }
                row++;
                foreach (var handle in view.GetPrintRows())
                {
                    var index = view.GetDataSourceRowIndex(handle);
                    for (int c = 0; c < columns.Count; c++)
                        WriteCell(view, sheet.Cell(row, c + 1), handle, index, columns[c], options);
                    row++;
                }
                var footer = Lines(RtfToText(view.OptionsPrint.RtfPageFooter)).ToList();
                if (footer.Count > 0) row++;
                foreach (var line in footer)
                    sheet.Cell(row++, 1).Value = line;
                workbook.SaveAs(filePath);
            }
        }

        private static void WriteCell(GridView view, IXLCell cell, int handle, int index, GridColumn column, XlsxExportOptionsEx options)
        {
            var value = view.GetListSourceRowCellValue(index, column);
            var text = view.GetDisplayText(index, column, value);
            var plain = column.ColumnEdit == null && text == GridView.FormatCellValue(column, value);
            switch (value)
            {
                case DateTime date when plain:
                    cell.Value = date;
                    cell.Style.NumberFormat.Format = date.TimeOfDay == TimeSpan.Zero ? "dd-mm-yyyy" : "dd-mm-yyyy hh:mm";
                    break;
                case bool flag when plain:
                    cell.Value = flag;
                    break;
                case IConvertible number when plain && IsNumber(value):
                    cell.Value = number.ToDouble(CultureInfo.InvariantCulture);
                    cell.Style.NumberFormat.Format = ExcelNumberFormat(column.DisplayFormat, value);
                    break;
                default:
                    cell.Value = text;
                    break;
            }
            var appearance = view.GetCellAppearance(handle, column);
            var formatting = new XlFormattingObject { BackColor = appearance.BackColor };
            options?.RaiseCustomizeCell(new CustomizeCellEventArgs(handle, formatting));
            if (!formatting.BackColor.IsEmpty && formatting.BackColor.A > 0)
                cell.Style.Fill.BackgroundColor = XLColor.FromColor(Color.FromArgb(255, formatting.BackColor));
            if (!appearance.ForeColor.IsEmpty) cell.Style.Font.FontColor = XLColor.FromColor(appearance.ForeColor);
            if (appearance.Options.UseFont && appearance.Font.Bold) cell.Style.Font.Bold = true;
        }

        private static bool IsNumber(object value)
            => value is int || value is long || value is short || value is byte || value is decimal || value is double || value is float;

        /// <summary>The Excel number format of a .NET numeric format such as n2 or #,##0.00.</summary>
        private static string ExcelNumberFormat(FormatInfo format, object value)
        {
            var formatString = format.FormatType == FormatType.Numeric ? format.FormatString ?? string.Empty : string.Empty;
            if (formatString.Length >= 1 && "nNfF".IndexOf(formatString[0]) >= 0)
            {
                var digits = formatString.Length > 1 && int.TryParse(formatString.Substring(1), out var d) ? d : 2;
                var decimals = digits > 0 ? "." + new string('0', digits) : string.Empty;
                return (char.ToLowerInvariant(formatString[0]) == 'n' ? "#,##0" : "0") + decimals;
            }
            if (formatString.IndexOfAny(new[] { '#', '0' }) >= 0 && !formatString.Contains("{")) return formatString;
            return value is int || value is long || value is short || value is byte ? "0" : "General";
        }

        private static string[] Lines(string text)
            => string.IsNullOrWhiteSpace(text) ? new string[0] : text.Replace("\r\n", "\n").TrimEnd('\n').Split('\n');

        /// <summary>The plain text of an RTF text; other text is returned as it is.</summary>
        internal static string RtfToText(string rtf)
        {
            if (string.IsNullOrEmpty(rtf) || !rtf.TrimStart().StartsWith("{\\rtf", StringComparison.Ordinal)) return rtf ?? string.Empty;
            try
            {
                using (var box = new RichTextBox())
                {
                    box.Rtf = rtf;
                    return box.Text;
                }
            }
            catch (ArgumentException)
            {
                return string.Empty;
            }
        }
    }
}

namespace DevExpress.XtraPrinting
{
    public enum XlsxExportMode { SingleFile, SingleFilePageByPage, DifferentFiles }

    public class XlsxExportOptionsEx
    {
        /// <summary>
        /// ExportMode and ExportType are kept but never read by this stub's exporter, which always
        /// writes one sheet of the shown rows, while DevExpress shapes the output by them.
        /// </summary>
        public XlsxExportMode ExportMode { get; set; }
        public DevExpress.Export.ExportType ExportType { get; set; }

        /// <summary>Raised for each exported cell; the handler may change its Formatting.</summary>
        public event DevExpress.Export.CustomizeCellEventHandler CustomizeCell;

        internal void RaiseCustomizeCell(DevExpress.Export.CustomizeCellEventArgs e) => CustomizeCell?.Invoke(e);
    }
}
