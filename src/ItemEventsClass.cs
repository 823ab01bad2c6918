/*
 * Watches one Outlook item at a time and turns its save, auto-save and delete notifications into
 * AppointmentSaved and AppointmentDeleted events, but only for appointment items. A caller
 * subscribes to the events and then calls ConnectItem; after that, the base class delivers the
 * item's notifications to the Process overrides. Most overrides only write a log line and never
 * touch the cancel arguments, so Outlook goes ahead with every action. ProcessWrite also records
 * in Saved that a save was passed on, and ConnectItem clears that flag for each newly connected
 * item.
 */
using System;
using System.Windows.Forms;
using AddinExpress.MSO;
using TorvoTix.UdpEvent;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace CygnusAddIn
{
	/// <summary>
	/// Handler shape for both events; subscribers receive the appointment already typed, so they
	/// need no cast.
	/// </summary>
	public delegate void AppointmentEvent(Outlook.AppointmentItem item);
	/// <summary>
	/// Reports saving and deletion of Outlook appointment items.
	/// </summary>
	public class ItemEventsClass : AddinExpress.MSO.ADXOutlookItemEvents
	{

        /// <summary>
        /// Raised from ProcessBeforeDelete with the item that Outlook passes in, once it has been
        /// checked to be an appointment.
        /// </summary>
        public event AppointmentEvent AppointmentDeleted;
        /// <summary>
        /// Raised by both ProcessWrite and ProcessBeforeAutoSave; a handler cannot tell which of
        /// the two called it.
        /// </summary>
        public event AppointmentEvent AppointmentSaved;

        /// <summary>
        /// True only after ProcessWrite has handed the connected appointment to AppointmentSaved
        /// subscribers; cleared by every ConnectItem.
        /// </summary>
        private bool m_saved = false;


		public ItemEventsClass(AddinExpress.MSO.ADXAddinModule module) : base(module)
		{
		}

        /// <summary>
        /// Attaches the base class to the new item and clears Saved, so the flag always describes
        /// the item connected last.
        /// </summary>
        public void ConnectItem(object item)
        {
            base.ConnectTo(item, false);
            m_saved = false;
        }

        public bool Saved
        {
            get { return m_saved; }
        }

		public override void ProcessAttachmentAdd(object attachment)
		{
			LogUtil.Log("ItemEvents.ProcessAttachmentAdd");
		}

		public override void ProcessAttachmentRead(object attachment)
		{
            LogUtil.Log("ItemEvents.ProcessAttachmentRead");
		}

		public override void ProcessBeforeAttachmentSave(object attachment, 
			AddinExpress.MSO.ADXCancelEventArgs e)
		{
            LogUtil.Log("ItemEvents.ProcessBeforeAttachmentSave");
		}

		public override void ProcessBeforeCheckNames(AddinExpress.MSO.ADXCancelEventArgs e)
		{
            LogUtil.Log("ItemEvents.ProcessBeforeCheckNames");
		}

		public override void ProcessClose(AddinExpress.MSO.ADXCancelEventArgs e)
		{
            LogUtil.Log("ItemEvents.ProcessClose");
		}

		public override void ProcessCustomAction(object action, object response, 
			AddinExpress.MSO.ADXCancelEventArgs e)
		{
            LogUtil.Log("ItemEvents.ProcessCustomAction");
		}

		public override void ProcessCustomPropertyChange(string name)
		{
            LogUtil.Log("ItemEvents.ProcessCustomPropertyChange");
		}

		public override void ProcessForward(object forward, 
			AddinExpress.MSO.ADXCancelEventArgs e)
		{
            LogUtil.Log("ItemEvents.ProcessForward");
		}

		public override void ProcessOpen(AddinExpress.MSO.ADXCancelEventArgs e)
		{
            LogUtil.Log("ItemEvents.ProcessOpen");
		}

		/// <summary>
		/// Property changes are neither logged nor reported.
		/// </summary>
		public override void ProcessPropertyChange(string name)
		{
		}

		public override void ProcessRead()
		{
            LogUtil.Log("ItemEvents.ProcessRead");
		}

		public override void ProcessReply(object response, 
			AddinExpress.MSO.ADXCancelEventArgs e)
		{
            LogUtil.Log("ItemEvents.ProcessReply");
		}

		public override void ProcessReplyAll(object response, 
			AddinExpress.MSO.ADXCancelEventArgs e)
		{
            LogUtil.Log("ItemEvents.ProcessReplyAll");
		}

		public override void ProcessSend(AddinExpress.MSO.ADXCancelEventArgs e)
		{
            LogUtil.Log("ItemEvents.ProcessSend");
		}

		/// <summary>
		/// Raises AppointmentSaved only when the handler is connected, the item is an appointment
		/// and at least one subscriber exists. Saved is set after the handlers return without
		/// throwing. With no subscriber, or for a non-appointment item, nothing is raised and Saved
		/// keeps its value. Any exception, including one from a handler, is logged and swallowed,
		/// so Outlook's save still proceeds.
		/// </summary>
		public override void ProcessWrite(AddinExpress.MSO.ADXCancelEventArgs e)
		{
            LogUtil.Log("ItemEvents.ProcessWrite");
            try
            {
                if (this.IsConnected)
                {
                    if (this.ItemObj is Outlook.AppointmentItem)
                    {
                        if (this.AppointmentSaved != null)
                        {
                            Outlook.AppointmentItem item = this.ItemObj as Outlook.AppointmentItem;
                            LogUtil.Log("ItemEvents.ProcessWrite Save appointment " + item.Subject);
                            this.AppointmentSaved(item);
                            m_saved = true;
                        }
                    }
                    else
                    {
                        LogUtil.Log("ProcessWrite:  Item is not appointment");
                    }
                }
                else
                {
                    LogUtil.Log("ProcessWrite:  Handler is not connected");
                }
            }
            catch (Exception x)
            {
                LogUtil.Log("ItemEvent.ProcessBeforeAutoSave Error: {0}", x.Message);
            }
		}

        
        /// <summary>
        /// Works on the item argument rather than ItemObj, so it reports whichever appointment
        /// Outlook is about to delete. Exceptions thrown by handlers are not caught here.
        /// </summary>
        public override void ProcessBeforeDelete(object item, ADXCancelEventArgs e)
        {
            LogUtil.Log("ItemEvent.BeforeDelete");
            if (item is Outlook.AppointmentItem && this.AppointmentDeleted != null)
            {
                Outlook.AppointmentItem appt = item as Outlook.AppointmentItem;
                AppointmentDeleted.Invoke(appt);
            }
        }

		public override void ProcessAttachmentRemove(object attachment)
		{
            LogUtil.Log("ItemEvents.ProcessAttachmentRemove");
		}

		public override void ProcessBeforeAttachmentAdd(object attachment, 
			AddinExpress.MSO.ADXCancelEventArgs e)
		{
            LogUtil.Log("ItemEvents.ProcessBeforeAttachmentAdd");
		}

		public override void ProcessBeforeAttachmentPreview(object attachment, 
			AddinExpress.MSO.ADXCancelEventArgs e)
		{
            LogUtil.Log("ItemEvents.ProcessBeforeAttachmentPreview");
		}

		public override void ProcessBeforeAttachmentRead(object attachment, 
			AddinExpress.MSO.ADXCancelEventArgs e)
		{
            LogUtil.Log("ItemEvents.ProcessBeforeAttachmentRead");
		}

		public override void ProcessBeforeAttachmentWriteToTempFile(object attachment, 
			AddinExpress.MSO.ADXCancelEventArgs e)
		{
            LogUtil.Log("ItemEvents.ProcessBeforeAttachmentWriteToTempFile");
		}

		public override void ProcessUnload()
		{
            LogUtil.Log("ItemEvents.ProcessUnload");
		}

		/// <summary>
		/// Runs the same checks and raises the same event as ProcessWrite, but leaves Saved
		/// unchanged, so an auto-save alone never marks the item as saved.
		/// </summary>
		public override void ProcessBeforeAutoSave(AddinExpress.MSO.ADXCancelEventArgs e)
		{
            LogUtil.Log("ItemEvents.ProcessBeforeAutoSave");
            try
            {
                if (this.IsConnected &&
                    this.ItemObj is Outlook.AppointmentItem 
                    && this.AppointmentSaved != null)
                {
                    Outlook.AppointmentItem item = this.ItemObj as Outlook.AppointmentItem;
                    this.AppointmentSaved(item);
                }
            }
            catch (Exception x)
            {
                LogUtil.Log("ItemEvent.ProcessBeforeAutoSave Error: {0}", x.Message);
            }
		}
	}
}
