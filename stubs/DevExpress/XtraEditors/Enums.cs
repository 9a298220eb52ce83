// Stand-in for the DevExpress WinForms suite (not the real library): enums and shared types of
// DevExpress.XtraEditors.
using System;

namespace DevExpress.XtraEditors
{
    public enum ImageAlignToText { None, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom, TopLeft, TopCenter, TopRight, BottomLeft, BottomCenter, BottomRight }

    public enum ImageLocation { Default, TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }

    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    [Flags]
    public enum VistaCalendarViewStyle { Default = 0, MonthView = 1, YearView = 2, YearsGroupView = 4, CenturyView = 8, QuarterView = 16 }

    public enum VistaCalendarInitialViewStyle { MonthView, YearView, YearsGroupView, CenturyView, QuarterView }

    public enum FormBorderEffect { Default, None, Shadow, Glow }

    public enum SplitFixedPanel { None, Panel1, Panel2 }

    /// <summary>Supplies the look of the editors it is set on (a layout control or a style controller).</summary>
    public interface IStyleController { }

    /// <summary>A control that holds a value in EditValue and reports its changes.</summary>
    public interface IEditValue
    {
        object EditValue { get; set; }
        event EventHandler EditValueChanged;
    }
}
