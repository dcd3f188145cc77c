/*
 * Handles review checks: lists check rows for an application and role, removes unchecked rows, and
 * decides in permitcheckstate whether a staff member may review now. That decision combines the
 * staff member's permission row for the role and department with a count from cg_checkDAO taken at
 * that staff member's rank.
 */
using System;
using LS.Model;
using CG.DAL_SQL;

namespace CG.BLL
{
    public class CG_Check
    {
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        CG.DAL_SQL.cg_checkDAO checkDAO = new CG.DAL_SQL.cg_checkDAO();
        CG.DAL_SQL.cgPermissionDAO cgPermissionDAO = new CG.DAL_SQL.cgPermissionDAO();


        #region 查询 审核
        /// <summary>
        /// 查询待审核
        /// </summary>
        /// <param name="strIouid">申请编号</param>
        /// <param name="strRole">角色</param>
        /// <returns>结果集</returns>
        public datasetinfo selectCheck(string strIouid, string strRole)
        {
            dsinfo = checkDAO.selectCheck(strIouid, strRole);
            return dsinfo;
        }
        /// <summary>
        /// 查询明细
        /// </summary>
        /// <param name="strIouid">申请编号</param>
        /// <param name="strRole">角色</param>
        /// <param name="strCheckState">检查状态</param>
        /// <returns></returns>
        public datasetinfo selectCheck_iouid(string strIouid, string strRole,string strCheckState)
        {
            dsinfo = checkDAO.selectCheck_iouid(strIouid, strRole,strCheckState);
            return dsinfo;
        }
        /// <summary>
        /// 获取序号 状态
        /// </summary>
        /// <param name="strIouid">编号</param>
        /// <param name="strRole">角色</param>
        /// <param name="strManagerid"></param>
        /// <param name="strDepartment"></param>
        /// <returns></returns>
        public bool permitcheckstate(string strIouid, string strRole, string strManagerid,string strDepartment)
        {
            // False is the default and is returned on a lookup error, when no permission row
            // exists, or when the count is nonzero.
            bool State = false;
            //查询角色信息 角色按照部门存放 按照角色和部门查询。
            dsinfo = cgPermissionDAO.selectPermission_staff(strManagerid, strRole, strDepartment);
            if (dsinfo.strException != null)
            {
                return State;
            }
            //找到后 再看 比他级别低并且没有审核的条数是0 就可以审核
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // The rank comes from the first permission row through Convert.ToInt16, so
                // non-numeric text or a value outside the short range throws instead of returning
                // false. Only a count of exactly 0 grants permission.
                if (checkDAO.selectCheck_checked_count(strIouid, Convert.ToInt16(dsinfo.ds.Tables[0].Rows[0]["rank"].ToString()), strRole) == 0)
                {
                    State = true;
                }
            }
            return State;
        }
        #endregion

        #region 删除 审核
        /// <summary>
        /// 删除审核
        /// </summary>
        /// <param name="strIouid">申请单号</param>
        /// <returns>transitinfo</returns>
        public transitinfo delCheck_notcheck(string strIouid)
        {
            // Takes only the application id, with no rank, unlike the rank-taking overload used
            // when a decision is saved.
            trinfo = checkDAO.delCheck_notcheck(strIouid);
            return trinfo;
        }
        /// <summary>
        /// Same lookup as the three-argument overload, but without the check-state filter.
        /// </summary>
        public datasetinfo selectCheck_iouid(string strIouid, string strRole)
        {
            dsinfo = checkDAO.selectCheck_iouid(strIouid, strRole);
            return dsinfo;
        }

        /// <summary>
        /// Adds a checker filter to the id and role lookup.
        /// </summary>
        public datasetinfo selectCheck(string strIouid, string strRole, string strChecker)
        {
            dsinfo = checkDAO.selectCheck(strIouid, strRole, strChecker);
            return dsinfo;
        }
        #endregion
    }

}
