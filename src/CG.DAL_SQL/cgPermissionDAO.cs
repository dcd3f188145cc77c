/*
 * Answers who holds which purchasing role in cg_permissioncategories, where each row ties a staff
 * id to a role, a numeric rank, a department and an integer quota. The overloads filter by role,
 * department, amount or staff id. selectconn counts exact duplicates, and insPermissioncategories
 * adds a row without checking, so a duplicate check only happens if selectconn is called first.
 * Deletion goes by row id.
 */
using LS.Model;
using LS.DAL_SQL;
using Npgsql;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 权限分类表 cg_permissioncategories
    /// </summary>
    public class cgPermissionDAO
    {
        #region 按角色查询
        /// <summary>
        /// 查询某角色的全部人员
        /// </summary>
        public datasetinfo selectPermission(string role)
        {
            // Returns the holders of the role in every department.
            return ls_sqlhelper.ExecuteDataset("select * from cg_permissioncategories where role = @role order by id", new NpgsqlParameter("role", role));
        }
        #endregion

        #region 按角色和部门查询
        /// <summary>
        /// 查询部门下某角色的人员
        /// </summary>
        public datasetinfo selectPermission(string role, string department)
        {
            return ls_sqlhelper.ExecuteDataset("select * from cg_permissioncategories where role = @role and department = @department order by id",
                new NpgsqlParameter("role", role), new NpgsqlParameter("department", department));
        }
        #endregion

        #region 按金额查询审核人
        /// <summary>
        /// 查询部门下某角色额度不超过金额的审核人
        /// </summary>
        public datasetinfo selectPermission(string role, string department, double amount)
        {
            // Keeps rows whose quota is at most the amount. With amount 5000, quotas 1000 and 5000
            // match and 8000 does not. quota is written as an int by insPermissioncategories and
            // compared here with a double amount.
            return ls_sqlhelper.ExecuteDataset("select * from cg_permissioncategories where role = @role and department = @department and quota <= @amount order by id",
                new NpgsqlParameter("role", role), new NpgsqlParameter("department", department), new NpgsqlParameter("amount", amount));
        }
        #endregion

        #region 按职工、角色、部门查询
        /// <summary>
        /// 查询职工在部门的某角色权限
        /// </summary>
        public datasetinfo selectPermission_staff(string staffid, string role, string department)
        {
            // This is the narrowest lookup; an empty result means the staff member lacks that role
            // in that department.
            return ls_sqlhelper.ExecuteDataset("select * from cg_permissioncategories where staffid = @staffid and role = @role and department = @department order by id",
                new NpgsqlParameter("staffid", staffid), new NpgsqlParameter("role", role), new NpgsqlParameter("department", department));
        }
        #endregion

        #region 按职工和角色查询
        /// <summary>
        /// 查询职工的某角色权限
        /// </summary>
        public datasetinfo selectPermission_staff(string staffid, string role)
        {
            return ls_sqlhelper.ExecuteDataset("select * from cg_permissioncategories where staffid = @staffid and role = @role order by id",
                new NpgsqlParameter("staffid", staffid), new NpgsqlParameter("role", role));
        }
        #endregion

        #region 按职工查询
        /// <summary>
        /// 查询职工的全部权限
        /// </summary>
        public datasetinfo selectPermission_staff(string staffid)
        {
            return ls_sqlhelper.ExecuteDataset("select * from cg_permissioncategories where staffid = @staffid order by id", new NpgsqlParameter("staffid", staffid));
        }
        #endregion

        #region 查询职工在部门的全部权限
        /// <summary>
        /// 查询职工在部门的全部权限 不限角色
        /// </summary>
        public datasetinfo selectPermissionAllStaff(string staffid, string department)
        {
            // Works like the staffid-only lookup but is limited to one department, across every
            // role.
            return ls_sqlhelper.ExecuteDataset("select * from cg_permissioncategories where staffid = @staffid and department = @department order by id",
                new NpgsqlParameter("staffid", staffid), new NpgsqlParameter("department", department));
        }
        #endregion

        #region 查询重复
        /// <summary>
        /// 查询重复 rowscount为相同职工、角色、级别、部门的条数
        /// </summary>
        public transitinfo selectconn(string staffid, string role, string rank, string department)
        {
            // rank arrives as a string and is cast to int in SQL, matching how the insert stores
            // it, so a non-numeric rank fails on the database side. The count is returned in the
            // helper's result for the caller to judge.
            return ls_sqlhelper.ExecuteCount("select count(*) from cg_permissioncategories where staffid = @staffid and role = @role and rank = cast(@rank as int) and department = @department",
                new NpgsqlParameter("staffid", staffid), new NpgsqlParameter("role", role), new NpgsqlParameter("rank", rank), new NpgsqlParameter("department", department));
        }
        #endregion

        #region 添加权限
        /// <summary>
        /// 添加权限
        /// </summary>
        public transitinfo insPermissioncategories(string staffid, string staff, string rank, string role, string department, int quota)
        {
            // This insert does not consult selectconn, so identical rows can be inserted unless
            // the caller checked first.
            return ls_sqlhelper.ExecuteNonQuery("insert into cg_permissioncategories (staffid, staff, rank, role, department, quota) values (@staffid, @staff, cast(@rank as int), @role, @department, @quota)",
                new NpgsqlParameter("staffid", staffid), new NpgsqlParameter("staff", staff), new NpgsqlParameter("rank", rank),
                new NpgsqlParameter("role", role), new NpgsqlParameter("department", department), new NpgsqlParameter("quota", quota));
        }
        #endregion

        #region 删除权限
        /// <summary>
        /// 按id删除权限
        /// </summary>
        public transitinfo delPermissioncategories(string id)
        {
            // Deletes one row by its id, cast from string to int in the query.
            return ls_sqlhelper.ExecuteNonQuery("delete from cg_permissioncategories where id = cast(@id as int)", new NpgsqlParameter("id", id));
        }
        #endregion
    }
}
