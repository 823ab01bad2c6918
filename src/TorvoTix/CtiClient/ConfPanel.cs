using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Specialized;
using TorvoTix.UdpEvent;

////////////////////////////////////////////////////////////////////////////
// Class Name:  TorvoTix.CtiClient.ConfPanel
// Purpose:     User control to enter the extension number of the
//              target to transfer out/ set up conference with.
//
// Properties:
//              Destination
//                  Extension number to transfer to/ conf with
//
//              EnablePanel
//                  Enables/ disables the panel
//
//              Pending
//                  During a transfer/ conf, indicates that we are in the 2nd leg of the
//                  activity.
//
//              Owner
//                  Reference to the AddInClient object -- used to get the localized text only
//                  
//
// Methods:
//              Initiate
//                  Executes the completion command (to start the transfer/ conf)

namespace TorvoTix.CtiClient
{
	public class ConfPanel : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components;
		private CygnusAddIn.AddInClient m_owner;
		private System.Windows.Forms.ComboBox txtDest;
		protected System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.PictureBox picConf;
		private System.Windows.Forms.Label lblDest;
		bool m_pending;

		/// <summary>
		/// All three controls share one key handler, so Enter, Esc and F4 work whichever has focus.
		/// </summary>
		public ConfPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Add any constructor code after InitializeComponent call
			m_pending = false;
			m_owner = null;

