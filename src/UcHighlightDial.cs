/*
 * Captures a hotkey typed into a text box, registers it through the CTI client and shows it as
 * text; the enable checkbox is exposed as a property. The host must set CtiClient and
 * CurrentHotkey before Load, which displays the stored hotkey; with no client, keystrokes are
 * ignored.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoTix.UdpEvent;

namespace CygnusAddIn
{
	public class UcHighlightDial : UserControl
	{
  
		private System.ComponentModel.IContainer components;
		private GroupBox gbHighlightedDial;
		private Label lblHotkey;
		private TextBox txtHotkey;
		private Label lblHighlightedDial;
		private CheckBox chkEnableHighlightedDial;

		public Keys CurrentHotkey
		{
			get;
			set;
		}

		internal AddInClient CtiClient
		{
			get;
			set;
		}

		public bool EnableHighlightDial
		{
			get
			{
				return chkEnableHighlightedDial.Checked;
			}
			set
			{
				chkEnableHighlightedDial.Checked = value;
			}
		}
  
		public UcHighlightDial()
		{
			InitializeComponent();
		}
  
		private void txtHotkey_KeyDown(object sender, KeyEventArgs e)
		{
			bool bRegistered = false;
			// Presses of Alt, Ctrl or Shift on their own are skipped, so the handler waits for the
			// whole chord.
			if ((CtiClient == null) || ((e.KeyCode == Keys.Menu || (e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.ShiftKey))))
			{
				return;
			}
			// At least Ctrl or Shift is required, so Alt plus a key on its own is rejected.
			if (!(e.Control | e.Shift))
			{
				return;
			}
			if (CtiClient.RegisterHotKey(e.KeyData))
			{
				bRegistered = true;
			}
			else
			{
				// On failure the stored hotkey is passed to RegisterHotKey again, and neither
				// CurrentHotkey nor the text changes.
				CtiClient.RegisterHotKey(CurrentHotkey);
			}
			if (bRegistered)
			{
				CurrentHotkey = e.KeyData;
				txtHotkey.Text = ToKeyString(e.KeyData);
				return;
			}
			MessageBox.Show(Constants.Strings.GetString("RegisterHotkeyFailed"));
		}
  
		internal string ToKeyString(Keys key)
		{
			string s = "";
			// Ctrl+Shift+F5 becomes Ctl-Shift-F5, with the modifiers always in the order Ctl, Alt,
			// Shift; a plain F5 stays F5.
			if ((key & Keys.Modifiers) != Keys.None)
			{
				Keys rawKey = key & Keys.KeyCode;
				if ((key & Keys.Control) != Keys.None)
				{
					s += "Ctl-";
				}
				if ((key & Keys.Alt) != Keys.None)
				{
					s += "Alt-";
				}
				if ((key & Keys.Shift) != Keys.None)
				{
					s += "Shift-";
				}
				s += rawKey.ToString();
			}
			else
			{
				s = key.ToString();
			}
			return s;
		}
  
		private void UcHighlightDial_Load(object sender, EventArgs e)
		{
			txtHotkey.Text = ToKeyString(CurrentHotkey);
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcHighlightDial));
			this.gbHighlightedDial = new System.Windows.Forms.GroupBox();
			this.lblHotkey = new System.Windows.Forms.Label();
			this.txtHotkey = new System.Windows.Forms.TextBox();
			this.lblHighlightedDial = new System.Windows.Forms.Label();
			this.chkEnableHighlightedDial = new System.Windows.Forms.CheckBox();
			this.gbHighlightedDial.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbHighlightedDial
			// 
			this.gbHighlightedDial.Controls.Add(this.lblHotkey);
			this.gbHighlightedDial.Controls.Add(this.txtHotkey);
			this.gbHighlightedDial.Controls.Add(this.lblHighlightedDial);
			this.gbHighlightedDial.Controls.Add(this.chkEnableHighlightedDial);
			resources.ApplyResources(this.gbHighlightedDial, "gbHighlightedDial");
			this.gbHighlightedDial.Name = "gbHighlightedDial";
			this.gbHighlightedDial.TabStop = false;
			// 
			// lblHotkey
			// 
			resources.ApplyResources(this.lblHotkey, "lblHotkey");
			this.lblHotkey.Name = "lblHotkey";
			// 
			// txtHotkey
			// 
			resources.ApplyResources(this.txtHotkey, "txtHotkey");
			this.txtHotkey.Name = "txtHotkey";
			this.txtHotkey.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtHotkey_KeyDown);
			// 
			// lblHighlightedDial
			// 
			resources.ApplyResources(this.lblHighlightedDial, "lblHighlightedDial");
			this.lblHighlightedDial.Name = "lblHighlightedDial";
			// 
			// chkEnableHighlightedDial
			// 
			resources.ApplyResources(this.chkEnableHighlightedDial, "chkEnableHighlightedDial");
			this.chkEnableHighlightedDial.Checked = true;
			this.chkEnableHighlightedDial.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkEnableHighlightedDial.Name = "chkEnableHighlightedDial";
			this.chkEnableHighlightedDial.UseVisualStyleBackColor = true;
			// 
			// UcHighlightDial
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbHighlightedDial);
			this.Name = "UcHighlightDial";
			this.Load += new System.EventHandler(this.UcHighlightDial_Load);
			this.gbHighlightedDial.ResumeLayout(false);
			this.gbHighlightedDial.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
