/*
 * Calls the data classes the way the site does, against the database the test run starts, to pin
 * down their return values. It covers the new id from Insert, ten-row pages, all-or-nothing score
 * batches and SQL errors passed straight up to the caller.
 */
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using DataOper;
using Xunit;

// The data classes as the program calls them, on the stand-in that ./run test starts.
public class DataTests
{
    [Fact]
    public void AdminSignsInAsUserOne()
    {
        DataRow admin = new User().Login("admin", "admin");
        Assert.Equal(1, admin["UserID"]);
        // The admin's Enter is false, and the admin can sign in.
        Assert.False((bool)admin["Enter"]);
        Assert.Null(new User().Login("admin", "wrong"));
    }

    [Fact]
    public void InsertBatchGivesTheNewIdToReadBack()
    {
        var c = new Criterion();
        object id = c.Insert("尊敬师长");
        Assert.Equal("尊敬师长", c.SelectUpdate(id)["Criterion"]);
        Assert.True(c.Update("尊敬师长，团结同学", id));
        Assert.Equal("尊敬师长，团结同学", c.SelectUpdate(id)["Criterion"]);
    }

    [Fact]
    public void SelectAllPagesByTenFullThenShortThenEmpty()
    {
        var c = new Criterion();
        while (c.SelectCount() < 13 || c.SelectCount() % 10 != 3) c.Insert("标准");
        // Rows are added until the count is at least 13 and ends in 3. With 23 rows, last is 23 /
        // 10 + 1 = 3, so page 2 is full, page 3 holds 3 rows and page 4 holds none.
        int count = c.SelectCount(), last = count / 10 + 1;
        DataTable full = c.SelectAll(10, last - 1), shortPage = c.SelectAll(10, last);
        Assert.Equal(10, full.Rows.Count);
        // Within a page the ids fall, yet the last page's rows carry higher ids than the page
        // before; these assertions fix that order.
        Assert.True((int)full.Rows[0]["CID"] > (int)full.Rows[9]["CID"]);
        Assert.Equal(3, shortPage.Rows.Count);
        Assert.True((int)shortPage.Rows[2]["CID"] > (int)full.Rows[0]["CID"]);
        Assert.Equal(0, c.SelectAll(10, last + 1).Rows.Count);
    }

    [Fact]
    public void ClassInsertGivesTheNewIdAndGetDataNumbersOnlyTheRowsItsSearchKeeps()
    {
        int teacher = Site.NewUser("");
        var c = new Class();
        c.Insert("一班", "2020", teacher, 0, "");
        object id = c.Insert("二班", "2020", teacher, 0, "");
        Assert.Equal("二班", c.SelectItem(id)["ClassName"]);
        // GetData is given the new class's own id as its condition and must return that row first.
        Assert.Equal("二班", c.GetData(1, 0, "", "C1.ClassID = " + id).Rows[0]["ClassName"]);
        Assert.Equal(teacher, new User().GetData(1, 0, "", "UserID = " + teacher).Rows[0]["UserID"]);
    }

    static XmlDocument Xml(string xml)
    {
        var doc = new XmlDocument();
        doc.LoadXml(xml);
        return doc;
    }

    [Fact]
    public void CourseScoresGoInAsOneBatchOrNotAtAll()
    {
        var s = new CourseScore();
        Assert.True(s.Insert(Xml("<r><c s='90'>语文</c><c s='85'>数学</c></r>"), 901, "2024-1"));
        DataTable term = s.SelectTerm(901, "2024-1");
        Assert.Equal(2, term.Rows.Count);
        // One score that isn't a number, 'x', fails the whole batch, so the good 英语 row isn't
        // stored either.
        Assert.False(s.Insert(Xml("<r><c s='70'>英语</c><c s='x'>物理</c></r>"), 901, "2024-2"));
        Assert.Equal(0, s.SelectTerm(901, "2024-2").Rows.Count);
        Assert.True(s.Update(Xml("<r><c S='95' C='语文'>" + term.Rows[0]["CID"] + "</c></r>")));
        // An unknown CID of -1 fails the batch, and the valid 语文 row in it keeps its earlier 95.
        Assert.False(s.Update(Xml("<r><c S='60' C='语文'>" + term.Rows[0]["CID"] + "</c><c S='60' C='美术'>-1</c></r>")));
        Assert.Equal(95, s.SelectTerm(901, "2024-1").Rows[0]["score"]);
    }

    [Fact]
    public void FailingStatementThrowsSqlException()
    {
        // A bad column name surfaces as the SqlException itself, not as null or false.
        Assert.Throws<SqlException>(() => new User().Select("NoSuchColumn", "x"));
    }
}
