namespace LS.BLL
{
    /// <summary>
    /// 职工业务类（采购模块只创建，不调用成员）
    /// </summary>
    public class LS_Staff
    {
    }
}
