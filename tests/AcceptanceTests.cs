/*
 * Acceptance tests drive the business classes for project lists, acceptance requests and checks,
 * project details, maintenance and maintenance details, then read the results back through their
 * select methods. Helpers create an application (and optionally a contract under the same number)
 * and read rows, so each test sets up its own data. The assertions expect each test to start from
 * empty tables, since row id "1" is used for the first acceptance request. Several tests check
 * that one call changes rows in other tables, such as contract and application states.
 */
using System;
using System.Data;
using System.Linq;
using CG.BLL;
using LS.Model;
using Xunit;

namespace CG.Tests;

public class AcceptanceTests : DbTest
{
    readonly CG_Application app = new CG_Application();
    readonly CG_Pmcheck pm = new CG_Pmcheck();
    readonly CG_Maintenance mt = new CG_Maintenance();

    /// <summary>
    /// Asserting no error first matters because ds is null whenever the query failed.
    /// </summary>
    static DataRowCollection Rows(datasetinfo d) { Assert.Null(d.strException); return d.ds.Tables[0].Rows; }

    /// <summary>
    /// Fixed year so stored dates compare exactly with the values read back.
    /// </summary>
    static DateTime D(int m, int d) => new DateTime(2025, m, d);
    /// <summary>
    /// Single throws on zero or several rows, so One also asserts exactly one match.
    /// </summary>
    static DataRow One(datasetinfo d) => Rows(d).Cast<DataRow>().Single();
    /// <summary>
    /// Returns values in the order of cols, so an expected object array lines up column by column.
    /// </summary>
    static object[] Get(DataRow r, params string[] cols) => cols.Select(c => r[c]).ToArray();

    /// <summary>
    /// ToString lets numbers and text compare as strings; a database null becomes "".
    /// </summary>
    static string[] Col(datasetinfo d, string c) => Rows(d).Cast<DataRow>().Select(r => r[c].ToString()).ToArray();

    /// <summary>
    /// strTable carries the newly generated application number, which later calls use as the
    /// contract and request key.
    /// </summary>
    string NewApp(string t) => app.insapplication("s6", "赵六", "设备部", t, "").strTable;

    string Contract(string title, double price)
    {
        string iouid = NewApp(title);
        // The contract takes the application number as its id, so contract, list and acceptance
        // rows all share one key.
        Assert.Null(new CG_Contract().insContract(iouid, title + "合同", price, "华东", "m6", "钱七", "合同签订", "设备部").strException);
        return iouid;
    }

    string ContractState(string conid) => Rows(new CG_Contract().selectContract(conid))[0]["state"].ToString();
    object App(string iouid, string c) => Rows(app.selectapplication_appiouid(iouid))[0][c];

    [Fact]
    public void Pmlist_InsertGivesContractSameStateAndLists()
    {
        string conid = Contract("服务器", 1000);
        CG_Pmlist pmlist = new CG_Pmlist();
        // Inserting a list row also sets the contract's state to the row's state, checked next.
        Assert.Null(pmlist.insPmlist(conid, "服务器合同", "项目实施", "m6", "钱七").strException);
        Assert.Equal("项目实施", ContractState(conid));
        DataRow row = One(pmlist.selectPmlist("m6", "项目实施"));
        Assert.Equal(new object[] { conid, "服务器合同", "钱七" }, Get(row, "conid", "conname", "managername"));
        // selectPmlist_state returns rows not yet in the given state, so a row in 项目实施 shows up
        // when asking for 验收合格.
        Assert.Equal(new[] { conid }, Col(pmlist.selectPmlist_state("m6", "验收合格"), "conid"));
    }

