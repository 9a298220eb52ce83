/*
 * Lists user messages in a read-only grid and filters them by message type through a radio group.
 * CreateColumns fills the radio group with an all-types choice plus one per type and reuses those
 * captions for the grid's type column; ShowMessages rebinds the grid to a filtered list on each
 * selection change. The static methods put the control in a UcDialog sized from it and return the
 * pressed button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BankAfstemning.Models;
using BankAfstemning.Utility;
using BankAfstemningUI.Properties;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace BankAfstemningUI.Components
{
    /// <summary>
    /// A grid of user messages with their type, which can be narrowed to one type. The static methods show it in
    /// a UcDialog with the buttons the caller asks for.
    /// </summary>
    public partial class InfoMessageUc : UserControl
    {
        private readonly UserMessages _messages;

        public InfoMessageUc(UserMessages messages)
        {
            InitializeComponent();
            // A null collection becomes an empty one so ShowMessages can enumerate it.
            _messages = messages ?? new UserMessages();
            CreateColumns();
            ShowMessages();
            // Subscribed after CreateColumns sets SelectedIndex, so that initial selection does
            // not trigger a second ShowMessages.
            typerg.SelectedIndexChanged += (s, e) => ShowMessages();
        }

        /// <summary>
        /// OK button only, with the dialog's place and size kept; the result is ignored.
        /// </summary>
        public static void ShowInfoDialog(string title, UserMessages messages)
        {
            ShowInfoDialogExt(title, messages);
        }

        /// <summary>
        /// Shows the messages modally and returns the button pressed. Each DialogButtonText renames the button of
        /// its DialogResult; handlePosition is UcDialog's: the dialog's place and size are kept in the user settings.
        /// </summary>
        public static DialogResult ShowInfoDialogExt(string title, UserMessages messages, MessageBoxButtons buttons = MessageBoxButtons.OK,
            List<DialogButtonText> buttonTexts = null, bool handlePosition = true)
        {
            // The using block disposes the dialog, and with it the message control, once
            // ShowDialog returns.
            using (var dialog = new UcDialog(buttons, handlePosition)
            {
                Text = title,
                Prefix = "infomessages",
                FormBorderStyle = FormBorderStyle.Sizable,
                StartPosition = FormStartPosition.CenterParent
            })
            {
                var uc = new InfoMessageUc(messages);
                // The dialog is sized from the control's designed size plus the dialog's margins
                // before the control is docked to fill it.
                dialog.Height = uc.Height + dialog.HeightMargin;
                dialog.Width = uc.Width + dialog.WidthMargin;
                uc.Dock = DockStyle.Fill;
                dialog.Controls.Add(uc);
                uc.BringToFront();
                // A null list renames no buttons.
                foreach (var buttonText in buttonTexts ?? new List<DialogButtonText>())
                {
                    dialog.SetButtonText(buttonText.DialogButtonResult, buttonText.Caption);
                }

                return dialog.ShowDialog();
            }
        }

        private void CreateColumns()
        {
            // The first choice (null) shows every type.
            typerg.Properties.Items.AddRange(new[]
            {
                new RadioGroupItem(null, Resources.InfoMessageUc_CreateColumns_Alt),
                new RadioGroupItem(InfoMessageType.Error, Resources.InfoMessageUc_CreateColumns_Error),
                new RadioGroupItem(InfoMessageType.Warning, Resources.InfoMessageUc_CreateColumns_Warning),
                new RadioGroupItem(InfoMessageType.Information, Resources.InfoMessageUc_CreateColumns_Information),
                new RadioGroupItem(InfoMessageType.Succes, Resources.InfoMessageUc_CreateColumns_Succes)
            });
            typerg.SelectedIndex = 0;

            var types = new RepositoryItemImageComboBox();
            // Skip(1) drops the null all-types item, so the grid's type editor maps each
            // InfoMessageType to the same caption as its radio button.
            foreach (var item in typerg.Properties.Items.Skip(1))
            {
                types.Items.Add(new ImageComboBoxItem(item.Description, item.Value));
            }

            var typeColumn = gridView1.Columns.AddVisible(nameof(UserMessage.InfoType), Resources.DisplayNames_Type);
            typeColumn.ColumnEdit = types;
            typeColumn.Width = 90;
            gridView1.Columns.AddVisible(nameof(UserMessage.Title), Resources.DisplayNames_Title).Width = 180;
            gridView1.Columns.AddVisible(nameof(UserMessage.Message), Resources.DisplayNames_Message).Width = 310;
        }

        private void ShowMessages()
        {
            var type = typerg.EditValue;
            // Null messages are skipped and a null choice keeps every type; Equals compares the
            // boxed values, where == on object would compare references. Choosing Warning keeps
            // only messages whose InfoType is Warning.
            gridControl1.DataSource = _messages.Where(m => m != null && (type == null || Equals(m.InfoType, type))).ToList();
        }
    }
}
