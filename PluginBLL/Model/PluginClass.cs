/*
 * Models the plug-in category tree and builds it from the web API's JSON. GetALLClass requests the
 * category list from the URL built from PlugInUtility's settings. It then passes each entry to
 * InitialClass, which recurses into that entry's "childs" array, so each node's Childs holds its
 * subcategories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Md;
using Md.Net;

namespace PluginBLL.Model
{
    /// <summary>
    /// 插件分类
    /// </summary>
    public class PluginClass
    {
        #region  属性
        /// <summary>
        /// Childs has no setter, so this list lives as long as the object and is filled only
        /// through Add.
        /// </summary>
        private List<PluginClass> m_Childs = new List<PluginClass>();
        public int ID { get; set; }
        public string ClsName { get; set; }
        public string CPath { get; set; }
        public List<PluginBLL.Model.PluginClass> Childs
        {
            get { return m_Childs; }
        }
        public int PID { get; set; }
        #endregion

        #region  获取插件分类列表
        /// <summary>
        /// 获取插件分类列表
        /// </summary>
        /// <returns></returns>
        public static List<PluginClass> GetALLClass()
        {
            List<PluginClass> lstCls = new List<PluginClass>();
            JsonObj result = WebAPI.Get(string.Format(PlugInUtility.UrlPluginClass,PlugInUtility.ApiHttpServer));
            // An empty response is treated as a network failure and throws; a reply whose State is
            // not "1" returns an empty list instead.
            if (result.GetList().Count == 0)
            {
                throw new Exception("访问网络失败！");
            }
            if (MdConvert.ToString(result.Get("State"), "") == "1")
            {
                JsonObj[] list = result.GetList("Data");
                if (list == null || list.Length == 0)
                {
                    return lstCls;
                }
                foreach (JsonObj info in list)
                {
                    lstCls.Add(InitialClass(info));
                }
            }
            return lstCls;
        }

        public static PluginClass  InitialClass(JsonObj obj)
        {
           
            PluginClass info = new PluginClass();
            // Missing or unconvertible fields fall back to 0 or "".
            info.ID = MdConvert.ToInt32(obj.Get("ID"), 0);
            info.PID = MdConvert.ToInt32(obj.Get("PID"), 0);
            info.CPath = MdConvert.ToString(obj.Get("CPath"), "");
            info.ClsName = MdConvert.ToString(obj.Get("CName"), "");
            JsonObj[] childs = obj.GetList("childs");

            // A node without "childs" ends the recursion, so the tree is as deep as the JSON
            // nesting.
            if (childs == null || childs.Count() == 0)
            {
                return info;
            }
            foreach (JsonObj pc in childs)
            {
                info.Childs.Add(InitialClass(pc));
            }  
            return info;
        }
        #endregion
    }
}
