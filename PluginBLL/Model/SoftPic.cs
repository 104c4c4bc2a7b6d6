using System;

namespace PluginBLL.Model
{
    /// <summary>
    /// 图片信息
    /// </summary>
   public class SoftPic
    {
        #region  属性
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 插件ID
        /// </summary>
        public int SoftID { get; set; }
        /// <summary>
        /// 图片创建时间
        /// </summary>
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// 图片路径
        /// </summary>
        public string PicPath { get; set; }
        #endregion
    }
}
