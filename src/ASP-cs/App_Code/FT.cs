/*
 * Static helpers read values from appSettings, keep strings in the current HTTP session, append
 * exception details to a text log under App_Data, and register an error markup block with a page's
 * startup scripts.
 */
using System;
using System.Configuration;
using System.IO;
using System.Web;
using System.Web.UI;

namespace FT
{
    public class GenericConfigManager
    {
        /// <summary>
        /// bool.Parse throws unless the setting reads true or false. Because this is a static
        /// initializer, that failure surfaces as a TypeInitializationException the first time the
        /// class is used.
        /// </summary>
        public static readonly bool EXCEPTION_STACKTRACE_STATUS = bool.Parse(ConfigurationManager.AppSettings["EXCEPTION_STACKTRACE_STATUS"]);
        public static readonly string WEBADMIN_CONN_STRING = ConfigurationManager.AppSettings["WEBADMIN_CONN_STRING"];
    }

    public class ConfigManager
    {
        public static readonly string VTS_REGISTRATION_MESSAGE = ConfigurationManager.AppSettings["VTS_REGISTRATION_MESSAGE"];
    }

    public class MsgManager
    {
        public static string GetMsgCodeValue(string strMsgCode)
        {
            return ConfigurationManager.AppSettings[strMsgCode];
        }
    }

    public class SessionManager
    {
        public static void AddSession(string strKey, string strValue)
        {
            HttpContext.Current.Session[strKey] = strValue;
        }

        public static string GetSessionValue(string strKey)
        {
            // The cast returns null when the key is absent, and it throws InvalidCastException if
            // a non-string value was stored under the key.
            return (string)HttpContext.Current.Session[strKey];
        }
    }

    public class ErrorLog
    {
        public static void WriteLog(string strPage, string strMethod, bool blnStackTrace, Exception ex)
        {
            // Each call appends the timestamp, page, method and message on one line. When
            // blnStackTrace is true, the stack trace follows on its own line.
            File.AppendAllText(HttpRuntime.AppDomainAppPath + "App_Data/ErrorLog.txt", DateTime.Now + " " + strPage + " " + strMethod + ": " + ex.Message + Environment.NewLine + (blnStackTrace ? ex.StackTrace + Environment.NewLine : ""));
        }
    }

    public class BasePage : Page
    {
        public static void ShowCustomizedErrorMessage(string strMessage, Page page, Type type)
        {
            // The key is always "ErrorMessage", so a later call with the same type in one request
            // is ignored.
            page.ClientScript.RegisterStartupScript(type, "ErrorMessage", "<ul class=\"error\">" + strMessage + "</ul>");
        }
    }

    public class BasePageUI : BasePage
    {
    }
}
