/*
 * Draws a fresh four-character sign-in code into a PNG and keeps the code in the session for the
 * sign-in form to compare.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

/// <summary>
/// 登录验证码：随机生成四位验证码，存入 Session["CheckCode"]，并画成图片输出
/// </summary>
public partial class CheckCode : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The set leaves out I, O, 0 and 1. With 32 characters and four draws there are 32^4 =
        // 1,048,576 codes.
        const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
        Random rnd = new Random();
        string code = "";
        for (int i = 0; i < 4; i++)
        {
            code += chars[rnd.Next(chars.Length)];
        }
        Session["CheckCode"] = code;

        MemoryStream ms = new MemoryStream();
        using (Bitmap image = new Bitmap(72, 26))
        using (Graphics g = Graphics.FromImage(image))
        using (Font font = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold))
        {
            g.Clear(Color.White);
            for (int i = 0; i < 12; i++)
            {
                g.DrawLine(Pens.Silver, rnd.Next(72), rnd.Next(26), rnd.Next(72), rnd.Next(26));
            }
            g.DrawString(code, font, Brushes.DarkBlue, 3, 2);
            image.Save(ms, ImageFormat.Png);
        }
        Response.ClearContent();
        Response.ContentType = "image/png";
        // No-store stops the browser reusing an old image whose code no longer matches the
        // session.
        Response.Cache.SetNoStore();
        Response.BinaryWrite(ms.ToArray());
        // End stops the page so nothing follows the image bytes.
        Response.End();
    }
}
