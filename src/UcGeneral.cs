/*
 * Presents the general CTI settings and exposes each checkbox, text box and the port spinner as a
 * plain property, so a host form reads and writes values without touching the controls. The
 * CheckedChanged handlers keep auto-start and shared services mutually exclusive, and they enable
 * the server group only while shared services is checked. ShowAutoStart and HideSharedServices let
 * the host trim the page, and the reinit button is exposed so the host can subscribe to its Click.
 */
using System;
using System.Windows.Forms;

namespace CygnusAddIn
{
	public class UcGeneral : UserControl
	{
  
		private System.ComponentModel.IContainer components;
		private GroupBox gbCti;
		private CheckBox chkAutoStart;
		private CheckBox chkUseSS;
		private GroupBox gbServer;
		private NumericUpDown nudPort;
		private Label label1;
		private TextBox txtUser;
		private TextBox txtPassword;
		private Label lblUser;
		private Label lblPassword;
		private TextBox txtServer;
		private Label lblServer;
		private Button btnReinit;
		private CheckBox chkCtiEnable;

		public bool CtiEnabled
		{
			get
			{
				return chkCtiEnable.Checked;
			}
			set
			{
				chkCtiEnable.Checked = value;
			}
		}

		public bool AutoStartApplication
		{
			get
			{
				return chkAutoStart.Checked;
			}
			set
			{
				chkAutoStart.Checked = value;
			}
		}

		public string Password
		{
			get
			{
				return txtPassword.Text;
			}
			set
			{
				txtPassword.Text = value;
			}
		}

		public string ServerName
		{
			get
			{
				return txtServer.Text;
			}
			set
			{
				txtServer.Text = value;
			}
		}

		public string UserName
		{
			get
			{
				return txtUser.Text;
			}
			set
			{
				txtUser.Text = value;
			}
		}

		public bool UseSharedServices
		{
			get
			{
				return chkUseSS.Checked;
			}
			set
			{
				chkUseSS.Checked = value;
				// This is repeated here because assigning an unchanged Checked value raises no
				// CheckedChanged, which would leave the group box out of step.
				gbServer.Enabled = chkUseSS.Checked;
			}
		}

		public int XmlPort
		{
			get
			{
				// The decimal is converted with rounding, and the designer caps Maximum at 65535,
				// so the value fits an int.
				return Convert.ToInt32(nudPort.Value);
			}
			set
			{
				nudPort.Value = value;
			}
		}
  
		public Button Reinitialize
		{
			get
			{
				return btnReinit;
			}
		}
  
		internal bool ShowAutoStart
		{
			get
			{
				return chkAutoStart.Visible;
			}
			set
			{
				chkAutoStart.Visible = value;
				// Hiding auto-start clears it and locks shared services on; that assignment runs
				// chkUseSS_CheckedChanged, which enables the server group.
				if (!chkAutoStart.Visible)
				{
					chkAutoStart.Checked = false;
					chkUseSS.Checked = true;
					chkUseSS.Enabled = false;
				}
				else
				{
					chkUseSS.Enabled = true;
				}
			}
		}
  
		public UcGeneral() : base()
		{
			this.InitializeComponent();
		}
  
		internal void HideSharedServices()
		{
			chkUseSS.Visible = false;
			gbServer.Visible = false;
			// Cuts the group box off at the hidden checkbox's top edge, so the space the hidden
			// controls used is not left blank.
			gbCti.Height = chkUseSS.Top;
		}
  
		private void chkAutoStart_CheckedChanged(object sender, EventArgs e)
		{
			if (chkAutoStart.Checked)
			{
				// Checking either box clears the other, but unchecking one leaves the other as it
				// is, so both can end up off.
				chkUseSS.Checked = false;
			}
		}
  