    [Fact]
    public void Pmlist_SelectsFilterByManagerAndState()
    {
        CG_Pmlist pmlist = new CG_Pmlist();
        pmlist.insPmlist("cg-2025-01-02-0001", "甲", "项目实施", "m6", "");
        pmlist.insPmlist("cg-2025-01-02-0002", "乙", "验收合格", "m6", "");
        pmlist.insPmlist("cg-2025-01-02-0003", "丙", "项目实施", "m7", "");
        // Of three rows only the first matches both manager m6 and 项目实施; the third belongs to m7.
        Assert.Equal(new[] { "甲" }, Col(pmlist.selectPmlist("m6", "项目实施"), "conname"));
        // _state: rows not yet in that state
        Assert.Equal(new[] { "甲" }, Col(pmlist.selectPmlist_state("m6", "验收合格"), "conname"));
    }

    [Fact]
    public void Pmcheckapp_StoresContractPriceReadsAndEdits()
    {
        string conid = Contract("打印机", 2345.5);
        Assert.Null(pm.insPmcheckapp(conid, "打印机合同", "m6", "钱七", "验收申请").strException);
        // "1": first row of the fresh table
        Assert.Equal(new object[] { conid, "验收申请", 2345.5 }, Get(One(pm.selectPmcheckapp("1")), "conid", "state", "finalprice"));
        // The last argument is the request row id, not the contract id.
        Assert.Null(pm.updatepmcheckapp("打印机验收", "内容一", "附件一.pdf", "待验收", "m8", "孙八", "1").strException);
        Assert.Equal(new object[] { "打印机验收", "内容一", "附件一.pdf", "待验收", "m8", "孙八" }, Get(One(pm.selectPmcheckapp("1")),
            "conname", "contents", "attachment", "state", "managerid", "managername"));
    }

    [Fact]
    public void Pmcheckapp_RefusesSecondRequestAndPricesZeroWithoutContract()
    {
        string conid = NewApp("扫描仪");
        Assert.Null(pm.insPmcheckapp(conid, "扫描仪验收", "m6", "钱七", "验收申请").strException);
        // A second request for the same contract is refused with a message and no row is added, as
        // the count shows.
        Assert.Equal("验收申请已经存在，不能添加。", pm.insPmcheckapp(conid, "扫描仪验收二", "m6", "钱七", "验收申请").strException);
        Assert.Equal(1, Count("select count(*) from cg_pmcheck"));
        // Without a contract behind the number the stored price is 0.0.
        Assert.Equal(0.0, Rows(pm.selectPmcheckapp("1"))[0]["finalprice"]);
    }

    [Fact]
    public void Pmcheck_CheckStartsAndPassUpdatesApplicationContractAndList()
    {
        string conid = Contract("空调", 5000);
        CG_Pmlist pmlist = new CG_Pmlist();
        pmlist.insPmlist(conid, "空调合同", "项目实施", "m6", "钱七");
        pm.insPmcheckapp(conid, "空调合同", "m6", "钱七", "验收申请");
        // The first argument is the request row id; starting a check moves that request to 验收实施.
        Assert.Null(pm.insPmcheck("1", conid, "空调合同", "m9", "周九").strException);
        Assert.Equal("验收实施", Rows(pm.selectPmcheckapp("1"))[0]["state"]);
        DataRow check = One(pm.selectpmcheck_iouid(conid));
        // checkappid comes back as the integer 1, the request row it was started from.
        Assert.Equal(new object[] { 1, "空调合同", "m9", "周九" }, Get(check, "checkappid", "conname", "managerid", "managername"));

        string id = check["id"].ToString();
        // A 合格 result through updatepmcheck sets 验收合格 on the application, the contract and the
        // project list; 4900 is stored as 4900.0.
        Assert.Null(pm.updatepmcheck("验收单.pdf", "合格", D(3, 9), id, conid, 4900).strException);
        Assert.Equal("验收合格", App(conid, "state"));
        Assert.Equal("验收合格", ContractState(conid));
        Assert.Equal(new[] { conid }, Col(pmlist.selectPmlist("m6", "验收合格"), "conid"));
        Assert.Equal(new object[] { "验收单.pdf", D(3, 9), 4900.0 }, Get(One(pm.selectpmcheck("合格")), "attachment", "checkdate", "finalprice"));

        // Deleting by contract id removes both the check rows and the acceptance request.
        Assert.Null(pm.delPmcheckIouid(conid).strException);
        Assert.Empty(Rows(pm.selectpmcheck_iouid(conid)));
        Assert.Empty(Rows(pm.selectPmcheckapp("1")));
    }

