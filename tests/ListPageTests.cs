/*
 * Drives the admin list pages' handlers over HTTP as their scripts do, then checks the answers
 * both in the handlers' JSON and directly through the DataOper classes. Each test makes rows with
 * its own values and finds them again with Site.Last, which reads only the handler's last page of
 * ten. The Admin browser carries user 1's sign-in cookie for every test, and the rights test uses
 * a fresh user with only codes 35 and 31.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Net.Http;
using DataOper;
using Xunit;

// Appraisal criteria, departments and classes through their pages' handlers, as their scripts call them.
public class ListPageTests
{
    static readonly HttpClient Admin = Site.Browser(1);

    [Fact]
    public void CriteriaAreListedAddedEditedAndDeleted()
    {
        Assert.Contains("new ListPage('AppCriterion.ashx'", Admin.Get("Admin/AppCriterion.aspx"));
        Site.Ok(Admin.Call("Admin/AppCriterion.ashx", "action", "add", "Criterion", "爱护公物"));
        var row = Admin.Last("Admin/AppCriterion.ashx", "Criterion", "爱护公物");
        string id = row["CID"].ToString();
        Assert.Equal("爱护公物", ((Dictionary<string, object>)Admin.Call("Admin/AppCriterion.ashx", "action", "get", "id", id)["row"])["Criterion"]);
        Site.Ok(Admin.Call("Admin/AppCriterion.ashx", "action", "edit", "id", id, "Criterion", "爱护公共财物"));
        Assert.NotNull(Admin.Last("Admin/AppCriterion.ashx", "Criterion", "爱护公共财物"));
        Site.Ok(Admin.Call("Admin/AppCriterion.ashx", "action", "delete", "ids", id));
        // The delete is confirmed through the data layer: SelectUpdate gives null once the id is
        // gone.
        Assert.Null(new Criterion().SelectUpdate(id));
    }

    [Fact]
    public void DepartmentsAreKeptWhileTheyHaveClasses()
    {
        Assert.Contains("new ListPage('Department.ashx'", Admin.Get("Admin/Department.aspx"));
        Site.Ok(Admin.Call("Admin/Department.ashx", "action", "add", "DepartmentName", "机电系", "Beizhu", ""));
        Site.Ok(Admin.Call("Admin/Department.ashx", "action", "add", "DepartmentName", "商贸系", "Beizhu", ""));
        string a = Admin.Last("Admin/Department.ashx", "DepartmentName", "机电系")["CID"].ToString();
        string b = Admin.Last("Admin/Department.ashx", "DepartmentName", "商贸系")["CID"].ToString();
        Site.Ok(Admin.Call("Admin/Department.ashx", "action", "edit", "id", b, "DepartmentName", "经贸系", "Beizhu", "改名"));
        Assert.Equal("经贸系", new Department().getName(b));
        Assert.Contains(new Department().Select().Rows.Cast<DataRow>(), r => r["CID"].ToString() == b && (string)r["Beizhu"] == "改名");
        // Only department a gets a class, so when a and b are deleted together the whole request
        // is refused; the next assert shows b, which has no class, was kept as well.
        new Class().Insert("1班", "2024", 1, a, "");
        Assert.Contains("还有班级", (string)Admin.Call("Admin/Department.ashx", "action", "delete", "ids", a + "," + b)["error"]);
        Assert.NotNull(new Department().getName(b));
        Site.Ok(Admin.Call("Admin/Department.ashx", "action", "delete", "ids", b));
        Assert.Null(new Department().getName(b));
    }

    [Fact]
    public void ClassesAreKeptFromDuplicatesAndWhileTheyHaveStudents()
    {
        int teacher = Site.NewUser("");
        // The learning level is made from the new teacher's id, so Last finds only this test's
        // class by that column, e.g. L57 for teacher 57.
        string name = (string)new User().getName(teacher.ToString()), level = "L" + teacher;
        Assert.Contains("<option value=" + teacher + ">" + name + "</option>", Admin.Get("Admin/Class.aspx"));
        string[] add = { "action", "add", "ClassName", "数控1班", "LearnLevel", level, "ClassTeacher", teacher.ToString(), "Department", "0", "beizhu", "" };
        Site.Ok(Admin.Call("Admin/Class.ashx", add));
        // Adding the same class a second time is refused with 已存在.
        Assert.Contains("已存在", (string)Admin.Call("Admin/Class.ashx", add)["error"]);
        var row = Admin.Last("Admin/Class.ashx", "LearnLevel", level);
        // The list shows the teacher's name, while get gives the teacher's id, which the edit form
        // needs.
        Assert.Equal(name, row["ClassTeacher"]);
        string id = row["ClassID"].ToString();
        Assert.Equal(teacher, ((Dictionary<string, object>)Admin.Call("Admin/Class.ashx", "action", "get", "id", id)["row"])["ClassTeacher"]);
        Site.Ok(Admin.Call("Admin/Class.ashx", "action", "edit", "id", id, "ClassName", "数控2班", "LearnLevel", level, "ClassTeacher", teacher.ToString(), "Department", "0", "beizhu", ""));
        // The stored class name joins level and name with an underscore, e.g. L57_数控2班.
        Assert.Equal(level + "_数控2班", new Class().ClassName(id));
        object student = new Student().Insert("1", "张三", id);
        // A class with a student can't be deleted; once the student is removed, the same delete
        // succeeds.
        Assert.Contains("还有学生", (string)Admin.Call("Admin/Class.ashx", "action", "delete", "ids", id)["error"]);
        new Student().Delete(student);
        Site.Ok(Admin.Call("Admin/Class.ashx", "action", "delete", "ids", id));
        Assert.Null(new Class().SelectItem(id));
    }

    [Fact]
    public void ActionsWithoutTheirRightAreRefused()
    {
        // Code 35 lets this user list criteria but not add them, and the user holds no department
        // right at all, so even listing departments is refused.
        HttpClient looker = Site.Browser(Site.NewUser("35,31"));
        Assert.True(looker.Call("Admin/AppCriterion.ashx", "action", "list").ContainsKey("rows"));
        Assert.Contains("权限", (string)looker.Call("Admin/AppCriterion.ashx", "action", "add", "Criterion", "x")["error"]);
        Assert.Contains("权限", (string)looker.Call("Admin/Class.ashx", "action", "delete", "ids", "1")["error"]);
        Assert.Contains("权限", (string)looker.Call("Admin/Department.ashx", "action", "list")["error"]);
        Assert.Contains("你没有录入系部的权限", looker.Get("Admin/Department.aspx"));
        // A browser without the sign-in cookie is refused as not signed in.
        Assert.Contains("你还没有登录", (string)Site.Browser().Call("Admin/Class.ashx", "action", "list")["error"]);
    }
}
