/*
 * Asks a remote sign-in service over HTTP POST whether a user's name and password pass, and which
 * roles that user holds. Both endpoint addresses come from appSettings. Both public methods send
 * through the private Post helper, which serialises the input to JSON, posts it as UTF-8 and
 * parses the reply into a JObject. Post logs any failure and returns null. The public methods also
 * catch and log, then fall back to false or to an empty role list.
 */
using DataHelper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StoreModel;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Text;
using StoreModel.WebServiveUacModel;

namespace StoreManBLL
{
    /// <summary>
    /// The UAC sign-in service (appSettings UacLoginURL, UacRolesURL), JSON over HTTP POST.
    /// </summary>
    public class WebServiveUacBLL
    {
        /// <summary>
        /// Checks the user's name and plain password with UAC: reply {success: bool}.
        /// </summary>
        public bool ExitUserinfo(User user)
        {
            try
            {
                JObject reply = Post(ConfigurationManager.AppSettings["UacLoginURL"], user);
                // A missing "success" field casts to null, and null == true is false, so only an
                // explicit true passes.
                return reply != null && (bool?)reply["success"] == true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "UAC登录校验失败：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The user's roles in this system: reply {success: bool, result: [{cn: role code}]}.
        /// </summary>
        public WebServiveUac GetRolesByUserAndSys(string userName)
        {
            WebServiveUac roles = null;
            try
            {
                JObject reply = Post(ConfigurationManager.AppSettings["UacRolesURL"], new { userName });
                roles = reply?.ToObject<WebServiveUac>();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "UAC角色读取失败：" + ex.Message);
            }
            // Both fallbacks hand callers a non-null object with a non-null result list, so a
            // timed-out call yields an empty list rather than null.
            if (roles == null)
                roles = new WebServiveUac();
            if (roles.result == null)
                roles.result = new List<WebServiveUac_Role>();
            return roles;
        }

        private JObject Post(string url, object input)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";
                    // JObject.Parse throws on a reply that is not a JSON object, such as an array,
                    // and the catch turns that into null just like a network error.
                    return JObject.Parse(client.UploadString(url, "POST", JsonConvert.SerializeObject(input)));
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), url + " 调用失败：" + ex.Message);
                return null;
            }
        }
    }
}