    [Fact]
    public void Pmcheck_OnlyPassThroughUpdatepmcheckTouchesOthers()
    {
        string conid = Contract("投影仪", 3000);
        new CG_Pmlist().insPmlist(conid, "投影仪合同", "项目实施", "m6", "钱七");
        pm.insPmcheckapp(conid, "投影仪合同", "m6", "钱七", "验收申请");
        pm.insPmcheck("1", conid, "投影仪合同", "m9", "周九");
        pm.insPmcheck("1", conid, "投影仪合同", "m10", "吴十");
        // ids come back in insertion order, so ids[0] is the first check (m9) and ids[1] the
        // second (m10).
        string[] ids = Col(pm.selectpmcheck_iouid(conid), "id");

        // updatepmcheckBL records a pass on the check row only.
        Assert.Null(pm.updatepmcheckBL("初验.pdf", "合格", D(4, 1), ids[0], conid, 2900).strException);
        // A 不合格 result through updatepmcheck changes none of the other tables either.
        Assert.Null(pm.updatepmcheck("复验.pdf", "不合格", D(4, 2), ids[1], conid, 2800).strException);
        // Application and contract keep their earlier states, and nothing reaches the 验收合格 list.
        Assert.Equal("未提交", App(conid, "state"));
        Assert.Equal("项目实施", ContractState(conid));
        Assert.Empty(Rows(new CG_Pmlist().selectPmlist("m6", "验收合格")));
        Assert.Equal(new[] { "初验.pdf" }, Col(pm.selectpmcheck("合格"), "attachment"));
        // The manager filter splits the two checks: only m10's check is 不合格.
        Assert.Equal(new[] { "复验.pdf" }, Col(pm.selectpmcheck("不合格", "m10"), "attachment"));
        Assert.Empty(Rows(pm.selectpmcheck("不合格", "m9")));
    }

    [Fact]
    public void Pmdetails_InsertListByApplicationAndReadById()
    {
        CG_Pmdetails d = new CG_Pmdetails();
        string c = "cg-2025-05-01-0001";
        Assert.Null(d.insPmdetails(c, "到货", "十台", "到货单.jpg", "m6", "钱七").strException);
        d.insPmdetails("cg-2025-05-01-0002", "其它", "", "", "m6", "钱七");
        d.insPmdetails(c, "安装", "已上架", "安装单.jpg", "m6", "钱七");
        datasetinfo list = d.selectPmdetails(c);
        // Listing by contract number keeps insertion order and excludes the row filed under
        // another number.
        Assert.Equal(new[] { "到货", "安装" }, Col(list, "title"));
        // The id of the second listed row reads back exactly that detail row.
        Assert.Equal(new object[] { c, "已上架", "安装单.jpg", "m6", "钱七" }, Get(One(d.selectPmdetails_id(Rows(list)[1]["id"].ToString())),
            "conid", "contents", "attachment", "managerid", "managername"));
    }

