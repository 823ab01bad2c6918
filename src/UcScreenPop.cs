/*
 * A screen-pop settings control that turns two radio-button groups into boolean properties and
 * shows a contact folder string in a label. One group picks when to pop (ringing, answer, or
 * disabled) and the other picks which calls (all or external only). The designer code checks
 * ringing and external by default, and no click handler for the folder button is attached here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CygnusAddIn
{
	/// <summary>
	/// Summary description for UcScreenPop.
	/// </summary>
	public class UcScreenPop : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Stays null until ContactFolder is set; a null or empty value shows as an empty label.
		/// </summary>
		string m_folder = null;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox gbFilter;
		private System.Windows.Forms.RadioButton rbExternal;
		private System.Windows.Forms.RadioButton rbAll;
		private System.Windows.Forms.GroupBox gbActivation;
		private System.Windows.Forms.Label lblFolder;
		private System.Windows.Forms.Button btnPick;
		private System.Windows.Forms.RadioButton rbDisabled;
		private System.Windows.Forms.RadioButton rbAnswer;
		private System.Windows.Forms.RadioButton rbRing;

		public UcScreenPop()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();	
		}

		internal System.Windows.Forms.Button FolderButton
		{
			get {return btnPick;}
		}
		public string ContactFolder
		{
			get {return m_folder;}
			set 
			{
				m_folder = value;
				if (m_folder == null || m_folder.Length == 0)
				{
					lblFolder.Text = "";
				}
				else
				{
					lblFolder.Text = m_folder;
				}
			}

		}

		/// <summary>
		/// Radio buttons in one group box exclude each other, so setting one to true unchecks its
		/// siblings, but setting one to false can leave none checked.
		/// </summary>
		public bool PopRinging
		{
			get{return rbRing.Checked;}
			set{rbRing.Checked = value;}
		}
		public bool PopAnswer
		{
			get{return rbAnswer.Checked;}
			set{rbAnswer.Checked = value;}
		}
		public bool PopDisabled
		{
			get{return rbDisabled.Checked;}
			set{rbDisabled.Checked = value;}
		}

		public bool PopAllCalls
		{
			get{return rbAll.Checked;}
			set{rbAll.Checked = value;}
		}
		public bool PopExternal
		{
			get{return rbExternal.Checked;}
			set{rbExternal.Checked = value;}

		}

		/// <summary>
		/// Applies a folder that was set before load; an empty folder leaves the label as it is.
		/// </summary>
		private void UcScreenPop_Load(object sender, System.EventArgs e)
		{
			if (ContactFolder != null && ContactFolder.Length > 0)
			{
				lblFolder.Text = ContactFolder;
			}
		}

		#region Component Designer generated code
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

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcScreenPop));
			this.gbFilter = new System.Windows.Forms.GroupBox();
			this.rbExternal = new System.Windows.Forms.RadioButton();
			this.rbAll = new System.Windows.Forms.RadioButton();
			this.gbActivation = new System.Windows.Forms.GroupBox();
			this.lblFolder = new System.Windows.Forms.Label();
			this.btnPick = new System.Windows.Forms.Button();
			this.rbDisabled = new System.Windows.Forms.RadioButton();
			this.rbAnswer = new System.Windows.Forms.RadioButton();
			this.rbRing = new System.Windows.Forms.RadioButton();
			this.gbFilter.SuspendLayout();
			this.gbActivation.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbFilter
			// 
			this.gbFilter.Controls.Add(this.rbExternal);
			this.gbFilter.Controls.Add(this.rbAll);
			resources.ApplyResources(this.gbFilter, "gbFilter");
			this.gbFilter.Name = "gbFilter";
			this.gbFilter.TabStop = false;
			// 
			// rbExternal
			// 
			resources.ApplyResources(this.rbExternal, "rbExternal");
			this.rbExternal.Checked = true;
			this.rbExternal.Name = "rbExternal";
			this.rbExternal.TabStop = true;
			// 
			// rbAll
			// 
			resources.ApplyResources(this.rbAll, "rbAll");
			this.rbAll.Name = "rbAll";
			// 
			// gbActivation
			// 
			this.gbActivation.Controls.Add(this.lblFolder);
			this.gbActivation.Controls.Add(this.btnPick);
			this.gbActivation.Controls.Add(this.rbDisabled);
			this.gbActivation.Controls.Add(this.rbAnswer);
			this.gbActivation.Controls.Add(this.rbRing);
			resources.ApplyResources(this.gbActivation, "gbActivation");
			this.gbActivation.Name = "gbActivation";
			this.gbActivation.TabStop = false;
			// 
			// lblFolder
			// 
			resources.ApplyResources(this.lblFolder, "lblFolder");
			this.lblFolder.Name = "lblFolder";
			// 
			// btnPick
			// 
			resources.ApplyResources(this.btnPick, "btnPick");
			this.btnPick.Name = "btnPick";
			// 
			// rbDisabled
			// 
			resources.ApplyResources(this.rbDisabled, "rbDisabled");
			this.rbDisabled.Name = "rbDisabled";
			// 
			// rbAnswer
			// 
			resources.ApplyResources(this.rbAnswer, "rbAnswer");
			this.rbAnswer.Name = "rbAnswer";
			// 
			// rbRing
			// 
			resources.ApplyResources(this.rbRing, "rbRing");
			this.rbRing.Checked = true;
			this.rbRing.Name = "rbRing";
			this.rbRing.TabStop = true;
			// 
			// UcScreenPop
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbFilter);
			this.Controls.Add(this.gbActivation);
			this.Name = "UcScreenPop";
			this.Load += new System.EventHandler(this.UcScreenPop_Load);
			this.gbFilter.ResumeLayout(false);
			this.gbFilter.PerformLayout();
			this.gbActivation.ResumeLayout(false);
			this.gbActivation.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
