/*
 * Drives the user admin handler over HTTP, as a signed-in browser would, posting action name/value
 * pairs and reading the returned dictionaries. Effects are then checked directly through
 * User.Login and Class.Insert. Each test makes its own users through Add, so the only shared data
 * is user id 1. A null Login result is treated as no matching user.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using DataOper;
using Xunit;

// The user list page's handler, as its script calls it.
public class UserOperTests
{
    const string Handler = "Admin/UserOper.ashx";
    /// <summary>
    /// Client signed in as user id 1, the account the list test expects to be hidden.
    /// </summary>
    static readonly HttpClient Admin = Site.Browser(1);

    /// <summary>
    /// Only the add answer's message is checked, so the new id is read back through Last by user
    /// name.
    /// </summary>
    static string Add(string name, string password = "pw")
    {
        var answer = Admin.Call(Handler, "action", "add", "TeacherName", "王老师", "UserName", name, "PassWord", password, "Beizhu", "");
        Assert.Equal("已添加！", answer["message"]);
        return Admin.Last(Handler, "UserName", name)["UserID"].ToString();
    }

    [Fact]
    public void ListHidesTheAdministratorAndAddRefusesAnExistingName()
    {
        Assert.Contains("new ListPage('UserOper.ashx'", Admin.Get("Admin/UserOper.aspx"));
        string id = Add("wang1");
        var rows = Site.Rows(Admin.Call(Handler, "action", "list", "page", "1"));
        // User id 1 must be missing from the list rows even though the caller is that same user.
        Assert.DoesNotContain(rows, r => (int)r["UserID"] == 1);
        Assert.Contains("已存在", (string)Admin.Call(Handler, "action", "add", "TeacherName", "x", "UserName", "admin", "PassWord", "p", "Beizhu", "")["error"]);
        Assert.NotNull(new User().Login("wang1", "pw"));
    }

    [Fact]
    public void EditKeepsOrChangesThePasswordAndRefusesAnotherUsersName()
    {
        string id = Add("li1", "first");
        // The get answer shows an empty PassWord. An edit with an empty PassWord keeps the old
        // one, as the later login with "first" after the rename shows.
        Assert.Equal("", ((Dictionary<string, object>)Admin.Call(Handler, "action", "get", "id", id)["row"])["PassWord"]);
        Assert.Contains("其他用户", (string)Admin.Call(Handler, "action", "edit", "id", id, "TeacherName", "李", "UserName", "admin", "PassWord", "", "Beizhu", "")["error"]);
        Admin.Call(Handler, "action", "edit", "id", id, "TeacherName", "李老师", "UserName", "li2", "PassWord", "", "Beizhu", "");
        Assert.Equal("李老师", new User().Login("li2", "first")["TeacherName"]);
        Admin.Call(Handler, "action", "edit", "id", id, "TeacherName", "李老师", "UserName", "li2", "PassWord", "second", "Beizhu", "");
        Assert.Null(new User().Login("li2", "first"));
        Assert.NotNull(new User().Login("li2", "second"));
    }

    [Fact]
    public void DeleteRefusesAClassTeacher()
    {
        string teacher = Add("zhao1"), other = Add("zhao2");
        // This makes the teacher user a class teacher. The mixed delete is then refused with an
        // error, and the other user is deleted alone.
        new Class().Insert("3班", "Z" + teacher, teacher, 0, "");
        Assert.Contains("班主任", (string)Admin.Call(Handler, "action", "delete", "ids", teacher + "," + other)["error"]);
        Assert.Equal("已完成删除操作！", Admin.Call(Handler, "action", "delete", "ids", other)["message"]);
        Assert.Null(new User().Login("zhao2", "pw"));
        Assert.NotNull(new User().Login("zhao1", "pw"));
    }

    [Fact]
    public void SavedRightsAreThoseHisPagesGrant()
    {
        string id = Add("sun1");
        // The purview list is echoed unchanged by rights. The asserts below check that the class
        // page, its link and its add flag show, while the user page and class delete are refused.
        Admin.Call(Handler, "action", "saverights", "id", id, "purview", "31,32");
        Assert.Equal("31,32", Admin.Call(Handler, "action", "rights", "id", id)["purview"]);
        HttpClient sun = Site.Browser(id);
        Assert.Contains("'../Admin/Class.aspx'", sun.Get("DH/leftframe.aspx"));
        Assert.Contains("var ClassAdd = true;", sun.Get("Admin/Class.aspx"));
        Assert.Contains("你没有查看权限", sun.Get("Admin/UserOper.aspx"));
        Assert.Contains("权限", (string)sun.Call("Admin/Class.ashx", "action", "delete", "ids", "0")["error"]);
    }

    [Fact]
    public void BlockingAUserStopsHisSignIn()
    {
        string id = Add("zhou1");
        // enter 1 sets Enter and blocks sign-in; enter 0 clears it.
        Admin.Call(Handler, "action", "enter", "id", id, "enter", "1");
        Assert.True((bool)new User().Login("zhou1", "pw")["Enter"]);
        Assert.Contains("该用户已禁止登录", (string)SignInTests.SignIn("zhou1", "pw").Items["output"]);
        Admin.Call(Handler, "action", "enter", "id", id, "enter", "0");
        Assert.False((bool)new User().Login("zhou1", "pw")["Enter"]);
    }

    [Fact]
    public void EachActionNeedsItsRight()
    {
        // Both id and ids are sent so each action finds its parameter. Listing works, but every
        // other action must return a rights error.
        HttpClient looker = Site.Browser(Site.NewUser("1"));
        Assert.True(looker.Call(Handler, "action", "list").ContainsKey("rows"));
        foreach (string action in new[] { "add", "edit", "delete", "rights", "saverights", "enter" })
            Assert.Contains("权限", (string)looker.Call(Handler, "action", action, "id", "1", "ids", "1")["error"]);
    }
}
