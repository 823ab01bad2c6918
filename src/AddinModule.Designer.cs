using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using AddinExpress.MSO;

namespace CygnusAddIn
{
	/// <summary>
	///   Add-in Express Outlook Add-in Module
	/// </summary>
	public partial class AddinModule : ADXAddinModule
	{
		/// <summary>
		/// Image numbers index imageList1's key order; reordering those keys changes icons.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddinModule));
            this.adxOlExplorerStandard = new AddinExpress.MSO.ADXOlExplorerCommandBar(this.components);
            this.adxBtnMainNec = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.adxBtnMainDial = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnMainTransfer = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnMainConf = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxOutlookEvents = new AddinExpress.MSO.ADXOutlookAppEvents(this.components);
            this.adxCmdBarTools = new AddinExpress.MSO.ADXCommandBar(this.components);
            this.adxCmdBarCygnus = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
            this.adxBtnPops = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnConfig = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxOlInspectorStandard = new AddinExpress.MSO.ADXOlInspectorCommandBar(this.components);
            this.adxBtnInspectorDial = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnInspectorTransfer = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnInspectorConf = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxInspBarPresence = new AddinExpress.MSO.ADXOlInspectorCommandBar(this.components);
            this.btnPresenceNec = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.btnSetPresence = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.ilPresence = new System.Windows.Forms.ImageList(this.components);
            this.btnPresenceState = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxRTPresence = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRGPresence = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRBPresence = new AddinExpress.MSO.ADXRibbonBox(this.components);
            this.RBtnNec = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.ilLarge = new System.Windows.Forms.ImageList(this.components);
            this.RBtnSetPresence = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.RBtnPresenceState = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxExpContext = new AddinExpress.MSO.ADXContextMenu(this.components);
            this.adxCMNec = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
            this.adxCMDial = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
            this.adxBtnDial1 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnDial2 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnDial3 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnDial4 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnDial5 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnDial6 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnDial7 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnDial8 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCMTransfer = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
            this.adxCMSuper = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
            this.adxBtnSuper1 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnSuper2 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnSuper3 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnSuper4 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnSuper5 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnSuper6 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnSuper7 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnSuper8 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCMBlind = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
            this.adxBtnBlind1 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnBlind2 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnBlind3 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnBlind4 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnBlind5 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnBlind6 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnBlind7 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnBlind8 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCMConf = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
            this.adxBtnConf1 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnConf2 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnConf3 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnConf4 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnConf5 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnConf6 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnConf7 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnConf8 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBtnSpeed = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxRTNec = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRGNec = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRMDial = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRBDial1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBDial2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBDial3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBDial4 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBDial5 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBDial6 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBDial7 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBDial8 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBDrop = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRMTransfer = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRMSuper = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRBSuper1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBSuper2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBSuper3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBSuper4 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBSuper5 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBSuper6 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBSuper7 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBSuper8 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRMBlind = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRBBlind1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBBlind2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBBlind3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBBlind4 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBBlind5 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBBlind6 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBBlind7 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBBlind8 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRMConf = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRBConf1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBConf2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBConf3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBConf4 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBConf5 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBConf6 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBConf7 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBConf8 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBAbout = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBSettings = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRTContact = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRGContact = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRMContactDial = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRBContactDial1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactDial2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactDial3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactDial4 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactDial5 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactDial6 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactDial7 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactDial8 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactDrop = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRMContactTransfer = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRMContactSuper = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRBContactSuper1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactSuper2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactSuper3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactSuper4 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactSuper5 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactSuper6 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactSuper7 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactSuper8 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRMContactBlind = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRBContactBlind1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactBlind2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactBlind3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactBlind4 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactBlind5 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactBlind6 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactBlind7 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactBlind8 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRMContactConf = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRBContactConf1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactConf2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactConf3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactConf4 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactConf5 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactConf6 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactConf7 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBContactConf8 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRCMContact = new AddinExpress.MSO.ADXRibbonContextMenu(this.components);
            this.adxRCMNec = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRCMDial = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRibbonButton1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton4 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton5 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton6 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton7 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton8 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRCMConf = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRibbonButton9 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton10 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton11 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton12 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton13 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton14 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton15 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton16 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRCMTransfer = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRCMSuper = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRibbonButton17 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton18 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton19 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton20 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton21 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton22 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton23 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton24 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRCMBlind = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRibbonButton25 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton26 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton27 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton28 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton29 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton30 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton31 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton32 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRBSpeed = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRTCalendar = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRGCalPres = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.RBtnCalPres = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.RBtnApptPres = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRTUC = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRgUcPres = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.btnUcPresSet = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.btnUcCurPres = new AddinExpress.MSO.ADXRibbonButton(this.components);
            // 
            // adxOlExplorerStandard
            // 
            resources.ApplyResources(this.adxOlExplorerStandard, "adxOlExplorerStandard");
            this.adxOlExplorerStandard.CommandBarTag = "aecbf2a5-3d10-43fe-8a27-00bf8851aeab";
            this.adxOlExplorerStandard.Controls.Add(this.adxBtnMainNec);
            this.adxOlExplorerStandard.Controls.Add(this.adxBtnMainDial);
            this.adxOlExplorerStandard.Controls.Add(this.adxBtnMainTransfer);
            this.adxOlExplorerStandard.Controls.Add(this.adxBtnMainConf);
            this.adxOlExplorerStandard.ItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxOlExplorerStandard.Position = AddinExpress.MSO.ADXMsoBarPosition.msoBarLeft;
            this.adxOlExplorerStandard.Temporary = true;
            this.adxOlExplorerStandard.UpdateCounter = 12;
            // 
            // adxBtnMainNec
            // 
            resources.ApplyResources(this.adxBtnMainNec, "adxBtnMainNec");
            this.adxBtnMainNec.ControlTag = "7aedfc4e-0f95-4745-b3fd-92ad5148819d";
            this.adxBtnMainNec.Image = 7;
            this.adxBtnMainNec.ImageList = this.imageList1;
            this.adxBtnMainNec.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnMainNec.OlExplorerItemTypes = ((AddinExpress.MSO.ADXOlExplorerItemTypes)(255));
            this.adxBtnMainNec.OlInspectorItemTypes = ((AddinExpress.MSO.ADXOlInspectorItemTypes)(0));
            this.adxBtnMainNec.OlItemTypeAction = AddinExpress.MSO.ADXOLItemTypeAction.OlAlwaysEnabled;
            this.adxBtnMainNec.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaptionBelow;
            this.adxBtnMainNec.Temporary = true;
            this.adxBtnMainNec.UpdateCounter = 11;
            this.adxBtnMainNec.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxBtnMainNec_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList1.Images.SetKeyName(0, "Console.ico");
            this.imageList1.Images.SetKeyName(1, "OutlookDial20.png");
            this.imageList1.Images.SetKeyName(2, "OutlookNumber16.png");
            this.imageList1.Images.SetKeyName(3, "OutlookConference16.png");
            this.imageList1.Images.SetKeyName(4, "OutlookTransfer16.png");
            this.imageList1.Images.SetKeyName(5, "icon_NEC16.gif");
            this.imageList1.Images.SetKeyName(6, "OutlookEndCall16.png");
            this.imageList1.Images.SetKeyName(7, "OutlookSettings16.png");
            // 
            // adxBtnMainDial
            // 
            this.adxBtnMainDial.BeginGroup = true;
            this.adxBtnMainDial.ControlTag = "3ff086ef-d6c8-4007-a65d-7f2424967155";
            this.adxBtnMainDial.Image = 1;
            this.adxBtnMainDial.ImageList = this.imageList1;
            this.adxBtnMainDial.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxBtnMainDial.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnMainDial.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnMainDial.OlItemTypeAction = AddinExpress.MSO.ADXOLItemTypeAction.OlAlwaysEnabled;
            this.adxBtnMainDial.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIcon;
            this.adxBtnMainDial.Tag = "0";
            this.adxBtnMainDial.Temporary = true;
            this.adxBtnMainDial.UpdateCounter = 14;
            this.adxBtnMainDial.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxBtnMainDial_Click);
            // 
            // adxBtnMainTransfer
            // 
            this.adxBtnMainTransfer.ControlTag = "7492a483-c171-4682-9ccc-da96567a9f93";
            this.adxBtnMainTransfer.Image = 4;
            this.adxBtnMainTransfer.ImageList = this.imageList1;
            this.adxBtnMainTransfer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxBtnMainTransfer.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnMainTransfer.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnMainTransfer.OlItemTypeAction = AddinExpress.MSO.ADXOLItemTypeAction.OlAlwaysEnabled;
            this.adxBtnMainTransfer.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIcon;
            this.adxBtnMainTransfer.Tag = "1";
            this.adxBtnMainTransfer.Temporary = true;
            resources.ApplyResources(this.adxBtnMainTransfer, "adxBtnMainTransfer");
            this.adxBtnMainTransfer.UpdateCounter = 22;
            this.adxBtnMainTransfer.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxBtnMainTransfer_Click);
            // 
            // adxBtnMainConf
            // 
            this.adxBtnMainConf.ControlTag = "38eef174-a71e-4b77-8369-dd0f1e4bffaf";
            this.adxBtnMainConf.Image = 3;
            this.adxBtnMainConf.ImageList = this.imageList1;
            this.adxBtnMainConf.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxBtnMainConf.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnMainConf.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnMainConf.OlItemTypeAction = AddinExpress.MSO.ADXOLItemTypeAction.OlAlwaysEnabled;
            this.adxBtnMainConf.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIcon;
            this.adxBtnMainConf.Tag = "2";
            this.adxBtnMainConf.Temporary = true;
            resources.ApplyResources(this.adxBtnMainConf, "adxBtnMainConf");
            this.adxBtnMainConf.UpdateCounter = 21;
            this.adxBtnMainConf.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxBtnMainConf_Click);
            // 
            // adxCmdBarTools
            // 
            resources.ApplyResources(this.adxCmdBarTools, "adxCmdBarTools");
            this.adxCmdBarTools.CommandBarTag = "c9472f32-7ce2-4cc6-8efb-a57364b57438";
            this.adxCmdBarTools.Controls.Add(this.adxCmdBarCygnus);
            this.adxCmdBarTools.Controls.Add(this.adxBtnConfig);
            this.adxCmdBarTools.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
            this.adxCmdBarTools.Temporary = true;
            this.adxCmdBarTools.UpdateCounter = 11;
            // 
            // adxCmdBarCygnus
            // 
            resources.ApplyResources(this.adxCmdBarCygnus, "adxCmdBarCygnus");
            this.adxCmdBarCygnus.Controls.Add(this.adxBtnPops);
            this.adxCmdBarCygnus.ControlTag = "74774dbe-8394-4505-9ef1-aba4ceac129b";
            this.adxCmdBarCygnus.OlExplorerItemTypes = ((AddinExpress.MSO.ADXOlExplorerItemTypes)(255));
            this.adxCmdBarCygnus.OlInspectorItemTypes = ((AddinExpress.MSO.ADXOlInspectorItemTypes)(0));
            this.adxCmdBarCygnus.Temporary = true;
            this.adxCmdBarCygnus.UpdateCounter = 12;
            this.adxCmdBarCygnus.Visible = false;
            // 
            // adxBtnPops
            // 
            resources.ApplyResources(this.adxBtnPops, "adxBtnPops");
            this.adxBtnPops.ControlTag = "dd2993aa-285e-49e6-bc83-47919e5927c5";
            this.adxBtnPops.Image = 7;
            this.adxBtnPops.ImageList = this.imageList1;
            this.adxBtnPops.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnPops.Temporary = true;
            this.adxBtnPops.UpdateCounter = 6;
            this.adxBtnPops.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxBtnPops_Click);
            // 
            // adxBtnConfig
            // 
            resources.ApplyResources(this.adxBtnConfig, "adxBtnConfig");
            this.adxBtnConfig.ControlTag = "cdbf1fb8-95fa-435e-84d9-19e6f71cbda4";
            this.adxBtnConfig.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnConfig.OlExplorerItemTypes = ((AddinExpress.MSO.ADXOlExplorerItemTypes)(255));
            this.adxBtnConfig.Temporary = true;
            this.adxBtnConfig.UpdateCounter = 8;
            this.adxBtnConfig.Visible = false;
            this.adxBtnConfig.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxBtnPops_Click);
            // 
            // adxOlInspectorStandard
            // 
            resources.ApplyResources(this.adxOlInspectorStandard, "adxOlInspectorStandard");
            this.adxOlInspectorStandard.CommandBarTag = "38e655d3-7ef4-4ba2-b4b7-896cc0cf3c00";
            this.adxOlInspectorStandard.Controls.Add(this.adxBtnInspectorDial);
            this.adxOlInspectorStandard.Controls.Add(this.adxBtnInspectorTransfer);
            this.adxOlInspectorStandard.Controls.Add(this.adxBtnInspectorConf);
            this.adxOlInspectorStandard.ItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxOlInspectorStandard.Temporary = true;
            this.adxOlInspectorStandard.UpdateCounter = 15;
            this.adxOlInspectorStandard.UseForRibbon = true;
            // 
            // adxBtnInspectorDial
            // 
            this.adxBtnInspectorDial.BeginGroup = true;
            this.adxBtnInspectorDial.ControlTag = "b3f2ebe9-29cb-4888-b615-d4929da6d176";
            this.adxBtnInspectorDial.Image = 1;
            this.adxBtnInspectorDial.ImageList = this.imageList1;
            this.adxBtnInspectorDial.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxBtnInspectorDial.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnInspectorDial.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnInspectorDial.OlItemTypeAction = AddinExpress.MSO.ADXOLItemTypeAction.OlAlwaysEnabled;
            this.adxBtnInspectorDial.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIcon;
            this.adxBtnInspectorDial.Tag = "0";
            this.adxBtnInspectorDial.Temporary = true;
            resources.ApplyResources(this.adxBtnInspectorDial, "adxBtnInspectorDial");
            this.adxBtnInspectorDial.UpdateCounter = 18;
            this.adxBtnInspectorDial.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxBtnInspectorDial_Click);
            // 
            // adxBtnInspectorTransfer
            // 
            this.adxBtnInspectorTransfer.ControlTag = "5edfcf3e-56c5-4d58-9583-ba51c1f63409";
            this.adxBtnInspectorTransfer.Image = 4;
            this.adxBtnInspectorTransfer.ImageList = this.imageList1;
            this.adxBtnInspectorTransfer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxBtnInspectorTransfer.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnInspectorTransfer.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnInspectorTransfer.OlItemTypeAction = AddinExpress.MSO.ADXOLItemTypeAction.OlAlwaysEnabled;
            this.adxBtnInspectorTransfer.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIcon;
            this.adxBtnInspectorTransfer.Tag = "1";
            this.adxBtnInspectorTransfer.Temporary = true;
            resources.ApplyResources(this.adxBtnInspectorTransfer, "adxBtnInspectorTransfer");
            this.adxBtnInspectorTransfer.UpdateCounter = 15;
            this.adxBtnInspectorTransfer.Visible = false;
            this.adxBtnInspectorTransfer.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxBtnInspectorTransfer_Click);
            // 
            // adxBtnInspectorConf
            // 
            this.adxBtnInspectorConf.ControlTag = "a5461031-9c53-48c6-a940-937c9fee2a06";
            this.adxBtnInspectorConf.Image = 3;
            this.adxBtnInspectorConf.ImageList = this.imageList1;
            this.adxBtnInspectorConf.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxBtnInspectorConf.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnInspectorConf.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnInspectorConf.OlItemTypeAction = AddinExpress.MSO.ADXOLItemTypeAction.OlAlwaysEnabled;
            this.adxBtnInspectorConf.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIcon;
            this.adxBtnInspectorConf.Tag = "2";
            this.adxBtnInspectorConf.Temporary = true;
            resources.ApplyResources(this.adxBtnInspectorConf, "adxBtnInspectorConf");
            this.adxBtnInspectorConf.UpdateCounter = 15;
            this.adxBtnInspectorConf.Visible = false;
            this.adxBtnInspectorConf.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxBtnInspectorConf_Click);
            // 
            // adxInspBarPresence
            // 
            resources.ApplyResources(this.adxInspBarPresence, "adxInspBarPresence");
            this.adxInspBarPresence.CommandBarTag = "24355005-5fed-4fb3-8674-094e41a7f515";
            this.adxInspBarPresence.Controls.Add(this.btnPresenceNec);
            this.adxInspBarPresence.Controls.Add(this.btnSetPresence);
            this.adxInspBarPresence.Controls.Add(this.btnPresenceState);
            this.adxInspBarPresence.ItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorContact;
            this.adxInspBarPresence.Temporary = true;
            this.adxInspBarPresence.UpdateCounter = 17;
            // 
            // btnPresenceNec
            // 
            resources.ApplyResources(this.btnPresenceNec, "btnPresenceNec");
            this.btnPresenceNec.ControlTag = "3e07eee1-1ea5-4725-b2d4-ec642699693c";
            this.btnPresenceNec.ImageList = this.imageList1;
            this.btnPresenceNec.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPresenceNec.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olContact;
            this.btnPresenceNec.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorContact;
            this.btnPresenceNec.OlItemTypeAction = AddinExpress.MSO.ADXOLItemTypeAction.OlInspectedItemClassOnly;
            this.btnPresenceNec.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIcon;
            this.btnPresenceNec.Temporary = true;
            this.btnPresenceNec.UpdateCounter = 16;
            this.btnPresenceNec.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.btnPresenceNec_Click);
            // 
            // btnSetPresence
            // 
            resources.ApplyResources(this.btnSetPresence, "btnSetPresence");
            this.btnSetPresence.ControlTag = "7908567a-6bfe-4cf0-8c12-abeefcd67335";
            this.btnSetPresence.ImageList = this.ilPresence;
            this.btnSetPresence.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnSetPresence.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olContact;
            this.btnSetPresence.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorContact;
            this.btnSetPresence.OlItemTypeAction = AddinExpress.MSO.ADXOLItemTypeAction.OlInspectedItemClassOnly;
            this.btnSetPresence.Temporary = true;
            this.btnSetPresence.UpdateCounter = 13;
            this.btnSetPresence.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.btnSetPresence_Click);
            // 
            // ilPresence
            // 
            this.ilPresence.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilPresence.ImageStream")));
            this.ilPresence.TransparentColor = System.Drawing.Color.Transparent;
            this.ilPresence.Images.SetKeyName(0, "InOffice_16.png");
            this.ilPresence.Images.SetKeyName(1, "Vacation16.png");
            this.ilPresence.Images.SetKeyName(2, "BusinessTravel16.png");
            this.ilPresence.Images.SetKeyName(3, "Meeting16.png");
            this.ilPresence.Images.SetKeyName(4, "Lunch16.png");
            this.ilPresence.Images.SetKeyName(5, "Sick16.png");
            this.ilPresence.Images.SetKeyName(6, "GoneForTheDay16.png");
            this.ilPresence.Images.SetKeyName(7, "OutOfOffice16.png");
            this.ilPresence.Images.SetKeyName(8, "Unavailable16.png");
            this.ilPresence.Images.SetKeyName(9, "UserDefined1.png");
            this.ilPresence.Images.SetKeyName(10, "UserDefined2.png");
            this.ilPresence.Images.SetKeyName(11, "UserDefined3.png");
            this.ilPresence.Images.SetKeyName(12, "UserDefined4.png");
            this.ilPresence.Images.SetKeyName(13, "Unknown16.png");
            // 
            // btnPresenceState
            // 
            resources.ApplyResources(this.btnPresenceState, "btnPresenceState");
            this.btnPresenceState.ControlTag = "0f28eb8a-a505-483d-9e54-e0f3fcdde680";
            this.btnPresenceState.ImageList = this.ilPresence;
            this.btnPresenceState.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnPresenceState.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olContact;
            this.btnPresenceState.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorContact;
            this.btnPresenceState.OlItemTypeAction = AddinExpress.MSO.ADXOLItemTypeAction.OlInspectedItemClassOnly;
            this.btnPresenceState.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.btnPresenceState.Temporary = true;
            this.btnPresenceState.UpdateCounter = 16;
            // 
            // adxRTPresence
            // 
            resources.ApplyResources(this.adxRTPresence, "adxRTPresence");
            this.adxRTPresence.Controls.Add(this.adxRGPresence);
            this.adxRTPresence.Id = "adxRibbonTab_f6947da64c84499bb5467865c0985231";
            this.adxRTPresence.IdMso = "TabAppointment";
            this.adxRTPresence.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailRead;
            // 
            // adxRGPresence
            // 
            resources.ApplyResources(this.adxRGPresence, "adxRGPresence");
            this.adxRGPresence.Controls.Add(this.adxRBPresence);
            this.adxRGPresence.Id = "adxRGPresence_2aa96bc224944651a1983828faa1bac7";
            this.adxRGPresence.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRGPresence.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailRead;
            // 
            // adxRBPresence
            // 
            this.adxRBPresence.BoxStyle = AddinExpress.MSO.ADXRibbonXBoxStyle.adxbxVertical;
            this.adxRBPresence.Controls.Add(this.RBtnNec);
            this.adxRBPresence.Controls.Add(this.RBtnSetPresence);
            this.adxRBPresence.Controls.Add(this.RBtnPresenceState);
            this.adxRBPresence.Id = "adxRBPresence_2c8462d2a513414197a2d67cbe6955f4";
            this.adxRBPresence.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailRead;
            // 
            // RBtnNec
            // 
            this.RBtnNec.Id = "adxRBtnNec_f9c0c5a6a21d4fb985ed8b12bd7d816a";
            this.RBtnNec.Image = 0;
            this.RBtnNec.ImageList = this.ilLarge;
            this.RBtnNec.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.RBtnNec.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailRead;
            resources.ApplyResources(this.RBtnNec, "RBtnNec");
            this.RBtnNec.ShowCaption = false;
            this.RBtnNec.Size = AddinExpress.MSO.ADXRibbonXControlSize.cxLarge;
            this.RBtnNec.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.RBtnNec_OnClick);
            // 
            // ilLarge
            // 
            this.ilLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilLarge.ImageStream")));
            this.ilLarge.TransparentColor = System.Drawing.Color.Magenta;
            this.ilLarge.Images.SetKeyName(0, "icon_NEC48.gif");
            this.ilLarge.Images.SetKeyName(1, "OutlookDial20.png");
            this.ilLarge.Images.SetKeyName(2, "OutlookConference16.png");
            this.ilLarge.Images.SetKeyName(3, "OutlookTransfer16.png");
            this.ilLarge.Images.SetKeyName(4, "OutlookEndCall16.png");
            // 
            // RBtnSetPresence
            // 
            resources.ApplyResources(this.RBtnSetPresence, "RBtnSetPresence");
            this.RBtnSetPresence.Id = "adxRBtnSetPresence_db68be7239db4fc7af3f59b49fda72d5";
            this.RBtnSetPresence.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.RBtnSetPresence.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailRead;
            this.RBtnSetPresence.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.RBtnSetPresence_OnClick);
            // 
            // RBtnPresenceState
            // 
            resources.ApplyResources(this.RBtnPresenceState, "RBtnPresenceState");
            this.RBtnPresenceState.Id = "adxRBtnCurPresence_db68be7239db4fc7af3f59b49fda72d5";
            this.RBtnPresenceState.ImageList = this.ilPresence;
            this.RBtnPresenceState.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.RBtnPresenceState.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailRead;
            // 
            // adxExpContext
            // 
            resources.ApplyResources(this.adxExpContext, "adxExpContext");
            this.adxExpContext.CommandBarTag = "5080b4f2-ed87-49a8-b484-b1c8c6fbf212";
            this.adxExpContext.Controls.Add(this.adxCMNec);
            this.adxExpContext.SupportedApp = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
            this.adxExpContext.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
            this.adxExpContext.Temporary = true;
            this.adxExpContext.UpdateCounter = 11;
            // 
            // adxCMNec
            // 
            this.adxCMNec.AfterID = CALL_CONTACT_ID;
            this.adxCMNec.BeginGroup = true;
            resources.ApplyResources(this.adxCMNec, "adxCMNec");
            this.adxCMNec.Controls.Add(this.adxCMDial);
            this.adxCMNec.Controls.Add(this.adxCMTransfer);
            this.adxCMNec.Controls.Add(this.adxCMConf);
            this.adxCMNec.Controls.Add(this.adxBtnSpeed);
            this.adxCMNec.ControlTag = "ae1c0897-b43f-4cb3-97e8-0508b26cfb8d";
            this.adxCMNec.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxCMNec.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxCMNec.Temporary = true;
            this.adxCMNec.UpdateCounter = 8;
            // 
            // adxCMDial
            // 
            resources.ApplyResources(this.adxCMDial, "adxCMDial");
            this.adxCMDial.Controls.Add(this.adxBtnDial1);
            this.adxCMDial.Controls.Add(this.adxBtnDial2);
            this.adxCMDial.Controls.Add(this.adxBtnDial3);
            this.adxCMDial.Controls.Add(this.adxBtnDial4);
            this.adxCMDial.Controls.Add(this.adxBtnDial5);
            this.adxCMDial.Controls.Add(this.adxBtnDial6);
            this.adxCMDial.Controls.Add(this.adxBtnDial7);
            this.adxCMDial.Controls.Add(this.adxBtnDial8);
            this.adxCMDial.ControlTag = "f40056dc-4d41-42ad-a9fb-ded66ebdac3c";
            this.adxCMDial.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxCMDial.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxCMDial.Temporary = true;
            this.adxCMDial.UpdateCounter = 4;
            // 
            // adxBtnDial1
            // 
            this.adxBtnDial1.ControlTag = "86ca7613-95fa-44b7-b85e-abf8d4a684f1";
            this.adxBtnDial1.Image = 2;
            this.adxBtnDial1.ImageList = this.imageList1;
            this.adxBtnDial1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnDial1.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnDial1.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnDial1.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnDial1.Temporary = true;
            this.adxBtnDial1.UpdateCounter = 8;
            this.adxBtnDial1.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnDial2
            // 
            this.adxBtnDial2.ControlTag = "0f625b06-f52b-452c-966e-e365e1759ace";
            this.adxBtnDial2.Image = 2;
            this.adxBtnDial2.ImageList = this.imageList1;
            this.adxBtnDial2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnDial2.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnDial2.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnDial2.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnDial2.Temporary = true;
            this.adxBtnDial2.UpdateCounter = 5;
            this.adxBtnDial2.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnDial3
            // 
            this.adxBtnDial3.ControlTag = "c7bbc296-d39c-4ca3-b905-497db9c5a969";
            this.adxBtnDial3.Image = 2;
            this.adxBtnDial3.ImageList = this.imageList1;
            this.adxBtnDial3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnDial3.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnDial3.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnDial3.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnDial3.Temporary = true;
            this.adxBtnDial3.UpdateCounter = 5;
            this.adxBtnDial3.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnDial4
            // 
            this.adxBtnDial4.ControlTag = "8d704855-1f00-4626-964d-278639bc4571";
            this.adxBtnDial4.Image = 2;
            this.adxBtnDial4.ImageList = this.imageList1;
            this.adxBtnDial4.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnDial4.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnDial4.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnDial4.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnDial4.Temporary = true;
            this.adxBtnDial4.UpdateCounter = 6;
            this.adxBtnDial4.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnDial5
            // 
            this.adxBtnDial5.ControlTag = "1040f344-a091-4f76-b1e2-3a60a00c292c";
            this.adxBtnDial5.Image = 2;
            this.adxBtnDial5.ImageList = this.imageList1;
            this.adxBtnDial5.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnDial5.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnDial5.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnDial5.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnDial5.Temporary = true;
            this.adxBtnDial5.UpdateCounter = 6;
            this.adxBtnDial5.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnDial6
            // 
            this.adxBtnDial6.ControlTag = "4185a99e-6332-4d26-9111-1d556b059bbf";
            this.adxBtnDial6.Image = 2;
            this.adxBtnDial6.ImageList = this.imageList1;
            this.adxBtnDial6.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnDial6.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnDial6.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnDial6.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnDial6.Temporary = true;
            this.adxBtnDial6.UpdateCounter = 6;
            this.adxBtnDial6.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnDial7
            // 
            this.adxBtnDial7.ControlTag = "f0aaf998-dcf1-4701-bb40-e6020121a737";
            this.adxBtnDial7.Image = 2;
            this.adxBtnDial7.ImageList = this.imageList1;
            this.adxBtnDial7.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnDial7.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnDial7.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnDial7.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnDial7.Temporary = true;
            this.adxBtnDial7.UpdateCounter = 6;
            this.adxBtnDial7.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnDial8
            // 
            this.adxBtnDial8.ControlTag = "b43b611b-d019-4472-ac3a-ac63749ec9b9";
            this.adxBtnDial8.Image = 2;
            this.adxBtnDial8.ImageList = this.imageList1;
            this.adxBtnDial8.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnDial8.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnDial8.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnDial8.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnDial8.Temporary = true;
            this.adxBtnDial8.UpdateCounter = 6;
            this.adxBtnDial8.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxCMTransfer
            // 
            resources.ApplyResources(this.adxCMTransfer, "adxCMTransfer");
            this.adxCMTransfer.Controls.Add(this.adxCMSuper);
            this.adxCMTransfer.Controls.Add(this.adxCMBlind);
            this.adxCMTransfer.ControlTag = "f062c8c6-298b-49f6-ac95-9eaf533ceefb";
            this.adxCMTransfer.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxCMTransfer.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxCMTransfer.Temporary = true;
            this.adxCMTransfer.UpdateCounter = 4;
            // 
            // adxCMSuper
            // 
            resources.ApplyResources(this.adxCMSuper, "adxCMSuper");
            this.adxCMSuper.Controls.Add(this.adxBtnSuper1);
            this.adxCMSuper.Controls.Add(this.adxBtnSuper2);
            this.adxCMSuper.Controls.Add(this.adxBtnSuper3);
            this.adxCMSuper.Controls.Add(this.adxBtnSuper4);
            this.adxCMSuper.Controls.Add(this.adxBtnSuper5);
            this.adxCMSuper.Controls.Add(this.adxBtnSuper6);
            this.adxCMSuper.Controls.Add(this.adxBtnSuper7);
            this.adxCMSuper.Controls.Add(this.adxBtnSuper8);
            this.adxCMSuper.ControlTag = "490378ca-ffba-472d-849a-77a161807044";
            this.adxCMSuper.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxCMSuper.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxCMSuper.Temporary = true;
            this.adxCMSuper.UpdateCounter = 4;
            // 
            // adxBtnSuper1
            // 
            this.adxBtnSuper1.ControlTag = "1707892f-0de3-4969-beeb-5302e29585ef";
            this.adxBtnSuper1.Image = 4;
            this.adxBtnSuper1.ImageList = this.imageList1;
            this.adxBtnSuper1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnSuper1.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnSuper1.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnSuper1.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnSuper1.Temporary = true;
            this.adxBtnSuper1.UpdateCounter = 10;
            this.adxBtnSuper1.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnSuper2
            // 
            this.adxBtnSuper2.ControlTag = "7f44f97a-e885-4eb5-9bf0-8b85c17d0be5";
            this.adxBtnSuper2.Image = 4;
            this.adxBtnSuper2.ImageList = this.imageList1;
            this.adxBtnSuper2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnSuper2.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnSuper2.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnSuper2.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnSuper2.Temporary = true;
            this.adxBtnSuper2.UpdateCounter = 6;
            this.adxBtnSuper2.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnSuper3
            // 
            this.adxBtnSuper3.ControlTag = "d16f5040-98e2-49af-8d8f-191b4b89af31";
            this.adxBtnSuper3.Image = 4;
            this.adxBtnSuper3.ImageList = this.imageList1;
            this.adxBtnSuper3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnSuper3.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnSuper3.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnSuper3.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnSuper3.Temporary = true;
            this.adxBtnSuper3.UpdateCounter = 6;
            this.adxBtnSuper3.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnSuper4
            // 
            this.adxBtnSuper4.ControlTag = "217db32c-476a-4e93-bc3f-0b0bf921a4d9";
            this.adxBtnSuper4.Image = 4;
            this.adxBtnSuper4.ImageList = this.imageList1;
            this.adxBtnSuper4.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnSuper4.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnSuper4.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnSuper4.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnSuper4.Temporary = true;
            this.adxBtnSuper4.UpdateCounter = 6;
            this.adxBtnSuper4.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnSuper5
            // 
            this.adxBtnSuper5.ControlTag = "ae2fda5f-77bf-4b27-a265-e83d2febccea";
            this.adxBtnSuper5.Image = 4;
            this.adxBtnSuper5.ImageList = this.imageList1;
            this.adxBtnSuper5.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnSuper5.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnSuper5.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnSuper5.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnSuper5.Temporary = true;
            this.adxBtnSuper5.UpdateCounter = 6;
            this.adxBtnSuper5.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnSuper6
            // 
            this.adxBtnSuper6.ControlTag = "9317f53c-bfe4-42fb-8d9e-f4fd0179da5f";
            this.adxBtnSuper6.Image = 4;
            this.adxBtnSuper6.ImageList = this.imageList1;
            this.adxBtnSuper6.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnSuper6.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnSuper6.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnSuper6.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnSuper6.Temporary = true;
            this.adxBtnSuper6.UpdateCounter = 6;
            this.adxBtnSuper6.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnSuper7
            // 
            this.adxBtnSuper7.ControlTag = "b557daf4-bf69-4833-8d2e-18c44b1b414e";
            this.adxBtnSuper7.Image = 4;
            this.adxBtnSuper7.ImageList = this.imageList1;
            this.adxBtnSuper7.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnSuper7.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnSuper7.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnSuper7.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnSuper7.Temporary = true;
            this.adxBtnSuper7.UpdateCounter = 6;
            this.adxBtnSuper7.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnSuper8
            // 
            this.adxBtnSuper8.ControlTag = "6efcbd12-8e90-4445-b5fc-777f3a2ff0ae";
            this.adxBtnSuper8.Image = 4;
            this.adxBtnSuper8.ImageList = this.imageList1;
            this.adxBtnSuper8.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnSuper8.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnSuper8.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnSuper8.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnSuper8.Temporary = true;
            this.adxBtnSuper8.UpdateCounter = 6;
            this.adxBtnSuper8.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxCMBlind
            // 
            resources.ApplyResources(this.adxCMBlind, "adxCMBlind");
            this.adxCMBlind.Controls.Add(this.adxBtnBlind1);
            this.adxCMBlind.Controls.Add(this.adxBtnBlind2);
            this.adxCMBlind.Controls.Add(this.adxBtnBlind3);
            this.adxCMBlind.Controls.Add(this.adxBtnBlind4);
            this.adxCMBlind.Controls.Add(this.adxBtnBlind5);
            this.adxCMBlind.Controls.Add(this.adxBtnBlind6);
            this.adxCMBlind.Controls.Add(this.adxBtnBlind7);
            this.adxCMBlind.Controls.Add(this.adxBtnBlind8);
            this.adxCMBlind.ControlTag = "6c484974-addf-4f5b-881b-f115d4bc0f5b";
            this.adxCMBlind.Temporary = true;
            this.adxCMBlind.UpdateCounter = 2;
            // 
            // adxBtnBlind1
            // 
            this.adxBtnBlind1.ControlTag = "21962ad3-bb1a-4f6b-8607-854f8d41de7e";
            this.adxBtnBlind1.Image = 4;
            this.adxBtnBlind1.ImageList = this.imageList1;
            this.adxBtnBlind1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnBlind1.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnBlind1.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnBlind1.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnBlind1.Temporary = true;
            this.adxBtnBlind1.UpdateCounter = 6;
            this.adxBtnBlind1.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnBlind2
            // 
            this.adxBtnBlind2.ControlTag = "4e980358-c362-46ec-af9e-8c50212ac582";
            this.adxBtnBlind2.Image = 4;
            this.adxBtnBlind2.ImageList = this.imageList1;
            this.adxBtnBlind2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnBlind2.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnBlind2.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnBlind2.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnBlind2.Temporary = true;
            this.adxBtnBlind2.UpdateCounter = 6;
            this.adxBtnBlind2.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnBlind3
            // 
            this.adxBtnBlind3.ControlTag = "5b493079-dbb7-4216-b5fe-1667f903d7f4";
            this.adxBtnBlind3.Image = 4;
            this.adxBtnBlind3.ImageList = this.imageList1;
            this.adxBtnBlind3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnBlind3.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnBlind3.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnBlind3.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnBlind3.Temporary = true;
            this.adxBtnBlind3.UpdateCounter = 6;
            this.adxBtnBlind3.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnBlind4
            // 
            this.adxBtnBlind4.ControlTag = "95a85c10-f835-4892-9f83-8a5ec28f3b79";
            this.adxBtnBlind4.Image = 4;
            this.adxBtnBlind4.ImageList = this.imageList1;
            this.adxBtnBlind4.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnBlind4.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnBlind4.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnBlind4.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnBlind4.Temporary = true;
            this.adxBtnBlind4.UpdateCounter = 6;
            this.adxBtnBlind4.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnBlind5
            // 
            this.adxBtnBlind5.ControlTag = "3a0ea13e-3437-47df-a5a9-dac401fab42f";
            this.adxBtnBlind5.Image = 4;
            this.adxBtnBlind5.ImageList = this.imageList1;
            this.adxBtnBlind5.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnBlind5.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnBlind5.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnBlind5.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnBlind5.Temporary = true;
            this.adxBtnBlind5.UpdateCounter = 6;
            this.adxBtnBlind5.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnBlind6
            // 
            resources.ApplyResources(this.adxBtnBlind6, "adxBtnBlind6");
            this.adxBtnBlind6.ControlTag = "ad832673-c6b2-44c9-97f6-1e95aa8ca30c";
            this.adxBtnBlind6.Image = 4;
            this.adxBtnBlind6.ImageList = this.imageList1;
            this.adxBtnBlind6.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnBlind6.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnBlind6.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnBlind6.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnBlind6.Temporary = true;
            this.adxBtnBlind6.UpdateCounter = 5;
            this.adxBtnBlind6.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnBlind7
            // 
            this.adxBtnBlind7.ControlTag = "d89b21d9-d476-4f82-afd4-e25b6d58a433";
            this.adxBtnBlind7.Image = 4;
            this.adxBtnBlind7.ImageList = this.imageList1;
            this.adxBtnBlind7.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnBlind7.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnBlind7.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnBlind7.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnBlind7.Temporary = true;
            this.adxBtnBlind7.UpdateCounter = 6;
            this.adxBtnBlind7.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnBlind8
            // 
            this.adxBtnBlind8.ControlTag = "e5197655-acc7-4ad1-8451-04c018cc8d7b";
            this.adxBtnBlind8.Image = 4;
            this.adxBtnBlind8.ImageList = this.imageList1;
            this.adxBtnBlind8.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnBlind8.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnBlind8.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnBlind8.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnBlind8.Temporary = true;
            this.adxBtnBlind8.UpdateCounter = 6;
            this.adxBtnBlind8.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxCMConf
            // 
            resources.ApplyResources(this.adxCMConf, "adxCMConf");
            this.adxCMConf.Controls.Add(this.adxBtnConf1);
            this.adxCMConf.Controls.Add(this.adxBtnConf2);
            this.adxCMConf.Controls.Add(this.adxBtnConf3);
            this.adxCMConf.Controls.Add(this.adxBtnConf4);
            this.adxCMConf.Controls.Add(this.adxBtnConf5);
            this.adxCMConf.Controls.Add(this.adxBtnConf6);
            this.adxCMConf.Controls.Add(this.adxBtnConf7);
            this.adxCMConf.Controls.Add(this.adxBtnConf8);
            this.adxCMConf.ControlTag = "466e6f7a-387a-45fb-9d8b-063b9642f113";
            this.adxCMConf.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxCMConf.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxCMConf.Temporary = true;
            this.adxCMConf.UpdateCounter = 4;
            // 
            // adxBtnConf1
            // 
            this.adxBtnConf1.ControlTag = "429734c5-8b93-4c43-b8d4-922ee6b5e880";
            this.adxBtnConf1.Image = 3;
            this.adxBtnConf1.ImageList = this.imageList1;
            this.adxBtnConf1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnConf1.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnConf1.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnConf1.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnConf1.Temporary = true;
            this.adxBtnConf1.UpdateCounter = 9;
            this.adxBtnConf1.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnConf2
            // 
            this.adxBtnConf2.ControlTag = "774582fd-6f1f-48cf-8c39-cfbe6c9ca19b";
            this.adxBtnConf2.Image = 3;
            this.adxBtnConf2.ImageList = this.imageList1;
            this.adxBtnConf2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnConf2.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnConf2.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnConf2.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnConf2.Temporary = true;
            this.adxBtnConf2.UpdateCounter = 6;
            this.adxBtnConf2.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnConf3
            // 
            this.adxBtnConf3.ControlTag = "f02a7d18-dc8c-4736-ae6d-6d6f30f45b28";
            this.adxBtnConf3.Image = 3;
            this.adxBtnConf3.ImageList = this.imageList1;
            this.adxBtnConf3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnConf3.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnConf3.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnConf3.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnConf3.Temporary = true;
            this.adxBtnConf3.UpdateCounter = 6;
            this.adxBtnConf3.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnConf4
            // 
            this.adxBtnConf4.ControlTag = "4a1ad30d-842e-4114-a608-a6d3e3a69d1e";
            this.adxBtnConf4.Image = 3;
            this.adxBtnConf4.ImageList = this.imageList1;
            this.adxBtnConf4.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnConf4.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnConf4.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnConf4.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnConf4.Temporary = true;
            this.adxBtnConf4.UpdateCounter = 6;
            this.adxBtnConf4.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnConf5
            // 
            this.adxBtnConf5.ControlTag = "4a6caf14-e562-4ea2-92db-6ae0ad867d77";
            this.adxBtnConf5.Image = 3;
            this.adxBtnConf5.ImageList = this.imageList1;
            this.adxBtnConf5.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnConf5.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnConf5.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnConf5.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnConf5.Temporary = true;
            this.adxBtnConf5.UpdateCounter = 6;
            this.adxBtnConf5.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnConf6
            // 
            this.adxBtnConf6.ControlTag = "35d3483f-24d5-4701-9322-985c0b59045f";
            this.adxBtnConf6.Image = 3;
            this.adxBtnConf6.ImageList = this.imageList1;
            this.adxBtnConf6.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnConf6.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnConf6.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnConf6.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnConf6.Temporary = true;
            this.adxBtnConf6.UpdateCounter = 6;
            this.adxBtnConf6.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnConf7
            // 
            this.adxBtnConf7.ControlTag = "4571f9f0-863e-4a3e-b0b1-7b61fed8e681";
            this.adxBtnConf7.Image = 3;
            this.adxBtnConf7.ImageList = this.imageList1;
            this.adxBtnConf7.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnConf7.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnConf7.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnConf7.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnConf7.Temporary = true;
            this.adxBtnConf7.UpdateCounter = 6;
            this.adxBtnConf7.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnConf8
            // 
            this.adxBtnConf8.ControlTag = "d0d26301-ea96-4036-950c-d4d2c62f3115";
            this.adxBtnConf8.Image = 3;
            this.adxBtnConf8.ImageList = this.imageList1;
            this.adxBtnConf8.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnConf8.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnConf8.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnConf8.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxBtnConf8.Temporary = true;
            this.adxBtnConf8.UpdateCounter = 6;
            this.adxBtnConf8.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.DoClick);
            // 
            // adxBtnSpeed
            // 
            resources.ApplyResources(this.adxBtnSpeed, "adxBtnSpeed");
            this.adxBtnSpeed.ControlTag = "4e41d249-493c-4fd7-8da5-4f21561f0045";
            this.adxBtnSpeed.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtnSpeed.OlExplorerItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olMail;
            this.adxBtnSpeed.OlInspectorItemTypes = AddinExpress.MSO.ADXOlInspectorItemTypes.olInspectorMail;
            this.adxBtnSpeed.Temporary = true;
            this.adxBtnSpeed.UpdateCounter = 4;
            this.adxBtnSpeed.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxBtnSpeed_Click);
            // 
            // adxRTNec
            // 
            resources.ApplyResources(this.adxRTNec, "adxRTNec");
            this.adxRTNec.Controls.Add(this.adxRGNec);
            this.adxRTNec.Id = "adxRibbonTab_3aa8a9e76f624ef986d67d96b8a18084";
            this.adxRTNec.IdMso = "TabContacts";
            this.adxRTNec.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            // 
            // adxRGNec
            // 
            resources.ApplyResources(this.adxRGNec, "adxRGNec");
            this.adxRGNec.Controls.Add(this.adxRMDial);
            this.adxRGNec.Controls.Add(this.adxRMTransfer);
            this.adxRGNec.Controls.Add(this.adxRMConf);
            this.adxRGNec.Controls.Add(this.adxRBAbout);
            this.adxRGNec.Controls.Add(this.adxRBSettings);
            this.adxRGNec.Id = "adxRibbonGroup_c706b39a4d444a83b732ae5501abb08d";
            this.adxRGNec.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRGNec.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            // 
            // adxRMDial
            // 
            this.adxRMDial.Controls.Add(this.adxRBDial1);
            this.adxRMDial.Controls.Add(this.adxRBDial2);
            this.adxRMDial.Controls.Add(this.adxRBDial3);
            this.adxRMDial.Controls.Add(this.adxRBDial4);
            this.adxRMDial.Controls.Add(this.adxRBDial5);
            this.adxRMDial.Controls.Add(this.adxRBDial6);
            this.adxRMDial.Controls.Add(this.adxRBDial7);
            this.adxRMDial.Controls.Add(this.adxRBDial8);
            this.adxRMDial.Controls.Add(this.adxRBDrop);
            this.adxRMDial.Id = "adxRibbonMenu_f8de8bf80c5a4d12a84186c414b03e3d";
            this.adxRMDial.Image = 1;
            this.adxRMDial.ImageList = this.imageList1;
            this.adxRMDial.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRMDial.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRMDial.ShowCaption = false;
            // 
            // adxRBDial1
            // 
            this.adxRBDial1.Id = "adxRBDial_84aed0d9298941719e362ecae327f5d7";
            this.adxRBDial1.Image = 2;
            this.adxRBDial1.ImageList = this.imageList1;
            this.adxRBDial1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBDial1.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBDial1.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBDial2
            // 
            this.adxRBDial2.Id = "adxRBDial_8979b1b205ba473c83ff95d6704922d0";
            this.adxRBDial2.Image = 2;
            this.adxRBDial2.ImageList = this.imageList1;
            this.adxRBDial2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBDial2.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBDial2.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBDial3
            // 
            this.adxRBDial3.Id = "adxRBDial_2aa35d29a9ae4fb6bdacc33ff17f90f4";
            this.adxRBDial3.Image = 2;
            this.adxRBDial3.ImageList = this.imageList1;
            this.adxRBDial3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBDial3.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBDial3.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBDial4
            // 
            this.adxRBDial4.Id = "adxRBDial_591177135451459fb41e308010e3381e";
            this.adxRBDial4.Image = 2;
            this.adxRBDial4.ImageList = this.imageList1;
            this.adxRBDial4.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBDial4.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBDial4.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBDial5
            // 
            this.adxRBDial5.Id = "adxRBDial_d7c2cfd1e8e5452892fe16555516334d";
            this.adxRBDial5.Image = 2;
            this.adxRBDial5.ImageList = this.imageList1;
            this.adxRBDial5.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBDial5.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBDial5.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBDial6
            // 
            this.adxRBDial6.Id = "adxRBDial_03bd582024a64c978edb9ac673b9a762";
            this.adxRBDial6.Image = 2;
            this.adxRBDial6.ImageList = this.imageList1;
            this.adxRBDial6.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBDial6.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBDial6.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBDial7
            // 
            this.adxRBDial7.Id = "adxRBDial_acae4202032c4df5b6f26915c1357a8e";
            this.adxRBDial7.Image = 2;
            this.adxRBDial7.ImageList = this.imageList1;
            this.adxRBDial7.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBDial7.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBDial7.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBDial8
            // 
            this.adxRBDial8.Id = "adxRBDial_a462afc3381e4b23bd1ebcdeb5973e63";
            this.adxRBDial8.Image = 2;
            this.adxRBDial8.ImageList = this.imageList1;
            this.adxRBDial8.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBDial8.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBDial8.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBDrop
            // 
            resources.ApplyResources(this.adxRBDrop, "adxRBDrop");
            this.adxRBDrop.Id = "adxRBDrop_0ccee17f516d4af0b93d91e559a4fefe";
            this.adxRBDrop.Image = 6;
            this.adxRBDrop.ImageList = this.imageList1;
            this.adxRBDrop.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBDrop.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBDrop.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRBDrop_OnClick);
            // 
            // adxRMTransfer
            // 
            this.adxRMTransfer.Controls.Add(this.adxRMSuper);
            this.adxRMTransfer.Controls.Add(this.adxRMBlind);
            this.adxRMTransfer.Id = "adxRibbonMenu_3277ea116cd34710924d7b9191385a61";
            this.adxRMTransfer.Image = 4;
            this.adxRMTransfer.ImageList = this.imageList1;
            this.adxRMTransfer.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRMTransfer.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            // 
            // adxRMSuper
            // 
            resources.ApplyResources(this.adxRMSuper, "adxRMSuper");
            this.adxRMSuper.Controls.Add(this.adxRBSuper1);
            this.adxRMSuper.Controls.Add(this.adxRBSuper2);
            this.adxRMSuper.Controls.Add(this.adxRBSuper3);
            this.adxRMSuper.Controls.Add(this.adxRBSuper4);
            this.adxRMSuper.Controls.Add(this.adxRBSuper5);
            this.adxRMSuper.Controls.Add(this.adxRBSuper6);
            this.adxRMSuper.Controls.Add(this.adxRBSuper7);
            this.adxRMSuper.Controls.Add(this.adxRBSuper8);
            this.adxRMSuper.Id = "adxRibbonMenu_c29a983760ae4a19b2c386877b65755c";
            this.adxRMSuper.Image = 4;
            this.adxRMSuper.ImageList = this.imageList1;
            this.adxRMSuper.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRMSuper.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            // 
            // adxRBSuper1
            // 
            this.adxRBSuper1.Id = "adxRibbonButton_b675acd9694b41de8a11328b008b5271";
            this.adxRBSuper1.Image = 4;
            this.adxRBSuper1.ImageList = this.imageList1;
            this.adxRBSuper1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBSuper1.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBSuper1.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBSuper2
            // 
            this.adxRBSuper2.Id = "adxRibbonButton_96438ca966e0496e8924a4b4fbfc9f98";
            this.adxRBSuper2.Image = 4;
            this.adxRBSuper2.ImageList = this.imageList1;
            this.adxRBSuper2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBSuper2.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBSuper2.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBSuper3
            // 
            this.adxRBSuper3.Id = "adxRibbonButton_06d0192ad5684cdf902228912ecf2a95";
            this.adxRBSuper3.Image = 4;
            this.adxRBSuper3.ImageList = this.imageList1;
            this.adxRBSuper3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBSuper3.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBSuper3.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBSuper4
            // 
            this.adxRBSuper4.Id = "adxRibbonButton_f701692e9819474ebc6c6a4d4d468c3d";
            this.adxRBSuper4.Image = 4;
            this.adxRBSuper4.ImageList = this.imageList1;
            this.adxRBSuper4.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBSuper4.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBSuper4.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBSuper5
            // 
            this.adxRBSuper5.Id = "adxRibbonButton_c8f3ba9deeb54ba6829488c0dbe1c95f";
            this.adxRBSuper5.Image = 4;
            this.adxRBSuper5.ImageList = this.imageList1;
            this.adxRBSuper5.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBSuper5.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBSuper5.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBSuper6
            // 
            this.adxRBSuper6.Id = "adxRibbonButton_2415af8fd6994261bbbbc85d520dc8d8";
            this.adxRBSuper6.Image = 4;
            this.adxRBSuper6.ImageList = this.imageList1;
            this.adxRBSuper6.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBSuper6.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBSuper6.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBSuper7
            // 
            this.adxRBSuper7.Id = "adxRibbonButton_09e2d81eecdf4f7494df5719b8ca02b8";
            this.adxRBSuper7.Image = 4;
            this.adxRBSuper7.ImageList = this.imageList1;
            this.adxRBSuper7.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBSuper7.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBSuper7.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBSuper8
            // 
            this.adxRBSuper8.Id = "adxRibbonButton_670d005258294f91ac7450616fe54a7e";
            this.adxRBSuper8.Image = 4;
            this.adxRBSuper8.ImageList = this.imageList1;
            this.adxRBSuper8.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBSuper8.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBSuper8.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRMBlind
            // 
            resources.ApplyResources(this.adxRMBlind, "adxRMBlind");
            this.adxRMBlind.Controls.Add(this.adxRBBlind1);
            this.adxRMBlind.Controls.Add(this.adxRBBlind2);
            this.adxRMBlind.Controls.Add(this.adxRBBlind3);
            this.adxRMBlind.Controls.Add(this.adxRBBlind4);
            this.adxRMBlind.Controls.Add(this.adxRBBlind5);
            this.adxRMBlind.Controls.Add(this.adxRBBlind6);
            this.adxRMBlind.Controls.Add(this.adxRBBlind7);
            this.adxRMBlind.Controls.Add(this.adxRBBlind8);
            this.adxRMBlind.Id = "adxRibbonMenu_aabffcbeeae943a18d8b378994d0e857";
            this.adxRMBlind.Image = 4;
            this.adxRMBlind.ImageList = this.imageList1;
            this.adxRMBlind.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRMBlind.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            // 
            // adxRBBlind1
            // 
            this.adxRBBlind1.Id = "adxRibbonButton_506c6a9f245c4e368d2b341f81f1f0dd";
            this.adxRBBlind1.Image = 4;
            this.adxRBBlind1.ImageList = this.imageList1;
            this.adxRBBlind1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBBlind1.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBBlind1.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBBlind2
            // 
            this.adxRBBlind2.Id = "adxRibbonButton_6cd9794c26954601acae7f74ded4bf9d";
            this.adxRBBlind2.Image = 4;
            this.adxRBBlind2.ImageList = this.imageList1;
            this.adxRBBlind2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBBlind2.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBBlind2.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBBlind3
            // 
            this.adxRBBlind3.Id = "adxRibbonButton_bbfb30fb47e34386b2980e48f170f0b5";
            this.adxRBBlind3.Image = 4;
            this.adxRBBlind3.ImageList = this.imageList1;
            this.adxRBBlind3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBBlind3.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBBlind3.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBBlind4
            // 
            this.adxRBBlind4.Id = "adxRibbonButton_3eaf03efc1744a0f9e7cfa68fb062dbc";
            this.adxRBBlind4.Image = 4;
            this.adxRBBlind4.ImageList = this.imageList1;
            this.adxRBBlind4.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBBlind4.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBBlind4.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBBlind5
            // 
            this.adxRBBlind5.Id = "adxRibbonButton_221cccf0f3914f9fb8d0bcad492fe9ff";
            this.adxRBBlind5.Image = 4;
            this.adxRBBlind5.ImageList = this.imageList1;
            this.adxRBBlind5.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBBlind5.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBBlind5.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBBlind6
            // 
            this.adxRBBlind6.Id = "adxRibbonButton_116ee852488045af89dfdad8872db593";
            this.adxRBBlind6.Image = 4;
            this.adxRBBlind6.ImageList = this.imageList1;
            this.adxRBBlind6.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBBlind6.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBBlind6.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBBlind7
            // 
            this.adxRBBlind7.Id = "adxRibbonButton_eaff703713bf402aabb99287f83565c9";
            this.adxRBBlind7.Image = 4;
            this.adxRBBlind7.ImageList = this.imageList1;
            this.adxRBBlind7.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBBlind7.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBBlind7.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBBlind8
            // 
            this.adxRBBlind8.Id = "adxRibbonButton_7e31a7ab8ad04da580cfc70efc3fccfd";
            this.adxRBBlind8.Image = 4;
            this.adxRBBlind8.ImageList = this.imageList1;
            this.adxRBBlind8.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBBlind8.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBBlind8.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRMConf
            // 
            this.adxRMConf.Controls.Add(this.adxRBConf1);
            this.adxRMConf.Controls.Add(this.adxRBConf2);
            this.adxRMConf.Controls.Add(this.adxRBConf3);
            this.adxRMConf.Controls.Add(this.adxRBConf4);
            this.adxRMConf.Controls.Add(this.adxRBConf5);
            this.adxRMConf.Controls.Add(this.adxRBConf6);
            this.adxRMConf.Controls.Add(this.adxRBConf7);
            this.adxRMConf.Controls.Add(this.adxRBConf8);
            this.adxRMConf.Id = "adxRibbonMenu_20d2eabe5780434abc98027e206ec3e9";
            this.adxRMConf.Image = 3;
            this.adxRMConf.ImageList = this.imageList1;
            this.adxRMConf.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRMConf.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRMConf.ShowCaption = false;
            // 
            // adxRBConf1
            // 
            this.adxRBConf1.Id = "adxRibbonButton_3833357bc474425e8ddf2a329e5e4823";
            this.adxRBConf1.Image = 3;
            this.adxRBConf1.ImageList = this.imageList1;
            this.adxRBConf1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBConf1.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBConf1.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBConf2
            // 
            this.adxRBConf2.Id = "adxRibbonButton_5179ce7ea6b14bba94d3b06b0a494768";
            this.adxRBConf2.Image = 3;
            this.adxRBConf2.ImageList = this.imageList1;
            this.adxRBConf2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBConf2.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBConf2.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBConf3
            // 
            this.adxRBConf3.Id = "adxRibbonButton_2972517e963a4212abb8ebbf3cf35b04";
            this.adxRBConf3.Image = 3;
            this.adxRBConf3.ImageList = this.imageList1;
            this.adxRBConf3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBConf3.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBConf3.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBConf4
            // 
            this.adxRBConf4.Id = "adxRibbonButton_2235026241c04250974bc4d80772718a";
            this.adxRBConf4.Image = 3;
            this.adxRBConf4.ImageList = this.imageList1;
            this.adxRBConf4.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBConf4.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBConf4.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBConf5
            // 
            this.adxRBConf5.Id = "adxRibbonButton_0a329c8f1abf41a7aee19047074d98c2";
            this.adxRBConf5.Image = 3;
            this.adxRBConf5.ImageList = this.imageList1;
            this.adxRBConf5.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBConf5.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBConf5.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBConf6
            // 
            this.adxRBConf6.Id = "adxRibbonButton_f1bc80c2f68e4936a0127ddfdd1522e6";
            this.adxRBConf6.Image = 3;
            this.adxRBConf6.ImageList = this.imageList1;
            this.adxRBConf6.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBConf6.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBConf6.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBConf7
            // 
            this.adxRBConf7.Id = "adxRibbonButton_d3b5f87412e14202ad013e5c2ea70e13";
            this.adxRBConf7.Image = 3;
            this.adxRBConf7.ImageList = this.imageList1;
            this.adxRBConf7.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBConf7.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBConf7.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBConf8
            // 
            this.adxRBConf8.Id = "adxRibbonButton_d6d6d1fda119401fa07815e30a851de0";
            this.adxRBConf8.Image = 3;
            this.adxRBConf8.ImageList = this.imageList1;
            this.adxRBConf8.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBConf8.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBConf8.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRBtnClick);
            // 
            // adxRBAbout
            // 
            this.adxRBAbout.Id = "adxRibbonButton_a915ed28e83c438e842423e2ec903249";
            this.adxRBAbout.Image = 0;
            this.adxRBAbout.ImageList = this.imageList1;
            this.adxRBAbout.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBAbout.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBAbout.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnAboutClick);
            // 
            // adxRBSettings
            // 
            resources.ApplyResources(this.adxRBSettings, "adxRBSettings");
            this.adxRBSettings.Id = "adxRibbonButton_23116ef6bcbc4b5593d926ffdf6628b9";
            this.adxRBSettings.Image = 7;
            this.adxRBSettings.ImageList = this.imageList1;
            this.adxRBSettings.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBSettings.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRBSettings.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRBSettings_OnClick);
            // 
            // adxRTContact
            // 
            resources.ApplyResources(this.adxRTContact, "adxRTContact");
            this.adxRTContact.Controls.Add(this.adxRGContact);
            this.adxRTContact.Id = "adxRibbonTab_9d7b28ff71684359b6b679fff1e3cebe";
            this.adxRTContact.IdMso = "TabContact";
            this.adxRTContact.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            // 
            // adxRGContact
            // 
            this.adxRGContact.AutoScale = true;
            resources.ApplyResources(this.adxRGContact, "adxRGContact");
            this.adxRGContact.Controls.Add(this.adxRMContactDial);
            this.adxRGContact.Controls.Add(this.adxRMContactTransfer);
            this.adxRGContact.Controls.Add(this.adxRMContactConf);
            this.adxRGContact.Id = "adxRibbonGroup_05548d3a13aa45a8b5d79340ba188d18";
            this.adxRGContact.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRGContact.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            // 
            // adxRMContactDial
            // 
            this.adxRMContactDial.Controls.Add(this.adxRBContactDial1);
            this.adxRMContactDial.Controls.Add(this.adxRBContactDial2);
            this.adxRMContactDial.Controls.Add(this.adxRBContactDial3);
            this.adxRMContactDial.Controls.Add(this.adxRBContactDial4);
            this.adxRMContactDial.Controls.Add(this.adxRBContactDial5);
            this.adxRMContactDial.Controls.Add(this.adxRBContactDial6);
            this.adxRMContactDial.Controls.Add(this.adxRBContactDial7);
            this.adxRMContactDial.Controls.Add(this.adxRBContactDial8);
            this.adxRMContactDial.Controls.Add(this.adxRBContactDrop);
            this.adxRMContactDial.Id = "adxRibbonMenu_b2afe5a9861249e780a98b3fc5bfe050";
            this.adxRMContactDial.Image = 1;
            this.adxRMContactDial.ImageList = this.imageList1;
            this.adxRMContactDial.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRMContactDial.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRMContactDial.ShowCaption = false;
            // 
            // adxRBContactDial1
            // 
            this.adxRBContactDial1.Id = "adxRBContactDial_84aed0d9298941719e362ecae327f5d7";
            this.adxRBContactDial1.Image = 2;
            this.adxRBContactDial1.ImageList = this.imageList1;
            this.adxRBContactDial1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactDial1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactDial1.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactDial2
            // 
            this.adxRBContactDial2.Id = "adxRBContactDial_8979b1b205ba473c83ff95d6704922d0";
            this.adxRBContactDial2.Image = 2;
            this.adxRBContactDial2.ImageList = this.imageList1;
            this.adxRBContactDial2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactDial2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactDial2.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactDial3
            // 
            this.adxRBContactDial3.Id = "adxRBContactDial_2aa35d29a9ae4fb6bdacc33ff17f90f4";
            this.adxRBContactDial3.Image = 2;
            this.adxRBContactDial3.ImageList = this.imageList1;
            this.adxRBContactDial3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactDial3.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactDial3.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactDial4
            // 
            this.adxRBContactDial4.Id = "adxRBContactDial_591177135451459fb41e308010e3381e";
            this.adxRBContactDial4.Image = 2;
            this.adxRBContactDial4.ImageList = this.imageList1;
            this.adxRBContactDial4.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactDial4.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactDial4.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactDial5
            // 
            this.adxRBContactDial5.Id = "adxRBContactDial_d7c2cfd1e8e5452892fe16555516334d";
            this.adxRBContactDial5.Image = 2;
            this.adxRBContactDial5.ImageList = this.imageList1;
            this.adxRBContactDial5.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactDial5.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactDial5.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactDial6
            // 
            this.adxRBContactDial6.Id = "adxRBContactDial_03bd582024a64c978edb9ac673b9a762";
            this.adxRBContactDial6.Image = 2;
            this.adxRBContactDial6.ImageList = this.imageList1;
            this.adxRBContactDial6.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactDial6.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactDial6.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactDial7
            // 
            this.adxRBContactDial7.Id = "adxRBContactDial_acae4202032c4df5b6f26915c1357a8e";
            this.adxRBContactDial7.Image = 2;
            this.adxRBContactDial7.ImageList = this.imageList1;
            this.adxRBContactDial7.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactDial7.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactDial7.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactDial8
            // 
            this.adxRBContactDial8.Id = "adxRBContactDial_a462afc3381e4b23bd1ebcdeb5973e63";
            this.adxRBContactDial8.Image = 2;
            this.adxRBContactDial8.ImageList = this.imageList1;
            this.adxRBContactDial8.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactDial8.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactDial8.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactDrop
            // 
            resources.ApplyResources(this.adxRBContactDrop, "adxRBContactDrop");
            this.adxRBContactDrop.Id = "adxRBContactDrop_0ccee17f516d4af0b93d91e559a4fefe";
            this.adxRBContactDrop.Image = 6;
            this.adxRBContactDrop.ImageList = this.imageList1;
            this.adxRBContactDrop.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactDrop.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactDrop.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRBDrop_OnClick);
            // 
            // adxRMContactTransfer
            // 
            this.adxRMContactTransfer.Controls.Add(this.adxRMContactSuper);
            this.adxRMContactTransfer.Controls.Add(this.adxRMContactBlind);
            this.adxRMContactTransfer.Id = "adxRibbonMenu_dd14ebdc04bc49f0beb865fd5a4a8633";
            this.adxRMContactTransfer.Image = 4;
            this.adxRMContactTransfer.ImageList = this.imageList1;
            this.adxRMContactTransfer.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRMContactTransfer.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            // 
            // adxRMContactSuper
            // 
            resources.ApplyResources(this.adxRMContactSuper, "adxRMContactSuper");
            this.adxRMContactSuper.Controls.Add(this.adxRBContactSuper1);
            this.adxRMContactSuper.Controls.Add(this.adxRBContactSuper2);
            this.adxRMContactSuper.Controls.Add(this.adxRBContactSuper3);
            this.adxRMContactSuper.Controls.Add(this.adxRBContactSuper4);
            this.adxRMContactSuper.Controls.Add(this.adxRBContactSuper5);
            this.adxRMContactSuper.Controls.Add(this.adxRBContactSuper6);
            this.adxRMContactSuper.Controls.Add(this.adxRBContactSuper7);
            this.adxRMContactSuper.Controls.Add(this.adxRBContactSuper8);
            this.adxRMContactSuper.Id = "adxRMContactSuper_c29a983760ae4a19b2c386877b65755c";
            this.adxRMContactSuper.Image = 4;
            this.adxRMContactSuper.ImageList = this.imageList1;
            this.adxRMContactSuper.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRMContactSuper.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            // 
            // adxRBContactSuper1
            // 
            this.adxRBContactSuper1.Id = "adxRBContactSuper_b675acd9694b41de8a11328b008b5271";
            this.adxRBContactSuper1.Image = 4;
            this.adxRBContactSuper1.ImageList = this.imageList1;
            this.adxRBContactSuper1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactSuper1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactSuper1.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactSuper2
            // 
            this.adxRBContactSuper2.Id = "adxRBContactSuper_96438ca966e0496e8924a4b4fbfc9f98";
            this.adxRBContactSuper2.Image = 4;
            this.adxRBContactSuper2.ImageList = this.imageList1;
            this.adxRBContactSuper2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactSuper2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactSuper2.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactSuper3
            // 
            this.adxRBContactSuper3.Id = "adxRBContactSuper_06d0192ad5684cdf902228912ecf2a95";
            this.adxRBContactSuper3.Image = 4;
            this.adxRBContactSuper3.ImageList = this.imageList1;
            this.adxRBContactSuper3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactSuper3.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactSuper3.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactSuper4
            // 
            this.adxRBContactSuper4.Id = "adxRBContactSuper_f701692e9819474ebc6c6a4d4d468c3d";
            this.adxRBContactSuper4.Image = 4;
            this.adxRBContactSuper4.ImageList = this.imageList1;
            this.adxRBContactSuper4.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactSuper4.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactSuper4.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactSuper5
            // 
            this.adxRBContactSuper5.Id = "adxRBContactSuper_c8f3ba9deeb54ba6829488c0dbe1c95f";
            this.adxRBContactSuper5.Image = 4;
            this.adxRBContactSuper5.ImageList = this.imageList1;
            this.adxRBContactSuper5.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactSuper5.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactSuper5.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactSuper6
            // 
            this.adxRBContactSuper6.Id = "adxRBContactSuper_2415af8fd6994261bbbbc85d520dc8d8";
            this.adxRBContactSuper6.Image = 4;
            this.adxRBContactSuper6.ImageList = this.imageList1;
            this.adxRBContactSuper6.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactSuper6.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactSuper6.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactSuper7
            // 
            this.adxRBContactSuper7.Id = "adxRBContactSuper_09e2d81eecdf4f7494df5719b8ca02b8";
            this.adxRBContactSuper7.Image = 4;
            this.adxRBContactSuper7.ImageList = this.imageList1;
            this.adxRBContactSuper7.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactSuper7.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactSuper7.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactSuper8
            // 
            this.adxRBContactSuper8.Id = "adxRBContactSuper_670d005258294f91ac7450616fe54a7e";
            this.adxRBContactSuper8.Image = 4;
            this.adxRBContactSuper8.ImageList = this.imageList1;
            this.adxRBContactSuper8.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactSuper8.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactSuper8.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRMContactBlind
            // 
            resources.ApplyResources(this.adxRMContactBlind, "adxRMContactBlind");
            this.adxRMContactBlind.Controls.Add(this.adxRBContactBlind1);
            this.adxRMContactBlind.Controls.Add(this.adxRBContactBlind2);
            this.adxRMContactBlind.Controls.Add(this.adxRBContactBlind3);
            this.adxRMContactBlind.Controls.Add(this.adxRBContactBlind4);
            this.adxRMContactBlind.Controls.Add(this.adxRBContactBlind5);
            this.adxRMContactBlind.Controls.Add(this.adxRBContactBlind6);
            this.adxRMContactBlind.Controls.Add(this.adxRBContactBlind7);
            this.adxRMContactBlind.Controls.Add(this.adxRBContactBlind8);
            this.adxRMContactBlind.Id = "adxRMContactBlind_aabffcbeeae943a18d8b378994d0e857";
            this.adxRMContactBlind.Image = 4;
            this.adxRMContactBlind.ImageList = this.imageList1;
            this.adxRMContactBlind.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRMContactBlind.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            // 
            // adxRBContactBlind1
            // 
            this.adxRBContactBlind1.Id = "adxRBContactBlind_506c6a9f245c4e368d2b341f81f1f0dd";
            this.adxRBContactBlind1.Image = 4;
            this.adxRBContactBlind1.ImageList = this.imageList1;
            this.adxRBContactBlind1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactBlind1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactBlind1.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactBlind2
            // 
            this.adxRBContactBlind2.Id = "adxRBContactBlind_6cd9794c26954601acae7f74ded4bf9d";
            this.adxRBContactBlind2.Image = 4;
            this.adxRBContactBlind2.ImageList = this.imageList1;
            this.adxRBContactBlind2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactBlind2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactBlind2.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactBlind3
            // 
            this.adxRBContactBlind3.Id = "adxRBContactBlind_bbfb30fb47e34386b2980e48f170f0b5";
            this.adxRBContactBlind3.Image = 4;
            this.adxRBContactBlind3.ImageList = this.imageList1;
            this.adxRBContactBlind3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactBlind3.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactBlind3.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactBlind4
            // 
            this.adxRBContactBlind4.Id = "adxRBContactBlind_3eaf03efc1744a0f9e7cfa68fb062dbc";
            this.adxRBContactBlind4.Image = 4;
            this.adxRBContactBlind4.ImageList = this.imageList1;
            this.adxRBContactBlind4.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactBlind4.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactBlind4.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactBlind5
            // 
            this.adxRBContactBlind5.Id = "adxRBContactBlind_221cccf0f3914f9fb8d0bcad492fe9ff";
            this.adxRBContactBlind5.Image = 4;
            this.adxRBContactBlind5.ImageList = this.imageList1;
            this.adxRBContactBlind5.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactBlind5.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactBlind5.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactBlind6
            // 
            this.adxRBContactBlind6.Id = "adxRBContactBlind_116ee852488045af89dfdad8872db593";
            this.adxRBContactBlind6.Image = 4;
            this.adxRBContactBlind6.ImageList = this.imageList1;
            this.adxRBContactBlind6.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactBlind6.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactBlind6.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactBlind7
            // 
            this.adxRBContactBlind7.Id = "adxRBContactBlind_eaff703713bf402aabb99287f83565c9";
            this.adxRBContactBlind7.Image = 4;
            this.adxRBContactBlind7.ImageList = this.imageList1;
            this.adxRBContactBlind7.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactBlind7.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactBlind7.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactBlind8
            // 
            this.adxRBContactBlind8.Id = "adxRBContactBlind_7e31a7ab8ad04da580cfc70efc3fccfd";
            this.adxRBContactBlind8.Image = 4;
            this.adxRBContactBlind8.ImageList = this.imageList1;
            this.adxRBContactBlind8.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactBlind8.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactBlind8.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRMContactConf
            // 
            this.adxRMContactConf.Controls.Add(this.adxRBContactConf1);
            this.adxRMContactConf.Controls.Add(this.adxRBContactConf2);
            this.adxRMContactConf.Controls.Add(this.adxRBContactConf3);
            this.adxRMContactConf.Controls.Add(this.adxRBContactConf4);
            this.adxRMContactConf.Controls.Add(this.adxRBContactConf5);
            this.adxRMContactConf.Controls.Add(this.adxRBContactConf6);
            this.adxRMContactConf.Controls.Add(this.adxRBContactConf7);
            this.adxRMContactConf.Controls.Add(this.adxRBContactConf8);
            this.adxRMContactConf.Id = "adxRMContactConf_ff10a0445f0c4186bc93448a261076c6";
            this.adxRMContactConf.Image = 3;
            this.adxRMContactConf.ImageList = this.imageList1;
            this.adxRMContactConf.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRMContactConf.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRMContactConf.ShowCaption = false;
            // 
            // adxRBContactConf1
            // 
            this.adxRBContactConf1.Id = "adxRBContactConf_3833357bc474425e8ddf2a329e5e4823";
            this.adxRBContactConf1.Image = 3;
            this.adxRBContactConf1.ImageList = this.imageList1;
            this.adxRBContactConf1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactConf1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactConf1.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactConf2
            // 
            this.adxRBContactConf2.Id = "adxRBContactConf_5179ce7ea6b14bba94d3b06b0a494768";
            this.adxRBContactConf2.Image = 3;
            this.adxRBContactConf2.ImageList = this.imageList1;
            this.adxRBContactConf2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactConf2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactConf2.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactConf3
            // 
            this.adxRBContactConf3.Id = "adxRBContactConf_2972517e963a4212abb8ebbf3cf35b04";
            this.adxRBContactConf3.Image = 3;
            this.adxRBContactConf3.ImageList = this.imageList1;
            this.adxRBContactConf3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactConf3.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactConf3.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactConf4
            // 
            this.adxRBContactConf4.Id = "adxRBContactConf_2235026241c04250974bc4d80772718a";
            this.adxRBContactConf4.Image = 3;
            this.adxRBContactConf4.ImageList = this.imageList1;
            this.adxRBContactConf4.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactConf4.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactConf4.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactConf5
            // 
            this.adxRBContactConf5.Id = "adxRBContactConf_0a329c8f1abf41a7aee19047074d98c2";
            this.adxRBContactConf5.Image = 3;
            this.adxRBContactConf5.ImageList = this.imageList1;
            this.adxRBContactConf5.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactConf5.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactConf5.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactConf6
            // 
            this.adxRBContactConf6.Id = "adxRBContactConf_f1bc80c2f68e4936a0127ddfdd1522e6";
            this.adxRBContactConf6.Image = 3;
            this.adxRBContactConf6.ImageList = this.imageList1;
            this.adxRBContactConf6.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactConf6.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactConf6.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactConf7
            // 
            this.adxRBContactConf7.Id = "adxRBContactConf_d3b5f87412e14202ad013e5c2ea70e13";
            this.adxRBContactConf7.Image = 3;
            this.adxRBContactConf7.ImageList = this.imageList1;
            this.adxRBContactConf7.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactConf7.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactConf7.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRBContactConf8
            // 
            this.adxRBContactConf8.Id = "adxRBContactConf_d6d6d1fda119401fa07815e30a851de0";
            this.adxRBContactConf8.Image = 3;
            this.adxRBContactConf8.ImageList = this.imageList1;
            this.adxRBContactConf8.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBContactConf8.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
            this.adxRBContactConf8.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnInspectorBtnClick);
            // 
            // adxRCMContact
            // 
            this.adxRCMContact.ContextMenuNames.AddRange(new string[] {
            "Outlook.Explorer.ContextMenuContactItem",
            "Outlook.Explorer.ContextMenuContactsMoreActions",
            "Outlook.Explorer.ContextMenuFlaggedContactItem"});
            this.adxRCMContact.Controls.Add(this.adxRCMNec);
            this.adxRCMContact.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRCMNec
            // 
            this.adxRCMNec.Controls.Add(this.adxRCMDial);
            this.adxRCMNec.Controls.Add(this.adxRCMConf);
            this.adxRCMNec.Controls.Add(this.adxRCMTransfer);
            this.adxRCMNec.Controls.Add(this.adxRBSpeed);
            this.adxRCMNec.Id = "adxRibbonMenu_769448eb08c24c9d9277f3073c7e472a";
            this.adxRCMNec.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRCMNec.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRCMDial
            // 
            this.adxRCMDial.Controls.Add(this.adxRibbonButton1);
            this.adxRCMDial.Controls.Add(this.adxRibbonButton2);
            this.adxRCMDial.Controls.Add(this.adxRibbonButton3);
            this.adxRCMDial.Controls.Add(this.adxRibbonButton4);
            this.adxRCMDial.Controls.Add(this.adxRibbonButton5);
            this.adxRCMDial.Controls.Add(this.adxRibbonButton6);
            this.adxRCMDial.Controls.Add(this.adxRibbonButton7);
            this.adxRCMDial.Controls.Add(this.adxRibbonButton8);
            this.adxRCMDial.Id = "adxRibbonMenu_1f87c78227e34c90814327a510d69cc6";
            this.adxRCMDial.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRCMDial.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton1
            // 
            this.adxRibbonButton1.Id = "adxRibbonButton_af1a18fbf4084e87b78c30ce3d0dc85b";
            this.adxRibbonButton1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton2
            // 
            this.adxRibbonButton2.Id = "adxRibbonButton_c61bdd6b3b484dd19d66eca62ee67ee5";
            this.adxRibbonButton2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton3
            // 
            this.adxRibbonButton3.Id = "adxRibbonButton_629a8657e33b44b28605d2f52a14cc2f";
            this.adxRibbonButton3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton3.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton4
            // 
            this.adxRibbonButton4.Id = "adxRibbonButton_d3c49c36415f4b92b30715753d3093ac";
            this.adxRibbonButton4.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton4.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton5
            // 
            this.adxRibbonButton5.Id = "adxRibbonButton_ef0bfb36a4ff485b98e8dc4296208d93";
            this.adxRibbonButton5.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton5.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton6
            // 
            this.adxRibbonButton6.Id = "adxRibbonButton_4be66f5ad4824b9f8f767a0f2349cee0";
            this.adxRibbonButton6.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton6.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton7
            // 
            this.adxRibbonButton7.Id = "adxRibbonButton_3be56fa5be094b31965946ae5b4fcfda";
            this.adxRibbonButton7.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton7.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton8
            // 
            this.adxRibbonButton8.Id = "adxRibbonButton_21b46af00753497e9345beea2023d1ba";
            this.adxRibbonButton8.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton8.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRCMConf
            // 
            this.adxRCMConf.Controls.Add(this.adxRibbonButton9);
            this.adxRCMConf.Controls.Add(this.adxRibbonButton10);
            this.adxRCMConf.Controls.Add(this.adxRibbonButton11);
            this.adxRCMConf.Controls.Add(this.adxRibbonButton12);
            this.adxRCMConf.Controls.Add(this.adxRibbonButton13);
            this.adxRCMConf.Controls.Add(this.adxRibbonButton14);
            this.adxRCMConf.Controls.Add(this.adxRibbonButton15);
            this.adxRCMConf.Controls.Add(this.adxRibbonButton16);
            this.adxRCMConf.Id = "adxRibbonMenu_806ed60d984647d190f3ff1f40abf11a";
            this.adxRCMConf.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRCMConf.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton9
            // 
            this.adxRibbonButton9.Id = "adxRibbonButton_fc69e2ad7a83490cbde05aec4e22b18e";
            this.adxRibbonButton9.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton9.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton10
            // 
            this.adxRibbonButton10.Id = "adxRibbonButton_ad98956a550a43e3ab3411850e31fe59";
            this.adxRibbonButton10.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton10.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton11
            // 
            this.adxRibbonButton11.Id = "adxRibbonButton_cd55370b634748d781828fa2baac0fe2";
            this.adxRibbonButton11.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton11.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton12
            // 
            this.adxRibbonButton12.Id = "adxRibbonButton_23f9b7259cf24a73897e71317be54afb";
            this.adxRibbonButton12.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton12.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton13
            // 
            this.adxRibbonButton13.Id = "adxRibbonButton_8fa230fc0c504ed5a37cff1e8d0114ca";
            this.adxRibbonButton13.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton13.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton14
            // 
            this.adxRibbonButton14.Id = "adxRibbonButton_78353e3608734b8baa013af70fa97577";
            this.adxRibbonButton14.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton14.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton15
            // 
            this.adxRibbonButton15.Id = "adxRibbonButton_dc14e539c55b4cd3addcfcc3c3c2518f";
            this.adxRibbonButton15.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton15.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton16
            // 
            this.adxRibbonButton16.Id = "adxRibbonButton_c0442d15a65749618e53f6ed8be8a1c5";
            this.adxRibbonButton16.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton16.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRCMTransfer
            // 
            this.adxRCMTransfer.Controls.Add(this.adxRCMSuper);
            this.adxRCMTransfer.Controls.Add(this.adxRCMBlind);
            this.adxRCMTransfer.Id = "adxRibbonMenu_758262287a9b4112b1e1d37779b80cff";
            this.adxRCMTransfer.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRCMTransfer.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRCMSuper
            // 
            this.adxRCMSuper.Controls.Add(this.adxRibbonButton17);
            this.adxRCMSuper.Controls.Add(this.adxRibbonButton18);
            this.adxRCMSuper.Controls.Add(this.adxRibbonButton19);
            this.adxRCMSuper.Controls.Add(this.adxRibbonButton20);
            this.adxRCMSuper.Controls.Add(this.adxRibbonButton21);
            this.adxRCMSuper.Controls.Add(this.adxRibbonButton22);
            this.adxRCMSuper.Controls.Add(this.adxRibbonButton23);
            this.adxRCMSuper.Controls.Add(this.adxRibbonButton24);
            this.adxRCMSuper.Id = "adxRibbonMenu_e6c26b67e4c1483ea5709e6a5484700c";
            this.adxRCMSuper.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRCMSuper.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton17
            // 
            this.adxRibbonButton17.Id = "adxRibbonButton_dc83363a68ef44c08f7ad64c1a94a138";
            this.adxRibbonButton17.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton17.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton18
            // 
            this.adxRibbonButton18.Id = "adxRibbonButton_ba0b452dae6844999b6dc43144c2c3e7";
            this.adxRibbonButton18.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton18.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton19
            // 
            this.adxRibbonButton19.Id = "adxRibbonButton_f6d1499fca1b4a2a97c79fa9b426f57e";
            this.adxRibbonButton19.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton19.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton20
            // 
            this.adxRibbonButton20.Id = "adxRibbonButton_d8e22d60896c46cdaa993f37e72e246a";
            this.adxRibbonButton20.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton20.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton21
            // 
            this.adxRibbonButton21.Id = "adxRibbonButton_53bcff17439240f488493c18a17af552";
            this.adxRibbonButton21.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton21.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton22
            // 
            this.adxRibbonButton22.Id = "adxRibbonButton_a09e8810030c46d1b5301a8af0190ab8";
            this.adxRibbonButton22.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton22.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton23
            // 
            this.adxRibbonButton23.Id = "adxRibbonButton_81a807d001654019bfd04fb114da3836";
            this.adxRibbonButton23.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton23.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton24
            // 
            this.adxRibbonButton24.Id = "adxRibbonButton_a0678c54bc2d44e1a4ba6294d09c2a5b";
            this.adxRibbonButton24.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton24.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRCMBlind
            // 
            this.adxRCMBlind.Controls.Add(this.adxRibbonButton25);
            this.adxRCMBlind.Controls.Add(this.adxRibbonButton26);
            this.adxRCMBlind.Controls.Add(this.adxRibbonButton27);
            this.adxRCMBlind.Controls.Add(this.adxRibbonButton28);
            this.adxRCMBlind.Controls.Add(this.adxRibbonButton29);
            this.adxRCMBlind.Controls.Add(this.adxRibbonButton30);
            this.adxRCMBlind.Controls.Add(this.adxRibbonButton31);
            this.adxRCMBlind.Controls.Add(this.adxRibbonButton32);
            this.adxRCMBlind.Id = "adxRibbonMenu_7cea23e262994c4c848605af283de9ea";
            this.adxRCMBlind.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRCMBlind.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton25
            // 
            this.adxRibbonButton25.Id = "adxRibbonButton_8a242334552248ec8023469dd31afb24";
            this.adxRibbonButton25.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton25.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton26
            // 
            this.adxRibbonButton26.Id = "adxRibbonButton_f6ab9803f0314519ad4ed95fd507e3af";
            this.adxRibbonButton26.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton26.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton27
            // 
            this.adxRibbonButton27.Id = "adxRibbonButton_26523183e7514f129a37f045c0148ac1";
            this.adxRibbonButton27.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton27.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton28
            // 
            this.adxRibbonButton28.Id = "adxRibbonButton_373d8724b9ac4a8aaf216f426cb1fecc";
            this.adxRibbonButton28.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton28.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton29
            // 
            this.adxRibbonButton29.Id = "adxRibbonButton_cd4a450363d748aea31284d6748fa272";
            this.adxRibbonButton29.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton29.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton30
            // 
            this.adxRibbonButton30.Id = "adxRibbonButton_d2e57d798dc34469b6dd675204f3c480";
            this.adxRibbonButton30.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton30.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton31
            // 
            this.adxRibbonButton31.Id = "adxRibbonButton_265ee68f03194af1b5714db365ebc480";
            this.adxRibbonButton31.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton31.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButton32
            // 
            this.adxRibbonButton32.Id = "adxRibbonButton_4cc4d46eccb04f988ff7e2df60939fee";
            this.adxRibbonButton32.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton32.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRBSpeed
            // 
            this.adxRBSpeed.Id = "adxRibbonButton_5cbe7d00db6842be9d2a9a1fc3c500f8";
            this.adxRBSpeed.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBSpeed.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRTCalendar
            // 
            resources.ApplyResources(this.adxRTCalendar, "adxRTCalendar");
            this.adxRTCalendar.Context = "Outlook.TabSetAppointment";
            this.adxRTCalendar.Controls.Add(this.adxRGCalPres);
            this.adxRTCalendar.Id = "TabAppointment";
            this.adxRTCalendar.IdMso = "TabAppointment";
            this.adxRTCalendar.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRGCalPres
            // 
            resources.ApplyResources(this.adxRGCalPres, "adxRGCalPres");
            this.adxRGCalPres.Controls.Add(this.RBtnCalPres);
            this.adxRGCalPres.Controls.Add(this.RBtnApptPres);
            this.adxRGCalPres.Id = "adxRibbonGroup_2e75058127bd44e5a6c3021d17433631";
            this.adxRGCalPres.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRGCalPres.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // RBtnCalPres
            // 
            resources.ApplyResources(this.RBtnCalPres, "RBtnCalPres");
            this.RBtnCalPres.Id = "adxRibbonButton_fab3503be3d74569ac32e5ee1a6099d0";
            this.RBtnCalPres.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.RBtnCalPres.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.RBtnCalPres.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.RBtnCalPres_OnClick);
            // 
            // RBtnApptPres
            // 
            resources.ApplyResources(this.RBtnApptPres, "RBtnApptPres");
            this.RBtnApptPres.Id = "adxRibbonButton_69ff03c3d5dc4590893c2e2ff212bfd7";
            this.RBtnApptPres.Image = 13;
            this.RBtnApptPres.ImageList = this.ilPresence;
            this.RBtnApptPres.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.RBtnApptPres.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.RBtnApptPres.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.RBtnApptPres_OnClick);
            // 
            // adxRTUC
            // 
            resources.ApplyResources(this.adxRTUC, "adxRTUC");
            this.adxRTUC.Controls.Add(this.adxRgUcPres);
            this.adxRTUC.Id = "adxRibbonTab_fb96141557b4418f9b1a8b5a0c89b3b1";
            this.adxRTUC.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailRead;
            this.adxRTUC.Shared = true;
            // 
            // adxRgUcPres
            // 
            resources.ApplyResources(this.adxRgUcPres, "adxRgUcPres");
            this.adxRgUcPres.Controls.Add(this.btnUcPresSet);
            this.adxRgUcPres.Controls.Add(this.btnUcCurPres);
            this.adxRgUcPres.Id = "adxRibbonGroup_e7290522dff944faa4964e10701f7130";
            this.adxRgUcPres.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRgUcPres.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailRead;
            // 
            // btnUcPresSet
            // 
            resources.ApplyResources(this.btnUcPresSet, "btnUcPresSet");
            this.btnUcPresSet.Id = "adxRibbonButton_6ea8ca1ac0e6407080659e6407eaebb7";
            this.btnUcPresSet.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnUcPresSet.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailRead;
            this.btnUcPresSet.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btnUcPresSet_OnClick);
            // 
            // btnUcCurPres
            // 
            resources.ApplyResources(this.btnUcCurPres, "btnUcCurPres");
            this.btnUcCurPres.Id = "adxRibbonButton_8a61f37e335248b0818f35f127c1799e";
            this.btnUcCurPres.Image = 9;
            this.btnUcCurPres.ImageList = this.ilPresence;
            this.btnUcCurPres.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnUcCurPres.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailRead;
            this.btnUcCurPres.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btnUcCurPres_OnClick);
            // 
            // AddinModule
            // 
            resources.ApplyResources(this, "$this");
            this.RegisterForAllUsers = true;
            this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
        }
	}
}
