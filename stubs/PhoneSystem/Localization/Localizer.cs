// Stand-in for the phone system's localisation library (Localization): puts the string table's texts
// (keys "<form type>.<control name>.Text", "$this" for the form) on a form's controls.
using System.Globalization;
using System.Windows.Forms;
using Constants;

namespace Localization
{
    public static class Localizer
    {
        /// <summary>Texts with no key in the table keep the designer's text. The table is already loaded for culture.</summary>
        public static void LocalizeForm(Form form, CultureInfo culture)
        {
            string prefix = form.GetType().FullName + ".";
            if (Strings.HasString(prefix + "$this.Text"))
            {
                form.Text = Strings.GetString(prefix + "$this.Text");
            }
            Localize(prefix, form);
        }

        static void Localize(string prefix, Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                if (Strings.HasString(prefix + c.Name + ".Text"))
                {
                    c.Text = Strings.GetString(prefix + c.Name + ".Text");
                }
                if (c is ToolStrip ts)
                {
                    foreach (ToolStripItem item in ts.Items)
                    {
                        if (Strings.HasString(prefix + item.Name + ".Text"))
                        {
                            item.Text = Strings.GetString(prefix + item.Name + ".Text");
                        }
                    }
                }
                Localize(prefix, c);
            }
        }
    }
}
