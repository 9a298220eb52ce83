using System.Linq;
using System.Collections.Generic;
using BankAfstemning.BankafstemningEnum;
using BankAfstemning.Models;

namespace BankAfstemningUI.Components
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using BankAfstemning;
    using BankAfstemning.Extensions;
    using DevExpress.LookAndFeel;
    using DevExpress.Skins;
    using DevExpress.Utils;
    using DevExpress.XtraDataLayout;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraLayout;
    using DevExpress.XtraLayout.Utils;
    using KonvToolbox;
    using UiHelper;
    using Reflection;

    public partial class KontoInfoUc : UserControl
    {
        #region Properties

        private string _controlName;
        private readonly Database.Layouts _layout;
        private BindingSource _bindingSource;
        private readonly string _defaultLayout;
        private List<PropertyFoundInfo> _propList;

        #endregion

        public KontoInfoUc(string defaultLayout)
        {
            this.InitializeComponent();
            this.dataLayoutControl1.HideCustomization += this.DataLayoutControl1_HideCustomization;
            this._layout = new Database.Layouts(SystemData.Instance.ValdafenDb);
            this._defaultLayout = defaultLayout;
        }

        private void DataLayoutControl1_HideCustomization(object sender, EventArgs e)
        {
            this.SaveLayout();
        }

        private void AddUnboundField(string felt, string caption, BindingSource bindingSource1)
        {
            var lci = new LayoutControlItem { Name = felt + "LCI" };
            this.dataLayoutControl1.HiddenItems.AddRange(new BaseLayoutItem[] { lci });
            var txt = new TextEdit();
            txt.DataBindings.Add("Text", bindingSource1, "AccountId");

            txt.Name = felt;
            txt.ReadOnly = true;
            txt.CustomDisplayText += this.Tb_CustomDisplayText;
            lci.Control = txt;
            lci.Text = caption + ":";
        }

        private void Tb_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            if (!(sender is TextEdit textEdit)) return;
            e.DisplayText = this.GetDisplayText(textEdit.Name);
        }

        private string GetDisplayText(string fieldName)
        {
            if (fieldName != null && this.dataLayoutControl1.CurrentRecordPosition >= 0)
            {
                var coRec = (BankAfstemning.CommonAccountFields)this.dataLayoutControl1.CurrentRecord;
                if (coRec == null)
                {
                    return string.Empty;
                }
                if (fieldName.StartsWith("Kodeid_"))
                {
                    var kodeId = Convert.ToInt32(fieldName.Replace("Kodeid_", ""));
                    if (coRec.AdrFunkNameValue.ContainsKey(kodeId))
                    {
                        coRec.AdrFunkNameValue.TryGetValue(kodeId, out var displaytext);
                        return displaytext;
                    }
                }
                if (fieldName.StartsWith("Tag_"))
                {
                    var tagid = Convert.ToInt32(fieldName.Replace("Tag_", ""));
                    if (coRec.TagValue.ContainsKey(tagid))
                    {
                        coRec.TagValue.TryGetValue(tagid, out var displaytext);
                        return displaytext;
                    }
                }
            }
            return string.Empty;
        }

        private void HideIncorrectFields()
        {
            var items = this.dataLayoutControl1.Items.ToList<BaseLayoutItem>();
            var count = items.Count();
            for (var i = 0; i < count; i++)
            {
                var item = items[i];
                if (!(item is LayoutControlItem lci))
                {
                    continue;
                }

                var ss = this._propList.TryFind(k => k.PropertyName.Equals(lci.Control.DataBindings[0].BindingMemberInfo.BindingField, StringComparison.InvariantCultureIgnoreCase));
                if (ss != null)
                {
                    if (!ss.PropertyFound)
                    {
                        HideItem(lci);
                    }

                    this.CreateCorrectLikvidField(lci);

                    lci.CustomizationFormText = ss.DisplayName;
                    lci.Text = ss.DisplayName;
                    lci.Control.Text = ss.DisplayName;
                }
            }
        }

        private void CreateCorrectLikvidField(LayoutControlItem item1)
        {
            if (!item1.Control.DataBindings[0].BindingMemberInfo.BindingField.Equals("LikvidStatus", StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }
            var control = item1.Control;
            var binding = control.DataBindings[0];
            this.dataLayoutControl1.Controls.Remove(control);
            control.DataBindings.Clear();
            var ctr = new TextEdit { Name = "myTextEdit", ReadOnly = true };
            ctr.DataBindings.Add(new Binding(binding.PropertyName, binding.DataSource, "LikvidStatusAsString", binding.FormattingEnabled));
            this.dataLayoutControl1.Controls.Add(ctr);
            item1.Control = ctr;
            control.Dispose();
        }

        private void ShowData(object dataSource, string name)
        {
            if (!HasChanged(dataSource, name))
            {
                return;
            }

            this._propList = ReflectClass.GetPropertyListWithAttributeValue(dataSource, "DisplayNameAttribute");

            this._bindingSource = new BindingSource { DataSource = dataSource };
            this.dataLayoutControl1.DataSource = this._bindingSource;
            this._controlName = name;
            this.dataLayoutControl1.RetrieveFields();
            this.dataLayoutControl1.BeginUpdate();
            try
            {
                foreach (var item in this.dataLayoutControl1.Items.ToList<BaseLayoutItem>())
                {
                    if (!(item is LayoutControlItem displayItem))
                    {
                        HideItem(item);
                        continue;
                    }
                    if (displayItem.Control.DataBindings.Count <= 0)
                    {
                        HideItem(item);
                        continue;
                    }

                    HandleCommentField(displayItem);
                }
            }
            finally
            {
                this.dataLayoutControl1.EndUpdate();
            }

            this.AddKodeColumns();
            this.AddTagColumns();


            foreach (var item in this.dataLayoutControl1.Items)
            {
                if (item is LayoutControlItem layoutControlItem1 && layoutControlItem1.Control != null)
                {
                    var skin = CommonSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default);
                    switch (layoutControlItem1.Control)
                    {
                        case TextEdit _:
                            ((TextEdit)layoutControlItem1.Control).ReadOnly = true;
                            layoutControlItem1.Control.BackColor = skin.TranslateColor(SystemColors.ButtonFace);
                            break;
                        default:
                            layoutControlItem1.Enabled = false;
                            break;
                    }
                    layoutControlItem1.Control.ForeColor = skin.TranslateColor(SystemColors.ControlText);
                }
            }

            this.HandleLayout();
            this.HideIncorrectFields();
        }

        private void HandleCommentField(LayoutControlItem item)
        {
            if (!item.Control.DataBindings[0].BindingMemberInfo.BindingField.Equals("Kommentar",
                                                                                       StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            var control = item.Control;
            var binding = control.DataBindings[0];
            control.DataBindings.Clear();
            this.dataLayoutControl1.Controls.Remove(control);
            Control newControl = new MemoEdit { Name = "CommentEdit" };
            newControl.DataBindings.Add(new Binding(binding.PropertyName, binding.DataSource, binding.BindingMemberInfo.BindingField, binding.FormattingEnabled));
            this.dataLayoutControl1.Controls.Add(newControl);
            item.Control = newControl;
            control.Dispose();
            item.Size = new Size(100, 50);
        }

        private static void HideItem(BaseLayoutItem displayItem)
        {
            if (!ExperimentalFeatures.Instance.IsExperimentalTypeActive(Experimental.Konvtekstbox))
            {
                return;
            }
            displayItem.Visibility = LayoutVisibility.Never;
            displayItem.ShowInCustomizationForm = false;
        }

        private void HandleLayout()
        {
            this.dataLayoutControl1.BeginUpdate();
            try
            {
                var stream = this._layout.LoadSetting("Bankafstemning", "mainform", "KontoInfoUc", this._controlName, SystemData.Instance.ActiveUser.UserInit);
                if (stream != null)
                {
                    this.dataLayoutControl1.RestoreLayoutFromStream(this.CleanUpUnUsedFields(stream));
                }
                else
                {
                    var s = new MemoryStream(Encoding.UTF8.GetBytes(this._defaultLayout));
                    this.dataLayoutControl1.RestoreLayoutFromStream(this.CleanUpUnUsedFields(s));
                }
            }
            catch
            {
            }
            finally
            {
                this.dataLayoutControl1.EndUpdate();
            }
        }

        private Stream CleanUpUnUsedFields(Stream stream)
        {
            try
            {
                if (!ExperimentalFeatures.Instance.IsExperimentalTypeActive(Experimental.Konvtekstbox))
                {
                    return stream;
                }

                var xmlDoc = new XmlDocument { XmlResolver = null };
                var nodesToRemove = new List<XmlNode>();
                xmlDoc.Load(stream);
                var nodeList = xmlDoc.DocumentElement?.SelectNodes("property[@name='Items']");
                if (nodeList != null)
                {
                    foreach (XmlNode node in nodeList[0].ChildNodes)
                    {
                        var typeNameNode = node.SelectSingleNode("property[@name='TypeName']");
                        var nameNode = node.SelectSingleNode("property[@name='Name']");
                        if (typeNameNode == null) continue;
                        if (typeNameNode.InnerText != "LayoutControlItem") continue;
                        var name = nameNode?.InnerText.Replace("ItemFor", "");
                        if (!this._propList.Exists(k => k.PropertyName.Equals(name, StringComparison.CurrentCultureIgnoreCase)))
                        {
                            nodesToRemove.Add(node);
                        }
                    }
                }
                foreach (var node in nodesToRemove)
                {
                    node.ParentNode?.RemoveChild(node);
                }

                var cleanStream = new MemoryStream();
                xmlDoc.Save(cleanStream);
                cleanStream.Position = 0;
                return cleanStream;
            }
            catch
            {
            }
            return stream;
        }

        private void AddTagColumns()
        {
            foreach (var item in BankAfstemning.Models.DsRecordTags.Instance.Load(SystemData.Instance.ValdafenDb))
            {
                if (!string.IsNullOrWhiteSpace(item.Title))
                {
                    this.AddUnboundField($"Tag_{item.DsRecordTagId}", item.Title, this._bindingSource);
                }
            }
        }

        private void AddKodeColumns()
        {
            foreach (var kodeID in SystemData.Instance.SystemSetting.AdressFunctions)
            {
                var text = BankAfstemning.Models.BoligKoder.GetByKodeId(BankAfstemning.Models.BoligKoder.AdresseFunktionsKoder, kodeID)?.KodeTekst;
                if (!string.IsNullOrWhiteSpace(text))
                {
                    this.AddUnboundField($"Kodeid_{kodeID}", text, this._bindingSource);
                }
            }
        }

        private void SaveLayout()
        {
            var ms = new MemoryStream();
            this.dataLayoutControl1.SaveLayoutToStream(ms);
            this._layout.SaveSetting(ms, "Bankafstemning", "mainform", "KontoInfoUc", this._controlName, SystemData.Instance.ActiveUser.UserInit, false);
        }

        private bool HasChanged(object dataSource, string name)
        {
            if (this.dataLayoutControl1.DataSource == null)
            {
                return true;
            }
            if (this._bindingSource == null)
            {
                return true;
            }
            if (string.IsNullOrWhiteSpace(this._controlName))
            {
                return true;
            }

            return dataSource != this._bindingSource.DataSource || !this._controlName.Equals(name);
        }

        public void ShowCurrentRecord(object dataSource, string name, int focusedRowHandle)
        {
            this.dataLayoutControl1.BeginUpdate();
            try
            {
                this.ShowData(dataSource, name);
                this._bindingSource.ResetBindings(false);
                this.dataLayoutControl1.CurrentRecordPosition = focusedRowHandle;
            }
            finally
            {
                this.dataLayoutControl1.EndUpdate();
            }
        }
    }
}
