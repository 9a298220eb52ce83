using DevExpress.Export;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraRichEdit;
using KonvUiToolbox;
using KonvBririZaToolbox.Db;
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemning.Formel;
using BankAfstemning.Utility;
using BankAfstemningUI.UiHelper;
using KonvToolbox;
using MessageBox = System.Windows.Forms.MessageBox;

namespace BankAfstemningUI.Components
{
    partial class TagsUc
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>Opryd alle ressourcer, der bliver brugt.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(TagsUc));
            this.dictionarygc = new DevExpress.XtraGrid.GridControl();
            this.dictionarygv = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.rapafstemningribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.opretpdfbtn = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem145 = new DevExpress.XtraBars.BarButtonItem();
            this.acceptrptbtn = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPage4 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup10 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            ((System.ComponentModel.ISupportInitialize) (this.dictionarygc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.dictionarygv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.rapafstemningribbon)).BeginInit();
            this.SuspendLayout();
            // 
            // dictionarygc
            // 
            this.dictionarygc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dictionarygc.Location = new System.Drawing.Point(0, 100);
            this.dictionarygc.MainView = this.dictionarygv;
            this.dictionarygc.Name = "dictionarygc";
            this.dictionarygc.Size = new System.Drawing.Size(362, 264);
            this.dictionarygc.TabIndex = 0;
            this.dictionarygc.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[]
            {
                this.dictionarygv
            });
            // 
            // dictionarygv
            // 
            this.dictionarygv.GridControl = this.dictionarygc;
            this.dictionarygv.Name = "dictionarygv";
            this.dictionarygv.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.dictionarygv.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.dictionarygv.OptionsView.ShowGroupPanel = false;
            // 
            // rapafstemningribbon
            // 
            this.rapafstemningribbon.AllowCustomization = true;
            this.rapafstemningribbon.AllowMdiChildButtons = false;
            this.rapafstemningribbon.AllowMinimizeRibbon = false;
            this.rapafstemningribbon.ExpandCollapseItem.Id = 0;
            this.rapafstemningribbon.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rapafstemningribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[]
            {
                this.rapafstemningribbon.ExpandCollapseItem,
                this.rapafstemningribbon.SearchEditItem,
                this.opretpdfbtn,
                this.barButtonItem145,
                this.acceptrptbtn});
            this.rapafstemningribbon.Location = new System.Drawing.Point(0, 0);
            this.rapafstemningribbon.Margin = new System.Windows.Forms.Padding(2);
            this.rapafstemningribbon.MaxItemId = 125;
            this.rapafstemningribbon.Name = "rapafstemningribbon";
            this.rapafstemningribbon.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[]
            {
                this.ribbonPage4
            });
            this.rapafstemningribbon.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            this.rapafstemningribbon.ShowDisplayOptionsMenuButton = DevExpress.Utils.DefaultBoolean.False;
            this.rapafstemningribbon.ShowExpandCollapseButton = DevExpress.Utils.DefaultBoolean.False;
            this.rapafstemningribbon.ShowMoreCommandsButton = DevExpress.Utils.DefaultBoolean.False;
            this.rapafstemningribbon.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.Hide;
            this.rapafstemningribbon.ShowQatLocationSelector = false;
            this.rapafstemningribbon.ShowToolbarCustomizeItem = false;
            this.rapafstemningribbon.Size = new System.Drawing.Size(362, 100);
            this.rapafstemningribbon.Toolbar.ShowCustomizeItem = false;
            this.rapafstemningribbon.ToolbarLocation =
                DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
            // 
            // opretpdfbtn
            // 
            this.opretpdfbtn.Caption = "Slet";
            this.opretpdfbtn.Id = 45;
            this.opretpdfbtn.ImageOptions.SvgImage =
                ((DevExpress.Utils.Svg.SvgImage) (resources.GetObject("opretpdfbtn.ImageOptions.SvgImage")));
            this.opretpdfbtn.Name = "opretpdfbtn";
            this.opretpdfbtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.opretpdfbtn_ItemClick);
            // 
            // barButtonItem145
            // 
            this.barButtonItem145.Caption = "Excel";
            this.barButtonItem145.Id = 48;
            this.barButtonItem145.ImageOptions.SvgImage =
                global::BankAfstemningUI.Properties.Resources.ic_fluent_excel_24_filled;
            this.barButtonItem145.Name = "barButtonItem145";
            this.barButtonItem145.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem145_ItemClick);
            // 
            // acceptrptbtn
            // 
            this.acceptrptbtn.Caption = global::BankAfstemningUI.Properties.Resources.GruppeSetupUc_HandleSetupButton_Opret;
            this.acceptrptbtn.Id = 53;
            this.acceptrptbtn.ImageOptions.SvgImage =
                ((DevExpress.Utils.Svg.SvgImage) (resources.GetObject("acceptrptbtn.ImageOptions.SvgImage")));
            this.acceptrptbtn.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F4);
            this.acceptrptbtn.Name = "acceptrptbtn";
            this.acceptrptbtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.acceptrptbtn_ItemClick);
            // 
            // ribbonPage4
            // 
            this.ribbonPage4.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[]
            {
                this.ribbonPageGroup10
            });
            this.ribbonPage4.Name = "ribbonPage4";
            this.ribbonPage4.Text = "Generelt";
            // 
            // ribbonPageGroup10
            // 
            this.ribbonPageGroup10.ItemLinks.Add(this.acceptrptbtn);
            this.ribbonPageGroup10.ItemLinks.Add(this.opretpdfbtn);
            this.ribbonPageGroup10.ItemLinks.Add(this.barButtonItem145, true);
            this.ribbonPageGroup10.Name = "ribbonPageGroup10";
            this.ribbonPageGroup10.Text = "Handling";
            // 
            // TagsUc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dictionarygc);
            this.Controls.Add(this.rapafstemningribbon);
            this.Name = "TagsUc";
            this.Size = new System.Drawing.Size(362, 364);
            ((System.ComponentModel.ISupportInitialize) (this.dictionarygc)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.dictionarygv)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.rapafstemningribbon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraGrid.GridControl dictionarygc;
        private DevExpress.XtraGrid.Views.Grid.GridView dictionarygv;
        private DevExpress.XtraBars.Ribbon.RibbonControl rapafstemningribbon;
        private DevExpress.XtraBars.BarButtonItem opretpdfbtn;
        private DevExpress.XtraBars.BarButtonItem barButtonItem145;
        private DevExpress.XtraBars.BarButtonItem acceptrptbtn;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage4;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup10;
    }
}
