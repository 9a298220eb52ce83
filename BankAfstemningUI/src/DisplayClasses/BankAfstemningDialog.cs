/*
 * Shows a borderless, topmost dialog that reports a batch run's title and status and lets the user
 * confirm or cancel. The caller may update Title, StatusText, CancelText, OkText and ShowOkButton
 * while it is open. Enter, Escape or a click on the OK or cancel label closes it and sets
 * Cancelpressed, which stays true if the form closes any other way.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemningUI.Properties;
using DevExpress.XtraEditors;

namespace BankAfstemningUI.DisplayClasses
{
  public class BankAfstemningDialog : XtraForm
  {
    private const int WM_NCHITTEST = 0x84; //Hit test message
    private const int HT_CAPTION = 0x2;    //constant for caption

    private IContainer components;
    private Label titlelbl;
    private Label statuslbl;
    private PictureBox pictureBox1;
    private Label versionlbl;
    private Label cancellbl;
    private Label oklabel;

    /// <summary>
    /// Dialog for Bankafstemning signalerer sat i gang og afvikelse af batch process
    /// </summary>
    public bool Cancelpressed { get; set; } = true;

    public BankAfstemningDialog()
    {
      InitializeComponent();
      GetProgramVersion();
    }

    /// <summary>
    /// For a FULL licence the picture is set to NewPlusIcon1; other licence types keep the image
    /// set by InitializeComponent.
    /// </summary>
    public BankAfstemningDialog(string title, string status,
                                           BankafstemningEnum.LicensType instanceProgramLicens)
    {
      InitializeComponent();
      GetProgramVersion();

      Title = title;
      StatusText = status;
      if (instanceProgramLicens == BankafstemningEnum.LicensType.FULL)
      {
        pictureBox1.Image = Resources.NewPlusIcon1;
      }
    }

    /// <summary>
    /// The form has no border, so answering every hit test on the form's own surface as caption
    /// lets the user drag the window by any empty spot.
    /// </summary>
    protected override void WndProc(ref Message m)
    {
      base.WndProc(ref m);
      if (m.Msg == WM_NCHITTEST)
      {
        m.Result = (IntPtr) HT_CAPTION;
      }
    }

    /// <summary>
    /// GetProgramVersion
    /// Extracts the program version from the program module and inserts it in the versionlbl-formcontrol
    /// </summary>
    public void GetProgramVersion()
    {
      // If there is no entry assembly, the null-conditional chain yields null and the label reads
      // just "Ver.".
      var version = Assembly.GetEntryAssembly()?.GetName().Version.ToString();
      versionlbl.Text = "Ver." + version;
    }

    /// <summary> Title </summary>
    public string Title
    {
      get => titlelbl.Text;
      set
      {
        titlelbl.Text = value;
        // Pumps pending messages so the new text is painted even while the caller keeps the UI
        // thread busy.
        Application.DoEvents();
      }
    }

    /// <summary> StatusText </summary>
    public string StatusText
    {
      get => statuslbl.Text;
      set
      {
        statuslbl.Text = value;

        Application.DoEvents();
      }
    }

    /// <summary> CancelText </summary>
    public string CancelText
    {
      get => cancellbl.Text;
      set
      {
        cancellbl.Text = value;
        Application.DoEvents();
      }
    }

    /// <summary> OkText </summary>
    public string OkText
    {
      get => oklabel.Text;
      set
      {
        oklabel.Text = value;
        Application.DoEvents();
      }
    }

    /// <summary> ShowOkButton </summary>
    public bool ShowOkButton
    {
      get => oklabel.Visible;
      set => oklabel.Visible = value;
    }

    /// <summary>
    /// Both keys are consumed here and close the form; all other keys go to the base handling.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      if (keyData == Keys.Return || keyData == Keys.Return)
      {
        Cancelpressed = false;
        Close();
        return true;
      }

      if (keyData == Keys.Escape)
      {
        Cancelpressed = true;
        Close();
        return true;
      }

      return base.ProcessCmdKey(ref msg, keyData);
    }

    /// <summary> Event label2_Click ok </summary>
    private void label2_Click(object sender, EventArgs e)
    {
      Cancelpressed = false;
      Close();
    }

    /// <summary> Event label1_Click cancel </summary>
    private void label1_Click(object sender, EventArgs e)
    {
      Cancelpressed = true;
      Close();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Text, fonts and layout come from the form's resource file, and the cancel and OK labels are
    /// wired to their click handlers.
    /// </summary>
    private void InitializeComponent()
    {
      var resources = new ComponentResourceManager(typeof(BankAfstemningDialog));
      titlelbl = new Label();
      pictureBox1 = new PictureBox();
      statuslbl = new Label();
      versionlbl = new Label();
      cancellbl = new Label();
      oklabel = new Label();
      ((ISupportInitialize) pictureBox1).BeginInit();
      SuspendLayout();
      // 
      // titlelbl
      // 
      resources.ApplyResources(titlelbl, "titlelbl");
      titlelbl.BackColor = Color.Transparent;
      titlelbl.ForeColor = Color.White;
      titlelbl.Name = "titlelbl";
      // 
      // pictureBox1
      // 
      pictureBox1.BackColor = Color.Transparent;
      pictureBox1.Image = Resources.NewPlusIcon1;
      resources.ApplyResources(pictureBox1, "pictureBox1");
      pictureBox1.Name = "pictureBox1";
      pictureBox1.TabStop = false;
      // 
      // statuslbl
      // 
      resources.ApplyResources(statuslbl, "statuslbl");
      statuslbl.BackColor = Color.Transparent;
      statuslbl.ForeColor = Color.White;
      statuslbl.Name = "statuslbl";
      // 
      // versionlbl
      // 
      resources.ApplyResources(versionlbl, "versionlbl");
      versionlbl.BackColor = Color.Transparent;
      versionlbl.ForeColor = Color.Gainsboro;
      versionlbl.Name = "versionlbl";
      // 
      // cancellbl
      // 
      resources.ApplyResources(cancellbl, "cancellbl");
      cancellbl.BackColor = Color.Transparent;
      cancellbl.ForeColor = Color.White;
      cancellbl.Name = "cancellbl";
      cancellbl.Click += label1_Click;
      // 
      // oklabel
      // 
      resources.ApplyResources(oklabel, "oklabel");
      oklabel.BackColor = Color.Transparent;
      oklabel.ForeColor = Color.White;
      oklabel.Name = "oklabel";
      oklabel.Click += label2_Click;
      // 
      // BankAfstemningDialog
      // 
      resources.ApplyResources(this, "$this");
      AutoScaleMode = AutoScaleMode.Font;
      BackgroundImageLayoutStore = ImageLayout.Stretch;
      BackgroundImageStore = (Image) resources.GetObject("$this.BackgroundImageStore");
      Controls.Add(oklabel);
      Controls.Add(cancellbl);
      Controls.Add(versionlbl);
      Controls.Add(pictureBox1);
      Controls.Add(statuslbl);
      Controls.Add(titlelbl);
      DoubleBuffered = true;
      FormBorderEffect = FormBorderEffect.Shadow;
      FormBorderStyle = FormBorderStyle.None;
      IconOptions.Image = (Image) resources.GetObject("BankAfstemningDialog.IconOptions.Image");
      Name = "BankAfstemningDialog";
      TopMost = true;
      ((ISupportInitialize) pictureBox1).EndInit();
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
