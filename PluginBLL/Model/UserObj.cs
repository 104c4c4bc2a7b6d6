namespace PluginBLL.Model
{
    /// <summary>
    /// 用户对像
    /// </summary>
    public  class UserObj
    {
        #region 属性
        /// <summary>
        /// id
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 公司Id
        /// </summary>
        public int CompID { get; set; }

        /// <summary>
        /// 公司名称
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// 真实姓名
        /// </summary>
        public string RealName { get; set; }

        /// <summary>
        /// 登录类型
        /// </summary>
        public int LoginType { get; set; }

        /// <summary>
        /// 平台帐号
        /// </summary>
        public string MdtNumber { get; set; }
#endregion

    }
}
