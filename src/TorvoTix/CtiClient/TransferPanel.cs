using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoTix.UdpEvent;

////////////////////////////////////////////////////////////////////////////
// Class Name:  TorvoTix.CtiClient.TransferPanel
// Purpose:     User control to enter the extension number of the
//              target of a supervised transfer (twin of ConfPanel).
//
// Properties:
//              Destination
//                  Extension number to transfer to
//
//              EnablePanel
//                  Enables/ disables the panel
//
//              CompleteEnabled, VMailEnabled
//                  Enable the completion and the voice-mail buttons
//
//              Owner
//                  Reference to the AddInClient object that carries out the transfer
//
// Methods:
//              Initiate
//                  Starts the transfer, and on the second call completes it

namespace TorvoTix.CtiClient
{
	public class TransferPanel : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components;
		private CygnusAddIn.AddInClient m_owner;
		private System.Windows.Forms.ComboBox txtDest;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnVMail;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.PictureBox picTransfer;
		private System.Windows.Forms.Label lblDest;
		bool m_pending;

		/// <summary>
		/// All four controls share one key handler, so Enter, Esc and F4 work whichever has focus.
		/// </summary>
		public TransferPanel()
		{
			InitializeComponent();
			m_pending = false;
			m_owner = null;

			txtDest.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDest_KeyDown);
			btnOK.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDest_KeyDown);
			btnCancel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDest_KeyDown);
			btnVMail.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDest_KeyDown);

			btnOK.Click += new System.EventHandler(this.btnOK_Click);
			btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			btnVMail.Click += new System.EventHandler(this.btnVMail_Click);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransferPanel));
			this.txtDest = new System.Windows.Forms.ComboBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnVMail = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.lblDest = new System.Windows.Forms.Label();
			this.picTransfer = new System.Windows.Forms.PictureBox();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picTransfer)).BeginInit();
			this.SuspendLayout();
			// 
			// txtDest
			// 
			resources.ApplyResources(this.txtDest, "txtDest");
			this.txtDest.Name = "txtDest";
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.btnVMail);
			this.panel1.Controls.Add(this.btnCancel);
			this.panel1.Controls.Add(this.btnOK);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// btnVMail
			// 
			resources.ApplyResources(this.btnVMail, "btnVMail");
			this.btnVMail.Name = "btnVMail";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			// 
			// lblDest
			// 
			resources.ApplyResources(this.lblDest, "lblDest");
			this.lblDest.Name = "lblDest";
			// 
			// picTransfer
			// 
			resources.ApplyResources(this.picTransfer, "picTransfer");
			this.picTransfer.Name = "picTransfer";
			this.picTransfer.TabStop = false;
			// 
			// TransferPanel
			// 
			this.BackColor = System.Drawing.Color.GhostWhite;
			this.Controls.Add(this.picTransfer);
			this.Controls.Add(this.lblDest);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.txtDest);
			this.Name = "TransferPanel";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.TransferPanel_Load);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picTransfer)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			Initiate();
		}

		/// <summary>
		/// In the second leg the consult call is dropped and the held call taken back (StopTransfer).
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			txtDest.Text = "";
			if (m_owner != null)
			{
				if (m_pending)
				{
					m_owner.StopTransfer();
				}
				m_owner.DisableDestination();
			}
		}

		/// <summary>
		/// Sends the call to the voice mail of the number entered (the device's own voice-mail
		/// transfer when the text does not start with a digit); this ends the destination dialog.
		/// </summary>
		private void btnVMail_Click(object sender, System.EventArgs e)
		{
			if (m_owner != null)
			{
				m_owner.TransferVoiceMail(txtDest.Text);
			}
		}

		/// <summary>
		/// Two steps, as in ConfPanel. The first call locks the destination, relabels the buttons,
		/// disables OK until CompleteEnabled turns it on and moves the number to the top of the
		/// list. The next call hides the parent form. Both pass the text on.
		/// </summary>
		public void Initiate()
		{
			if (m_owner != null && txtDest.Text.Length >0)
			{
				if (!m_pending)
				{
					btnOK.Text = m_owner.GetString("Complete");
					btnOK.Enabled = false;
					btnCancel.Text = m_owner.GetString("Disconnect");
					btnCancel.Enabled = true;
					txtDest.Enabled = false;
					m_pending = true;
					//Add to MRU
					string dest = txtDest.Text;
					if (txtDest.Items.IndexOf(dest) >= 0)
					{
						txtDest.Items.Remove(dest);
					}
					txtDest.Items.Insert(0, dest);
					txtDest.Text = dest;
					while (txtDest.Items.Count > 20)
					{
						txtDest.Items.RemoveAt(20);
					}
				}
				else
				{
					LogUtil.Log("TransferPanel:  Hide Destination form");
					this.ParentForm.Visible = false;
				}
				m_owner.ProcessDestination(txtDest.Text);
			}
		}

		/// <summary>
		/// Returns the panel to the first step with Start and Cancel texts and nothing pending;
		/// enabling also focuses and selects the destination.
		/// </summary>
		public virtual bool EnablePanel
		{
			get{return this.Enabled;}
			set
			{
				this.Enabled = value;
				btnOK.Enabled = value;
				btnVMail.Enabled = value;
				if (m_owner != null)
				{
					btnOK.Text = m_owner.GetString("Start");
					btnCancel.Text = m_owner.GetString("Cancel");
				}
				btnCancel.Enabled = value;
				txtDest.Enabled = value;
				lblDest.Enabled = value;

				if (value)
				{
					txtDest.Focus();
					txtDest.SelectAll();
				}
				m_pending = false;
			}
		}

		/// <summary>
		/// value must not be null; the localized texts are read from it at once.
		/// </summary>
		internal virtual CygnusAddIn.AddInClient Owner
		{
			get{return m_owner;}
			set
			{
				m_owner = value;
				lblDest.Text = value.GetString("Destination");
				btnOK.Text = value.GetString("Start");
				btnCancel.Text = value.GetString("Cancel");
			}
		}

		public virtual string Destination
		{
			get
			{
				return txtDest.Text;
			}
			set 
			{
				txtDest.Text = value;
			}
		}

		/// <summary>
		/// Acts only in the second leg; disabling also restores the Cancel text.
		/// </summary>
		public virtual bool CompleteEnabled
		{
			set 
			{
				if (m_pending)
				{
					btnOK.Enabled = value;
					if (value)
					{
						btnOK.Focus();
					}
					btnCancel.Enabled = true;

					if (!value)
					{
						btnCancel.Text = m_owner.GetString("Cancel");
					}
				}
			}
		}

		public virtual bool VMailEnabled
		{
			set {btnVMail.Enabled = value;}
		}

		private void txtDest_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyValue)
			{
				case 13: // ENTER -- start or complete, or cancel on the focused Cancel button
					if (btnCancel.Focused)
					{
						btnCancel_Click(null, null);
					}
					else
					{
						btnOK_Click(null, null);
					}
					e.Handled = true;
					break;
				case 27: // ESC  -- cancel transfer
					btnCancel_Click(null, null);
					e.Handled = true;
					break;
				case 115: // F4 -- disconnect
					if (btnCancel.Enabled)
					{
						btnCancel_Click(null, null);
						e.Handled = true;
					}
					break;
				default:
					break;
			}
		}

		private void TransferPanel_Load(object sender, System.EventArgs e)
		{
			if (picTransfer.BackgroundImage != null)
			{
				// The top-left pixel colour becomes transparent on a copy.
				Bitmap imgBma = new Bitmap(picTransfer.BackgroundImage);
				imgBma.MakeTransparent(imgBma.GetPixel(0,0));
				picTransfer.BackgroundImage = imgBma;
			}
		}
	}
}
