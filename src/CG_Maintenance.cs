/*
 * Records and updates repair requests for an application, keeping the application's maintenance
 * state in step through applicationDAO.updateapplication_maintenance. The methods share the dsinfo
 * and trinfo fields and return them after each DAO call.
 */
using System;
using LS.DAL_SQL;
using LS.Model;
using CG.DAL_SQL;

namespace CG.BLL
{
    public class CG_Maintenance
    {
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        cg_maintenanceDAO maintenanceDAO = new cg_maintenanceDAO();
        cg_maintenancedetailsDAO maintenancedetailsDAO = new cg_maintenancedetailsDAO();
        cg_applicationDAO applicationDAO = new cg_applicationDAO();
        //维修申请
        public transitinfo insMaintenance(string appiouid, string title, string maintenancecom,
                DateTime maintenanceenddate, string maintenancecontacts, string maintenancetel,string state,
                string strManagerid, string strManagername)
        {
            // The application's state is updated before the maintenance row is inserted; if the
            // insert then fails, this state change has already been made.
            trinfo = applicationDAO.updateapplication_maintenance(appiouid, state);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = maintenanceDAO.insMaintenance(appiouid, title, maintenancecom,
                        maintenanceenddate, maintenancecontacts, maintenancetel, state,
                        strManagerid, strManagername);
            return trinfo;
        }

        //提取维修列表 state=返修
        public datasetinfo selectMaintenance(string strManager, string state)
        {           
            // Passes the manager and state filters to the DAO unchanged.
            dsinfo = maintenanceDAO.selectMaintenance(strManager, state);
            return dsinfo;
        }

        //提取维修列表 返修
        public datasetinfo selectMaintenance(string strManager, string state,DateTime strDate)
        {
            // Uses the same filters as the two-argument overload plus a date, and hands all three
            // straight to the DAO.
            dsinfo = maintenanceDAO.selectMaintenance(strManager, state, strDate);          
            return dsinfo;
        }

        public datasetinfo selectMaintenance(string appiouid)
        {
            // Looks up maintenance by the application's appiouid alone.
            dsinfo = maintenanceDAO.selectMaintenance(appiouid);
            return dsinfo;
        }

        //维修确认
        public transitinfo updatemaintenance(string appiouid,string maintenancecom,
                DateTime maintenanceenddate, string maintenancecontacts, string maintenancetel,string state)
        {
            //state给“维保结束”，新的维修单可以录入
            if (state == "维保结束")
            {
                trinfo = applicationDAO.updateapplication_maintenance(appiouid, state);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            // This update runs for every state. Only 维保结束 also updates the application first, and
            // a failure there skips this update.
            trinfo = maintenanceDAO.updatemaintenance(appiouid,maintenancecom,
                        maintenanceenddate, maintenancecontacts, maintenancetel, state);
            return trinfo;
        }
    }
}
