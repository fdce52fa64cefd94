/*
 * Serves the user page's AJAX actions on the same Allow and Result pattern: each action is matched
 * by name, gated by a right flag, and runs its User call inside a lambda. Name clashes and head
 * teachers are checked before the write they would block, and an empty password on edit keeps the
 * stored one.
 */
using System.Collections.Generic;
using System.Data;
using DataOper;

/// <summary>
/// Admin/UserOper.ashx：用户的列表、添加、修改、删除，用户权限，禁止与允许登录
/// </summary>
public class UserOperHandler : ListHandler
{
    protected override object Do(string action)
    {
        User u = new User();
        switch (action)
        {
            case "list":
                return Allow(P.UserLook(), () => List(u.SelectCount(), u.SelectAll(10, PageIndex)));
            case "get":
                return Allow(P.UserEdit(), () =>
                {
                    DataRow dr = u.SelectUpdate(this["id"]);
                    if (dr != null)
                    {
                        // The password is blanked in the row before it is returned, so the edit
                        // form starts empty; a missing user gives a null row.
                        dr["PassWord"] = "";
                    }
                    return Record(dr);
                });
            case "add":
                return Allow(P.UserAdd(), () => u.isExist(this["UserName"])
                    ? Error("该用户名已存在！")
                    : Result(u.Insert(this["TeacherName"], this["UserName"], this["PassWord"], this["Beizhu"]) != null, "已添加！", "添加失败！"));
            case "edit":
                return Allow(P.UserEdit(), () =>
                {
                    if (u.isExist(this["UserName"], this["id"]))
                    {
                        return Error("该用户名已被其他用户使用！");
                    }
                    // An empty PassWord picks the overload without a password, leaving the stored
                    // one as it was; any other text replaces it.
                    bool isok = this["PassWord"] == ""
                        ? u.Update(this["TeacherName"], this["UserName"], this["Beizhu"], this["id"])
                        : u.Update(this["TeacherName"], this["UserName"], this["PassWord"], this["Beizhu"], this["id"]);
                    return Result(isok, "已保存！", "保存失败！");
                });
            case "delete":
                // A single head teacher among the ids refuses the whole batch, and nothing is
                // deleted.
                return Allow(P.UserDelete(), () => u.isTeacherClass(this["ids"])
                    ? Error("所选用户中有班主任，请先为其班级另选班主任！")
                    : Deleted(u.Delete(this["ids"])));
            case "rights":
                return Allow(P.UserPurviewEdit(), () => new Dictionary<string, object> { { "purview", u.getUserPurview(this["id"]) } });
            case "saverights":
                return Allow(P.UserPurviewEdit(), () => Result(u.UserPurview(this["purview"], this["id"]), "已保存权限！", "保存失败！"));
            case "enter":
                // enter "1" forbids login and any other value allows it, which is how the message
                // is chosen.
                return Allow(P.UserEnterSet(), () => Result(u.setEnter(this["id"], this["enter"]), this["enter"] == "1" ? "已禁止该用户登录！" : "已允许该用户登录！", "设置失败！"));
        }
        return null;
    }
}
