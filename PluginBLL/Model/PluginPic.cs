namespace PluginBLL.Model
{
    /// <summary>
    /// 插件图片
    /// </summary>
   public class PluginPic
    {
        #region   属性
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 路径
        /// </summary>
        public string Path { get; set; }
        #endregion
    }
}
