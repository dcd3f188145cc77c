/*
 * Handles contract payments. Every method forwards to cg_payDAO and returns its result through the
 * shared dsinfo or trinfo field, with no checks or calculations of its own. Insert, update and
 * select each come in overloads that differ in which payment fields or filters are supplied, so
 * the parameter list a caller uses decides which DAO overload runs.
 */
using System;
using LS.DAL_SQL;
using LS.Model;
using CG.DAL_SQL;

namespace CG.BLL
{
    /// <summary>
    /// CG_Pay 的摘要描述
    /// 采购付款BLL
    /// </summary>
    public class CG_Pay
    {
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        CG_Categories categoriesBLL = new CG_Categories();
        cg_contractDAO contractDAO = new cg_contractDAO();
        cg_bidlistDAO bidlistDAO = new cg_bidlistDAO();
        cg_checkDAO checkDAO = new cg_checkDAO();

        cgPermissionDAO cgPermissionDAO = new cgPermissionDAO();
        cg_payDAO payDAO = new cg_payDAO();
        public transitinfo insPay(string strConid, string strConname, string strDepartment, 
            string funds, int payorder, DateTime dtPlanpaydate, double dplanMoney, 
            double dplanCumulativescale, string strState, string strManagerid, string strManagername)
        {
            // This is the plan-only insert: it records the scheduled date, the planned amount and
            // the planned cumulative scale, with no actual payment data.
            trinfo = payDAO.insPay(strConid, strConname, strDepartment, funds, payorder, dtPlanpaydate,
               dplanMoney, dplanCumulativescale, strState, strManagerid, strManagername);
            return trinfo;
        }

        public transitinfo insPay(string strConid, string strConname, string strDepartment,
            string funds, int payorder, DateTime dtPlanpaydate, double dplanMoney,
            double dplanCumulativescale, DateTime Paydate, double dMoney,
            double dCumulativescale, string strPayNote, string strState, string strManagerid, string strManagername)
        {
            // This insert also carries the actual payment date, amount, cumulative scale and note
            // alongside the plan values.
            trinfo = payDAO.insPay(strConid, strConname, strDepartment, funds, payorder, 
               dtPlanpaydate,dplanMoney,dplanCumulativescale, Paydate, dMoney,
               dCumulativescale, strPayNote, strState, strManagerid, strManagername);
            return trinfo;
        }

        public transitinfo updatepay(string strPayid, string strState,DateTime strPaydate,
                double dMoney, double dCumulativescale, string StrPayNote,
                string accountantId, string accountantName,DateTime accountantDate,
                DateTime accountantDateLast)
        {
            // Performs a full update of one payment by strPayid, including the accountant fields
            // and both accountant dates; the two-argument updatepay below changes only the state.
            trinfo = payDAO.updatepay(strPayid, strState, strPaydate, dMoney, dCumulativescale,
                StrPayNote, accountantId,accountantName,accountantDate,accountantDateLast);
            return trinfo;

        }

        public datasetinfo selectPay(string strConid)
        {
            // Returns all payments for one contract id; select_Payid below fetches by payment id
            // instead.
            dsinfo = payDAO.selectPay(strConid);
            return dsinfo;
        }

        public datasetinfo select_Payid(string strId)
        {
            dsinfo = payDAO.select_Payid(strId);
            return dsinfo;
        }

        //查看自己申请的付款
        public datasetinfo selectPay(string managerid, string state,DateTime planpaydate,string strDepartment,string funds)
        {          
            // Adds a managerid filter in front of the state, plan date, department and funds
            // filters of the four-argument overload.
            dsinfo = payDAO.selectPay(managerid, state, planpaydate, strDepartment, funds);
            return dsinfo;
        }
        //根据付款状态查看付款情况
        public datasetinfo selectPay(string state, DateTime planpaydate,string strDepartment,string funds)
        {
            // Uses the same filters without a manager and passes them through unchanged.
            dsinfo =payDAO.selectPay(state,planpaydate,strDepartment,funds);
            return dsinfo;
        }

        //根据付款状态查看付款情况
        public datasetinfo selectPay(string state, DateTime planpaydate,DateTime planpaydate1, string strDepartment, string funds)
        {
            // Overload with two plan dates: plan payment dates from planpaydate up to planpaydate1.
            dsinfo = payDAO.selectPay(state, planpaydate, planpaydate1, strDepartment, funds);
            return dsinfo;
        }

        public datasetinfo selectPay(string state, DateTime planpaydate,string strDepartment)
        {
            // This variant takes only three filters and has no funds filter.
            dsinfo = payDAO.selectPay(state, planpaydate, strDepartment);
            return dsinfo;
        }

        public transitinfo delPay(string strPayid)
        {
            // Deletes by payment id; delPayIouid below deletes by Iouid instead.
            trinfo = payDAO.delPay(strPayid);
            return trinfo;
        }
        public transitinfo delPayIouid(string Iouid)
        {
            trinfo = payDAO.delPayIouid(Iouid);
            return trinfo;
        }

        public transitinfo updatepay(string PayId,string strState)
        {
            trinfo = payDAO.updatepay(PayId, strState);
            return trinfo;
        }
    }
}
