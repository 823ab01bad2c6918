using System;
using System.Windows.Forms;

////////////////////////////////////////////////////////////////////////////
// Class Name:  TorvoTix.CtiClient.TransferPanel
// Purpose:     ConfPanel for the supervised transfer: the same destination entry,
//              Start/ Complete and Cancel/ Disconnect, plus a Voice Mail button.
//
// Properties:
//              VMailEnabled
//                  Enables/ disables the voice-mail button
//
// Second leg cancelled: the consult call is dropped and the held call taken back (StopTransfer).

namespace TorvoTix.CtiClient
{
	public class TransferPanel : ConfPanel
	{
		private System.Windows.Forms.Button btnVMail;

		public TransferPanel()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransferPanel));
			this.btnVMail = new System.Windows.Forms.Button();
			resources.ApplyResources(this.btnVMail, "btnVMail");
			this.btnVMail.Name = "btnVMail";
			this.btnVMail.Click += new System.EventHandler(this.btnVMail_Click);
			this.panel1.Controls.Add(this.btnVMail);
		}

		/// <summary>
		/// Sends the call to the voice mail of the number entered (the device's own voice-mail
		/// transfer when the text does not start with a digit); this ends the destination dialog.
		/// </summary>
		private void btnVMail_Click(object sender, System.EventArgs e)
		{
			if (Owner != null)
			{
				Owner.TransferVoiceMail(Destination);
			}
		}

		protected override void StopSecondLeg()
		{
			Owner.StopTransfer();
		}

		public override bool EnablePanel
		{
			set
			{
				base.EnablePanel = value;
				btnVMail.Enabled = value;
			}
		}

		public bool VMailEnabled
		{
			set { btnVMail.Enabled = value; }
		}
	}
}
