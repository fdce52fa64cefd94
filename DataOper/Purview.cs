/*
 * Splits one permission string into code entries when the object is built, then answers each yes
 * or no question by looking up one fixed code among those entries. The list is filled once in the
 * constructor and only read afterwards, so an instance gives the same answers for its whole life.
 * Codes come in runs of consecutive numbers per area, mostly look, insert or add, edit and delete.
 * Nothing checks that an entry is a known code, so unknown entries only raise PurviewCount and
 * never grant a check.
 */
using System;
using System.Collections;
namespace DataOper
{
    /// <summary>
    /// Answers permission questions from one code string. Checks return true only when the exact
    /// code text is present in the list.
    /// </summary>
    public class Purview
    {
        /// <summary>
        /// Assigned only in the constructor. Each check calls ArrayList.Contains, a linear scan
        /// that compares string values, so an entry such as "01" never matches code "1". An empty
        /// permission string leaves the list empty, and every check then returns false.
        /// </summary>
        ArrayList list = null;

        /// <summary>
        /// Holds a comma-separated list of numeric permission codes; each check below is an exact
        /// string match against one code.
        /// </summary>
        public Purview(string purviewstr)
        {
            // Codes are split on commas only; spaces around inner codes stay, so "1, 2" holds "1"
            // and " 2", and " 2" never matches "2". A null string throws here.
            list = new ArrayList(purviewstr.Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        }
        public bool UserLook()
        {
            // The User group uses codes 1 to 5 in the order look, add, delete, edit, purview edit,
            // so delete (3) comes before edit (4).
            return this.list.Contains("1");
        }
        public bool UserAdd()
        {
            return this.list.Contains("2");
        }
        public bool UserDelete()
        {
            return this.list.Contains("3");
        }
        public bool UserEdit()
        {
            return this.list.Contains("4");
        }
        public bool UserPurviewEdit()
        {
            return this.list.Contains("5");
        }
        /// <summary>
        /// Code "30" sits outside the 1-29 run used by the other groups.
        /// </summary>
        public bool UserEnterSet()
        {
            return this.list.Contains("30");
        }
        /// <summary>
        /// Counts the non-empty entries, not distinct or valid codes: "" gives 0, "1,1" gives 2.
        /// </summary>
        public int PurviewCount()
        {
            return this.list.Count;
        }
        public bool StudentLook()
        {
            // Codes 6 to 29 form six groups of four in the order look, insert, edit, delete:
            // Student 6-9, chpj 10-13, zxinfo 14-17, weiji 18-21, yxbx 22-25 and StudentScore
            // 26-29.
            return this.list.Contains("6");
        }
        public bool StudentInsert()
        {
            return this.list.Contains("7");
        }
        public bool StudentEdit()
        {
            return this.list.Contains("8");
        }
        public bool StudentDelete()
        {
            return this.list.Contains("9");
        }
        public bool chpjLook()
        {
            return this.list.Contains("10");
        }
        public bool chpjInsert()
        {
            return this.list.Contains("11");
        }
        public bool chpjEdit()
        {
            return this.list.Contains("12");
        }
        public bool chpjDelete()
        {
            return this.list.Contains("13");
        }
        public bool zxinfoLook()
        {
            return this.list.Contains("14");
        }
        public bool zxinfoInsert()
        {
            return this.list.Contains("15");
        }
        public bool zxinfoEdit()
        {
            return this.list.Contains("16");
        }
        public bool zxinfoDelete()
        {
            return this.list.Contains("17");
        }
        public bool weijiLook()
        {
            return this.list.Contains("18");
        }
        public bool weijiInsert()
        {
            return this.list.Contains("19");
        }
        public bool weijiEdit()
        {
            return this.list.Contains("20");
        }
        public bool weijiDelete()
        {
            return this.list.Contains("21");
        }
        public bool yxbxLook()
        {
            return this.list.Contains("22");
        }
        public bool yxbxInsert()
        {
            return this.list.Contains("23");
        }
        public bool yxbxEdit()
        {
            return this.list.Contains("24");
        }
        public bool yxbxDelete()
        {
            return this.list.Contains("25");
        }
        public bool StudentScoreLook()
        {
            return this.list.Contains("26");
        }
        public bool StudentScoreInsert()
        {
            return this.list.Contains("27");
        }
        public bool StudentScoreEdit()
        {
            return this.list.Contains("28");
        }
        public bool StudentScoreDelete()
        {
            return this.list.Contains("29");
        }

        public bool ClassLook()
        {
            // The Class group takes codes 31 to 34, right after code 30, in the order look, add,
            // edit, delete.
            return this.list.Contains("31");
        }
        public bool ClassAdd()
        {
            return this.list.Contains("32");
        }
        public bool ClassEdit()
        {
            return this.list.Contains("33");
        }
        public bool ClassDelete()
        {
            return this.list.Contains("34");
        }

        public bool AppLook()
        {
            // The App group takes codes 35 to 38 in the same look, add, edit, delete order as
            // Class.
            return this.list.Contains("35");
        }
        public bool AppAdd()
        {
            return this.list.Contains("36");
        }
        public bool AppEdit()
        {
            return this.list.Contains("37");
        }
        public bool AppDelete()
        {
            return this.list.Contains("38");
        }

        public bool PinyuLook()
        {
            // The Pinyu group takes codes 39 to 42 in the order look, add, delete, edit, unlike
            // Class and App. When matching a code to an action, go by each method's own code and
            // not by its position in the group.
            return this.list.Contains("39");
        }
        public bool PinyuAdd()
        {
            return this.list.Contains("40");
        }
        public bool PinyuDelete()
        {
            return this.list.Contains("41");
        }
        public bool PinyuEdit()
        {
            return this.list.Contains("42");
        }
        public bool DGXXEdit()
        {
            // Code 43 is a single edit permission with no look, add or delete code beside it.
            return this.list.Contains("43");
        }
        public bool DepartmentInsert()
        {
            // The Department group takes codes 44 to 46 for insert, edit and delete, with no look
            // code in the run.
            return this.list.Contains("44");
        }
        public bool DepartmentEdit()
        {
            return this.list.Contains("45");
        }
        public bool DepartmentDelete()
        {
            return this.list.Contains("46");
        }
    }
}
