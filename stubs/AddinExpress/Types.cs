// Stands in for the Add-in Express framework (AddinExpress.MSO, the host framework; plain):
// its delegates, event arguments, enums and the ribbon control interface.
using System;

namespace AddinExpress.MSO
{
    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);
    public delegate void ADXSendMessage_EventHandler(object sender, ADXSendMessageEventArgs e);
    public delegate void ADXClick_EventHandler(object sender);
    public delegate void ADXChange_EventHandler(object sender);
    public delegate void ADXOlInspector_EventHandler(object sender, object inspector, string folderName);
    public delegate void ADXOlExplorer_EventHandler(object sender, object explorer);
    public delegate void ADXOlExplorerBeforeFolderSwitch_EventHandler(object sender, ADXOlExplorerBeforeFolderSwitchEventArgs e);
    public delegate void ADXOlContextMenu_EventHandler(object sender, object commandBar, object target);
    public delegate void ADXOlContextMenuClose_EventHandler(object sender, ADXOlContextMenu contextMenu);
    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);

    /// <summary>The control a ribbon callback is about (here the ribbon control itself).</summary>
    public interface IRibbonControl { }

    public class ADXSendMessageEventArgs : EventArgs
    {
        public ADXSendMessageEventArgs(int message) { Message = message; }
        public int Message { get; }
    }

    public class ADXCancelEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public class ADXOlExplorerBeforeFolderSwitchEventArgs : ADXCancelEventArgs
    {
        public ADXOlExplorerBeforeFolderSwitchEventArgs(object newFolder) { NewFolder = newFolder; }
        public object NewFolder { get; }
    }

    public enum ADXMsoBarPosition { msoBarLeft = 0 }
    public enum ADXMsoBarProtection { adxMsoBarNoProtection = 0, msoBarNoProtection = 0 }
    public enum ADXMsoButtonStyle { msoButtonIcon = 1, msoButtonCaption = 2, msoButtonIconAndCaption = 3, msoButtonIconAndCaptionBelow = 11 }
    public enum ADXOLItemTypeAction { OlAlwaysEnabled = 0, OlInspectedItemClassOnly = 1 }
    public enum ADXOfficeHostApp { ohaOutlook = 1 }
    /// <summary>
    /// This enum has no members in this stub, unlike the library, which names the Outlook context
    /// menus, so ContextMenuClose only passes on the raw number Outlook gives.
    /// </summary>
    public enum ADXOlContextMenu { }
    [Flags] public enum ADXOlExplorerItemTypes { olMail = 1, olContact = 4 }
    [Flags] public enum ADXOlInspectorItemTypes { olInspectorMail = 1, olInspectorContact = 4 }
    [Flags] public enum ADXRibbons { msrOutlookMailRead = 1, msrOutlookMailCompose = 2, msrOutlookExplorer = 4 }
    public enum ADXRibbonXBoxStyle { adxbxHorizontal = 0, adxbxVertical = 1 }
    public enum ADXRibbonXControlSize { cxRegular = 0, cxLarge = 1 }
}
