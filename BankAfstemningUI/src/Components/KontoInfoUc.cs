/*
 * Designer half of KontoInfoUc: builds the DataLayoutControl that ShowData fills with bound and
 * unbound fields, docked to fill under a borderless, captionless root group.
 */
namespace BankAfstemningUI.Components
{
    using DevExpress.XtraDataLayout;
    using DevExpress.XtraLayout;
    using System.ComponentModel;

    public partial class KontoInfoUc
    {
        private IContainer components = null;
        private DataLayoutControl dataLayoutControl1;
        private LayoutControlGroup Root;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Suspends layout and initialization until every property is set.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataLayoutControl1 = new DataLayoutControl();
            this.Root = new LayoutControlGroup();
            ((System.ComponentModel.ISupportInitialize)(this.dataLayoutControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            this.SuspendLayout();
            // 
            // dataLayoutControl1
            // 
            this.dataLayoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataLayoutControl1.Location = new System.Drawing.Point(0, 0);
            this.dataLayoutControl1.Name = "dataLayoutControl1";
            this.dataLayoutControl1.Root = this.Root;
            this.dataLayoutControl1.Size = new System.Drawing.Size(574, 350);
            this.dataLayoutControl1.TabIndex = 0;
            this.dataLayoutControl1.Text = "dataLayoutControl1";
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.Root.GroupBordersVisible = false;
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(574, 350);
            this.Root.Text = "Controls";
            this.Root.TextVisible = false;
            // 
            // KontoInfoUc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataLayoutControl1);
            this.Name = "KontoInfoUc";
            this.Size = new System.Drawing.Size(574, 350);
            ((System.ComponentModel.ISupportInitialize)(this.dataLayoutControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