    [Fact]
    public void Maintenance_RequestWritesApplicationAndEndClosesIt()
    {
        string iouid = NewApp("复印机");
        // Sets the application to 验收合格 before a maintenance request is filed against it.
        app.UpdateApplicationIouid(iouid, "验收合格", "是", "否", "是", "否", "m6", "常规支付");
        Assert.Null(mt.insMaintenance(iouid, "卡纸", "维修公司", D(6, 30), "吴十", "13800000001", "返修", "m6", "钱七").strException);
        // Filing a maintenance request with state 返修 marks the application, so it appears in the
        // application-side maintenance list.
        Assert.Equal(new[] { iouid }, Col(app.selectapplication_maintenance("m6", "返修"), "iouid"));
        Assert.Equal(new object[] { "卡纸", "维修公司", D(6, 30), "吴十", "13800000001", "返修", "m6", "钱七" }, Get(One(mt.selectMaintenance(iouid)),
            "title", "maintenancecom", "maintenanceenddate", "maintenancecontacts", "maintenancetel", "state", "managerid", "managername"));
        Assert.Equal(new[] { "卡纸" }, Col(mt.selectMaintenance("m6", "返修"), "title"));
        // The date overload keeps requests ending on or before the date: 6/30 ≤ 7/1.
        Assert.Equal(new[] { "卡纸" }, Col(mt.selectMaintenance("m6", "返修", D(7, 1)), "title"));

        Assert.Null(mt.updatemaintenance(iouid, "新维修公司", D(9, 30), "郑十一", "13900000002", "维修中").strException);
        Assert.Equal(new object[] { "新维修公司", "维修中" }, Get(One(mt.selectMaintenance(iouid)), "maintenancecom", "state"));
        // An intermediate state like 维修中 is not copied to the application, which still shows 返修.
        Assert.Equal("返修", App(iouid, "maintenance"));
        Assert.Null(mt.updatemaintenance(iouid, "新维修公司", D(9, 30), "郑十一", "13900000002", "维保结束").strException);
        // Only 维保结束 is written through to the application's maintenance column.
        Assert.Equal("维保结束", App(iouid, "maintenance"));
    }

    [Fact]
    public void Maintenance_UpdateSkipsEndedRequestsAndSelectsFilter()
    {
        string iouid = "cg-2025-08-01-0001";
        mt.insMaintenance(iouid, "旧单", "甲公司", D(1, 31), "", "", "返修", "m6", "");
        // Closing the first request means later updates must leave it alone.
        mt.updatemaintenance(iouid, "甲公司", D(1, 31), "", "", "维保结束");
        mt.insMaintenance(iouid, "新单", "乙公司", D(12, 31), "", "", "返修", "m6", "");
        // This update only reaches the open request, so the ended one keeps its first company.
        mt.updatemaintenance(iouid, "丙公司", D(11, 30), "", "", "维修中");
        Assert.Equal(new[] { "甲公司", "丙公司" }, Col(mt.selectMaintenance(iouid), "maintenancecom"));

        mt.insMaintenance("cg-2025-08-01-0002", "他人", "", D(2, 28), "", "", "返修", "m7", "");
        mt.insMaintenance("cg-2025-08-01-0003", "到期", "", D(3, 31), "", "", "返修", "m6", "");
        mt.insMaintenance("cg-2025-08-01-0004", "未到期", "", D(10, 31), "", "", "返修", "m6", "");
        // Requests of manager m7 are excluded; both m6 requests qualify regardless of date.
        Assert.Equal(new[] { "到期", "未到期" }, Col(mt.selectMaintenance("m6", "返修"), "title"));
        // requests ending on or before the date
        Assert.Equal(new[] { "到期" }, Col(mt.selectMaintenance("m6", "返修", D(3, 31)), "title"));
    }

    [Fact]
    public void Maintenancedetails_InsertListByApplicationAndReadById()
    {
        CG_Maintenancedetails d = new CG_Maintenancedetails();
        string c = "cg-2025-09-01-0001";
        Assert.Null(d.insMaintenancedetails(c, "换硒鼓", "已更换", "维修单.jpg", "m6", "钱七").strException);
        d.insMaintenancedetails("cg-2025-09-01-0002", "别家", "", "", "m6", "钱七");
        d.insMaintenancedetails(c, "清洁", "已清洁", "清洁单.jpg", "m6", "钱七");
        datasetinfo list = d.selectMaintenancedetails(c);
        // Listing by contract number keeps insertion order and leaves out the other number's row.
        Assert.Equal(new[] { "换硒鼓", "清洁" }, Col(list, "title"));
        Assert.Equal(new object[] { c, "已清洁", "清洁单.jpg", "m6", "钱七" }, Get(One(d.selectMaintenancedetails_id(Rows(list)[1]["id"].ToString())),
            "conid", "contents", "attachment", "managerid", "managername"));
    }
}
