/*
 * Tests for bid agents, bid lists and contracts, running the business classes against the database
 * and reading results back. Contracts go from insert through save or submit into approval, where
 * the two-rank approvers from Approvers decide in order, and then through signing, which moves the
 * contract into implementation and adds a project-list row. Submission needs approvers of the
 * contract's department; a failed check insert leaves the contract unchanged. The last test
 * exercises the query filters by name, company, year, manager, department and checker.
 */
using System;
using System.Data;
using System.Linq;
using CG.BLL;
using LS.Model;
using Xunit;

namespace CG.Tests
{
    public class ContractTests : DbTest
    {
        readonly CG_Bidagent agent = new CG_Bidagent();
        readonly CG_Bidlist bid = new CG_Bidlist();
        readonly CG_Contract con = new CG_Contract();
        readonly CG_Check check = new CG_Check();
        readonly string year = DateTime.Now.Year.ToString();
        readonly string nextYear = (DateTime.Now.Year + 1).ToString();

        /// <summary>
        /// Returns an array so tests can use LINQ and Assert.Single; a failed query asserts first,
        /// since ds is then null.
        /// </summary>
        static DataRow[] Rows(datasetinfo d)
        {
            Assert.Null(d.strException);
            return d.ds.Tables[0].Rows.Cast<DataRow>().ToArray();
        }

        static string[] Col(datasetinfo d, string col) => Rows(d).Select(r => r[col].ToString()).ToArray();

        static void Approvers(string dept)
        {
            // Rank 2 (k2) and rank 1 (k1) approvers for role 合同 in the given department, with
            // quota 0.
            new CG_Permissioncategories().insPermission("k2", "2", "合同", dept, 0, "李二");
            new CG_Permissioncategories().insPermission("k1", "1", "合同", dept, 0, "王一");
        }

        /// <summary>
        /// Full contract update with price 5200; the state argument decides whether it submits
        /// (待审核) or only stores (暂存).
        /// </summary>
        transitinfo Save(string conid, string dept, string state) => con.updateContract("服务器采购", "华为", "深圳", "0755-1", "a@hw.cn",
            "L-77", "c.pdf", "是", 5200, "m1", "赵经理", state, conid, dept);

        string NewContract(string conid, string dept)
        {
            // Every contract starts as 未提交 with price 5000.
            con.insContract(conid, "服务器", 5000, "华", "m1", "赵经理", "未提交", dept);
            return conid;
        }

        [Fact]
        public void Bidagent_InsertUpdateRefuseDuplicatesFindAndDelete()
        {
            // An empty last argument inserts a new agent.
            Assert.Null(agent.insBidagent("北方招标", "N-01", "甲", "乙", "北京", "010-1", "n@x.cn", "").strException);
            Assert.Null(agent.insBidagent("南方招标", "S-02", "丙", "丁", "广州", "020-2", "s@x.cn", "").strException);
            string id = Rows(agent.selectBidagent("北方"))[0]["id"].ToString();
            // Passing an id updates that agent; keeping its own name and number is allowed.
            Assert.Null(agent.insBidagent("北方招标", "N-01", "甲", "戊", "天津", "022-3", "n@x.cn", id).strException);
            // A new agent reusing another agent's number is refused.
            Assert.NotNull(agent.insBidagent("西方招标", "S-02", "庚", "辛", "西安", "029-4", "w@x.cn", "").strException);
            // Renaming an agent to another agent's company name is refused.
            Assert.NotNull(agent.insBidagent("南方招标", "N-09", "甲", "戊", "天津", "022-3", "n@x.cn", id).strException);
            // The search matches part of the company name; only the accepted update is stored.
            Assert.Equal(new[] { "天津" }, Col(agent.selectBidagent("北方"), "address"));
            agent.delBidagent(id);
            // An empty search lists all remaining agents.
            Assert.Equal(new[] { "南方招标" }, Col(agent.selectBidagent(""), "company"));
        }

        [Fact]
        public void Bidlist_InsertUpdateListAndDelete()
        {
            string b = "cg-2025-03-01-0001";
            Assert.Null(bid.insBidlist(b, "显示器招标", "m1", "赵经理", "信息部").strException);
            Assert.Null(bid.updateBidlist(b, "北方招标", "乙", "010-1", "n@x.cn", "显示器公告", "GG-5", "g.pdf", "http://zb.cn",
                new DateTime(2025, 3, 10), new DateTime(2025, 3, 5), "ZB-6", "京东方", 8800.5, "w.pdf", new DateTime(2025, 3, 20),
                "m1", "赵经理", "已中标").strException);
            DataRow row = Assert.Single(Rows(bid.selectBidlist(b)));
            Assert.Equal(new object[] { "北方招标", "显示器公告", "京东方", 8800.5, new DateTime(2025, 3, 20) },
                new[] { row["bidagent"], row["bidnoticetitle"], row["winbider"], row["winbidprice"], row["winbiddateend"] });
            Assert.Equal(new[] { b }, Col(bid.selectBidlist("m1", "已中标"), "bidid"));
            // A won bid with no contract yet is offered for contract creation.
            Assert.Equal(new[] { b }, Col(bid.selectBidlist_contractadd("m1"), "bidid"));
            con.insContract(b, "显示器", 8800.5, "京东方", "m1", "赵经理", "未提交", "信息部");
            // A contract under the bid's number removes it from that list.
            Assert.Empty(Rows(bid.selectBidlist_contractadd("m1")));
            Assert.Equal(new[] { b }, Col(bid.selectBidM(year, "m1", "信息部"), "bidid"));
            // The two-argument overload changes only the state.
            bid.updateBidlist(b, "招标结束");
            Assert.Equal(new[] { b }, Col(bid.selectBidlist("m1", "招标结束"), "bidid"));
            bid.delBidIouid(b);
            Assert.Empty(Rows(bid.selectBidlist(b)));
        }

