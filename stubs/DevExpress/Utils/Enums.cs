// Stand-in for the DevExpress WinForms suite (not the real library): enums of DevExpress.Utils.
namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }

    public enum HorzAlignment { Default, Near, Center, Far }

    public enum VertAlignment { Default, Top, Center, Bottom }

    public enum FormatType { None, Numeric, DateTime, Custom }

    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused, DoubleClick }

    public enum GroupElementLocation { Default, BeforeText, AfterText }

    public enum GroupStyle { Default, Title, Light, Card, Standard }

    public enum Locations { Default, Left, Top, Right, Bottom }

    public enum SvgImageColorizationMode { Default, None, Full, CommonPalette }

    public enum WordWrap { Default, NoWrap, Wrap }
}
