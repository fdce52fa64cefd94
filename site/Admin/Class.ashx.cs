/*
 * Answers JSON requests on classes: each action maps to a Class call, guarded by the matching
 * Class* permission. Add first rejects a class whose LearnLevel and ClassName both match an
 * existing one. Delete refuses the whole request if any selected class still has students.
 */
using DataOper;

/// <summary>
/// Admin/Class.ashx：班级的列表、添加（同学制同名的班级不重复添加）、修改、删除（有学生的班级不删）
/// </summary>
public class ClassHandler : ListHandler
{
    protected override object Do(string action)
    {
        Class c = new Class();
        switch (action)
        {
            case "list":
                return Allow(P.ClassLook(), () => List(c.SelectCount(), c.SelectAll(10, PageIndex)));
            case "get":
                return Allow(P.ClassEdit(), () => Record(c.SelectItem(this["id"])));
            case "add":
                // The duplicate check runs before Insert in the same request, so only a failed
                // check leads to the insert.
                return Allow(P.ClassAdd(), () => c.isExistEquals(this["LearnLevel"], this["ClassName"])
                    ? Error("该班级已存在！")
                    : Result(c.Insert(this["ClassName"], this["LearnLevel"], this["ClassTeacher"], this["Department"], this["beizhu"]) != null, "已添加！", "添加失败！"));
            case "edit":
                // Class.Update expects beizhu before Department, and the arguments here follow
                // that order.
                return Allow(P.ClassEdit(), () => Result(c.Update(this["ClassName"], this["LearnLevel"], this["ClassTeacher"], this["beizhu"], this["Department"], this["id"]), "已保存！", "保存失败！"));
            case "delete":
                // isExistStudent and Delete both read the same "ids" value, so the check and the
                // delete cover the same classes.
                return Allow(P.ClassDelete(), () => c.isExistStudent(this["ids"])
                    ? Error("所选班级中还有学生，不能删除！")
                    : Deleted(c.Delete(this["ids"])));
        }
        return null;
    }
}
