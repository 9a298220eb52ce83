namespace BankAfstemningUI.Components
{
    partial class BaDoubleListboxGeneric<T>
        {
            /// <summary>
            /// Required designer variable.
            /// </summary>
            private System.ComponentModel.IContainer components = null;

            /// <summary>
            /// Clean up any resources being used.
            /// </summary>
            /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaDoubleListboxGeneric));
                this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
                this.availableItemsListBox = new DevExpress.XtraEditors.ListBoxControl();
                this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
                this.addedItemsListBox = new DevExpress.XtraEditors.ListBoxControl();
                this.splitter1 = new System.Windows.Forms.Splitter();
                this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
                this.addAllButton = new DevExpress.XtraEditors.SimpleButton();
                this.addButton = new DevExpress.XtraEditors.SimpleButton();
                this.removeButton = new DevExpress.XtraEditors.SimpleButton();
                this.removeAllButton = new DevExpress.XtraEditors.SimpleButton();
                ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
                this.groupControl1.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.availableItemsListBox)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
                this.groupControl2.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.addedItemsListBox)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
                this.panelControl1.SuspendLayout();
                this.SuspendLayout();
                // 
                // groupControl1
                // 
                this.groupControl1.CaptionImageOptions.Location = DevExpress.Utils.GroupElementLocation.BeforeText;
                this.groupControl1.CaptionImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
                this.groupControl1.Controls.Add(this.availableItemsListBox);
                resources.ApplyResources(this.groupControl1, "groupControl1");
                this.groupControl1.GroupStyle = DevExpress.Utils.GroupStyle.Card;
                this.groupControl1.Name = "groupControl1";
                // 
                // availableItemsListBox
                // 
                resources.ApplyResources(this.availableItemsListBox, "availableItemsListBox");
                this.availableItemsListBox.IncrementalSearch = true;
                this.availableItemsListBox.Name = "availableItemsListBox";
                this.availableItemsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
                this.availableItemsListBox.SortOrder = System.Windows.Forms.SortOrder.Ascending;
                this.availableItemsListBox.DoubleClick += new System.EventHandler(this.availableItemsListBox_DoubleClick);
                // 
                // groupControl2
                // 
                this.groupControl2.CaptionImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
                this.groupControl2.Controls.Add(this.addedItemsListBox);
                resources.ApplyResources(this.groupControl2, "groupControl2");
                this.groupControl2.GroupStyle = DevExpress.Utils.GroupStyle.Card;
                this.groupControl2.Name = "groupControl2";
                // 
                // addedItemsListBox
                // 
                resources.ApplyResources(this.addedItemsListBox, "addedItemsListBox");
                this.addedItemsListBox.IncrementalSearch = true;
                this.addedItemsListBox.Name = "addedItemsListBox";
                this.addedItemsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
                this.addedItemsListBox.SortOrder = System.Windows.Forms.SortOrder.Ascending;
                this.addedItemsListBox.DoubleClick += new System.EventHandler(this.addedItemsListBox_DoubleClick);
                // 
                // splitter1
                // 
                resources.ApplyResources(this.splitter1, "splitter1");
                this.splitter1.Name = "splitter1";
                this.splitter1.TabStop = false;
                // 
                // panelControl1
                // 
                this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                this.panelControl1.Controls.Add(this.addAllButton);
                this.panelControl1.Controls.Add(this.addButton);
                this.panelControl1.Controls.Add(this.removeButton);
                this.panelControl1.Controls.Add(this.removeAllButton);
                resources.ApplyResources(this.panelControl1, "panelControl1");
                this.panelControl1.Name = "panelControl1";
                // 
                // addAllButton
                // 
                resources.ApplyResources(this.addAllButton, "addAllButton");
                this.addAllButton.Name = "addAllButton";
                this.addAllButton.Click += new System.EventHandler(this.AddAllButton_Click);
                // 
                // addButton
                // 
                resources.ApplyResources(this.addButton, "addButton");
                this.addButton.Name = "addButton";
                this.addButton.Click += new System.EventHandler(this.AddButton_Click);
                // 
                // removeButton
                // 
                resources.ApplyResources(this.removeButton, "removeButton");
                this.removeButton.Name = "removeButton";
                this.removeButton.Click += new System.EventHandler(this.RemoveButton_Click);
                // 
                // removeAllButton
                // 
                resources.ApplyResources(this.removeAllButton, "removeAllButton");
                this.removeAllButton.Name = "removeAllButton";
                this.removeAllButton.Click += new System.EventHandler(this.RemoveAllButton_Click);
                // 
                // BaDoubleListboxGeneric
                // 
                resources.ApplyResources(this, "$this");
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.Controls.Add(this.groupControl2);
                this.Controls.Add(this.panelControl1);
                this.Controls.Add(this.splitter1);
                this.Controls.Add(this.groupControl1);
                this.Name = "BaDoubleListboxGeneric";
                ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
                this.groupControl1.ResumeLayout(false);
                ((System.ComponentModel.ISupportInitialize)(this.availableItemsListBox)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
                this.groupControl2.ResumeLayout(false);
                ((System.ComponentModel.ISupportInitialize)(this.addedItemsListBox)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
                this.panelControl1.ResumeLayout(false);
                this.ResumeLayout(false);

            }

            #endregion
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.ListBoxControl availableItemsListBox;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private DevExpress.XtraEditors.ListBoxControl addedItemsListBox;
        private System.Windows.Forms.Splitter splitter1;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SimpleButton addAllButton;
        private DevExpress.XtraEditors.SimpleButton addButton;
        private DevExpress.XtraEditors.SimpleButton removeButton;
        private DevExpress.XtraEditors.SimpleButton removeAllButton;
    }
}
