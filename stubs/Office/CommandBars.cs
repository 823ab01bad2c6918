// Stands in for Office's command bars (Microsoft.Office.Core) as Outlook's windows hand them out (the host program).
// Plain and in-memory: named bars holding controls.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    [Flags]
    public enum MsoBarProtection { msoBarNoCustomize = 1 }
    public enum MsoControlType { msoControlButton = 1, msoControlPopup = 10 }

    public class CommandBars
    {
        readonly Dictionary<string, CommandBar> bars = new Dictionary<string, CommandBar>();

        internal CommandBars(params string[] names)
        {
            foreach (string name in names)
                bars[name] = new CommandBar(name);
        }

        /// <summary>The bar by name; throws for an unknown name, as Office does.</summary>
        public CommandBar this[object Index]
        {
            get
            {
                CommandBar bar;
                if (bars.TryGetValue(Convert.ToString(Index), out bar))
                    return bar;
                throw new ArgumentException("No command bar " + Index);
            }
        }
    }

    public class CommandBar
    {
        internal CommandBar(string name) { Name = name; }

        public string Name { get; }
        public CommandBarControls Controls { get; } = new CommandBarControls();
        public MsoBarProtection Protection { get; set; }

        /// <summary>The first control (searching popups too when Recursive) matching the given Type, Id and
        /// Tag; Missing or null matches anything.</summary>
        public CommandBarControl FindControl(object Type, object Id, object Tag, object Visible, object Recursive)
        {
            foreach (CommandBarControl c in Controls.list)
            {
                // Visible is never looked at in this stub, while Office's FindControl, when
                // Visible is true, skips hidden controls.
                if ((!(Type is MsoControlType) || (MsoControlType)Type == c.Type) && (!(Id is int) || (int)Id == c.Id)
                    && (!(Tag is string) || (string)Tag == c.Tag))
                    return c;
                CommandBarPopup p = c as CommandBarPopup;
                CommandBarControl found = p != null && true.Equals(Recursive) ? p.CommandBar.FindControl(Type, Id, Tag, Visible, Recursive) : null;
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    public class CommandBarControls
    {
        internal readonly List<CommandBarControl> list = new List<CommandBarControl>();

        public int Count { get { return list.Count; } }
        /// <summary>1-based.</summary>
        public CommandBarControl this[object Index] { get { return list[Convert.ToInt32(Index) - 1]; } }

        public CommandBarControl Add(MsoControlType Type)
        {
            // Every type other than msoControlPopup becomes a plain button and is always appended
            // at the end, unlike Office, whose Add also takes Id, Parameter, Before and Temporary
            // and creates edits, combo boxes and other control types.
            CommandBarControl c = Type == MsoControlType.msoControlPopup ? new CommandBarPopup() : (CommandBarControl)new CommandBarButton();
            c.owner = this;
            list.Add(c);
            return c;
        }
    }

    public class CommandBarControl
    {
        internal CommandBarControls owner;

        public MsoControlType Type { get { return this is CommandBarPopup ? MsoControlType.msoControlPopup : MsoControlType.msoControlButton; } }
        public int Id { get; internal set; } = 1;
        public string Caption { get; set; }
        public string Tag { get; set; }
        public bool Visible { get; set; } = true;
        /// <summary>1-based position on its bar.</summary>
        public int Index { get { return owner.list.IndexOf(this) + 1; } }
        /// <summary>
        /// Temporary is ignored here; the control is simply removed from its bar's list.
        /// </summary>
        public void Delete(object Temporary) { owner.list.Remove(this); }
    }

    public class CommandBarButton : CommandBarControl { }

    public class CommandBarPopup : CommandBarControl
    {
        public CommandBar CommandBar { get; } = new CommandBar(null);
    }
}
