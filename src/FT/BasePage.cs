/*
 * Gives pages a base class that exposes the URL of the application's Images folder.
 */
using System.Web.UI;

namespace FT
{
    public class BasePage : Page
    {
        protected string IMAGESFolder
        {
            get { return ResolveUrl("~/Images/"); }
        }
    }
}
