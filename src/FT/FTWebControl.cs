/*
 * Declares plain subclasses of three standard WebForms controls and adds no behavior to them.
 */
using System.Web.UI.WebControls;

namespace FTWebControl
{
    public class FTWebLinkButton : LinkButton { }
    public class FTWebLiteral : Literal { }
    public class FTWebButton : Button { }
}
