namespace LS.Model
{
    /// <summary>
    /// 执行结果：异常信息、返回值和影响行数
    /// </summary>
    public class transitinfo
    {
        /// <summary>
        /// 异常信息，成功时为null
        /// </summary>
        public string strException;
        /// <summary>
        /// 返回的字符串，如新申请单号
        /// </summary>
        public string strTable;
        /// <summary>
        /// 影响的行数；查表时为找到的表数
        /// </summary>
        public int rowsnum;
        /// <summary>
        /// 重复检查得到的条数
        /// </summary>
        public int rowscount;
    }
}
