// Stand-in for the DevExpress WinForms suite (not the real library): the header buttons of group
// panels (DevExpress.XtraEditors.ButtonPanel and .ButtonsPanelControl) and the button event types
// they raise (DevExpress.XtraBars.Docking2010).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraEditors.ButtonPanel;

namespace DevExpress.XtraBars.Docking2010
{
    public enum ButtonStyle { PushButton, CheckButton }

    public class BaseButtonEventArgs : EventArgs
    {
        public BaseButtonEventArgs(IBaseButton button) { Button = button; }

        public IBaseButton Button { get; }
    }

    public delegate void BaseButtonEventHandler(object sender, BaseButtonEventArgs e);
}

namespace DevExpress.XtraEditors.ButtonPanel
{
    /// <summary>The settings of a header button.</summary>
    public class BaseButtonProperties
    {
        private bool _checked;
        private bool _enabled = true;
        private bool _visible = true;
        private string _caption = string.Empty;
        internal Action<string> Changed;

        public string Caption { get => _caption; set { _caption = value; Changed?.Invoke(nameof(Caption)); } }
        public bool Checked { get => _checked; set { if (_checked == value) return; _checked = value; Changed?.Invoke(nameof(Checked)); } }
        public bool Enabled { get => _enabled; set { _enabled = value; Changed?.Invoke(nameof(Enabled)); } }
        public bool Visible { get => _visible; set { _visible = value; Changed?.Invoke(nameof(Visible)); } }
        public object Tag { get; set; }
        public string ToolTip { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public ButtonStyle Style { get; set; }
        public bool UseCaption { get; set; } = true;
        public bool UseImage { get; set; } = true;
        /// <summary>
        /// GroupIndex is only stored in this stub. In DevExpress, check buttons that share a group
        /// index act as one exclusive group.
        /// </summary>
        public int GroupIndex { get; set; } = -1;
        public int Width { get; set; } = -1;
        public ImageOptions ImageOptions { get; set; } = new ImageOptions();
    }

    public interface IBaseButton
    {
        BaseButtonProperties Properties { get; }
        bool Enabled { get; set; }
        bool? IsChecked { get; }
        object Tag { get; set; }
        bool Visible { get; set; }
        string Caption { get; set; }
    }

    public class BaseButton : IBaseButton
    {
        public BaseButton() { }

        public BaseButtonProperties Properties { get; } = new BaseButtonProperties();

        public string Caption { get => Properties.Caption; set => Properties.Caption = value; }
        public bool Enabled { get => Properties.Enabled; set => Properties.Enabled = value; }
        public bool Visible { get => Properties.Visible; set => Properties.Visible = value; }
        public object Tag { get => Properties.Tag; set => Properties.Tag = value; }
        public string ToolTip { get => Properties.ToolTip; set => Properties.ToolTip = value; }
        public SuperToolTip SuperTip { get => Properties.SuperTip; set => Properties.SuperTip = value; }
        public ButtonStyle Style { get => Properties.Style; set => Properties.Style = value; }
        public bool UseCaption { get => Properties.UseCaption; set => Properties.UseCaption = value; }
        public int GroupIndex { get => Properties.GroupIndex; set => Properties.GroupIndex = value; }

        /// <summary>Whether a check button is down; null for a push button.</summary>
        public bool? IsChecked => Style == ButtonStyle.CheckButton ? Properties.Checked : (bool?)null;

        public bool Checked { get => Properties.Checked; set => Properties.Checked = value; }
    }

    /// <summary>Header buttons of one panel; it reports their changes to the panel.</summary>
    public class BaseButtonCollection : Collection<IBaseButton>
    {
        internal Action<IBaseButton, string> ButtonChanged;
        internal Action CollectionChanged;

        public void AddRange(IBaseButton[] buttons)
        {
            foreach (var b in buttons) Add(b);
        }

        protected override void InsertItem(int index, IBaseButton item)
        {
            base.InsertItem(index, item);
            item.Properties.Changed = name => ButtonChanged?.Invoke(item, name);
            CollectionChanged?.Invoke();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            CollectionChanged?.Invoke();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            CollectionChanged?.Invoke();
        }
    }
}

namespace DevExpress.XtraEditors.ButtonsPanelControl
{
    public class ButtonImageOptions : ImageOptions { }

    /// <summary>A button in the caption of a GroupControl.</summary>
    public class GroupBoxButton : BaseButton
    {
        public GroupBoxButton() { }

        public GroupBoxButton(string caption, bool useCaption, ButtonImageOptions imageOptions, ButtonStyle style, string toolTip,
            int width, bool enabled, SuperToolTip superTip, bool visible, bool isChecked, bool useImage, object tag, int groupIndex)
        {
            Properties.Caption = caption ?? string.Empty;
            Properties.UseCaption = useCaption;
            Properties.ImageOptions = imageOptions ?? new ButtonImageOptions();
            Properties.Style = style;
            Properties.ToolTip = toolTip;
            Properties.Width = width;
            Properties.Enabled = enabled;
            Properties.SuperTip = superTip;
            Properties.Visible = visible;
            Properties.Checked = isChecked;
            Properties.UseImage = useImage;
            Properties.Tag = tag;
            Properties.GroupIndex = groupIndex;
        }

        public ImageOptions ImageOptions => Properties.ImageOptions;
    }
}
