// Stands in for PresenceClient's presence editor: the dialog that edits a schedule item's status,
// forwarding and times.
using System;
using System.Drawing;
using System.Windows.Forms;
using PresenceCommon;

namespace PresenceClient
{
    /// <summary>Edits status, forwarding (mode, name, number) and start/return time of a schedule item.</summary>
    public class PresenceEditor : Form
    {
        /// <summary>
        /// Builds a fixed-size dialog listing the states up to UserDefined4 plus Cleared, the three
        /// forward modes and two date pickers. It fills them from the schedule item, or from the
        /// profile's state and forwarding when a profile is given. A start time before the picker's
        /// minimum shows as now, and such a return time shows as the start. Store writes the
        /// choices back, with no forward mode chosen read as None and an empty name and number
        /// giving a null contact method.
        /// </summary>
        public ComboBox cboStatus = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        /// <summary>Index = PresenceForwardMode value: none, forward to name/number, do not disturb.</summary>
        public ComboBox cboForward = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public TextBox txtForwardName = new TextBox();
        public TextBox txtForwardNumber = new TextBox();
        public DateTimePicker dtpStart = new DateTimePicker();
        public DateTimePicker dtpReturn = new DateTimePicker();
        public Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
        public Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

        public PresenceEditor(PresenceClient client, PresenceScheduleItem item, PresenceProfile profile)
        {
            Name = "PresenceEditor";
            Text = "Presence - " + item.Title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(340, 230);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            cboStatus.Name = "cboStatus";
            cboForward.Name = "cboForward";
            txtForwardName.Name = "txtForwardName";
            txtForwardNumber.Name = "txtForwardNumber";
            dtpStart.Name = "dtpStart";
            dtpReturn.Name = "dtpReturn";
            btnOK.Name = "btnOK";
            btnCancel.Name = "btnCancel";

            foreach (PresenceStates s in Enum.GetValues(typeof(PresenceStates)))
                if (s <= PresenceStates.UserDefined4 || s == PresenceStates.Cleared)
                    cboStatus.Items.Add(new PresenceStateDescriptor { State = s, Text = client.GetStateText(s) });
            cboForward.Items.AddRange(new object[] { "None", "Forward", "Do not disturb" });
            dtpStart.Format = dtpReturn.Format = DateTimePickerFormat.Custom;
            dtpStart.CustomFormat = dtpReturn.CustomFormat = "yyyy-MM-dd HH:mm";

            PresenceStates status = item.Status;
            PresenceForwardMode mode = item.ForwardMode;
            NameAndNumber fwd = item.ContactMethod;
            if (profile != null)
            {
                status = profile.State;
                if (profile.Forwarding != null)
                {
                    mode = profile.Forwarding.ForwardMode;
                    fwd = profile.Forwarding.ContactMethod;
                }
            }
            foreach (PresenceStateDescriptor d in cboStatus.Items)
                if (d.State == status) cboStatus.SelectedItem = d;
            cboForward.SelectedIndex = (int)mode;
            if (fwd != null)
            {
                txtForwardName.Text = fwd.Name;
                txtForwardNumber.Text = fwd.Number;
            }
            dtpStart.Value = item.StartTime < DateTimePicker.MinimumDateTime ? DateTime.Now : item.StartTime;
            dtpReturn.Value = item.ReturnTime < DateTimePicker.MinimumDateTime ? dtpStart.Value : item.ReturnTime;

            string[] labels = { "Status", "Call handling", "Forward to name", "Forward to number", "Start", "Return" };
            Control[] fields = { cboStatus, cboForward, txtForwardName, txtForwardNumber, dtpStart, dtpReturn };
            for (int i = 0; i < fields.Length; i++)
            {
                Controls.Add(new Label { Text = labels[i], Location = new Point(10, 13 + 30 * i), AutoSize = true });
                fields[i].Location = new Point(130, 10 + 30 * i);
                fields[i].Width = 200;
                Controls.Add(fields[i]);
            }
            btnOK.Location = new Point(170, 195);
            btnCancel.Location = new Point(255, 195);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
        }

        /// <summary>Writes the edited values into item.</summary>
        public void Store(PresenceScheduleItem item)
        {
            PresenceStateDescriptor d = cboStatus.SelectedItem as PresenceStateDescriptor;
            if (d != null) item.Status = d.State;
            item.ForwardMode = (PresenceForwardMode)Math.Max(0, cboForward.SelectedIndex);
            item.ContactMethod = txtForwardName.Text.Length + txtForwardNumber.Text.Length == 0 ? null
                : new NameAndNumber { Name = txtForwardName.Text, Number = txtForwardNumber.Text };
            item.StartTime = dtpStart.Value;
            item.ReturnTime = dtpReturn.Value;
        }
    }
}
