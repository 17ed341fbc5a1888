/*
 * Extension on docking widgets that combines the checks a widget must pass before naming work: a
 * valid security, an attached docking layout, and a visible custom business.
 */
using Privotec.Context;
using Privotec.Core;
using Privotec.LayoutManager.Interface;
using System.Security;
using System.Threading.Tasks;

namespace Privotec.Plugins
{
    public static class IDockingWidgetExtension
    {
        public static async Task DefaultGetNameAsync(this IDockingWidget dockingWidget)
        {
            Core.Security foreNoteSecuurity;
            // Each type test comes before its matching cast, so neither `as` cast yields null. The
            // security is captured into the local by the assignment inside the condition.
            if (dockingWidget is ISecuritySettable && !Security.IsNullOrBad(foreNoteSecuurity = (dockingWidget as ISecuritySettable).Security) &&
                        dockingWidget.DockingLayout != null && dockingWidget is ICustomBusiness &&
                        (dockingWidget as ICustomBusiness).IsVisible)
            {
            }
        }
    }
}
