// Stand-in for the host application's sign-in, checking no password: SignIn.axd?UserId=..&GroupId=..
// &XPlazaGroupId=..&Admin=Y|N puts that user, with web.config's MFConString, into the Session.
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using FT.GenericBL;

public class SignIn : IHttpHandler, IRequiresSessionState
{
    public bool IsReusable
    {
        get { return true; }
    }

    public void ProcessRequest(HttpContext context)
    {
        LoggedinUser objUser = new LoggedinUser();
        objUser.UserId = context.Request.QueryString["UserId"];
        objUser.GroupId = context.Request.QueryString["GroupId"];
        objUser.XPlazaGroupId = context.Request.QueryString["XPlazaGroupId"];
        objUser.IsAdminUser = context.Request.QueryString["Admin"] == "Y";
        objUser.UserInfo.MFConString = ConfigurationManager.ConnectionStrings["MFConString"].ConnectionString;
        context.Session[SessionManager.LOGGEDIN_USER] = objUser;
        context.Response.Redirect("~/MF_frmClientWise.aspx");
    }
}
