using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using TorvoTix.UdpEvent;

namespace CygnusAddIn
{
 public class frmAbout : Form
	{
		private const string ASCII_COPYRIGHT = "(c)";
	private const string COPYRIGHT_NOTICE = "Copyright " + ASCII_COPYRIGHT + " 2014 Example Software Ltd. All rights reserved.";
  
		private Button btnOK;
  
		private PictureBox pic;
  
		private Label lblAbout;
		private System.ComponentModel.Container components;
		private PictureBox picEncrypted;
		private bool _encrypted;

		public bool Encrypted {
			get { return _encrypted; }
			set {
				_encrypted = value;
			}
		}

		public string ExtraString {
			get {return _extraString;}
			set {
				_extraString = value;
				if (_extraString.Length > 0) {
					// Appends to the current text, so setting this twice shows both strings; a
					// null value throws at the Length check.
					lblAbout.Text = lblAbout.Text + "\n" + _extraString;
				}

			}
		}

		private string _extraString = string.Empty;
		
		public frmAbout(Icon ico, string prodName, string ApplicationProductVersion, string licInfo)
		{
			InitializeComponent();
			Setup(ico, prodName, ApplicationProductVersion, licInfo);
		}
		public void Setup(Icon ico, string ProdName, string ApplicationProductVersion, string licInfo)
		{
			Icon = ico;
			// With no icon passed, ico falls back to whatever the form's Icon getter returns after
			// the assignment, so the picture can still get an image.
			if (ico == null)
			{
				ico = Icon;
			}
			if (ico != null)
			{
				Bitmap b = ico.ToBitmap();
				// The top-left pixel's colour is taken as the background and made transparent.
				b.MakeTransparent(b.GetPixel(0, 0));
				pic.BackgroundImage = b;
				pic.BackgroundImageLayout = ImageLayout.Stretch;
			}
			Text = Constants.Strings.Format(Constants.Strings.GetString("About"), ProdName);
			string sVersion = ApplicationProductVersion;
			try
			{
				Assembly assy = Assembly.GetEntryAssembly();
				if (assy != null)
				{
					AssemblyConfigurationAttribute asmConfig = Attribute.GetCustomAttribute(assy, typeof(AssemblyConfigurationAttribute)) as AssemblyConfigurationAttribute;
                
					// Version 2.1 with configuration Release gives 2.1 Release; a missing or empty
					// configuration leaves the version as passed.
					if (asmConfig != null && asmConfig.Configuration != null && asmConfig.Configuration.Length > 0)
					{
						sVersion += " ";
						sVersion += asmConfig.Configuration;
					}
				}
			}
			catch (Exception ex)
			{
				// Reflection errors are only logged, and the plain version is shown.
				LogUtil.Log("frmAbout.Setup error reading assembly info: {0}", ex.Message);
			}
			string sVersionLine = Constants.Strings.Format(Constants.Strings.GetString("Version"), sVersion);
			string sCopyright = Constants.Strings.GetString("COPYRIGHT");
			lblAbout.Text = sVersionLine + "\n" + sCopyright;
			if (licInfo != null && licInfo.Length > 0)
			{
				lblAbout.Text = lblAbout.Text + "\n" + licInfo;
			}
			if (_extraString.Length > 0) {
				lblAbout.Text = lblAbout.Text + "\n" + _extraString;
			}
			// The resource image must be a Bitmap for this cast; it is reused as its own
			// background after its corner colour is made transparent.
			Bitmap e = (Bitmap)picEncrypted.Image;
			e.MakeTransparent(e.GetPixel(0, 0));
			picEncrypted.BackgroundImage = e;
			picEncrypted.BackgroundImageLayout = ImageLayout.Stretch;
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAbout));
			this.pic = new System.Windows.Forms.PictureBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.lblAbout = new System.Windows.Forms.Label();
			this.picEncrypted = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picEncrypted)).BeginInit();
			this.SuspendLayout();
			// 
			// pic
			// 
			resources.ApplyResources(this.pic, "pic");
			this.pic.Name = "pic";
			this.pic.TabStop = false;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			// 
			// lblAbout
			// 
			resources.ApplyResources(this.lblAbout, "lblAbout");
			this.lblAbout.Name = "lblAbout";
			// 
			// picEncrypted
			// 
			resources.ApplyResources(this.picEncrypted, "picEncrypted");
			this.picEncrypted.Name = "picEncrypted";
			this.picEncrypted.TabStop = false;
			// 
			// frmAbout
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.GhostWhite;
			this.Controls.Add(this.picEncrypted);
			this.Controls.Add(this.lblAbout);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.pic);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAbout";
			((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picEncrypted)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Centres the OK button horizontally against the form's width at load time.
			this.btnOK.Left = (Width - btnOK.Width) / 2;
		}
		
	}
}
