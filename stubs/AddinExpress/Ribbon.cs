// Stands in for the Add-in Express framework (AddinExpress.MSO, the host framework; plain):
// the ribbon components (tabs, groups, boxes, menus, buttons, context menus) the designer builds.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    public class ADXRibbonCustomControl : Component, IRibbonControl
    {
        public ADXRibbonCustomControl(IContainer container) { container?.Add(this); }

        public string Id { get; set; }
        public string Caption { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public ADXRibbons Ribbons { get; set; }
        public Color ImageTransparentColor { get; set; }
        public ADXRibbonControlCollection Controls { get; } = new ADXRibbonControlCollection();
        public ADXRibbonButton AsRibbonButton => this as ADXRibbonButton;
    }

    public class ADXRibbonControlCollection : Collection<ADXRibbonCustomControl> { }

    public class ADXRibbonTab : ADXRibbonCustomControl
    {
        public ADXRibbonTab(IContainer container) : base(container) { }
        public string Context { get; set; }
        public string IdMso { get; set; }
        public bool Shared { get; set; }
    }

    public class ADXRibbonGroup : ADXRibbonCustomControl
    {
        public ADXRibbonGroup(IContainer container) : base(container) { }
        public bool AutoScale { get; set; }
    }

    public class ADXRibbonBox : ADXRibbonCustomControl
    {
        public ADXRibbonBox(IContainer container) : base(container) { }
        public ADXRibbonXBoxStyle BoxStyle { get; set; }
    }

    public class ADXRibbonMenu : ADXRibbonCustomControl
    {
        public ADXRibbonMenu(IContainer container) : base(container) { }
        public int Image { get; set; } = -1;
        public ImageList ImageList { get; set; }
        public bool ShowCaption { get; set; } = true;
    }

    public class ADXRibbonButton : ADXRibbonCustomControl
    {
        public ADXRibbonButton(IContainer container) : base(container) { }

        public event ADXRibbonOnAction_EventHandler OnClick;
        public string Description { get; set; }
        public string ScreenTip { get; set; }
        public int Tag { get; set; }
        public int Image { get; set; } = -1;
        public ImageList ImageList { get; set; }
        public bool ShowCaption { get; set; } = true;
        public ADXRibbonXControlSize Size { get; set; }

        /// <summary>
        /// Passes the button itself as the ribbon control and false for pressed; Add-in Express
        /// passes an IRibbonControl describing the clicked instance, whose Context is the window it
        /// sits in.
        /// </summary>
        internal void PerformClick() { OnClick?.Invoke(this, this, false); }
    }

    public class ADXRibbonContextMenu : ADXRibbonCustomControl
    {
        public ADXRibbonContextMenu(IContainer container) : base(container) { }
        public StringCollection ContextMenuNames { get; } = new StringCollection();
    }
}