        [Fact]
        public void Bidlist_ContractaddAndYearListExclude()
        {
            bid.insBidlist("cg-2025-03-02-0001", "无中标", "m2", "孙", "财务部");
            bid.insBidlist("cg-2025-03-02-0003", "行政", "m6", "周", "行政部");
            // A bid never marked 已中标 is not offered for a contract.
            Assert.Empty(Rows(bid.selectBidlist_contractadd("m2")));
            Assert.Empty(Rows(bid.selectBidlist("m2", "已中标")));
            Assert.Single(Rows(bid.selectBidM(year, "m2", "财务部")));
            // The year filter excludes the bid created this year.
            Assert.Empty(Rows(bid.selectBidM((DateTime.Now.Year - 1).ToString(), "m2", "财务部")));
            // The 行政部 bid belongs to manager m6, so m2 gets nothing there.
            Assert.Empty(Rows(bid.selectBidM(year, "m2", "行政部")));
        }

        [Fact]
        public void Contract_InsertAndSubmitCreatesPendingApprovals()
        {
            Approvers("信息部");
            string c = NewContract("cg-2025-04-01-0001", "信息部");
            Assert.Null(Save(c, "信息部", "待审核").strException);
            DataRow row = Rows(con.selectContract(c))[0];
            // Submission stores the saved fields; price reads back as 5200.0.
            Assert.Equal(new object[] { "待审核", "服务器采购", "L-77", 5200.0 }, new[] { row["state"], row["conname"], row["businesslicense"], row["price"] });
            DataRow[] checks = Rows(check.selectCheck(c, "合同"));
            // One check row per department approver, rank 2 first, all undecided ("").
            Assert.Equal(new[] { "k2", "k1" }, checks.Select(r => r["checker"].ToString()));
            Assert.All(checks, r => Assert.Equal("", r["checkdecided"]));
        }

        [Fact]
        public void Submit_NoApproverOfDepartmentOrFailedApprovalRefusedSavingNeedsNone()
        {
            Approvers("信息部");
            string c = NewContract("cg-2025-04-02-0001", "财务部");
            // No approver in the department: submission is refused and the state stays 未提交.
            Assert.Equal("目前无审核人员，不能提交。", Save(c, "财务部", "待审核").strException);
            Assert.Equal("未提交", Rows(con.selectContract(c))[0]["state"]);
            // Saving with 暂存 needs no approvers and creates no check rows.
            Assert.Null(Save(c, "财务部", "暂存").strException);
            Assert.Equal("服务器采购", Rows(con.selectContract(c))[0]["conname"]);
            Assert.Empty(Rows(check.selectCheck(c, "合同")));
            new LS.DAL_SQL.ls_install().delTable("cg_check");
            string d = NewContract("cg-2025-04-02-0002", "信息部");
            // With the check table dropped, submission fails and the contract keeps 未提交, so the
            // update is not applied without its checks.
            Assert.NotNull(Save(d, "信息部", "待审核").strException);
            Assert.Equal("未提交", Rows(con.selectContract(d))[0]["state"]);
        }

        [Fact]
        public void Updatecheck_LowerLevelThenTopDecidesAndRejectionClearsPending()
        {
            Approvers("信息部");
            string c = NewContract("cg-2025-04-03-0001", "信息部");
            Save(c, "信息部", "待审核");
            con.updatecheck(c, "k2", "审核通过", "可", "合同", "信息部");
            // A rank-2 approval leaves the contract 审核中 while rank 1 is still pending.
            Assert.Equal("审核中", Rows(con.selectContract(c))[0]["state"]);
            con.updatecheck(c, "k1", "审核通过", "准", "合同", "信息部");
            // The rank-1 decision sets the final state.
            Assert.Equal("审核通过", Rows(con.selectContract(c))[0]["state"]);
            // Both approvals stay recorded, rank 1 listed first.
            Assert.Equal(new[] { "k1", "k2" }, Col(check.selectCheck_iouid(c, "合同", "审核通过"), "checker"));

            string r = NewContract("cg-2025-04-03-0002", "信息部");
            Save(r, "信息部", "待审核");
            // A rank-2 rejection decides at once: the state becomes 审核未通过 and k1's pending check
            // is removed.
            Assert.Null(con.updatecheck(r, "k2", "审核未通过", "贵", "合同", "信息部").strException);
            Assert.Equal("审核未通过", Rows(con.selectContract(r))[0]["state"]);
            Assert.Equal(new[] { "k2" }, Col(check.selectCheck(r, "合同"), "checker"));
        }

