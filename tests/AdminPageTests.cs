/*
 * Drives the password change, internship standard and backup pages through Site's browsers, then
 * checks their answers against the data classes directly. Each test makes its own users with the
 * given right lists, so the right a page needs shows in who is refused.
 */
using System.Net;
using System.Net.Http;
using DataOper;
using Xunit;

// Password change, the internship recommendation standard, backup and restore, from a browser.
public class AdminPageTests
{
    [Fact]
    public void PasswordChangeRefusesMistakesThenSignInTakesTheNewOne()
    {
        int id = Site.NewUser("1", "old");
        string name = (string)new User().SelectUpdate(id)["UserName"];
        HttpClient b = Site.Browser(id);
        string refused = b.Submit("Admin/AdminPs.aspx?from=it's", "btnSubmit", "txtUsername", name, "txtPassword", "bad", "txtNewPassword", "n", "txtNewPasswordTow", "n");
        Assert.Contains("用户名或密码错误", refused);
        Assert.Contains("AdminPs.aspx?from=it\\u0027s';", refused);
        Assert.Contains("两次密码输入不一致", b.Submit("Admin/AdminPs.aspx", "btnSubmit", "txtUsername", name, "txtPassword", "old", "txtNewPassword", "n1", "txtNewPasswordTow", "n2"));
        Assert.Contains("已修改口令", b.Submit("Admin/AdminPs.aspx", "btnSubmit", "txtUsername", name, "txtPassword", "old", "txtNewPassword", "new", "txtNewPasswordTow", "new"));
        // Signing in afterwards proves the store now holds the new password and no longer the old
        // one.
        Assert.NotNull(new User().Login(name, "new"));
        Assert.Null(new User().Login(name, "old"));
    }

    [Fact]
    public void InternshipStandardIsSetWithItsRightAndShownReadOnly()
    {
        Assert.Contains("已保存", Site.Browser(1).Submit("Admin/DingGangsxSet.aspx", "btnSubmit", "txtDGXZTJ", "品行端正，成绩合格"));
        string look = Site.Browser(Site.NewUser("1")).Get("Admin/DingGangsxLook.aspx");
        Assert.Contains("readonly", look);
        Assert.Contains("品行端正，成绩合格</textarea>", look);
        // A user with rights "1,35" is refused on GET: the message shows and the submit button
        // isn't drawn.
        string refused = Site.Browser(Site.NewUser("1,35")).Get("Admin/DingGangsxSet.aspx");
        Assert.Contains("你没有设置顶岗实习标准的权限", refused);
        Assert.DoesNotContain("btnSubmit", refused);
        // Posting the form anyway is refused too, and the stored standard stays the one the admin
        // saved.
        HttpResponseMessage posted = Site.Browser(Site.NewUser("1,35")).Post(Site.Browser(1), "Admin/DingGangsxSet.aspx", "btnSubmit", "txtDGXZTJ", "无权限时的标准");
        Assert.Contains("你没有设置顶岗实习标准的权限", posted.Content.ReadAsStringAsync().Result);
        Assert.Equal("品行端正，成绩合格", new DGXX().Select());
    }

    [Fact]
    public void BackupDownloadsAFileThatRestoreBringsBack()
    {
        HttpClient admin = Site.Browser(1);
        new DGXX().Insert("备份时的标准");
        HttpResponseMessage backup = admin.Post("Admin/Databasebackup.aspx", "BtnBackup");
        string name = backup.Content.Headers.ContentDisposition.FileName;
        Assert.EndsWith(".BAK", name);
        // The .BAK file isn't served from the backup folder to a browser that isn't signed in; it
        // arrives only through the post.
        Assert.NotEqual(HttpStatusCode.OK, Site.Browser().GetAsync("Admin/databasebackup/" + name).Result.StatusCode);
        Assert.Contains("/Default.aspx'", Site.Browser().Get("Admin/Databasebackup.aspx"));
        Assert.Contains("你没有备份和还原数据库的权限", Site.Browser(Site.NewUser(Site.All)).Get("Admin/Databasebackup.aspx"));
        byte[] file = backup.Content.ReadAsByteArrayAsync().Result;
        // The downloaded bytes hold no page markup, so the response carried the file alone.
        Assert.DoesNotContain("</html>", System.Text.Encoding.ASCII.GetString(file));
        new DGXX().Insert("备份后的标准");
        // Restoring the file brings back the standard that was stored at backup time.
        admin.Post("Admin/Databasebackup.aspx", "btnBack", "FileUpload1", file);
        Assert.Equal("备份时的标准", new DGXX().Select());
    }
}