			txtDest.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDest_KeyDown);
			btnOK.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDest_KeyDown);
			btnCancel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDest_KeyDown);

			btnOK.Click += new System.EventHandler(this.btnOK_Click);
			btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfPanel));
			this.txtDest = new System.Windows.Forms.ComboBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.lblDest = new System.Windows.Forms.Label();
			this.picConf = new System.Windows.Forms.PictureBox();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picConf)).BeginInit();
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
			this.panel1.Controls.Add(this.btnCancel);
			this.panel1.Controls.Add(this.btnOK);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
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
			// picConf
			// 
			resources.ApplyResources(this.picConf, "picConf");
			this.picConf.Name = "picConf";
			this.picConf.TabStop = false;
			// 
			// ConfPanel
			// 
			this.BackColor = System.Drawing.Color.GhostWhite;
			this.Controls.Add(this.picConf);
			this.Controls.Add(this.lblDest);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.txtDest);
			this.Name = "ConfPanel";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.ConfPanel_Load);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picConf)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			Initiate();
		}

		/// <summary>
		/// StopSecondLeg (StopConference here) runs only in the second leg. m_pending stays set here; EnablePanel clears
		/// it.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Clear the destination and disable the completion button
			txtDest.Text = "";
			if (m_owner != null)
			{
				if (m_pending)
				{
					StopSecondLeg();
				}
				m_owner.DisableDestination();
			}

		}

		protected virtual void StopSecondLeg()
		{
			m_owner.StopConference();
		}

		/// <summary>
		/// Two steps. When not pending, the first call locks the destination, relabels Cancel as
		/// Disconnect, disables OK until CompleteEnabled turns it on and moves the number to the
		/// top of the list. The next call hides the parent form. Both pass the text on. With no
		/// owner or empty text nothing happens.
		/// </summary>
		public void Initiate()
		{
			if (m_owner != null && txtDest.Text.Length >0)
			{
				if (!m_pending)
				{
					// Don't change the text after we have initiated.
					btnOK.Text = m_owner.GetString("Complete");
					btnOK.Enabled = false;
					btnCancel.Text = m_owner.GetString("Disconnect");
					btnCancel.Enabled = true;
					txtDest.Enabled = false;
					m_pending = true;
					//Add to MRU
					string dest = txtDest.Text;

					// Remove then insert keeps each number once, most recent first: [A, B, C] with
					// B gives [B, A, C].
					if (txtDest.Items.IndexOf(dest) >= 0)
					{
						// already in list -- just put it at the top
						txtDest.Items.Remove(dest);
					}
					txtDest.Items.Insert(0, dest);
					txtDest.Text = dest;

					// Caps the list at 20; index 20 is the 21st entry, so the oldest drops off the
					// end.
					while (txtDest.Items.Count > 20)
					{
						txtDest.Items.RemoveAt(20);
					}
				}
				else
				{
					LogUtil.Log("ConfPanel:  Hide Destination form");
					this.ParentForm.Visible = false;
				}
				// Process the destination
				m_owner.ProcessDestination(txtDest.Text);
			} // destination not empty
		} // end Initiate


		/// <summary>
		/// Appends with no duplicate check or cap; the 20-entry limit applies on the next Initiate.
		/// </summary>
		public void AddToMRU(string val)
		{
			txtDest.Items.Add(val);
		}

		public StringCollection MRU
		{
			get
			{
				StringCollection mru = new StringCollection();
				for (int i = 0; i < txtDest.Items.Count; i++)
				{
					mru.Add(txtDest.Items[i].ToString());
				}
				return mru;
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
				if (m_owner != null)
				{
					// Reset the button texts to their localized defaults
					btnOK.Text = m_owner.GetString("Start");
					btnCancel.Text = m_owner.GetString("Cancel");
				}
				btnCancel.Enabled = value;
				txtDest.Enabled = value;
				lblDest.Enabled = value;

				if (value)
				{
					//set focus to the text box
					//and select
					txtDest.Focus();
					txtDest.SelectAll();
				}
				m_pending = false;
			} // end set enable panel
		} // end EnablePanel

		internal virtual CygnusAddIn.AddInClient Owner
		{
			get{return m_owner;}
			// value must not be null; the localized texts are read from it at once.
			set
			{
				m_owner = value;
				
				//localize 
				lblDest.Text = value.GetString("Destination");
				btnOK.Text = value.GetString("Start");
				btnCancel.Text = value.GetString("Cancel");
			}// end set Owner
		} // end Owner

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
		} // end Destination

		public virtual bool Pending
		{
			get{return m_pending;}
		} // end Pending

		/// <summary>
		/// m_pending is set only by Initiate, which requires an owner, so m_owner is set whenever
		/// this acts. Disabling also restores the Cancel text.
		/// </summary>
		public virtual bool CompleteEnabled
		{
			set 
			{
				if (m_pending) // only applicable during transfer and conference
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
			} // end set
		}// end CompleteEnabled

		public virtual bool CancelEnabled
		{
			get{return btnCancel.Enabled;}
			set {btnCancel.Enabled = value; }
		} // end CancelEnabled

		private void txtDest_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyValue)
			{
				case 13: // ENTER -- call initiate
					// Enter on the focused Cancel button cancels, elsewhere it starts or
					// completes. The click handlers ignore their arguments, so null is passed.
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
				case 27: // ESC  -- cancel transfer/ conference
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
			} // end switch

		} // end txtDest_KeyDown

		private void ConfPanel_Load(object sender, System.EventArgs e)
		{
			if (m_owner != null && m_owner.IsTypeB)
			{
				try
				{
					System.Reflection.Assembly ass = System.Reflection.Assembly.GetExecutingAssembly();
					// Type B swaps in the embedded bitmap "<assembly name>.B_Conf48.bmp"; any
					// failure keeps the designer image.
					string iconRes = ass.GetName().Name + "." + "B_" + "Conf48.bmp";

					System.IO.Stream s = ass.GetManifestResourceStream(iconRes);
					Bitmap icon;
					using (Bitmap b = new Bitmap(s))
						icon = new Bitmap(b);   // a copy: the stream is closed below
					picConf.BackgroundImage = icon;

					s.Close();
				}
				catch {}
			}

			if (picConf.BackgroundImage != null)
			{
				// The top-left pixel colour becomes transparent on a copy, whichever source the
				// image came from.
				Bitmap copy = new Bitmap(picConf.BackgroundImage);
				copy.MakeTransparent(copy.GetPixel(0,0));
				picConf.BackgroundImage = copy;
			}
		} // end ConfPanel_Load
	} // end class ConfPanel
} // end namespace
