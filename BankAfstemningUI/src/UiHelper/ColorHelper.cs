/*
 * Supplies the application's named UI colors, each defined as a base color passed through
 * TranslateColor. TranslateColor asks the DevExpress common skin of the default look and feel to
 * translate the color, so the returned shade follows the active skin. All members are
 * expression-bodied, so nothing is cached: each read rebuilds and re-translates the color, and a
 * skin change shows on the next read. The methods that take a flag choose between two base colors
 * first and translate afterwards.
 */
using DevExpress.Skins;
using System.Drawing;
using System.Windows.Forms;

namespace BankAfstemningUI.UiHelper
{
    public static class ColorHelper
    {
        public static Color TilbagefortColor => TranslateColor(Color.FromArgb(230, 230, 230));
        public static Color TilbagefortAloneColor => TranslateColor(Color.FromArgb(240, 240, 240));
        public static Color IgnoreColor => TranslateColor(Color.LightYellow);
        public static Color MappedColor => TranslateColor(Color.FromArgb(180, 240, 180));
        public static Color WrongMapped => TranslateColor(Color.FromArgb(242, 117, 117));
        /// <summary>
        /// Selected rows get Aquamarine and unselected rows LightGreen, so selection stays visible
        /// on an attuned row; NotAttunedBackgroundColor uses the same pattern with LightCoral and
        /// LightPink.
        /// </summary>
        public static Color AttunedBackgroundColor(bool isSelected) => TranslateColor(isSelected ? Color.Aquamarine : Color.LightGreen);
        public static Color NotAttunedBackgroundColor(bool isSelected) => TranslateColor(isSelected ? Color.LightCoral : Color.LightPink);
        public static Color AttunedForegroundColor => TranslateColor(Color.Black);
        public static Color DubletLevelFullColor => TranslateColor(Color.Crimson);
        public static Color BalanceStateDiffColor => TranslateColor(Color.IndianRed);
        public static Color TextStateDiffColor => TranslateColor(Color.LightCoral);
        public static Color AmountStateDiffColor => TranslateColor(Color.LightPink);
        public static Color DoubleMarkedButKeptColor => TranslateColor(Color.DarkOrange);
        public static Color DiffForegroundColor => TranslateColor(Color.Black);
        /// <summary>
        /// forgrundsfarve til c# metode (user code)
        /// </summary>
        public static Color UnboundForegroundColor => TranslateColor(Color.Black);
        /// <summary>
        /// baggrundsfarve til c# metode (user code)
        /// </summary>
        public static Color UnboundBackgroundColor => TranslateColor(Color.LemonChiffon);
        /// <summary>
        /// forgrundsfarve til tekstbox afstem fra dato
        /// </summary>
        public static Color AfstemFromDateForegroundColor => TranslateColor(Color.Black);
        /// <summary>
        /// baggrundsfarve til tekstbox afstem fra dato
        /// </summary>
        public static Color AfstemFromDateBackgroundColor => TranslateColor(Color.Azure);
        /// <summary>
        /// red for metadata formel validation error message
        /// </summary>
        public static Color AlertColor => TranslateColor(Color.Red);
        /// <summary>
        /// black for metadata formel validation error message
        /// </summary>
        public static Color NormalColor => TranslateColor(Color.FromArgb(32, 31, 53));

        public static Color ReportHeaderBackGroundColor =>  TranslateColor(Color.FromArgb(240, 240, 240));
        /// <summary>
        /// When selected, the given color is darkened by a 0.1 factor through ControlPaint.Dark
        /// before translation; otherwise it is passed through unchanged, so callers supply their
        /// own base color.
        /// </summary>
        public static Color OffsetBackColor(bool isSelected, Color color) => TranslateColor(isSelected ? ControlPaint.Dark(color, 0.1f) : color);
        public static Color OffsetColor => TranslateColor(Color.Black);
        public static Color BlackColor => TranslateColor(Color.Black);

        /// <summary>
        /// Looks up the skin on every call rather than storing it, which keeps results in step with
        /// the current default look and feel.
        /// </summary>
        public static Color TranslateColor(Color color)
        {
            return DevExpress.Skins.CommonSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default).TranslateColor(color);
        }

        /// <summary>
        /// A true flag gives LightGreen and false gives LightPink, both translated for the current
        /// skin.
        /// </summary>
        public static Color ReportHeaderBackGroundColorOnSaldo(bool isNul)
        {
            return TranslateColor(isNul ? Color.LightGreen : Color.LightPink);
        }
    }
}