        [Fact]
        public void Updatecheck_TopApproverFirstDropsLowerPendingAndDecides()
        {
            Approvers("信息部");
            string c = NewContract("cg-2025-04-04-0001", "信息部");
            Save(c, "信息部", "待审核");
            // Wrong department is refused.
            Assert.NotNull(con.updatecheck(c, "k2", "审核通过", "", "合同", "财务部").strException);
            // Rank 1 deciding first drops k2's pending check and decides the contract.
            con.updatecheck(c, "k1", "审核通过", "急", "合同", "信息部");
            Assert.Equal("审核通过", Rows(con.selectContract(c))[0]["state"]);
            Assert.Equal(new[] { "k1" }, Col(check.selectCheck(c, "合同"), "checker"));
        }

        [Fact]
        public void Signing_CompleteStoresDataMovesToImplementationAndAddsPmlist()
        {
            string c = NewContract("cg-2025-05-01-0001", "信息部");
            // The signing overload stores signing data; state 完成 is stored as 项目实施.
            Assert.Null(con.updateContract("HT-88", "惠普法人", "孙签", "工行", "6222", "周客户", new DateTime(2025, 5, 1),
                new DateTime(2026, 4, 30), "m3", "钱经理", "完成", c, "打印机合同").strException);
            DataRow row = Rows(con.selectContract(c))[0];
            Assert.Equal(new object[] { "项目实施", "HT-88", "6222", new DateTime(2025, 5, 1) },
                new[] { row["state"], row["conotherid"], row["bankaccount"], row["signdate"] });
            // Completing signing adds a project-list row under the signing manager, with the last
            // argument as its name.
            DataRow pm = Assert.Single(Rows(new CG_Pmlist().selectPmlist("m3", "项目实施")));
            Assert.Equal(new object[] { c, "打印机合同" }, new[] { pm["conid"], pm["conname"] });

            string s = NewContract("cg-2025-05-01-0002", "信息部");
            con.updateContract("HT-89", "", "", "", "", "", new DateTime(2025, 5, 2), new DateTime(2025, 9, 1), "m3", "钱经理", "签约中", s, "未签完");
            // A state other than 完成 adds no project-list row; the count stays 1.
            Assert.Equal(1, Count("select count(*) from cg_pmlist"));
        }

        [Fact]
        public void Queries_FilterListsUpdateAndDelete()
        {
            Approvers("信息部");
            string a = NewContract("cg-2025-06-01-0001", "信息部");
            Save(a, "信息部", "待审核");
            string b = "cg-2025-06-01-0002";
            con.insContract(b, "办公桌", 900, "宜家", "m5", "吴", "未提交", "行政部");
            // Filters match parts of name and company plus creation year and manager.
            Assert.Equal(new[] { a }, Col(con.selectContract_checker("服务", "华", year, "m1"), "conid"));
            Assert.Empty(Rows(con.selectContract_checker("", "", nextYear, "m1")));
            Assert.Equal(new[] { b }, Col(con.selectContract_checker("", "", year, "m5"), "conid"));
            // "所有" drops the year filter; k1 sees the contract it checks.
            Assert.Equal(new[] { a }, Col(con.selectContract_check("", "", "所有", "k1"), "conid"));
            // m1 is a manager, not a checker, so nothing is listed.
            Assert.Empty(Rows(con.selectContract_check("", "", year, "m1")));
            Assert.Equal(new[] { a }, Col(con.selectContractM("", "", "所有", "m1", "信息部"), "conid"));
            Assert.Equal(new[] { b }, Col(con.selectContractM("", "宜", year, "m5", "行政部"), "conid"));
            // The department filter excludes a contract of another department.
            Assert.Empty(Rows(con.selectContractM("", "", "所有", "m1", "行政部")));
            Assert.Equal(new[] { a }, Col(con.selectContractlist("m1", "待审核"), "conid"));
            Assert.Equal(new[] { b }, Col(con.selectContractlist("m5"), "conid"));
            Assert.Empty(Rows(con.selectContractlist("m5", "待审核")));
            // An empty decision lists checks still pending for that checker.
            Assert.Equal(new[] { a }, Col(con.selectcontract("k1", ""), "conid"));
            con.updatecheck(a, "k2", "审核通过", "", "合同", "信息部");
            // After k2 decides, its pending list is empty, while asking for 审核通过 lists the
            // contract.
            Assert.Empty(Rows(con.selectcontract("k2", "")));
            Assert.Equal(new[] { a }, Col(con.selectcontract("k2", "审核通过"), "conid"));
            // Sets only the state of contract b.
            con.updatecontract(b, "作废");
            Assert.Equal("作废", Rows(con.selectContract(b))[0]["state"]);
            con.delContractIouid(a);
            Assert.Empty(Rows(con.selectContract(a)));
        }
    }
}
