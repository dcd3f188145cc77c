using System.Data;

namespace LS.Model
{
    /// <summary>
    /// 查询结果：数据集和异常信息
    /// </summary>
    public class datasetinfo
    {
        /// <summary>
        /// 查询得到的数据集
        /// </summary>
        public DataSet ds;
        /// <summary>
        /// 异常信息，成功时为null
        /// </summary>
        public string strException;
    }
}
