/*
 * Looks up a user's activation GUID over ODBC and mails the login id and GUID to the user.
 */
using System.Data.Odbc;
using System.Net.Mail;
using FT.GenericBL;

namespace FT.UserBL
{
    public class User
    {
        public string UserId;
        public string EMailId;
        public string ActivationGUID;

        public GenericResponse GetGUID(string strUserId, string strEMailId)
        {
            GenericResponse response = new GenericResponse();
            using (OdbcConnection connection = new OdbcConnection(GenericConfigManager.WEBADMIN_CONN_STRING))
            {
                // Only the stored login is upper-cased, so the caller's login id must already be
                // uppercase to match. The email is lower-cased on both sides.
                OdbcCommand command = new OdbcCommand("SELECT CASE WHEN activated THEN '-2' ELSE activation_guid::text END FROM users WHERE upper(login_id) = ? AND lower(email_id) = lower(?)", connection);
                // ODBC "?" markers bind by position, so the order of these calls matters, not the
                // parameter names.
                command.Parameters.AddWithValue("login_id", strUserId);
                command.Parameters.AddWithValue("email_id", strEMailId);
                connection.Open();
                object guid = command.ExecuteScalar();
                // "-2" means the account is already activated, "-1" means no row matched, and any
                // other value is the GUID as text.
                response.ResponseString = guid == null ? "-1" : guid.ToString();
            }
            return response;
        }

        public void SendMailToUser(User objUser, bool blnIsBodyHtml)
        {
            MailMessage message = new MailMessage();
            message.To.Add(objUser.EMailId);
            message.Subject = "Activation of your account";
            message.Body = "Login Id: " + objUser.UserId + "\nActivation GUID: " + objUser.ActivationGUID;
            message.IsBodyHtml = blnIsBodyHtml;
            // The parameterless SmtpClient takes its host, and the sender this message lacks, from
            // the application's mail configuration.
            new SmtpClient().Send(message);
        }
    }
}
