// Stands in for the Add-in Express framework (AddinExpress.MSO, the host framework; plain):
// command bars, their controls and control collections, as components the designer builds.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    public class ADXCommandBar : Component
    {
        public ADXCommandBar() { }
        public ADXCommandBar(IContainer container) { container.Add(this); }

        public string CommandBarName { get; set; }
        public string CommandBarTag { get; set; }
        /// <summary>The Office command bar this one is attached to; connected once it is set.</summary>
        public object CommandBarObj { get; set; }
        public bool IsConnected => CommandBarObj != null;
        public ADXCommandBarControlCollection Controls { get; } = new ADXCommandBarControlCollection();
        public ADXMsoBarProtection Protection { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
        public bool Temporary { get; set; }
        public int UpdateCounter { get; set; }
        public bool Visible { get; set; } = true;

        /// <summary>Attaches to the bar named CommandBarName in the module's CommandBarsObj.</summary>
        public void UpdateCommandBarObj(ADXAddinModule module)
        {
            CommandBarObj = module.FindCommandBarObj(CommandBarName) ?? CommandBarObj;
        }
    }

    public class ADXOlExplorerCommandBar : ADXCommandBar
    {
        public ADXOlExplorerCommandBar(IContainer container) : base(container) { }
        public ADXOlExplorerItemTypes ItemTypes { get; set; }
        public ADXMsoBarPosition Position { get; set; }
    }

    public class ADXOlInspectorCommandBar : ADXCommandBar
    {
        public ADXOlInspectorCommandBar(IContainer container) : base(container) { }
        public ADXOlInspectorItemTypes ItemTypes { get; set; }
        public bool UseForRibbon { get; set; }
    }

    public class ADXContextMenu : ADXCommandBar
    {
        public ADXContextMenu(IContainer container) : base(container) { }
        public ADXOfficeHostApp SupportedApp { get; set; }
    }

    public abstract class ADXCommandBarControl : Component
    {
        protected ADXCommandBarControl(IContainer container) { container?.Add(this); }

        internal ADXBaseControlCollection Owner;

        public string Caption { get; set; }
        public string ControlTag { get; set; }
        public string Tag { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public bool BeginGroup { get; set; }
        public bool Temporary { get; set; }
        public int UpdateCounter { get; set; }
        public ADXOlExplorerItemTypes OlExplorerItemTypes { get; set; }
        public ADXOlInspectorItemTypes OlInspectorItemTypes { get; set; }
        /// <summary>1-based position in the collection that holds the control; 0 when in none.</summary>
        public int Index => Owner == null ? 0 : Owner.IndexOf(this) + 1;

        public ADXCommandBarButton AsButton => this as ADXCommandBarButton;
        public ADXCommandBarComboBox AsComboBox => this as ADXCommandBarComboBox;
        public ADXCommandBarDropDownList AsDropDownList => this as ADXCommandBarDropDownList;
        public ADXCommandBarEdit AsEdit => this as ADXCommandBarEdit;
    }

    public class ADXCommandBarButton : ADXCommandBarControl
    {
        public ADXCommandBarButton(IContainer container) : base(container) { }

        public event ADXClick_EventHandler Click;
        public int FaceID { get; set; }
        public int Image { get; set; } = -1;
        public ImageList ImageList { get; set; }
        public Color ImageTransparentColor { get; set; }
        public ADXOLItemTypeAction OlItemTypeAction { get; set; }
        public ADXMsoButtonStyle Style { get; set; }
        public string TooltipText { get; set; }
        // No screen here: a command-bar button has no on-screen position.
        public int Left => 0;
        public int Top => 0;

        internal void PerformClick() { Click?.Invoke(this); }
    }

    public class ADXCommandBarPopup : ADXCommandBarControl
    {
        public ADXCommandBarPopup(IContainer container) : base(container) { }
        public ADXCommandBarControlCollection Controls { get; } = new ADXCommandBarControlCollection();
        public int AfterID { get; set; }
    }

    public class ADXCommandBarComboBox : ADXCommandBarControl
    {
        public ADXCommandBarComboBox(IContainer container) : base(container) { }
        /// <summary>
        /// Nothing in this stub raises Change, on this control or on the drop-down list and edit
        /// controls below; in Add-in Express it is raised when the user changes the control's
        /// value.
        /// </summary>
        public event ADXChange_EventHandler Change;
    }

    public class ADXCommandBarDropDownList : ADXCommandBarControl
    {
        public ADXCommandBarDropDownList(IContainer container) : base(container) { }
        public event ADXChange_EventHandler Change;
    }

    public class ADXCommandBarEdit : ADXCommandBarControl
    {
        public ADXCommandBarEdit(IContainer container) : base(container) { }
        public event ADXChange_EventHandler Change;
    }

    public class ADXBaseControlCollection : Collection<ADXCommandBarControl>
    {
        /// <summary>Creates a control of the given type and inserts it before the 1-based position (appends when out of range).</summary>
        public ADXCommandBarControl Add(Type controlType, string controlTag, int id, int before, bool temporary)
        {
            // The id argument is ignored and only the component is made; in Add-in Express, id
            // selects a built-in Office control to add, and the control also appears on the Office
            // bar.
            var ctrl = (ADXCommandBarControl)Activator.CreateInstance(controlType, (IContainer)null);
            ctrl.ControlTag = controlTag;
            ctrl.Temporary = temporary;
            if (before >= 1 && before <= Count) Insert(before - 1, ctrl);
            else Add(ctrl);
            return ctrl;
        }

        public ADXCommandBarControl GetControlByControlTag(string controlTag, bool recursive)
        {
            foreach (var c in this)
            {
                if (c.ControlTag == controlTag) return c;
                var found = recursive && c is ADXCommandBarPopup p ? p.Controls.GetControlByControlTag(controlTag, true) : null;
                if (found != null) return found;
            }
            return null;
        }

        protected override void InsertItem(int index, ADXCommandBarControl item)
        {
            base.InsertItem(index, item);
            item.Owner = this;
        }

        protected override void RemoveItem(int index)
        {
            if (this[index].Owner == this) this[index].Owner = null;
            base.RemoveItem(index);
        }
    }

    public class ADXCommandBarControlCollection : ADXBaseControlCollection { }
}
