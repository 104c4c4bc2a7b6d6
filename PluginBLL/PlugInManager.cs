/*
 * Wraps the plug-in web API: each method formats a URL from PlugInUtility's templates and
 * ApiHttpServer, calls WebAPI.Get or Post, and reads a JsonObj reply in which State "1" marks
 * success. List calls pass the reply to MakePlugInfoList, which maps each row through
 * InitializationObj. GetPlugInfo also builds the picture list from the comma-separated Pics field.
 * Write calls report success as a bool and copy the server's Message into msg on failure.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Md;
using Md.Net.HttpProc;
using Md.Net;

using PluginBLL.Model;

namespace PluginBLL
{
    public  class PlugInManager
    {
   
        #region 初始化对像
        /// <summary>
        /// 初始化对像
        /// </summary>
        public static PluginBLL.Model.PlugInfo  InitializationObj(JsonObj info)
        {
            // Every field goes through MdConvert with a fallback, so a missing key yields 0 or ""
            // rather than an exception.
            PlugInfo obj = new PlugInfo();
            obj.ID =MdConvert.ToInt32(info.Get("ID"),0);
            obj.CID = MdConvert.ToString(info.Get("CID").ToString(), "");
            obj.CommentNums = MdConvert.ToInt32(info.Get("CommentNums"), 0);
            obj.ClassName = MdConvert.ToString(info.Get("CName"), "");
            obj.CPath = MdConvert.ToString(info.Get("CPath"), "");
            obj.SoftKey = MdConvert.ToString(info.Get("SoftKey"), "");
            obj.Summary = MdConvert.ToString(info.Get("Summary"), "");
            obj.Intro = MdConvert.ToString(info.Get("Intro"), "");
            obj.DownNums = MdConvert.ToInt32(info.Get("DownNums"), 0);
            obj.LoveNums = MdConvert.ToInt32(info.Get("LoveNums"), 0);
            obj.SoftSize = MdConvert.ToSingle(info.Get("SoftSize"), 0);
            obj.CompID = MdConvert.ToInt32(info.Get("CompID"), 0);
            obj.CompName = MdConvert.ToString(info.Get("CompName"), "");
            obj.UserID =MdConvert.ToInt32(info.Get("UserID"), 0);
            obj.UserName = MdConvert.ToString(info.Get("UserName"), "");
            // The integer is cast straight to the enum, so a number with no named member, e.g. 5,
            // is kept as an unnamed value whose StateString is "".
            obj.State = (PlugState)MdConvert.ToInt32( info.Get("State"), 0);
            obj.FileType = MdConvert.ToString(info.Get("FileType"), "");
            obj.Level =MdConvert.ToInt32( info.Get("Level"),0);
            obj.Version = MdConvert.ToString(info.Get("Version"), "");
            // As with State, any number other than 0 or 1 becomes an unnamed PluginNewOlde value.
            obj.IsLatest =(PluginNewOlde) MdConvert.ToInt32(info.Get("IsLatest"), 0);
            obj.SortID = MdConvert.ToInt32(info.Get("SortID"), 0);
            // Unlike the other fields, no fallback value is passed here.
            obj.CreateDate =MdConvert.ToDateTime(info.Get("CreateDate"));
            obj.PicNums =MdConvert.ToInt32( info.Get("PicNums"), 0);
            obj.SoftName = MdConvert.ToString(info.Get("SoftName"), "");

            return obj;
        }
        #endregion

        #region 根据用户获得全国最新插件

        /// <summary>
        /// 全国最新插件列表
        /// </summary>
        public static List<PlugInfo> GetLatest(int userId,int page,out int totalCount)
        {
            // The page size is fixed at 20 and query, cpath and sort are left empty. userId is not
            // sent; totalCount comes from the response's Count field, or 0 when that is missing.
            JsonObj result = WebAPI.Get(string.Format(PlugInUtility.UrlPluginNewListSearch, PlugInUtility.ApiHttpServer, page, 20, "", "", ""));
            totalCount = MdConvert.ToInt32(result.Get("Count"), 0);
            return MakePlugInfoList(result);
        }

        #endregion

        #region 根据Id获取插件对像

        /// <summary>
        /// 根据Id获取插件对像
        /// </summary>
        public static PlugInfo GetPlugInfo(int softId)
        {
          List<SoftPic> picList=new List<SoftPic>();
            SoftPic softPic = null;
          int outId = 0;
          PlugInfo plugInfo = null;
            // The method returns null unless the reply's State is "1"; SoftPicList is filled only
            // when a plug-in was read.
            JsonObj result = WebAPI.Get(string.Format(PlugInUtility.UrlPluginDetails, PlugInUtility.ApiHttpServer, softId));
            if (MdConvert.ToString(result.Get("State"), "") == "1")
            {
                JsonObj data = result.GetSon("Data");
                plugInfo = InitializationObj(data);
                // Pics holds picture ids separated by commas, e.g. "12, 15,,x".
                string pics = data.Get("Pics");
                if (pics.Length > 0)
                {
                    string[] ids = pics.Split(',');
                    foreach (var item in ids)
                    {
                        softPic = new SoftPic();
                        // Blank entries are skipped; for "12, 15,,x" the empty entry adds nothing.
                        if (item.Trim().Length > 0)
                        {
                            // int.TryParse accepts the surrounding spaces in " 15", while a
                            // non-numeric entry such as "x" is still added with ID 0, so "12,
                            // 15,,x" gives three pictures with IDs 12, 15 and 0.
                            if (int.TryParse(item, out outId))
                                softPic.ID = outId;
                            softPic.SoftID = softId;
                            // This path call also creates the local images folder if it is
                            // missing.
                            softPic.PicPath = PlugInUtility.GetLocalSoftImagePath(softId, softPic.ID);
                            picList.Add(softPic);
                        }
                    }
                 
                }
            }
            if(plugInfo!=null) plugInfo.SoftPicList = picList;
            return plugInfo;

        }
        #endregion

        #region
        /// <summary>
        /// GetLatest, GetHistory and GetListByState use this method; rows are read from "Rows" and,
        /// when that is empty or missing, from "Data".
        /// </summary>
        private static List<PlugInfo> MakePlugInfoList(JsonObj returnObj)
        {
            List<PlugInfo> plugList = new List<PlugInfo>();
            // An empty reply gives an empty list instead of the exception thrown by
            // PluginClass.GetALLClass.
            if (returnObj.GetList().Count == 0)
            {
                return plugList;
            }
            if (MdConvert.ToString(returnObj.Get("State"), "") == "1")
            {
                JsonObj[] list = returnObj.GetList("Rows");
                if (list == null || list.Length == 0)
                {
                    list = returnObj.GetList("Data");
                }
                if (list == null || list.Length == 0)
                {
                    return plugList;
                }
                foreach (JsonObj info in list)
                {
                    plugList.Add(InitializationObj(info));
                }
            }
            return plugList;
        }
        #endregion

        /// <summary>
        /// The history list covers all versions of the given softKey; no paging or count is read.
        /// </summary>
        public static List<PlugInfo> GetHistory(string softKey)
        {
            JsonObj data = WebAPI.Get(string.Format(PlugInUtility.UrlPluginHistoryList,PlugInUtility.ApiHttpServer, softKey));
            return MakePlugInfoList(data);
        }

        #region 增加插件填写信息
        /// <summary>
        /// 增加插件填写信息
        /// </summary>
        public static bool AddInfo(PlugInfo obj, int userId, int isUp,out string PicIds)
        {
            PicIds = "";
            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add("CID", obj.CID);
            data.Add("CPath", obj.CPath);
            data.Add("SoftName", obj.SoftName);
            data.Add("SoftKey", obj.SoftKey);
            data.Add("Summary", obj.Summary);
            data.Add("Intro", obj.Intro);
            // InvariantCulture writes the size with a dot, e.g. 1.5 stays "1.5" rather than "1,5".
            data.Add("SoftSize", obj.SoftSize.ToString(CultureInfo.InvariantCulture));
            data.Add("CompName", obj.CompName);
            data.Add("CompID", obj.CompID.ToString() );
            data.Add("UserID", obj.UserID.ToString());
            data.Add("UserName", obj.UserName);
            data.Add("FileType", obj.FileType);
            data.Add("Version",obj.Version );
            data.Add("PicNums", obj.PicNums.ToString());
            data.Add("BaseFile",obj.BaseFile );
            data.Add("DownNums",obj.DownNums.ToString () );
            data.Add("CommentNums",obj.CommentNums.ToString ());
            data.Add("LoveNums",obj.LoveNums.ToString ());
            // The flag is sent as "1" or "0".
            data.Add("IsOfficial", obj.IsOfficial ? "1" : "0");
            JsonObj result = WebAPI.Post(string.Format(PlugInUtility.UrlAddPlugin, PlugInUtility.ApiHttpServer, userId, isUp), data);
            // State is compared directly here, not through MdConvert.
            if (result.Get("State") == "1")
            {
                // On success the server-assigned ID and SoftKey overwrite the values in obj, and
                // PicIds receives the PicIDs string from the reply.
                obj.ID = MdConvert.ToInt32(result.Get("ID"), 0);
                 PicIds = result.Get("PicIDs");

                 obj.SoftKey = result.Get("SoftKey");
            }
            else
            {
                return false;
            }
            return true;

        }

        #endregion

        #region 删除
        /// <summary>
        /// Asks the server to delete the plug-in; true only when it answers State "1".
        /// </summary>
        public static bool Delete(int id)
        {
            JsonObj result = WebAPI.Get(string.Format(PlugInUtility.UrlPluginDel, PlugInUtility.ApiHttpServer, id));
            return result.Get("State") == "1";
        }

        #endregion

        #region 根据状态显示插件
        /// <summary>
        /// 根据状态获取插件
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="page"></param>
        /// <param name="state"></param>
        public static List<PlugInfo> GetListByState(int userId, int page,int state, int isLast,int pageSize, out int totalCount, string strContion="")
        {
            totalCount = 0;
            string strUrl = "";
            // ALlState sends an empty state, which the API treats as all states.
            if (state == (int)PlugState.ALlState)
            {
                // strContion is URL-escaped, so "a b" is sent as "q=a%20b".
                strUrl = string.Format(PlugInUtility.UrlPluginList, PlugInUtility.ApiHttpServer, userId, page, pageSize, "", isLast, Uri.EscapeDataString(strContion));//显示所有状态的
            }
            else
            {
                 strUrl = string.Format(PlugInUtility.UrlPluginList, PlugInUtility.ApiHttpServer, userId, page,pageSize, state, isLast, Uri.EscapeDataString(strContion));
            }
            JsonObj result = WebAPI.Get(strUrl);
            // totalCount comes from the reply's Count field, or 0 when it is missing, whatever the
            // rows contain.
            totalCount = MdConvert.ToInt32(result.Get("Count"), 0);

            return MakePlugInfoList(result);
        }
        #endregion

        #region  插件下架
        public static bool PluginXJ(int id,out string msg)
        {
            msg = "";
            // On failure msg carries the server's Message; on success it stays "".
            JsonObj result = WebAPI.Get(string.Format(PlugInUtility.UrlPluginXJ, PlugInUtility.ApiHttpServer, id));
            if (result.Get("State") == "1")
            {
                return true;
            }
            else
            {
                msg = result.Get("Message");
                return false;
            }
        }
        #endregion

        #region 插件上架
        public static bool PluginShangjia(int  id, out string msg)
        {
             msg = "";
            // This mirrors PluginXJ, with the listing URL instead of the unlisting one.
            JsonObj result = WebAPI.Get(string.Format(PlugInUtility.UrlPluginSJ, PlugInUtility.ApiHttpServer, id));
            if (result.Get("State") == "1")
            {
                return true;
            }
            else
            {
                msg = result.Get("Message");
                return false;
            }
        }
        #endregion


        #region 更新插件大小

        /// <summary>
        /// 更新插件大小
        /// </summary>
        public static bool UpdatePluginSize(int id,double size,out string msg)
        {
            msg = "";
            // The isPic slot is filled with 0 for a size update.
            string url = string.Format(PlugInUtility.UrlPluginUpdate, PlugInUtility.ApiHttpServer,id,0);

            Dictionary<string, string> data = new Dictionary<string, string>();
            // The size is always written with a dot as the decimal separator, whatever the culture.
            data.Add("SoftSize", size.ToString(CultureInfo.InvariantCulture));
            JsonObj result = WebAPI.Post(url, data);
            if (result.Get("State") == "1")
            {
                return true;
            }
            else
            {
                msg = result.Get("Message");
                return false;
            }
        }
        #endregion

    



      
    }
}
