/*
 * Resends an account activation mail after checking a login id, an email address and a
 * six-character captcha code. On the first request, Page_Load shows the form and stores a new code
 * in session through SetCaptcha. Send runs the page validators and then Validate, which compares
 * the typed code with the session value. If that passes, GetUserDetails asks User.GetGUID for a
 * value and either shows an error text or mails the activation. Every handler logs and swallows
 * its exceptions.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Drawing.Imaging;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Data;
using System.Security.Cryptography;

using FT;
using FT.GenericBL;
using FT.UserBL;

public partial class EndUser_frmResendActivation : BasePageUI
{
    /// <summary>
    /// Static, so one value is shared by every request and user; Page_Load reassigns it each time.
    /// </summary>
    public static string TITLE_RESENDACTIVATION;

    /// <summary>
    /// SetCaptcha replaces this with a URL carrying the current time, so the image address differs
    /// on every refresh.
    /// </summary>
    protected string strJpegImagePath = "../JpegImage.aspx";
    /// <summary>
    /// Cryptographic generator held per page instance and used only by GenerateRandomCode.
    /// </summary>
    private RandomNumberGenerator random = RandomNumberGenerator.Create();

    protected void Page_Load(object sender, System.EventArgs e)
    {
        try
    {

                // Only the first request resets the panels and issues a code; a postback keeps the
                // stored code so Validate can compare against it.
                if (this.IsPostBack == false)
                {
                    this.divSuccessMsg.Visible = false;
                    this.divResendActivation.Visible = true;

                    this.txtLoginId.Focus();

                    this.strJpegImagePath = "../JpegImage.aspx";
                    this.SetCaptcha();

                }

                EndUser_frmResendActivation.TITLE_RESENDACTIVATION = "Resend Activation";
                PopupHeader1.ShowLiveZillaSupport=false;
        }
    catch(Exception ex)
    {
        ErrorLog.WriteLog("frmResendActivation.aspx", "Page_Load", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
    }
    }

    protected void imgbtn_RefreshCaptcha_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        try
        {
            this.SetCaptcha();
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmResendActivation", "imgbtn_RefreshCaptcha_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    public void SetCaptcha()
    {
        try
        {
            this.strJpegImagePath = "../JpegImage.aspx?dt=" + System.DateTime.Now;
            string CodeText = this.GenerateRandomCode();
            // Overwrites any earlier code under the same key, so only the most recent code can
            // pass Validate.
            SessionManager.AddSession("CaptchaImageText", CodeText);
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmResendActivation", "SetCaptcha", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    private string GenerateRandomCode()
    {
        try
        {
            string s = "";
            char[] chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
            byte[] buffer = new byte[1];
            // Builds 6 characters from 36 symbols; 252 is 7 × 36, so bytes 0–251 give each symbol
            // exactly 7 values and 252–255 are drawn again; e.g. byte 40 gives 40 % 36 = 4, which
            // is '4', and byte 71 gives 35, which is 'Z'.
            for (int i = 0; i < 6; i++)
            {
                do
                {
                    random.GetBytes(buffer);
                } while (buffer[0] >= 252);
                s = String.Concat(s, chars[buffer[0] % chars.Length].ToString());
            }
            return s;

        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmResendActivation", "GenerateRandomCode", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            // Rethrows so the caller's catch also logs it and no new code is stored.
            throw ex;
        }

    }

    protected void btnClear_Click(object sender, System.EventArgs e)
    {
        try
        {
            this.txtCode.Text = "";
            this.txtEmailId.Text = "";
            this.txtLoginId.Text = "";
           // Clearing also issues a new code, so a code shown before the clear no longer matches.
           this.SetCaptcha();
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmResendActivation", "btnClear_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    protected void btnSend_Click(object sender, System.EventArgs e)
    {
        try
        {
            // The custom Validate runs only when the page validators, including
            // ValidateUserDetails, have all passed.
            if (Page.IsValid == true && this.Validate())
            {
                this.GetUserDetails();
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmResendActivation", "btnSend_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    private bool Validate()
    {
        try
        {
            //Validates the LogOn Id
            if (this.txtLoginId.Text.Trim().ToUpper() == String.Empty)
                return false;

            // The pattern has no anchors, so it succeeds when the text contains at least one
            // letter or digit anywhere; "A-B" passes and "--" fails.
            if (this.txtLoginId.Text.Trim().ToUpper() != String.Empty)
            {
                Regex r = new Regex(@"(([a-zA-Z0-9]+){1,10})");
                string test = this.txtLoginId.Text.Trim().ToUpper();
                Match m = r.Match(test);
                if (m.Success == false)
                    return m.Success;
            }

            //Validates the Email Id
            if (this.txtEmailId.Text.Trim() == String.Empty)
                return false;

            if (this.txtEmailId.Text.Trim() != String.Empty)
            {
                Regex r = new Regex(@"^([0-9a-zA-Z]([-.\w]*[0-9a-zA-Z])*@([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,9})$");
                string test = this.txtEmailId.Text.Trim().ToUpper();
                Match m = r.Match(test);
                if (m.Success == false)
                    return m.Success;
            }
            // To validate the code 
            if (this.txtCode.Text.Trim().ToUpper() == String.Empty)
                return false;

            string strCaptchaText = SessionManager.GetSessionValue("CaptchaImageText");

            // Compares the untrimmed, upper-cased input with the stored code; when no code is
            // stored, the session value does not match any non-empty input.
            if (this.txtCode.Text.ToUpper() != strCaptchaText)
            {
                this.lblCaptchaError.Visible = true;
                this.lblCaptchaError.Text = MsgManager.GetMsgCodeValue("11005");
                this.txtCode.Text = "";
                this.SetCaptcha();
                return false;
            }
            else
            {
                this.lblCaptchaError.Visible = false;
                // A fresh code is issued on success as well, so one code is never accepted twice.
                this.SetCaptcha();
            }

            return true;
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmResendActivation", "Validate", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            throw ex;
        }
    }

    private void GetUserDetails()
    {
        try
        {
            User User = new User();
            User.UserId = this.txtLoginId.Text.ToUpper();
            // The email is passed through GenericMethods.Compress before the lookup.
            User.EMailId = GenericMethods.Compress(this.txtEmailId.Text);

            // "-1" and "-2" select error texts, and any other string is taken as the activation
            // value mailed to the user.
            GenericResponse response = User.GetGUID(User.UserId, User.EMailId);

            if (response.ResponseString == "-1")
            {
                this.lblLogonMsg.Text = MsgManager.GetMsgCodeValue("WAVTS8");
            }
            else if (response.ResponseString == "-2")
            {
                this.lblLogonMsg.Text = MsgManager.GetMsgCodeValue("WAVTS7");
            }
            else
            {
                User.ActivationGUID = response.ResponseString;
                User.SendMailToUser(User, false);
                this.lblLogonMsg.Text = ConfigManager.VTS_REGISTRATION_MESSAGE;
            }

            // The form is swapped for the message panel in all three outcomes, so error texts are
            // shown there too.
            this.DisplaySuccessMessage();
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmResendActivation.aspx", "GetUserDetails", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    private void DisplaySuccessMessage()
    {
        try
        {
            this.divResendActivation.Visible = false;
            this.divSuccessMsg.Visible = true;
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmResendActivation.aspx", "DisplaySuccessMessage", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    protected void ValidateUserDetails(object sender, System.Web.UI.WebControls.ServerValidateEventArgs args)
    {
        try
        {
            string strValidationSummary = "";

            // Only the email pattern validator feeds this summary, and each message is added as a
            // list item after a line break.
            if (this.revEmail.IsValid == false)
                strValidationSummary = strValidationSummary + "<br/>" + "<li>" + this.revEmail.ErrorMessage;

            if (strValidationSummary.Length != 0)
            {
                // Failing here makes Page.IsValid false, so btnSend_Click skips Validate and the
                // lookup.
                args.IsValid = false;
                BasePage.ShowCustomizedErrorMessage(strValidationSummary, this.Page, this.GetType());
            }
            else
                args.IsValid = true;

        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmResendActivation.aspx", "ValidateUserDetails", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
}