		private void chkUseSS_CheckedChanged(object sender, EventArgs e)
		{
			gbServer.Enabled = chkUseSS.Checked;
			if (chkUseSS.Checked)
			{
				chkAutoStart.Checked = false;
			}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcGeneral));
			this.gbCti = new System.Windows.Forms.GroupBox();
			this.chkAutoStart = new System.Windows.Forms.CheckBox();
			this.chkUseSS = new System.Windows.Forms.CheckBox();
			this.gbServer = new System.Windows.Forms.GroupBox();
			this.nudPort = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.txtUser = new System.Windows.Forms.TextBox();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.lblUser = new System.Windows.Forms.Label();
			this.lblPassword = new System.Windows.Forms.Label();
			this.txtServer = new System.Windows.Forms.TextBox();
			this.lblServer = new System.Windows.Forms.Label();
			this.btnReinit = new System.Windows.Forms.Button();
			this.chkCtiEnable = new System.Windows.Forms.CheckBox();
			this.gbCti.SuspendLayout();
			this.gbServer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPort)).BeginInit();
			this.SuspendLayout();
			// 
			// gbCti
			// 
			resources.ApplyResources(this.gbCti, "gbCti");
			this.gbCti.Controls.Add(this.chkAutoStart);
			this.gbCti.Controls.Add(this.chkUseSS);
			this.gbCti.Controls.Add(this.gbServer);
			this.gbCti.Controls.Add(this.btnReinit);
			this.gbCti.Controls.Add(this.chkCtiEnable);
			this.gbCti.Name = "gbCti";
			this.gbCti.TabStop = false;
			// 
			// chkAutoStart
			// 
			resources.ApplyResources(this.chkAutoStart, "chkAutoStart");
			this.chkAutoStart.Name = "chkAutoStart";
			this.chkAutoStart.UseVisualStyleBackColor = true;
			this.chkAutoStart.CheckedChanged += new System.EventHandler(this.chkAutoStart_CheckedChanged);
			// 
			// chkUseSS
			// 
			resources.ApplyResources(this.chkUseSS, "chkUseSS");
			this.chkUseSS.Name = "chkUseSS";
			this.chkUseSS.UseVisualStyleBackColor = true;
			this.chkUseSS.CheckedChanged += new System.EventHandler(this.chkUseSS_CheckedChanged);
			// 
			// gbServer
			// 
			resources.ApplyResources(this.gbServer, "gbServer");
			this.gbServer.Controls.Add(this.nudPort);
			this.gbServer.Controls.Add(this.label1);
			this.gbServer.Controls.Add(this.txtUser);
			this.gbServer.Controls.Add(this.txtPassword);
			this.gbServer.Controls.Add(this.lblUser);
			this.gbServer.Controls.Add(this.lblPassword);
			this.gbServer.Controls.Add(this.txtServer);
			this.gbServer.Controls.Add(this.lblServer);
			this.gbServer.Name = "gbServer";
			this.gbServer.TabStop = false;
			// 
			// nudPort
			// 
			resources.ApplyResources(this.nudPort, "nudPort");
			this.nudPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.nudPort.Name = "nudPort";
			this.nudPort.Value = new decimal(new int[] {
            80,
            0,
            0,
            0});
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// txtUser
			// 
			resources.ApplyResources(this.txtUser, "txtUser");
			this.txtUser.Name = "txtUser";
			// 
			// txtPassword
			// 
			resources.ApplyResources(this.txtPassword, "txtPassword");
			this.txtPassword.Name = "txtPassword";
			// 
			// lblUser
			// 
			resources.ApplyResources(this.lblUser, "lblUser");
			this.lblUser.Name = "lblUser";
			// 
			// lblPassword
			// 
			resources.ApplyResources(this.lblPassword, "lblPassword");
			this.lblPassword.Name = "lblPassword";
			// 
			// txtServer
			// 
			resources.ApplyResources(this.txtServer, "txtServer");
			this.txtServer.Name = "txtServer";
			// 
			// lblServer
			// 
			resources.ApplyResources(this.lblServer, "lblServer");
			this.lblServer.Name = "lblServer";
			// 
			// btnReinit
			// 
			resources.ApplyResources(this.btnReinit, "btnReinit");
			this.btnReinit.Name = "btnReinit";
			// 
			// chkCtiEnable
			// 
			resources.ApplyResources(this.chkCtiEnable, "chkCtiEnable");
			this.chkCtiEnable.Name = "chkCtiEnable";
			this.chkCtiEnable.UseVisualStyleBackColor = true;
			// 
			// UcGeneral
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbCti);
			this.Name = "UcGeneral";
			this.gbCti.ResumeLayout(false);
			this.gbCti.PerformLayout();
			this.gbServer.ResumeLayout(false);
			this.gbServer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPort)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
