// Stand-in for the DevExpress WinForms suite (not the real library): the rich-text editor on a
// System.Windows.Forms.RichTextBox; its view and unit settings are plain properties.
using System.Windows.Forms;

namespace DevExpress.Office
{
    public enum DocumentUnit { Document, Inch, Millimeter, Centimeter, Point }
}

namespace DevExpress.XtraRichEdit
{
    public enum RichEditViewType { PrintLayout, Draft, Simple }

    public enum DocumentLayoutUnit { Document, Twip, Pixel }

    public enum RichEditScrollbarVisibility { Auto, Visible, Hidden }

    public class ScrollbarOptions
    {
        private readonly RichEditControl _owner;

        internal ScrollbarOptions(RichEditControl owner) { _owner = owner; }

        private RichEditScrollbarVisibility _visibility;

        public RichEditScrollbarVisibility Visibility
        {
            get => _visibility;
            set { _visibility = value; _owner.ApplyScrollBars(); }
        }
    }

    public class RichEditControlOptions
    {
        internal RichEditControlOptions(RichEditControl owner)
        {
            HorizontalScrollbar = new ScrollbarOptions(owner);
            VerticalScrollbar = new ScrollbarOptions(owner);
        }

        public ScrollbarOptions HorizontalScrollbar { get; }
        public ScrollbarOptions VerticalScrollbar { get; }
    }

    public class RichEditControl : RichTextBox
    {
        public RichEditControl()
        {
            Options = new RichEditControlOptions(this);
        }

        public RichEditControlOptions Options { get; }
        /// <summary>
        /// ActiveViewType, LayoutUnit and Unit are only stored in this stub; in DevExpress,
        /// ActiveViewType switches between print-layout, draft and simple views, but here the
        /// RichTextBox looks the same whatever the value.
        /// </summary>
        public RichEditViewType ActiveViewType { get; set; }
        public DocumentLayoutUnit LayoutUnit { get; set; }
        public Office.DocumentUnit Unit { get; set; }

        internal void ApplyScrollBars()
        {
            bool horizontal = Options.HorizontalScrollbar.Visibility != RichEditScrollbarVisibility.Hidden;
            bool vertical = Options.VerticalScrollbar.Visibility != RichEditScrollbarVisibility.Hidden;
            ScrollBars = horizontal && vertical ? RichTextBoxScrollBars.Both
                : horizontal ? RichTextBoxScrollBars.Horizontal
                : vertical ? RichTextBoxScrollBars.Vertical : RichTextBoxScrollBars.None;
        }
    }
}
