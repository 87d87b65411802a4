/*
 * Draws the session's "CaptchaImageText" in black on a white 200x50 bitmap and streams it as a
 * non-cacheable JPEG. Any exception is logged and not rethrown.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web;

using FT;

public partial class JpegImage : BasePageUI
{
    protected void Page_Load(object sender, System.EventArgs e)
    {
        try
        {
            using (Bitmap bitmap = new Bitmap(200, 50))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                graphics.DrawString(SessionManager.GetSessionValue("CaptchaImageText"), new Font("DejaVu Sans Mono", 26, FontStyle.Bold), Brushes.Black, 8, 4);
                // The headers are set before the bitmap is written to the output stream.
                this.Response.ContentType = "image/jpeg";
                this.Response.Cache.SetCacheability(HttpCacheability.NoCache);
                bitmap.Save(this.Response.OutputStream, ImageFormat.Jpeg);
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("JpegImage.aspx", "Page_Load", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
}
