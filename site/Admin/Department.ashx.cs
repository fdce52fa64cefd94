/*
 * Answers JSON requests on departments: the action name chooses a Department call and a
 * Department* permission. Delete is refused while any selected department still has classes, and
 * otherwise runs on the same "ids" list.
 */
using DataOper;

/// <summary>
/// Admin/Department.ashx：系部的列表、添加、修改、删除（还有班级的系部不删）
/// </summary>
public class DepartmentHandler : ListHandler
{
    protected override object Do(string action)
    {
        Department d = new Department();
        switch (action)
        {
            case "list":
                return Allow(P.DepartmentInsert(), () => List(d.SelectCount(), d.SelectAll(10, PageIndex)));
            case "get":
                return Allow(P.DepartmentEdit(), () => Record(d.SelectUpdate(this["id"])));
            case "add":
                return Allow(P.DepartmentInsert(), () => Result(d.Insert(this["DepartmentName"], this["Beizhu"]) != null, "已添加！", "添加失败！"));
            case "edit":
                return Allow(P.DepartmentEdit(), () => Result(d.Update(this["DepartmentName"], this["Beizhu"], this["id"]), "已保存！", "保存失败！"));
            case "delete":
                // The check covers every ID in the request; if any one department still has
                // classes, nothing is deleted.
                return Allow(P.DepartmentDelete(), () => d.isExistClass(this["ids"])
                    ? Error("所选系部下还有班级，请先删除或转出这些班级！")
                    : Deleted(d.Delete(this["ids"])));
        }
        return null;
    }
}
