/*
 * Manages purchasing permission assignments by staff member, role and department on top of
 * cgPermissionDAO. The lookups pass straight through. The two insPermission overloads first query
 * for a matching assignment and insert only when none is found; otherwise they report 重复设置 in
 * strException.
 */
using LS.DAL_SQL;
using LS.Model;
using CG.DAL_SQL;
using LS.BLL;


namespace CG.BLL
{
    public class CG_Permissioncategories
    {
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        cgPermissionDAO cgPermissionDAO = new cgPermissionDAO();

        /// <summary>
        /// Created with the class; no method here uses it.
        /// </summary>
        LS_Staff staffBLL = new LS_Staff();

        //提取root下所有部门职工
        public datasetinfo selectPermission(string strRole)
        {
            dsinfo = cgPermissionDAO.selectPermission(strRole);
            return dsinfo;
        }

        //提取职工权限
        public datasetinfo selectPermission_staff(string strStaffid, string strRole)
        {
            dsinfo = cgPermissionDAO.selectPermission_staff(strStaffid, strRole);
            return dsinfo;
        }

        //提取职工权限
        public datasetinfo selectPermission_staff(string strStaffid)
        {
            dsinfo = cgPermissionDAO.selectPermission_staff(strStaffid);
            return dsinfo;
        }

        //所有部门中选择severname更换主键位置
        public datasetinfo selectPermissionAllStaff(string strStaffid, string Department)
        {
            dsinfo = cgPermissionDAO.selectPermissionAllStaff(strStaffid, Department);
            return dsinfo;
        }

        //提取部门下所有的权限人员
        public datasetinfo selectPermission(string strRole, string strDepartment)
        {
            dsinfo = cgPermissionDAO.selectPermission(strRole, strDepartment);
            return dsinfo;
        }
        //添加权限分类表
        public transitinfo insPermission(string strStaffid, string strRank, string strRole,
                string strDepartment, int nQuota, string strStaffName)
        {
            //先判断是否重复设置 role=采购管理员
            trinfo = cgPermissionDAO.selectconn(strStaffid, strRole, strRank, strDepartment);
            // selectconn receives role before rank, while insPermissioncategories below takes rank
            // before role, so changes to either call must keep each argument in its own position.
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            // A rowscount of 0 means no matching assignment, so the insert runs. Any other count
            // returns the lookup's own trinfo with strException set, and nothing is inserted.
            if (trinfo.rowscount == 0)
            {
                trinfo = cgPermissionDAO.insPermissioncategories(strStaffid, strStaffName, strRank, 
                        strRole, strDepartment, nQuota);
            }
            else
            {
                trinfo.strException = "重复设置";
                return trinfo;
            }
            return trinfo;
        }

        //添加权限分类表
        public transitinfo insPermission( string strStaffid, string strRole, string strDepartment,string strStaffName)       
        {
            //先判断是否重复设置 role=采购管理员
            dsinfo = cgPermissionDAO.selectPermission_staff(strStaffid,strRole,strDepartment);
            // Because this lookup returns a dataset, its error is copied onto the shared trinfo
            // field, which may still hold values from an earlier call on this instance.
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            // After a successful lookup, Tables[0] is read directly. If there is no match, the
            // staff member is inserted with rank "0" and quota 0.
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                trinfo = cgPermissionDAO.insPermissioncategories(strStaffid, strStaffName,"0",strRole, strDepartment, 0);
            }
            else
            {
                trinfo.strException = "重复设置";
                return trinfo;
            }
            return trinfo;
        }

        public transitinfo delPermission(string strId)
        {
            // Deletes a single assignment by its strId.
            trinfo = cgPermissionDAO.delPermissioncategories(strId);
            return trinfo;
        }
    }
}
