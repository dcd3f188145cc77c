/*
 * Maintains the finance module's parameters: units, years and department supervisors each get add,
 * delete and list operations passed to their own DAO, and an ID generator issues numbered IDs per
 * day. Each insert first queries for an existing match and, if that lookup found a row or reported
 * an exception, returns that result instead of inserting. Every method except getCgid stores its
 * result in the shared instance field trinfo or dsinfo before returning it, so each call
 * overwrites the previous call's result.
 */
using System;

namespace CG.BLL
{
    /***********************************************/
    //系统设置
    //用于财管模块参数设置
    /***********************************************/
    public class CG_System
    {
        /// <summary>
        /// Returns the lookup result unchanged when strException is set or rowscount is above zero,
        /// so a unit already found is not inserted again; otherwise the insert's result is
        /// returned.
        /// </summary>
        public LS.Model.transitinfo insUnit(string strUnit)
        {
            trinfo = cg_unitDAO.selectconn(strUnit);
            if (trinfo.strException != null || (trinfo.rowscount > 0))
            {
                return trinfo;
            }
            trinfo = cg_unitDAO.insUnit(strUnit);
            return trinfo;
        }
        public LS.Model.transitinfo delUnit(string strUnit)
        {
            trinfo = cg_unitDAO.delUnit(strUnit);
            return trinfo;
        }

        public LS.Model.datasetinfo selectUnit()
        {
            dsinfo = cg_unitDAO.selectUnit();
            return dsinfo;
        }



        /// <summary>
        /// Same check-then-insert flow as insUnit, using the years DAO.
        /// </summary>
        public LS.Model.transitinfo insYears(string strYears)
        {
            trinfo = cg_yearsDAO.selectconn(strYears);
            if (trinfo.strException != null || (trinfo.rowscount > 0))
            {
                return trinfo;
            }
            trinfo = cg_yearsDAO.insYears(strYears);
            return trinfo;
        }
        public LS.Model.transitinfo delYears(string strYears)
        {
            trinfo = cg_yearsDAO.delYears(strYears);
            return trinfo;
        }

        public LS.Model.datasetinfo selectYears()
        {
            dsinfo = cg_yearsDAO.selectYears();
            return dsinfo;
        }

        //编号生成 读取和回写在同一把锁内，并发请求不会取到同一编号
        static readonly object cgidLock = new object();
        /// <summary>
        /// Builds IDs as "cg-" + today's date + "-" + a four-digit counter, 18 characters in all.
        /// The stored last ID is continued only if it has that length and today's date; otherwise
        /// numbering restarts at 0001.
        /// </summary>
        public string getCgid()
        {
            lock (cgidLock)
            {
            string cgid = "cg-"+DateTime.Now.ToString("yyyy-MM-dd") + "-0001";
            string textID = cg_systemDAO.getCgid();
            if (textID.Length == 18)
            {
                if (textID.Substring(3, 10) == DateTime.Now.ToString("yyyy-MM-dd"))
                {
                    // The counter has four digits, so after 9999 an empty string is returned and
                    // nothing is written back.
                    if (textID.Substring(14, 4) == "9999")
                    {
                        return "";
                    }
                    else
                    {
                        // Adding 10001 keeps the leading zeros: stored "0007" gives 10008, and
                        // Substring(1, 4) yields "0008".
                        cgid= "cg-" + DateTime.Now.ToString("yyyy-MM-dd") + "-"
                            +(Convert.ToInt16(textID.Substring(14, 4)) + 10001).ToString().Substring(1, 4);
                        
                    }
                }
            }
            // Updates the stored row if one exists, else inserts it, so the next call continues
            // from this ID.
            if (cg_systemDAO.selectconn() > 0)
            {
                cg_systemDAO.updat(cgid);
            }
            else
            {
                cg_systemDAO.ins(cgid);
            }
            return cgid;
            }
        }

        //部门主管设置
        public LS.Model.transitinfo InsDepartment(string Department)
        {
            trinfo = CgFinanceDAO.selectconn(Department);
            if (trinfo.strException != null || (trinfo.rowscount > 0))
            {
                return trinfo;
            }
            trinfo = CgFinanceDAO.InsDepartment(Department);
            return trinfo;
        }
        public LS.Model.transitinfo delDepartment(string Department)
        {
            trinfo = CgFinanceDAO.DelDepartment(Department);
            return trinfo;
        }

        public LS.Model.datasetinfo selectDepartment()
        {
            dsinfo = CgFinanceDAO.selectDepartment();
            return dsinfo;
        }

        LS.DAL_SQL.ls_publicclass publicclassDAO = new LS.DAL_SQL.ls_publicclass();

        /// <summary>
        /// Result holders shared by the methods; each call replaces their contents.
        /// </summary>
        LS.Model.transitinfo trinfo = new LS.Model.transitinfo();
        LS.Model.datasetinfo dsinfo = new LS.Model.datasetinfo();

        CG.DAL_SQL.cg_unitDAO cg_unitDAO = new CG.DAL_SQL.cg_unitDAO();
        CG.DAL_SQL.cg_yearsDAO cg_yearsDAO = new CG.DAL_SQL.cg_yearsDAO();
        CG.DAL_SQL.cg_systemDAO cg_systemDAO = new CG.DAL_SQL.cg_systemDAO();
        CG.DAL_SQL.CgFinancedDAO CgFinanceDAO = new CG.DAL_SQL.CgFinancedDAO();

    }
}
