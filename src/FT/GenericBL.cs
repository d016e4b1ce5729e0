/*
 * Shared helpers for the pages: the signed-in user read from the Session, settings from
 * web.config, an error log kept under App_Data, and message and caption lookups from embedded
 * resources. The user must already be stored under LOGGEDIN_USER. Otherwise GetLoggedinUser
 * returns null, and IsAdminUser or any read of the connection string throws. ErrorLog's exception
 * overload builds the text and passes it to the string overload, which does the writing.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Web;

namespace FT.GenericBL
{
    /// <summary>
    /// Result of a data call. ResponseStatus is false by default and is set only on success, and
    /// Messages gathers error texts for the caller.
    /// </summary>
    public class GenericResponse
    {
        public bool ResponseStatus;
        public DataSet ResponseDataset;
        public List<string> Messages = new List<string>();
    }

    public class UserInfo
    {
        public string MFConString;
    }

    // The signed-in user, whom the host application's sign-in puts into the Session.
    public class LoggedinUser
    {
        public string UserId, GroupId, XPlazaGroupId;
        public bool IsAdminUser;
        public UserInfo UserInfo = new UserInfo();
    }

    public static class SessionManager
    {
        public const string LOGGEDIN_USER = "LoggedinUser";

        public static LoggedinUser GetLoggedinUser
        {
            // The cast gives null when nothing is stored under the key.
            get { return (LoggedinUser)HttpContext.Current.Session[LOGGEDIN_USER]; }
        }
    }

    public static class GenericConfigManager
    {
        public static bool IsAdminUser
        {
            get { return SessionManager.GetLoggedinUser.IsAdminUser; }
        }

        // "Y" logs an exception's stack trace too.
        public static string EXCEPTION_STACKTRACE_STATUS
        {
            get { return ConfigurationManager.AppSettings["EXCEPTION_STACKTRACE_STATUS"]; }
        }
    }

    public static class ErrorLog
    {
        public static void WriteLog(string strPage, string strMethod, string strStackTraceStatus, Exception Ex)
        {
            // The stack trace is added on a new line only when the status is exactly "Y". Any
            // other value, including null, logs the message alone.
            WriteLog(strPage, strMethod, Ex.Message + (strStackTraceStatus == "Y" ? Environment.NewLine + Ex.StackTrace : ""));
        }

        public static void WriteLog(string strPage, string strMethod, string strMessage)
        {
            string strFolder = HttpRuntime.AppDomainAppPath + "App_Data";
            // CreateDirectory does nothing when the folder already exists, so it is safe to call
            // on every write.
            Directory.CreateDirectory(strFolder);
            // Each entry starts with the timestamp, page and method, then the message. A message
            // that carries a stack trace runs over several lines.
            File.AppendAllText(Path.Combine(strFolder, "ErrorLog.txt"), DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss") + " " + strPage + " " + strMethod + ": " + strMessage + Environment.NewLine);
        }
    }

    public static class MsgManager
    {
        static readonly System.Resources.ResourceManager rmMessages = new System.Resources.ResourceManager("Site.Resources.Messages", typeof(MsgManager).Assembly);

        public static string GetMsgCodeValue(string strMsgCode)
        {
            // ResourceManager.GetString returns null for a code with no entry. Unlike the caption
            // lookup below, this method does not fall back to the key.
            return rmMessages.GetString(strMsgCode);
        }
    }

    public static class ResourceManager
    {
        static readonly System.Resources.ResourceManager rmCaptions = new System.Resources.ResourceManager("Site.Resources.Captions", typeof(ResourceManager).Assembly);

        // The key's caption for the current UI culture, else the key itself.
        public static string GetCultureSpecificNames(string strKey)
        {
            // Example: a key with no caption comes back unchanged, so the page shows the key text.
            return rmCaptions.GetString(strKey) ?? strKey;
        }
    }
}
