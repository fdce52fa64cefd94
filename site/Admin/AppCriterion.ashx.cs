/*
 * Answers JSON requests on evaluation criteria: the action name chooses a Criterion call, and the
 * matching App* permission must be granted. Lists use pages of 10, and an add counts as successful
 * when Insert returns a non-null ID.
 */
using DataOper;

/// <summary>
/// Admin/AppCriterion.ashx：评价标准的列表、添加、修改、删除
/// </summary>
public class AppCriterionHandler : ListHandler
{
    protected override object Do(string action)
    {
        Criterion c = new Criterion();
        switch (action)
        {
            case "list":
                return Allow(P.AppLook(), () => List(c.SelectCount(), c.SelectAll(10, PageIndex)));
            case "get":
                return Allow(P.AppEdit(), () => Record(c.SelectUpdate(this["id"])));
            case "add":
                // The posted field is also named "Criterion"; a missing field arrives as an empty
                // string, not null, through the ListHandler indexer.
                return Allow(P.AppAdd(), () => Result(c.Insert(this["Criterion"]) != null, "已添加！", "添加失败！"));
            case "edit":
                return Allow(P.AppEdit(), () => Result(c.Update(this["Criterion"], this["id"]), "已保存！", "保存失败！"));
            case "delete":
                // The "ids" field can hold several comma-separated IDs for one delete request.
                return Allow(P.AppDelete(), () => Deleted(c.Delete(this["ids"])));
        }
        return null;
    }
}
