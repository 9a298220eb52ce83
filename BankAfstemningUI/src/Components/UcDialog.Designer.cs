using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemningUI.Utility;
using DevExpress.XtraEditors;
using BankAfstemningUI.Properties;

namespace BankAfstemningUI.Components
{
    public partial class UcDialog : XtraForm
    {
        public string Prefix { get; set; } = "addfile";
        private readonly bool _handlePosition;

        public UcDialog(MessageBoxButtons? buttons, bool handlePosition = true)
        {
            InitializeComponent();
            AddPanelButtons(panelControl1, buttons ?? MessageBoxButtons.OK);
            _handlePosition = handlePosition;
        }

        public UcDialog()
        {
            InitializeComponent();
            AddCloseButton(panelControl1, Resources.Program_Main_Luk);
            _handlePosition = true;
        }

        private void AddCloseButton(PanelControl panel, string caption)
        {
            var btn = new SimpleButton();
            btn.Text = caption;
            btn.Top = 2;
            btn.Click += delegate(object s, EventArgs e)
            {
                Close();
            };
            btn.Height = 20;
            btn.Left = panel.Width - 5 - (btn.Width  + 5);
            btn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _buttons.Add(btn);
            panel.Controls.Add(btn);
        }

        public void SetButtonText(DialogResult buttonResult, string caption)
        {
            var btn = _buttons.Find(b => b.DialogResult == buttonResult);

            if (btn != null)
            {
                btn.Text = caption;
            }
        }
        
        private void AddPanelButtons(PanelControl panel, MessageBoxButtons? buttons)
        {
            if (!buttons.HasValue) return;
            
            switch (buttons.Value)
            {
                case MessageBoxButtons.OK:
                    AddPanelButton(panel, 1, Resources.Buttons_Ok, DialogResult.OK);
                    break;
                case MessageBoxButtons.OKCancel:
                    AddPanelButton(panel, 1, Resources.Buttons_Ok, DialogResult.OK);
                    AddPanelButton(panel, 2, Resources.Buttons_Cancel, DialogResult.Cancel);
                    break;
                case MessageBoxButtons.AbortRetryIgnore:
                    AddPanelButton(panel, 1, Resources.Buttons_Abort, DialogResult.Abort);
                    AddPanelButton(panel, 2, Resources.Buttons_Retry, DialogResult.Retry);
                    AddPanelButton(panel, 3, Resources.Buttons_Ignore, DialogResult.Ignore);
                    break;
                case MessageBoxButtons.YesNoCancel:
                    AddPanelButton(panel, 1, Resources.Buttons_Yes, DialogResult.Yes);
                    AddPanelButton(panel, 2, Resources.Buttons_No, DialogResult.No);
                    AddPanelButton(panel, 3, Resources.Buttons_Cancel, DialogResult.Cancel);
                    break;
                case MessageBoxButtons.YesNo:
                    AddPanelButton(panel, 1, Resources.Buttons_Yes, DialogResult.Yes);
                    AddPanelButton(panel, 2, Resources.Buttons_No, DialogResult.No);
                    break;
                case MessageBoxButtons.RetryCancel:
                    AddPanelButton(panel, 1, Resources.Buttons_Retry, DialogResult.Retry);
                    AddPanelButton(panel, 2, Resources.Buttons_Cancel, DialogResult.Cancel);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(buttons), buttons, null);
            }
        }

        private readonly List<SimpleButton> _buttons = new List<SimpleButton>();
        
        private void AddPanelButton(PanelControl panel, int position, string caption, DialogResult result)
        {
            var btn = new SimpleButton();
            btn.Text = caption;
            btn.Top = 2;
            btn.DialogResult = result;
            btn.Height = 20;
            btn.Left = panel.Width - 5 - (btn.Width  + 5) * position;
            btn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _buttons.Add(btn);
            panel.Controls.Add(btn);
        }
        public int HeightMargin => Height - ClientSize.Height + panelControl1.Height;
        public int WidthMargin => Width - ClientSize.Width;

        private void SetLastPosition()
        {
            if (SystemData.Instance.UserSettings == null) return;
            if (!_handlePosition) return;
            
            if (SystemData.Instance.UserSettings.HasDynamicSetting($@"{Prefix}left"))
            {
                Left = SystemData.Instance.UserSettings.GetDynamicSetting<int>($@"{Prefix}left");
                Top = SystemData.Instance.UserSettings.GetDynamicSetting<int>($@"{Prefix}top");
                Width = SystemData.Instance.UserSettings.GetDynamicSetting<int>($@"{Prefix}width");
                Height = SystemData.Instance.UserSettings.GetDynamicSetting<int>($@"{Prefix}height");
            }
        }

        private void SaveLastPosition()
        {
            if (SystemData.Instance.UserSettings == null) return;
            
            if (!_handlePosition) return;

            var width = Width;
            var height = Height;
            var top = Top;
            var left = Left;

            SystemData.Instance.UserSettings.AddDynamicSetting($@"{Prefix}left", left.ToString());
            SystemData.Instance.UserSettings.AddDynamicSetting($@"{Prefix}top", top.ToString());
            SystemData.Instance.UserSettings.AddDynamicSetting($@"{Prefix}width", width.ToString());
            SystemData.Instance.UserSettings.AddDynamicSetting($@"{Prefix}height", height.ToString());

            SystemData.Instance.UserSettings.Save(SystemData.Instance.ValdafenDb, SystemData.Instance.ActiveUser);
        }

        private void UcDialog_Shown(object sender, EventArgs e)
        {
            if (!_handlePosition) return;
            
            this.EnsureFormIsVisible(580, 320);
        }

        private void UcDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveLastPosition();
        }

        private void UcDialog_Load(object sender, EventArgs e)
        {
            SetLastPosition();
        }

        public void SetTitle(BankAfstemning.Models.ExternalAccount account)
        {
            Text = string.Format(Resources.UcDialog_SetTitle_Find_poster______0____1___2___, account.Name, account.FinSelskabNr, account.Art);
        }
    }
}
