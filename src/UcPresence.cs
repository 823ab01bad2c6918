/*
 * A Windows Forms control that edits three groups of presence settings: the presence given to new
 * appointments, activity monitoring with an idle timeout, and voice-mail access. Most properties
 * read and write their child control directly, so they hold no state of their own. The state and
 * the profile are the exceptions: each is also cached in a field, because its combo box may still
 * be empty when the value is set. Callers set values, call Initialize with the available lists,
 * and then read the properties back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PresenceCommon;

namespace CygnusAddIn
{
	/// <summary>
	/// Presence page: the presence (a state or a profile) given to new appointments, the activity
	/// monitor and the voice-mail access. The state and profile lists are filled by Initialize; a
	/// value set before that, or one not in the lists, selects nothing.
	/// </summary>
	public class UcPresence : UserControl
	{
  
		private System.ComponentModel.IContainer components;
		private GroupBox gbPresence;
		private CheckBox chkApplyDefault;
		private Label lblState;
		private ComboBox cbState;
		private CheckBox chkUseProfile;
		private ComboBox cbProfile;
		private CheckBox chkIgnoreRemarks;
		private GroupBox gbActivity;
		private CheckBox chkMonitorActivity;
		private NumericUpDown nudTimeout;
		private GroupBox gbVoiceMail;
		private CheckBox chkEnableVM;
		private CheckBox chkPasswordRequired;
		private Label lblVmPassword;
		private TextBox txtVmPassword;
		/// <summary>
		/// Cached state, Neutral by default; DefaultState returns it while nothing is selected, and
		/// Initialize reapplies it.
		/// </summary>
		private PresenceStates m_state = PresenceStates.Neutral;
		private string m_profile;

		internal PresenceStates DefaultState
		{
			get
			{
				PresenceStateDescriptor d = cbState.SelectedItem as PresenceStateDescriptor;
				// With no selection, the getter returns the last value set, even one missing from
				// the list.
				return (d == null) ? m_state : d.State;
			}
			set
			{
				m_state = value;
				// Clearing the selection first means a value absent from the list leaves nothing
				// selected; if several descriptors share the state, the last one wins.
				cbState.SelectedIndex = -1;
				foreach (PresenceStateDescriptor d in cbState.Items)
				{
					if (d.State == value)
					{
						cbState.SelectedItem = d;
					}
				}
			}
		}

		/// <summary>
		/// The UniqueID of the chosen profile.
		/// </summary>
		internal string DefaultProfile
		{
			get
			{
				PresenceProfile p = cbProfile.SelectedItem as PresenceProfile;
				return (p == null) ? m_profile : p.UniqueID;
			}
			set
			{
				m_profile = value;
				cbProfile.SelectedIndex = -1;
				foreach (PresenceProfile p in cbProfile.Items)
				{
					// The match ignores case, so "ABC" selects a profile whose UniqueID is "abc";
					// if several match, the last one is selected.
					if (string.Compare(p.UniqueID, value, true) == 0)
					{
						cbProfile.SelectedItem = p;
					}
				}
			}
		}

		internal bool ApplyDefaultPresence
		{
			get { return chkApplyDefault.Checked; }
			set { chkApplyDefault.Checked = value; }
		}

		internal bool IgnoreRemarks
		{
			get { return chkIgnoreRemarks.Checked; }
			set { chkIgnoreRemarks.Checked = value; }
		}

		internal bool UseProfile
		{
			get { return chkUseProfile.Checked; }
			set { chkUseProfile.Checked = value; }
		}

		internal bool MonitorActivity
		{
			get { return chkMonitorActivity.Checked; }
			set { chkMonitorActivity.Checked = value; }
		}

		/// <summary>
		/// Minutes of idle time before the status turns to away (1 to 999); a value outside that
		/// range throws.
		/// </summary>
		internal int ActiveTimeout
		{
			// Value stays within Minimum 1 and Maximum 999, so the conversion cannot overflow.
			get { return Convert.ToInt32(nudTimeout.Value); }
			set { nudTimeout.Value = value; }
		}

		internal bool EnableVM
		{
			get { return chkEnableVM.Checked; }
			set { chkEnableVM.Checked = value; }
		}

		internal bool PasswordRequired
		{
			get { return chkPasswordRequired.Checked; }
			set { chkPasswordRequired.Checked = value; }
		}

		internal string VmPassword
		{
			get { return txtVmPassword.Text; }
			set { txtVmPassword.Text = value; }
		}

		internal bool ShowActivity
		{
			// Write-only; hides or shows the checkbox and the timeout together.
			set { gbActivity.Visible = value; }
		}
  
		public UcPresence()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Fills the state and profile lists, then selects the values set before.
		/// </summary>
		internal void Initialize(PresenceStateDescriptor[] descriptors, List<PresenceProfile> profiles)
		{
			cbState.Items.Clear();
			cbState.Items.AddRange(descriptors);
			cbProfile.Items.Clear();
			// AddRange takes an array, hence ToArray; a null list throws here.
			cbProfile.Items.AddRange(profiles.ToArray());
			// Passing the cached values back through the setters selects them in the newly filled
			// lists and leaves the caches unchanged.
			DefaultState = m_state;
			DefaultProfile = m_profile;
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcPresence));
			this.gbPresence = new System.Windows.Forms.GroupBox();
			this.chkApplyDefault = new System.Windows.Forms.CheckBox();
			this.lblState = new System.Windows.Forms.Label();
			this.cbState = new System.Windows.Forms.ComboBox();
			this.chkUseProfile = new System.Windows.Forms.CheckBox();
			this.cbProfile = new System.Windows.Forms.ComboBox();
			this.chkIgnoreRemarks = new System.Windows.Forms.CheckBox();
			this.gbActivity = new System.Windows.Forms.GroupBox();
			this.chkMonitorActivity = new System.Windows.Forms.CheckBox();
			this.nudTimeout = new System.Windows.Forms.NumericUpDown();
			this.gbVoiceMail = new System.Windows.Forms.GroupBox();
			this.chkEnableVM = new System.Windows.Forms.CheckBox();
			this.chkPasswordRequired = new System.Windows.Forms.CheckBox();
			this.lblVmPassword = new System.Windows.Forms.Label();
			this.txtVmPassword = new System.Windows.Forms.TextBox();
			this.gbPresence.SuspendLayout();
			this.gbActivity.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudTimeout)).BeginInit();
			this.gbVoiceMail.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbPresence
			// 
			resources.ApplyResources(this.gbPresence, "gbPresence");
			this.gbPresence.Controls.Add(this.chkApplyDefault);
			this.gbPresence.Controls.Add(this.lblState);
			this.gbPresence.Controls.Add(this.cbState);
			this.gbPresence.Controls.Add(this.chkUseProfile);
			this.gbPresence.Controls.Add(this.cbProfile);
			this.gbPresence.Controls.Add(this.chkIgnoreRemarks);
			this.gbPresence.Name = "gbPresence";
			this.gbPresence.TabStop = false;
			// 
			// chkApplyDefault
			// 
			resources.ApplyResources(this.chkApplyDefault, "chkApplyDefault");
			this.chkApplyDefault.Name = "chkApplyDefault";
			this.chkApplyDefault.UseVisualStyleBackColor = true;
			// 
			// lblState
			// 
			resources.ApplyResources(this.lblState, "lblState");
			this.lblState.Name = "lblState";
			// 
			// cbState
			// 
			resources.ApplyResources(this.cbState, "cbState");
			this.cbState.Name = "cbState";
			// 
			// chkUseProfile
			// 
			resources.ApplyResources(this.chkUseProfile, "chkUseProfile");
			this.chkUseProfile.Name = "chkUseProfile";
			this.chkUseProfile.UseVisualStyleBackColor = true;
			// 
			// cbProfile
			// 
			resources.ApplyResources(this.cbProfile, "cbProfile");
			this.cbProfile.Name = "cbProfile";
			// 
			// chkIgnoreRemarks
			// 
			resources.ApplyResources(this.chkIgnoreRemarks, "chkIgnoreRemarks");
			this.chkIgnoreRemarks.Name = "chkIgnoreRemarks";
			this.chkIgnoreRemarks.UseVisualStyleBackColor = true;
			// 
			// gbActivity
			// 
			resources.ApplyResources(this.gbActivity, "gbActivity");
			this.gbActivity.Controls.Add(this.chkMonitorActivity);
			this.gbActivity.Controls.Add(this.nudTimeout);
			this.gbActivity.Name = "gbActivity";
			this.gbActivity.TabStop = false;
			// 
			// chkMonitorActivity
			// 
			resources.ApplyResources(this.chkMonitorActivity, "chkMonitorActivity");
			this.chkMonitorActivity.Name = "chkMonitorActivity";
			this.chkMonitorActivity.UseVisualStyleBackColor = true;
			// 
			// nudTimeout
			// 
			resources.ApplyResources(this.nudTimeout, "nudTimeout");
			this.nudTimeout.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
			this.nudTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudTimeout.Name = "nudTimeout";
			this.nudTimeout.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
			// 
			// gbVoiceMail
			// 
			resources.ApplyResources(this.gbVoiceMail, "gbVoiceMail");
			this.gbVoiceMail.Controls.Add(this.chkEnableVM);
			this.gbVoiceMail.Controls.Add(this.chkPasswordRequired);
			this.gbVoiceMail.Controls.Add(this.lblVmPassword);
			this.gbVoiceMail.Controls.Add(this.txtVmPassword);
			this.gbVoiceMail.Name = "gbVoiceMail";
			this.gbVoiceMail.TabStop = false;
			// 
			// chkEnableVM
			// 
			resources.ApplyResources(this.chkEnableVM, "chkEnableVM");
			this.chkEnableVM.Name = "chkEnableVM";
			this.chkEnableVM.UseVisualStyleBackColor = true;
			// 
			// chkPasswordRequired
			// 
			resources.ApplyResources(this.chkPasswordRequired, "chkPasswordRequired");
			this.chkPasswordRequired.Name = "chkPasswordRequired";
			this.chkPasswordRequired.UseVisualStyleBackColor = true;
			// 
			// lblVmPassword
			// 
			resources.ApplyResources(this.lblVmPassword, "lblVmPassword");
			this.lblVmPassword.Name = "lblVmPassword";
			// 
			// txtVmPassword
			// 
			resources.ApplyResources(this.txtVmPassword, "txtVmPassword");
			this.txtVmPassword.Name = "txtVmPassword";
			// 
			// UcPresence
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbPresence);
			this.Controls.Add(this.gbActivity);
			this.Controls.Add(this.gbVoiceMail);
			this.Name = "UcPresence";
			this.gbPresence.ResumeLayout(false);
			this.gbPresence.PerformLayout();
			this.gbActivity.ResumeLayout(false);
			this.gbActivity.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudTimeout)).EndInit();
			this.gbVoiceMail.ResumeLayout(false);
			this.gbVoiceMail.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
