/*
 * Drives the student handler over HTTP as the admin, then checks stored data through the data
 * classes and the print pages. Every test names its classes, departments and student numbers after
 * a fresh eight-character tag, so tests sharing one database don't see each other's rows. NewClass
 * and NewStudent give the ids that later handler calls pass as id, and the record ids those calls
 * return come back as cid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using DataOper;
using Xunit;
using static Site;

// Students and their per-term records through the student page's handler, and the two print pages.
public class StudentTests
{
    const string H = "Admin/StudentList.ashx";
    /// <summary>
    /// Shared by all tests, this browser signs in as user 1, which DataTests shows is the admin.
    /// </summary>
    static readonly HttpClient Admin = Site.Browser(1);
    /// <summary>
    /// Set anew for each test, because xUnit makes a new instance per test; it takes eight hex
    /// characters of a GUID.
    /// </summary>
    readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 8);

    /// <summary>A class of its own department, both named after the tag; gives the class id.</summary>
    string NewClass(string name)
    {
        // The class goes under the new department, and its id is then read back through
        // Class.ashx, matched on the LearnLevel it was given.
        object department = new Department().Insert("系" + name, "");
        new Class().Insert("班", name, 1, department, "");
        return Admin.Last("Admin/Class.ashx", "LearnLevel", name)["ClassID"].ToString();
    }

    string NewStudent(string number, string classId)
    {
        // Ok checks the handler's answer before the student is looked up by number.
        Site.Ok(Admin.Call(H, "action", "add", "S_Number", number, "S_Name", "学生" + number, "S_Class", classId));
        return Admin.Last(H, "S_Number", number)["StudentID"].ToString();
    }

    [Fact]
    public void StudentsAreFilteredByClassAndDepartmentEditedAndDeleted()
    {
        string a = NewClass(tag + "a"), b = NewClass(tag + "b");
        string one = NewStudent(tag + "1", a), two = NewStudent(tag + "2", b);
        // The department filter's options use the department name as their value, and the list
        // call below sends that name.
        Assert.Contains("<option value=\"系" + tag + "b\">", Admin.Get("Admin/StudentList.aspx"));
        // Department 0 leaves only the class filter, so just student one matches.
        var byClass = Admin.Call(H, "action", "list", "Class", a, "Department", "0");
        Assert.Equal(1, byClass["count"]);
        Assert.Equal(tag + "1", Rows(byClass)[0]["S_Number"]);
        var byDepartment = Admin.Call(H, "action", "list", "Class", "0", "Department", "系" + tag + "b");
        Assert.Equal(tag + "2", Rows(byDepartment).Single()["S_Number"]);
        Site.Ok(Admin.Call(H, "action", "edit", "id", one, "S_Number", tag + "1", "S_Name", "李四", "S_Class", b));
        // The edit moved student one to class b, so b now counts both students.
        Assert.Equal(2, Admin.Call(H, "action", "list", "Class", b)["count"]);
        // Both ids go in one comma-joined delete.
        Site.Ok(Admin.Call(H, "action", "delete", "ids", one + "," + two));
        Assert.Equal(0, Admin.Call(H, "action", "list", "Class", b)["count"]);
    }

    [Fact]
    public void AppraisalIsKeptAgainstEachCriterionByTerm()
    {
        string id = NewStudent(tag, NewClass(tag));
        new Criterion().Insert("守纪" + tag);
        // The criterion is passed as the text that was just inserted.
        Site.Ok(Admin.Call(H, "action", "chpjadd", "id", id, "term", "2024-1", "Criterion", "守纪" + tag, "Pingjia", "优"));
        var term = Admin.Call(H, "action", "chpj", "id", id, "term", "2024-1");
        Assert.Contains(Rows(term, "criteria"), c => (string)c["Criterion"] == "守纪" + tag);
        string cid = Rows(term).Single()["CID"].ToString();
        Site.Ok(Admin.Call(H, "action", "chpjedit", "cid", cid, "Pingjia", "良"));
        Assert.Equal("良", Rows(Admin.Call(H, "action", "chpj", "id", id, "term", "2024-1")).Single()["Pingjia"]);
        // Rows belong to their term, so the same student has none in 2024-2.
        Assert.Empty(Rows(Admin.Call(H, "action", "chpj", "id", id, "term", "2024-2")));
        Site.Ok(Admin.Call(H, "action", "chpjdelete", "cid", cid));
        Assert.Empty(Rows(Admin.Call(H, "action", "chpj", "id", id, "term", "2024-1")));
    }

    [Fact]
    public void ViolationsAndGoodConductAreAddedEditedAndDeleted()
    {
        string id = NewStudent(tag, NewClass(tag));
        foreach (string kind in new[] { "weiji", "yxbx" })
        {
            // Both kinds take the same fields, so one loop covers both; after the add, the list
            // must give exactly one record.
            Site.Ok(Admin.Call(H, "action", kind + "add", "id", id, "Title", "标题", "Result", "结果", "Details", "", "IDate", "2024-09-10", "Term", "2024-1", "UserName", "王老师"));
            string cid = Rows(Admin.Call(H, "action", kind + "list", "id", id)).Single()["CID"].ToString();
            Site.Ok(Admin.Call(H, "action", kind + "edit", "cid", cid, "Title", "改过", "Result", "结果", "Details", "", "IDate", "2024-09-11", "Term", "2024-1"));
            var row = (Dictionary<string, object>)Admin.Call(H, "action", kind + "get", "cid", cid)["row"];
            Assert.Equal("改过", row["Title"]);
            // get returns the edited title and date, so the edit wrote the fields it was given.
            Assert.Equal("2024-09-11", row["IDate"]);
        }
        var both = new Student().StudentCZInfo(id, "2024-1");
        // StudentCZInfo lists both kinds for the term, violations first, each carrying the
        // recorder's name.
        Assert.Equal(new object[] { "违纪", "优秀表现" }, both.Rows.Cast<System.Data.DataRow>().Select(r => r["Type"]));
        Assert.All(both.Rows.Cast<System.Data.DataRow>(), r => Assert.Equal("王老师", r["UserName"]));
        foreach (string kind in new[] { "weiji", "yxbx" })
        {
            string cid = Rows(Admin.Call(H, "action", kind + "list", "id", id)).Single()["CID"].ToString();
            Site.Ok(Admin.Call(H, "action", kind + "delete", "cid", cid));
            Assert.Empty(Rows(Admin.Call(H, "action", kind + "list", "id", id)));
        }
    }

    [Fact]
    public void ScoresGoInAndChangeAsXmlBatches()
    {
        string id = NewStudent(tag, NewClass(tag));
        // Two courses go in one batch; the first returned row's CID is then edited and the second
        // one's deleted.
        Site.Ok(Admin.Call(H, "action", "scoreadd", "id", id, "term", "2024-1", "xml", "<r><c s=\"90\">语文</c><c s=\"80\">数学</c></r>"));
        var scores = Rows(Admin.Call(H, "action", "scores", "id", id, "term", "2024-1"));
        Site.Ok(Admin.Call(H, "action", "scoreedit", "xml", "<r><c S=\"95\" C=\"语文\">" + scores[0]["CID"] + "</c></r>"));
        Site.Ok(Admin.Call(H, "action", "scoredelete", "cid", scores[1]["CID"].ToString()));
        // Only the edited score, 95, remains.
        Assert.Equal(95, Rows(Admin.Call(H, "action", "scores", "id", id, "term", "2024-1")).Single()["score"]);
    }

    [Fact]
    public void OneCommentPerTerm()
    {
        string classId = NewClass(tag), id = NewStudent(tag, classId), other = NewStudent(tag + "o", classId);
        // Another student's comment in the same term goes in first, to show the one-per-term rule
        // is per student.
        Site.Ok(Admin.Call(H, "action", "pinyuadd", "id", other, "term", tag, "Pinyu", "同学的评语"));
        Site.Ok(Admin.Call(H, "action", "pinyuadd", "id", id, "term", tag, "Pinyu", "勤奋"));
        // A second add for the same student and term answers with an error instead of a new row.
        Assert.Contains("已有评语", (string)Admin.Call(H, "action", "pinyuadd", "id", id, "term", tag, "Pinyu", "又一条")["error"]);
        var row = (Dictionary<string, object>)Admin.Call(H, "action", "pinyu", "id", id, "term", tag)["row"];
        Site.Ok(Admin.Call(H, "action", "pinyuedit", "cid", row["CID"].ToString(), "Pinyu", "勤奋好学"));
        Assert.Equal("勤奋好学", new Pinyu().SelectTerm(id, tag)["Pinyu"]);
        // Deleting by student and term leaves the other student's comment, which is checked below.
        Site.Ok(Admin.Call(H, "action", "pinyudelete", "id", id, "term", tag));
        Assert.Null(Admin.Call(H, "action", "pinyu", "id", id, "term", tag)["row"]);
        Assert.Equal("同学的评语", new Pinyu().SelectTerm(other, tag)["Pinyu"]);
    }

    [Fact]
    public void PrintsShowWhatWasEntered()
    {
        string id = NewStudent(tag, NewClass(tag));
        // Records are put in through the data classes directly, without the handler's right
        // checks.
        new Weiji().Insert(id, "迟到", "警告", "", "2024-09-10", "2024-1", "王老师");
        new YouxBx().Insert(id, "拾金不昧", "表扬", "", "2024-10-01", "2024-1", "王老师");
        new chpj().Insert(id, "2024-1", "尊敬师长", "优");
        new CourseScore().Insert(id, "2024-1", "英语", 88);
        new Pinyu().Insert(id, "2024-1", "品学兼优");
        new JZFK().Insert("2024-1", id, "家长很满意");
        new Pinyu().Insert(id, "2025-1", "继续努力");
        string student = Admin.Get("Admin/StudentPrint.aspx?id=" + id);
        Assert.Contains("学生" + tag, student);
        Assert.Contains(tag + "_班", student);
        Assert.Contains("StudentTermInfoPrint.aspx?id=" + id + "&amp;term=2024-1", student);
        // The 2025-1 comment on its own is enough to list that term.
        Assert.Contains("term=2025-1", student);
        string report = Admin.Get("StudentTermInfoPrint.aspx?id=" + id + "&term=2024-1");
        foreach (string part in new[] { "迟到", "拾金不昧", "2024-09-10", "尊敬师长", "优", "英语：88", "品学兼优", "家长很满意" })
            Assert.Contains(part, report);
        // The term report shows only its own term's records, so the 2025-1 comment is absent.
        Assert.DoesNotContain("继续努力", report);
    }

    [Fact]
    public void EachActionNeedsItsRightAndScoresHaveThreeCodes()
    {
        string id = NewStudent(tag, NewClass(tag));
        // These two users differ only in their score rights: insert can add and list scores but
        // not edit or delete them, and change can edit and delete them but not add.
        HttpClient insert = Site.Browser(Site.NewUser("6,26,27")), change = Site.Browser(Site.NewUser("6,26,28,29"));
        // A user with right 1 alone is refused the student page.
        Assert.Contains("你没有权限查看学生信息", Site.Browser(Site.NewUser("1")).Get("Admin/StudentList.aspx"));
        Assert.Contains("权限", (string)insert.Call(H, "action", "add", "S_Number", "x", "S_Name", "x", "S_Class", "0")["error"]);
        Assert.Contains("权限", (string)insert.Call(H, "action", "chpjadd", "id", id, "term", "t", "Criterion", "c", "Pingjia", "p")["error"]);
        Assert.Contains("权限", (string)insert.Call(H, "action", "pinyuadd", "id", id, "term", "t", "Pinyu", "p")["error"]);
        // insert adds a score without holding the edit or delete rights.
        Site.Ok(insert.Call(H, "action", "scoreadd", "id", id, "term", "2024-1", "xml", "<r><c s=\"70\">物理</c></r>"));
        string cid = Rows(insert.Call(H, "action", "scores", "id", id, "term", "2024-1")).Single()["CID"].ToString();
        string edit = "<r><c S=\"75\" C=\"物理\">" + cid + "</c></r>";
        Assert.Contains("权限", (string)insert.Call(H, "action", "scoreedit", "xml", edit)["error"]);
        Assert.Contains("权限", (string)insert.Call(H, "action", "scoredelete", "cid", cid)["error"]);
        Assert.Contains("权限", (string)change.Call(H, "action", "scoreadd", "id", id, "term", "2024-1", "xml", "<r><c s=\"1\">化学</c></r>")["error"]);
        Site.Ok(change.Call(H, "action", "scoreedit", "xml", edit));
        Site.Ok(change.Call(H, "action", "scoredelete", "cid", cid));
    }
}
