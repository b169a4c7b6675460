/*
 * Decides whether a component is hosted by a designer: a sited component reports its site's
 * DesignMode, an unsited control asks its parent, and anything else counts as runtime.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Classes
{
    public static class ControlHelper
    {
        public static bool IsInRuntimeMode(IComponent component) => !IsInDesignMode(component);


        public static bool IsInDesignMode(IComponent component)
        {
            var result = false;

            if (component != null)
            {
                var site = component.Site;
                if (site != null)
                {
                    result = site.DesignMode;
                }
                else if (component is Control c)
                {
                    // Recursion climbs parents until a sited ancestor is found; with none, it ends
                    // at a null parent and yields false.
                    result = IsInDesignMode(c.Parent);
                }
            }

            return result;
        }

        public static bool IsTDM { get; set; }
    }
}
