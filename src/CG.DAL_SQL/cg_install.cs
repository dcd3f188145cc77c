/*
 * Creates the purchasing module's PostgreSQL tables, one CREATE TABLE per method, each run through
 * ls_sqlhelper.ExecuteNonQuery with its transitinfo returned. The methods share no state and the
 * tables declare no foreign keys, so the methods can be called in any order. Tables are linked
 * only by matching varchar ids such as cg_bidlist.bidid, cg_contract.conid and cg_check.iouid.
 * Every table has a serial id primary key, which the DAOs' order by id relies on for insertion
 * order. Text and number columns default to empty text or zero, and timestamps have no default, so
 * they start null. No statement uses IF NOT EXISTS, so calling a method whose table already exists
 * makes PostgreSQL reject it.
 */
using LS.Model;
using LS.DAL_SQL;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 采购管理建表 每个方法一条CREATE TABLE
    /// </summary>
    public class cg_install
    {
        #region 采购立项表
        /// <summary>
        /// 采购立项表 cg_procurement
        /// </summary>
        public transitinfo createTable_Procurement()
        {
            // The contract, bid, procurement, maintenance and pay columns are plain text that
            // defaults to empty, keyed to the application by iouid.
            return ls_sqlhelper.ExecuteNonQuery("create table cg_procurement (id serial primary key, iouid varchar default '', contract varchar default '', bid varchar default '', procurement varchar default '', maintenance varchar default '', pay varchar default '')");
        }
        #endregion

        #region 采购单位表
        /// <summary>
        /// 采购单位表 cg_unit
        /// </summary>
        public transitinfo createTable_Unit()
        {
            // A single-column list. Duplicate unit names are not prevented, since only id is
            // keyed.
            return ls_sqlhelper.ExecuteNonQuery("create table cg_unit (id serial primary key, unit varchar default '')");
        }
        #endregion

        #region 财政支付年度表
        /// <summary>
        /// 财政支付年度表 cg_years
        /// </summary>
        public transitinfo createTable_Years()
        {
            // years is stored as text, not a number, so sorting by it is lexical.
            return ls_sqlhelper.ExecuteNonQuery("create table cg_years (id serial primary key, years varchar default '')");
        }
        #endregion

        #region 采购申请表
        /// <summary>
        /// 采购申请表 cg_application
        /// </summary>
        public transitinfo createTable_Application()
        {
            // appdate has no default, so a row inserted without it keeps a null timestamp. total
            // is float8, a binary floating type, so summed amounts may show rounding.
            return ls_sqlhelper.ExecuteNonQuery("create table cg_application (id serial primary key, iouid varchar default '', staffid varchar default '', staff varchar default '', department varchar default '', title varchar default '', attachment varchar default '', appdate timestamp, total float8 default 0, state varchar default '', contract varchar default '', bid varchar default '', maintenance varchar default '', installment varchar default '', pay varchar default '', manager varchar default '', funds varchar default '')");
        }
        #endregion

        #region 采购申请明细表
        /// <summary>
        /// 采购申请明细表 cg_applist
        /// </summary>
        public transitinfo createTable_Applist()
        {
            // Requested figures (number, price, totalprice) sit beside the matching fact columns.
            // totalprice and facttotal are stored rather than computed, so nothing in the schema
            // keeps them consistent with number times price.
            return ls_sqlhelper.ExecuteNonQuery("create table cg_applist (id serial primary key, appid varchar default '', project varchar default '', number float8 default 0, price float8 default 0, unit varchar default '', totalprice float8 default 0, applicant varchar default '', factproject varchar default '', factnumber float8 default 0, factprice float8 default 0, factunit varchar default '', facttotal float8 default 0, state varchar default '')");
        }
        #endregion

        #region 招标代理公司表
        /// <summary>
        /// 招标代理公司表 cg_bidagent
        /// </summary>
        public transitinfo createTable_Bidagent()
        {
            // Agent details are kept here on their own. cg_bidlist copies agent name, contacts,
            // tel and email into its own columns instead of referring to this table by id.
            return ls_sqlhelper.ExecuteNonQuery("create table cg_bidagent (id serial primary key, company varchar default '', companyid varchar default '', corporate varchar default '', contacts varchar default '', address varchar default '', tel varchar default '', email varchar default '')");
        }
        #endregion

        #region 招标明细表
        /// <summary>
        /// 招标明细表 cg_bidlist
        /// </summary>
        public transitinfo createTable_Bidlist()
        {
            // winbider defaulting to empty text is what lets the winbider <> '' test in
            // selectBidlist_contractadd skip tenders with no winner. biddate starts null unless
            // insBidlist stamps it.
            return ls_sqlhelper.ExecuteNonQuery("create table cg_bidlist (id serial primary key, bidid varchar default '', bidnoticetitle varchar default '', manager varchar default '', managername varchar default '', department varchar default '', bidagent varchar default '', contacts varchar default '', bidagenttel varchar default '', bidagentemail varchar default '', bidnoticeid varchar default '', attachment varchar default '', bidweb varchar default '', biddatestar timestamp, bidopendate timestamp, winbidnoticeid varchar default '', winbider varchar default '', winbidprice float8 default 0, winattachment varchar default '', winbiddateend timestamp, state varchar default '', biddate timestamp)");
        }
        #endregion

        #region 编号表
        /// <summary>
        /// 编号表 cg_system
        /// </summary>
        public transitinfo createTable_System()
        {
            // Holds only cgid as text beside the serial id.
            return ls_sqlhelper.ExecuteNonQuery("create table cg_system (id serial primary key, cgid varchar default '')");
        }
        #endregion

        #region 审核表
        /// <summary>
        /// 审核表 cg_check
        /// </summary>
        public transitinfo createTable_Check()
        {
            // rank is int, which insCheck reaches by casting its string argument. checkdecided
            // defaults to empty text, the value cg_checkDAO treats as pending, and checkdate stays
            // null until updateCheck records a decision.
            return ls_sqlhelper.ExecuteNonQuery("create table cg_check (id serial primary key, role varchar default '', iouid varchar default '', checker varchar default '', checkername varchar default '', rank int default 0, checkdecided varchar default '', checknote varchar default '', checkdate timestamp)");
        }
        #endregion

        #region 购销合同表
        /// <summary>
        /// 购销合同表 cg_contract
        /// </summary>
        public transitinfo createTable_Contract()
        {
            // One wide row per contract holds both column groups that the two updateContract
            // overloads write separately. signdate, enddate and condate start null.
            return ls_sqlhelper.ExecuteNonQuery("create table cg_contract (id serial primary key, conid varchar default '', conname varchar default '', price float8 default 0, company varchar default '', address varchar default '', tel varchar default '', email varchar default '', businesslicense varchar default '', attachment varchar default '', checkstate varchar default '', managerid varchar default '', managername varchar default '', state varchar default '', department varchar default '', conotherid varchar default '', corporate varchar default '', consigner varchar default '', depositbank varchar default '', bankaccount varchar default '', signname varchar default '', signdate timestamp, enddate timestamp, condate timestamp)");
        }
        #endregion

        #region 维修申请表
        /// <summary>
        /// 维修申请表 cg_maintenance
        /// </summary>
        public transitinfo createTable_Maintenance()
        {
            // Both timestamps start null, and the remaining text columns default to empty.
            return ls_sqlhelper.ExecuteNonQuery("create table cg_maintenance (id serial primary key, appiouid varchar default '', title varchar default '', maintenancecom varchar default '', maintenanceenddate timestamp, maintenancecontacts varchar default '', maintenancetel varchar default '', state varchar default '', managerid varchar default '', managername varchar default '', maintenancedate timestamp)");
        }
        #endregion

        #region 维修明细表
        /// <summary>
        /// 维修明细表 cg_maintenancedetails
        /// </summary>
        public transitinfo createTable_Maintenancedetails()
        {
            // Same column layout as cg_pmdetails, differing only in table name.
            return ls_sqlhelper.ExecuteNonQuery("create table cg_maintenancedetails (id serial primary key, conid varchar default '', title varchar default '', contents varchar default '', attachment varchar default '', managerid varchar default '', managername varchar default '', detaildate timestamp)");
        }
        #endregion

        #region 付款表
        /// <summary>
        /// 付款表 cg_pay
        /// </summary>
        public transitinfo createTable_Pay()
        {
            // payorder is an int, so rows sort numerically by it. The plan and actual amounts and
            // cumulative scales are float8 and stored rather than derived, and the four timestamps
            // start null.
            return ls_sqlhelper.ExecuteNonQuery("create table cg_pay (id serial primary key, conid varchar default '', conname varchar default '', department varchar default '', funds varchar default '', payorder int default 0, planpaydate timestamp, planmoney float8 default 0, plancumulativescale float8 default 0, paydate timestamp, money float8 default 0, cumulativescale float8 default 0, paynote varchar default '', state varchar default '', managerid varchar default '', managername varchar default '', accountantid varchar default '', accountantname varchar default '', accountantdate timestamp, accountantdatelast timestamp)");
        }
        #endregion

        #region 采购预算表
        /// <summary>
        /// 采购预算表 cg_quota
        /// </summary>
        public transitinfo CreateTableQuota()
        {
            // money and balance are separate float8 columns defaulting to 0, so the schema does
            // not tie balance to money.
            return ls_sqlhelper.ExecuteNonQuery("create table cg_quota (id serial primary key, department varchar default '', money float8 default 0, balance float8 default 0, appid varchar default '', appname varchar default '', payid varchar default '', note varchar default '', annex varchar default '', state varchar default '', managerid varchar default '', manager varchar default '', quotadate timestamp)");
        }
        #endregion

        #region 部门主管表
        /// <summary>
        /// 部门主管表 cg_financed
        /// </summary>
        public transitinfo CreateTableFinanced()
        {
            // Holds only department text beside the serial id.
            return ls_sqlhelper.ExecuteNonQuery("create table cg_financed (id serial primary key, department varchar default '')");
        }
        #endregion

        #region 补充审核表
        /// <summary>
        /// 补充审核表 cg_SupplementCheck
        /// </summary>
        public transitinfo CreateTableSupplementCheck()
        {
            // Unlike cg_check, rank here is varchar and there is no role column, so ordering by
            // rank compares text ("10" before "2"). PostgreSQL folds the unquoted mixed-case name
            // to cg_supplementcheck.
            return ls_sqlhelper.ExecuteNonQuery("create table cg_SupplementCheck (id serial primary key, iouid varchar default '', checker varchar default '', checkername varchar default '', rank varchar default '', checkdecided varchar default '', checknote varchar default '', checkdate timestamp)");
        }
        #endregion

        #region 权限分类表
        /// <summary>
        /// 权限分类表 cg_permissioncategories
        /// </summary>
        public transitinfo createTable_Permissioncategories()
        {
            // rank and quota are int with default 0. The same staff member may appear in several
            // rows, since nothing but id is unique.
            return ls_sqlhelper.ExecuteNonQuery("create table cg_permissioncategories (id serial primary key, staffid varchar default '', staff varchar default '', rank int default 0, role varchar default '', department varchar default '', quota int default 0)");
        }
        #endregion

        #region 项目验收表
        /// <summary>
        /// 项目验收表 cg_pmcheck
        /// </summary>
        public transitinfo createTable_Pmcheck()
        {
            // checkappid is stored as int, unlike the varchar ids elsewhere. finalprice defaults
            // to 0, and checkdate and appdate start null.
            return ls_sqlhelper.ExecuteNonQuery("create table cg_pmcheck (id serial primary key, checkappid int default 0, conid varchar default '', conname varchar default '', contents varchar default '', attachment varchar default '', state varchar default '', managerid varchar default '', managername varchar default '', finalprice float8 default 0, checkdate timestamp, appdate timestamp)");
        }
        #endregion

        #region 验收明细表
        /// <summary>
        /// 验收明细表 cg_pmdetails
        /// </summary>
        public transitinfo createTable_Pmdetails()
        {
            // Same layout as cg_maintenancedetails, with one row per entry and its own detaildate.
            return ls_sqlhelper.ExecuteNonQuery("create table cg_pmdetails (id serial primary key, conid varchar default '', title varchar default '', contents varchar default '', attachment varchar default '', managerid varchar default '', managername varchar default '', detaildate timestamp)");
        }
        #endregion

        #region 项目实施表
        /// <summary>
        /// 项目实施表 cg_pmlist
        /// </summary>
        public transitinfo createTable_Pmlist()
        {
            // listdate has no default, so it stays null unless the inserting code supplies it.
            return ls_sqlhelper.ExecuteNonQuery("create table cg_pmlist (id serial primary key, conid varchar default '', conname varchar default '', state varchar default '', managerid varchar default '', managername varchar default '', listdate timestamp)");
        }
        #endregion

        #region 备用表1
        /// <summary>
        /// 备用表1 cg_t1
        /// </summary>
        public transitinfo createTable_cgT1()
        {
            // Contains only the serial id column, so any further column needs an ALTER TABLE.
            return ls_sqlhelper.ExecuteNonQuery("create table cg_t1 (id serial primary key)");
        }
        #endregion

        #region 备用表2
        /// <summary>
        /// 备用表2 cg_t2
        /// </summary>
        public transitinfo createTable_cgT2()
        {
            // Same single id column as cg_t1.
            return ls_sqlhelper.ExecuteNonQuery("create table cg_t2 (id serial primary key)");
        }
        #endregion
    }
}
