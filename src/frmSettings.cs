/*
 * Runs a tabbed settings dialog: a left tool strip swaps one of four page controls (general,
 * highlight dial, screen pop, presence) into the main panel. The form's properties pass straight
 * through to those pages, so callers never touch them. The constructor builds every page,
 * localizes them together and then shows the general page. Callers set the properties and
 * CtiClient before showing the dialog and read the values back afterwards. The Load handler hands
 * CtiClient to the dial page and trims the pages to what the client allows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using PresenceCommon;
using TorvoTix.UdpEvent;

namespace CygnusAddIn
{
	public class frmSettings : Form
	{
  
		private IContainer components;
		private Panel pnlBottom;
		private ToolStrip tsLeft;
		private ToolStripButton btnGeneral;
		private ToolStripButton btnDial;
		private ToolStripButton btnPop;
		private ToolStripButton btnPresence;
		private Panel pnlMain;
  
		private Button btnCancel;
  
		private Button btnOK;
  
		private Label lblStatus;
		private UcPresence ctlPresence;
		private UcScreenPop ctlPops;
		private UcHighlightDial ctlDial;
		private UcGeneral ctlGeneral;
		/// <summary>
		/// Set by the general page's reinit button and never cleared, so it stays true once
		/// clicked.
		/// </summary>
		private bool m_reinit;
		/// <summary>
		/// Supplies the contact folder and the folder picker; while it is null, the folder button
		/// does nothing.
		/// </summary>
		private OutlookMapper m_mapper;

		public bool CtiEnabled
		{
			get
			{
				return ctlGeneral.CtiEnabled;
			}
			set
			{
				ctlGeneral.CtiEnabled = value;
			}
		}

		public bool AutoStartApplication
		{
			get
			{
				return ctlGeneral.AutoStartApplication;
			}
			set
			{
				ctlGeneral.AutoStartApplication = value;
			}
		}

		public bool Reinitialize
		{
			get
			{
				return m_reinit;
			}
		}

		public bool PopRinging
		{
			get
			{
				return ctlPops.PopRinging;
			}
			set
			{
				ctlPops.PopRinging = value;
			}
		}

		public bool PopAnswer
		{
			get
			{
				return ctlPops.PopAnswer;
			}
			set
			{
				ctlPops.PopAnswer = value;
			}
		}

		public bool PopDisabled
		{
			get
			{
				return ctlPops.PopDisabled;
			}
			set
			{
				ctlPops.PopDisabled = value;
			}
		}

		public bool PopAllCalls
		{
			get
			{
				return ctlPops.PopAllCalls;
			}
			set
			{
				ctlPops.PopAllCalls = value;
			}
		}

		public bool PopExternal
		{
			get
			{
				return ctlPops.PopExternal;
			}
			set
			{
				ctlPops.PopExternal = value;
			}
		}

		internal AddInClient CtiClient { get; set; }

		public Keys CurrentHotkey
		{
			get
			{
				return ctlDial.CurrentHotkey;
			}
			set
			{
				ctlDial.CurrentHotkey = value;
			}
		}

		public bool EnableHighlightDial
		{
			get
			{
				return ctlDial.EnableHighlightDial;
			}
			set
			{
				ctlDial.EnableHighlightDial = value;
			}
		}

		internal OutlookMapper ScreenPop
		{
			get
			{
				return m_mapper;
			}
			set
			{
				m_mapper = value;
				// Setting a mapper copies its contact folder onto the screen-pop page; setting
				// null keeps the folder already shown.
				if (m_mapper != null)
				{
					ContactFolder = m_mapper.ContactFolder;
				}
			}
		}

		public string ContactFolder
		{
			get
			{
				return ctlPops.ContactFolder;
			}
			set
			{
				ctlPops.ContactFolder = value;
			}
		}

		public string Password
		{
			get
			{
				return ctlGeneral.Password;
			}
			set
			{
				ctlGeneral.Password = value;
			}
		}

		public string ServerName
		{
			get
			{
				return ctlGeneral.ServerName;
			}
			set
			{
				ctlGeneral.ServerName = value;
			}
		}

		public string UserName
		{
			get
			{
				return ctlGeneral.UserName;
			}
			set
			{
				ctlGeneral.UserName = value;
			}
		}

		public bool UseSharedServices
		{
			get
			{
				return ctlGeneral.UseSharedServices;
			}
			set
			{
				// Goes through UcGeneral.UseSharedServices, so the server group is enabled to
				// match.
				ctlGeneral.UseSharedServices = value;
			}
		}

		public int XmlPort
		{
			get
			{
				return ctlGeneral.XmlPort;
			}
			set
			{
				ctlGeneral.XmlPort = value;
			}
		}

		internal PresenceStates DefaultState
		{
			get
			{
				return ctlPresence.DefaultState;
			}
			set
			{
				ctlPresence.DefaultState = value;
			}
		}

		internal string DefaultProfile
		{
			get
			{
				return ctlPresence.DefaultProfile;
			}
			set
			{
				ctlPresence.DefaultProfile = value;
			}
		}

		internal bool ApplyDefaultPresence
		{
			get
			{
				return ctlPresence.ApplyDefaultPresence;
			}
			set
			{
				ctlPresence.ApplyDefaultPresence = value;
			}
		}

		internal bool IgnoreRemarks
		{
			get
			{
				return ctlPresence.IgnoreRemarks;
			}
			set
			{
				ctlPresence.IgnoreRemarks = value;
			}
		}

		internal bool UseProfile
		{
			get
			{
				return ctlPresence.UseProfile;
			}
			set
			{
				ctlPresence.UseProfile = value;
			}
		}

		internal bool MonitorActivity
		{
			get
			{
				return ctlPresence.MonitorActivity;
			}
			set
			{
				ctlPresence.MonitorActivity = value;
			}
		}

		internal int ActivityTimeout
		{
			get
			{
				return ctlPresence.ActiveTimeout;
			}
			set
			{
				ctlPresence.ActiveTimeout = value;
			}
		}

		public bool EnableVM
		{
			get
			{
				return ctlPresence.EnableVM;
			}
			set
			{
				ctlPresence.EnableVM = value;
			}
		}

		public bool VmPasswordRequired
		{
			get
			{
				return ctlPresence.PasswordRequired;
			}
			set
			{
				ctlPresence.PasswordRequired = value;
			}
		}

		public string VmPassword
		{
			get
			{
				return ctlPresence.VmPassword;
			}
			set
			{
				ctlPresence.VmPassword = value;
			}
		}
  
		public frmSettings()
		{
			InitializeComponent();
			ctlPresence = new UcPresence();
			ctlPresence.Dock = DockStyle.Fill;
			ctlPops = new UcScreenPop();
			ctlPops.Dock = DockStyle.Fill;
			ctlDial = new UcHighlightDial();
			ctlDial.Dock = DockStyle.Fill;
			ctlGeneral = new UcGeneral();
			ctlGeneral.Dock = DockStyle.Fill;
  
			pnlMain.Controls.Add(ctlGeneral);
  
			ctlPops.FolderButton.Click += FolderButton_Click;
			// The handler only records the click; nothing in this form acts on it.
			ctlGeneral.Reinitialize.Click += (s, e) => m_reinit = true;
			System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentUICulture;
			LogUtil.Log("CygnusAddIn.frmSettings: Localize to culture {0} with CurrentUICulture = {1}", Constants.Strings.DefaultCulture, ci);
			// Every page is put in the form's control tree for the localizer, then General alone again.
			pnlMain.Controls.AddRange(new Control[] { ctlDial, ctlPops, ctlPresence });
			Localization.Localizer.LocalizeForm(this, Constants.Strings.DefaultCulture);
			// This clears pnlMain and re-adds only the general page, leaving the other three
			// without a parent until their buttons are clicked.
			btnGeneral_Click(this, EventArgs.Empty);
  
		}
		private void FolderButton_Click(object sender, EventArgs e)
		{
			if (m_mapper != null)
			{
				// PickFolder's result replaces the folder shown on the screen-pop page.
				ContactFolder = m_mapper.PickFolder();
			}
		}
	
		internal void InitializePresence(PresenceStateDescriptor[] descriptors, List<PresenceProfile> profiles)
		{
			// Without descriptors the presence button is disabled and its page is never
			// initialized; a null profile list becomes an empty one, so Initialize always receives
			// a list.
			if (descriptors == null)
			{
				btnPresence.Enabled = false;
				return;
			}
			if (profiles == null)
			{
				profiles = new List<PresenceProfile>();
			}
			ctlPresence.Initialize(descriptors, profiles);
		}

		internal void HideSharedServices()
		{
			// Hides the shared-services checkbox and server group on the general page and shrinks
			// its CTI group to close the gap.
			ctlGeneral.HideSharedServices();
		}

		public void SetTrialExpired(bool expired)
		{
		}

		public void SetStatus(string status)
		{
			// The localized AddinStatus string is used as a format, with the status as its
			// argument.
			lblStatus.Text = Constants.Strings.Format(Constants.Strings.GetString("AddinStatus"), status);
		}
  
		private void btnPresence_Click(object sender, EventArgs e)
		{
			// Clear only unparents controls, so a page that is switched out keeps its entered
			// values and is disposed later in Dispose.
			pnlMain.Controls.Clear();
			pnlMain.Controls.Add(ctlPresence);
		}
  
		private void btnPop_Click(object sender, EventArgs e)
		{
			pnlMain.Controls.Clear();
			pnlMain.Controls.Add(ctlPops);
		}
  
		private void btnDial_Click(object sender, EventArgs e)
		{
			pnlMain.Controls.Clear();
			pnlMain.Controls.Add(ctlDial);
		}
  
		private void btnGeneral_Click(object sender, EventArgs e)
		{
			pnlMain.Controls.Clear();
			pnlMain.Controls.Add(ctlGeneral);
		}
  
		private void frmSettings_Load(object sender, EventArgs e)
		{
			// Load runs after the caller has been able to set CtiClient, so the dial page receives
			// it here rather than in the constructor; with no client, the buttons stay as designed
			// and the dial page ignores keys.
			if (ctlDial != null)
			{
				ctlDial.CtiClient = CtiClient;
			}
			if (CtiClient != null)
			{
				// The dial button is hidden when the client disallows highlighting, and the
				// activity options follow AllowActivity.
				btnDial.Visible = CtiClient.AllowHighlight;
				ctlPresence.ShowActivity = CtiClient.AllowActivity;
				// An add-in-only client hides auto-start, which on the general page also forces
				// shared services on and locks it.
				ctlGeneral.ShowAutoStart = !CtiClient.AddinOnly;
			}
		}
  
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			if (disposing)
			{
				// every page: base.Dispose reaches only the one parented in pnlMain
				ctlPresence.Dispose();
				ctlPops.Dispose();
				ctlDial.Dispose();
				ctlGeneral.Dispose();
			}
			base.Dispose(disposing);
		}
  
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSettings));
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.lblStatus = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.tsLeft = new System.Windows.Forms.ToolStrip();
			this.btnGeneral = new System.Windows.Forms.ToolStripButton();
			this.btnDial = new System.Windows.Forms.ToolStripButton();
			this.btnPop = new System.Windows.Forms.ToolStripButton();
			this.btnPresence = new System.Windows.Forms.ToolStripButton();
			this.pnlMain = new System.Windows.Forms.Panel();
			this.pnlBottom.SuspendLayout();
			this.tsLeft.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlBottom
			// 
			resources.ApplyResources(this.pnlBottom, "pnlBottom");
			this.pnlBottom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlBottom.Controls.Add(this.lblStatus);
			this.pnlBottom.Controls.Add(this.btnCancel);
			this.pnlBottom.Controls.Add(this.btnOK);
			this.pnlBottom.Name = "pnlBottom";
			// 
			// lblStatus
			// 
			resources.ApplyResources(this.lblStatus, "lblStatus");
			this.lblStatus.Name = "lblStatus";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// tsLeft
			// 
			resources.ApplyResources(this.tsLeft, "tsLeft");
			this.tsLeft.BackColor = System.Drawing.Color.White;
			this.tsLeft.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnGeneral,
            this.btnDial,
            this.btnPop,
            this.btnPresence});
			this.tsLeft.Name = "tsLeft";
			this.tsLeft.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			// 
			// btnGeneral
			// 
			resources.ApplyResources(this.btnGeneral, "btnGeneral");
			this.btnGeneral.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnGeneral.Name = "btnGeneral";
			this.btnGeneral.Click += new System.EventHandler(this.btnGeneral_Click);
			// 
			// btnDial
			// 
			resources.ApplyResources(this.btnDial, "btnDial");
			this.btnDial.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnDial.Name = "btnDial";
			this.btnDial.Click += new System.EventHandler(this.btnDial_Click);
			// 
			// btnPop
			// 
			resources.ApplyResources(this.btnPop, "btnPop");
			this.btnPop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnPop.Name = "btnPop";
			this.btnPop.Click += new System.EventHandler(this.btnPop_Click);
			// 
			// btnPresence
			// 
			resources.ApplyResources(this.btnPresence, "btnPresence");
			this.btnPresence.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnPresence.Name = "btnPresence";
			this.btnPresence.Click += new System.EventHandler(this.btnPresence_Click);
			// 
			// pnlMain
			// 
			resources.ApplyResources(this.pnlMain, "pnlMain");
			this.pnlMain.Name = "pnlMain";
			// 
			// frmSettings
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlMain);
			this.Controls.Add(this.tsLeft);
			this.Controls.Add(this.pnlBottom);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmSettings";
			this.Load += new System.EventHandler(this.frmSettings_Load);
			this.pnlBottom.ResumeLayout(false);
			this.pnlBottom.PerformLayout();
			this.tsLeft.ResumeLayout(false);
			this.tsLeft.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
