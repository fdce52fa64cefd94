/*
 * Serves the student page's AJAX actions. Do reads the action name, picks the data class, and
 * hands each request to Allow along with that right's flag and a lambda holding the data call,
 * leaving the call for Allow to run. Student actions are matched by exact name. Names starting
 * with weiji or yxbx go to Conduct. Anything else is offered to Appraisal, Score and Comment in
 * turn, and each of them returns null for a name it doesn't own. The per-term helpers share the id
 * (student) and term fields, while cid picks a single record.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using DataOper;

/// <summary>
/// Admin/StudentList.ashx：学生的列表（按班级、系部筛选）、添加、修改、删除，
/// 以及一个学生按学期的评价、违纪、优秀表现、课程成绩与评语。id 为学生编号，cid 为记录编号。
/// </summary>
public class StudentListHandler : ListHandler
{
    protected override object Do(string action)
    {
        Student s = new Student();
        // Exact names are tried first; prefixed names such as weijilist fall past this switch.
        switch (action)
        {
            case "list":
                // The count and the page come from the same Class and Department values, so they
                // agree; pages hold ten rows. The tests pass "0" for the filter they leave open,
                // and they match a department by its name.
                return Allow(P.StudentLook(), () => List(s.SelectCount(this["Class"], this["Department"]), s.SelectAll(10, PageIndex, this["Class"], this["Department"])));
            case "get":
                // Reading one student for the form needs the edit right, not the look right.
                return Allow(P.StudentEdit(), () => Record(s.SelectItem(this["id"])));
            case "add":
                // Insert counts as a success when its return isn't null, while Update's return is
                // used as the flag itself.
                return Allow(P.StudentInsert(), () => Result(s.Insert(this["S_Number"], this["S_Name"], this["S_Class"]) != null, "已添加！", "添加失败！"));
            case "edit":
                return Allow(P.StudentEdit(), () => Result(s.Update(this["S_Number"], this["S_Name"], this["S_Class"], this["id"]), "已保存！", "保存失败！"));
            case "delete":
                // ids carries several student ids joined by commas, so one request can delete a
                // batch.
                return Allow(P.StudentDelete(), () => Deleted(s.Delete(this["ids"])));
            case "terms":
                return Allow(P.StudentLook(), () => Table(s.Terms(this["id"])));
        }
        if (action.StartsWith("weiji"))
        {
            // All four right flags are worked out here before the action is known, and Conduct
            // uses only the one it needs.
            return Conduct(action, "weiji", new Weiji(), P.weijiLook(), P.weijiInsert(), P.weijiEdit(), P.weijiDelete());
        }
        if (action.StartsWith("yxbx"))
        {
            return Conduct(action, "yxbx", new YouxBx(), P.yxbxLook(), P.yxbxInsert(), P.yxbxEdit(), P.yxbxDelete());
        }
        // An action none of the three knows ends with Comment's null.
        return Appraisal(action) ?? Score(action) ?? Comment(action);
    }

    /// <summary>
    /// Wraps an unpaged table for List and uses the table's own row count as the total: a 3-row
    /// table is sent as count 3 with all 3 rows.
    /// </summary>
    private static object Table(DataTable dt)
    {
        return List(dt.Rows.Count, dt);
    }

    //评价：学期的各项评价与全部评价标准
    private object Appraisal(string action)
    {
        chpj c = new chpj();
        switch (action)
        {
            case "chpj":
                // One call answers with two lists: every criterion, for the form's choices, and
                // the rows already kept for this student and term.
                return Allow(P.chpjLook(), () => new Dictionary<string, object> {
                    { "criteria", Rows(new Criterion().SelectList()) }, { "rows", Rows(c.SelectTerm(this["id"], this["term"])) } });
            case "chpjadd":
                // Criterion is passed as its text, as the tests add it. An edit changes only the
                // Pingjia of record cid.
                return Allow(P.chpjInsert(), () => Result(c.Insert(this["id"], this["term"], this["Criterion"], this["Pingjia"]) != null, "已添加！", "添加失败！"));
            case "chpjedit":
                return Allow(P.chpjEdit(), () => Result(c.Update(this["Pingjia"], this["cid"]), "已保存！", "保存失败！"));
            case "chpjdelete":
                return Allow(P.chpjDelete(), () => Deleted(c.Delete(this["cid"])));
        }
        return null;
    }

    //违纪 (weiji) 与优秀表现 (yxbx)：两个类的方法相同，记录人为登录的老师
    private object Conduct(string action, string kind, dynamic data, bool look, bool insert, bool edit, bool delete)
    {
        // data is dynamic, so Weiji and YouxBx, which share method names, bind at run time; the
        // casts give the results static types for Table, Record, Result and Deleted. Cutting off
        // the prefix turns "weijiedit" into "edit".
        switch (action.Substring(kind.Length))
        {
            case "list":
                return Allow(look, () => Table((DataTable)data.SelectShort(this["id"])));
            case "get":
                // Here a single record needs only the look right, unlike the student's own get.
                return Allow(look, () => Record((DataRow)data.SelectItem(this["cid"])));
            case "add":
                // The recorder's name is read from the request's UserName field, as the tests send
                // a teacher's name there.
                return Allow(insert, () => Result(data.Insert(this["id"], this["Title"], this["Result"], this["Details"], this["IDate"], this["Term"], this["UserName"]) != null, "已添加！", "添加失败！"));
            case "edit":
                return Allow(edit, () => Result((bool)data.Update(this["Title"], this["Result"], this["Details"], this["IDate"], this["Term"], this["cid"]), "已保存！", "保存失败！"));
            case "delete":
                return Allow(delete, () => Deleted((bool)data.Delete(this["cid"])));
        }
        return null;
    }

    //课程成绩：添加与修改都是一个学期的一批，以 XML 传来
    private object Score(string action)
    {
        CourseScore c = new CourseScore();
        switch (action)
        {
            case "scores":
                // A student's scores for one term come back unpaged.
                return Allow(P.StudentScoreLook(), () => Table(c.SelectTerm(this["id"], this["term"])));
            case "scoreadd":
                // Insert takes the whole term's batch with the student and term beside it. The
                // tests send <c s="90">语文</c> elements, with the course as text and the score in
                // s, and a batch with one bad score stores nothing.
                return Allow(P.StudentScoreInsert(), () => Result(c.Insert(Xml(this["xml"]), this["id"], this["term"]), "已添加！", "添加失败！"));
            case "scoreedit":
                // Each element of an edit batch names its own record, as in <c S="95"
                // C="语文">CID</c>, so no id or term is sent. A batch with an unknown CID changes
                // nothing.
                return Allow(P.StudentScoreEdit(), () => Result(c.Update(Xml(this["xml"])), "已保存！", "保存失败！"));
            case "scoredelete":
                return Allow(P.StudentScoreDelete(), () => Deleted(c.Delete(this["cid"])));
        }
        return null;
    }

    /// <summary>
    /// Malformed text makes LoadXml throw before any data call is made.
    /// </summary>
    private static XmlDocument Xml(string xml)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        return doc;
    }

    //评语：每个学期一条
    private object Comment(string action)
    {
        Pinyu p = new Pinyu();
        switch (action)
        {
            case "pinyu":
                return Allow(P.PinyuLook(), () =>
                {
                    DataRow dr = p.SelectTerm(this["id"], this["term"]);
                    // A term with no comment answers with row set to null instead of an error.
                    return new Dictionary<string, object> { { "row", dr == null ? null : Row(dr) } };
                });
            case "pinyuadd":
                // The existing comment is checked per student, so another student's comment in the
                // same term doesn't block this one; isExistTerm takes term before id. Only a
                // return equal to boolean false counts as a failure, so an id or null both count
                // as added.
                return Allow(P.PinyuAdd(), () => p.isExistTerm(this["term"], this["id"])
                    ? Error("该学期已有评语，请修改！")
                    : Result(!Equals(p.Insert(this["id"], this["term"], this["Pinyu"]), false), "已添加！", "添加失败！"));
            case "pinyuedit":
                return Allow(P.PinyuEdit(), () => Result(p.Update(this["Pinyu"], this["cid"]), "已保存！", "保存失败！"));
            case "pinyudelete":
                // Deletes by term and student, not by cid: the student's comment for that term
                // goes, and other students' comments stay.
                return Allow(P.PinyuDelete(), () => Deleted(p.Delete(this["term"], this["id"])));
        }
        return null;
    }
}
