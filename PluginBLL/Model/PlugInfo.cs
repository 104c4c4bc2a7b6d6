using System;
using System.Collections.Generic;

namespace PluginBLL.Model
{
    /// <summary>
    /// 插件信息
    /// </summary>
    public  class PlugInfo
    {
        #region 属性
        /// <summary>
        /// 插件ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 插件名称
        /// </summary>
        public string SoftName { get; set; }

        /// <summary>
        /// 插件标识
        /// </summary>
        public string SoftKey { get; set; }

        /// <summary>
        /// 插件授权码
        /// </summary>
        public string CID { get; set; }

        /// <summary>
        /// 插件分类
        /// </summary>
        public string CPath { get; set; }
        /// <summary>
        /// 分类名称
        /// </summary>
        public string ClassName { get; set; }

        /// <summary>
        /// 摘要
        /// </summary>
        public string Summary { get; set; }

        /// <summary>
        /// 简介
        /// </summary>
        public string Intro { get; set; }

        /// <summary>
        /// 下载数
        /// </summary>
        public int DownNums { get; set; }

        /// <summary>
        /// 评论数
        /// </summary>
        public int CommentNums { get; set; }

        /// <summary>
        /// 点赞数
        /// </summary>
        public int LoveNums { get; set; }

        /// <summary>
        /// 软件大小
        /// </summary>
        public Single SoftSize { get; set; }

        /// <summary>
        /// 发布单位
        /// </summary>
        public string CompName { get; set; }

        /// <summary>
        /// 发布单位ID
        /// </summary>
        public int CompID { get; set; }

        /// <summary>
        /// 发布人
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 发布人id
        /// </summary>
        public int UserID { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public PlugState State { get; set; }

        /// <summary>
        /// 文件类型
        /// </summary>
        public string FileType { get; set; }

        /// <summary>
        /// 加密级别
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// 软件版本
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 插件最新
        /// </summary>
        public PluginNewOlde IsLatest { get; set; }

        /// <summary>
        /// Mapped from the server's SortID, with 0 when missing.
        /// </summary>
        public int SortID { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// 插件图片数量
        /// </summary>
        public int PicNums { get; set; }


        /// <summary>
        /// 状态描述
        /// </summary>
        public string StateString
        {
            // Computed on every read from State, so it always matches the current value.
            get
            {
                return PlugInUtility.GetStateString(this.State);
            }
        }

        /// <summary>
        /// 插件图片列表
        /// </summary>
        public List<SoftPic> SoftPicList { get; set; }

        /// <summary>
        /// 启动文件
        /// </summary>
        public string Startexe { get; set; }

        /// <summary>
        /// 官方插件
        /// </summary>
        public bool IsOfficial { get; set; }

        /// <summary>
        /// 基础文件或运行程序所在文件 格式 ： 基础文件:Dir:StartRun.exe or Dir:SoftName.exe
        /// </summary>
        public string  BaseFile { get; set; }
        #endregion
    }
}
