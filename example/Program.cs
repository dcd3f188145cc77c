/*
 * Runs one pass of the purchasing flow: creates the tables, opens an application, adds two line
 * items, sums their stored totals and submits that sum. The first two steps stop with exit code 1
 * when strException is set.
 */
using System;
using System.Data;
using CG.BLL;
using LS.Model;

// 示例：安装采购表，新建一张采购申请，添加两条明细并按金额提交
transitinfo trinfo = new CG_Install().createTable_CG();
if (trinfo.strException != null)
{
    Console.WriteLine("安装失败: " + trinfo.strException);
    return 1;
}

CG_Application application = new CG_Application();
trinfo = application.insapplication("s001", "张三", "信息部", "办公电脑采购", "");
if (trinfo.strException != null)
{
    Console.WriteLine("申请失败: " + trinfo.strException);
    return 1;
}
// The new application number arrives in strTable, and every later call is keyed by it.
string iouid = trinfo.strTable;
Console.WriteLine("申请单号: " + iouid);

application.insapplist(iouid, "台式电脑", 2, 4999.5, "台", "张三");
application.insapplist(iouid, "显示器", 2, 1299.125, "台", "张三");
double total = 0;
foreach (DataRow row in application.selectApplist(iouid).ds.Tables[0].Rows)
{
    Console.WriteLine("明细: " + row["project"] + " " + row["number"] + " x " + row["price"] + " = " + row["totalprice"]);
    total += Convert.ToDouble(row["totalprice"]);
}

application.updateapplication(iouid, total);
Console.WriteLine("状态: " + application.getState(iouid));
return 0;
