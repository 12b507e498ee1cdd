/*
 * Reads and rewrites the application's XML configuration. SetValue edits one appSettings entry in
 * the running executable's .config file, then writes the same document to the App.config path that
 * AppConfig works out from the startup folder. UpdateConnectionStringsConfig replaces a connection
 * string through ConfigurationManager and refreshes its cached section.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;

namespace StoreMan
{
    public static class AppHelper
    {
        /// <summary>
        /// 更新ConnectionStrings节点
        /// </summary>		
        private static void UpdateConnectionStringsConfig(string newName, string newConString, string newProviderName)
        {
            bool exist = false;  //记录该连接串是否已经存在
            //尝试获取连接字符串信息
            if (ConfigurationManager.ConnectionStrings[newName] != null)
            {
                exist = true;
            }

            ConnectionStringSettings mySettings = new ConnectionStringSettings(newName, newConString, newProviderName);
            System.Configuration.Configuration myConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            if (exist)
            {
                // Removing the old entry first lets Add replace an existing entry with the same
                // name.
                myConfig.ConnectionStrings.ConnectionStrings.Remove(newName);
            }
            myConfig.ConnectionStrings.ConnectionStrings.Add(mySettings);

            //对config文件所有的修改进行保存
            myConfig.Save(ConfigurationSaveMode.Modified);

            // Without the refresh, later ConfigurationManager.ConnectionStrings lookups in this
            // process would keep returning the cached old value.
            ConfigurationManager.RefreshSection("connectionStrings");
        }


        /// <summary>
        /// The config file must contain an appSettings element; otherwise xNode is null and the
        /// loop throws. An existing key has its value overwritten, and a new key is appended as an
        /// add element under appSettings.
        /// </summary>
        public static void SetValue(string AppKey, string AppValue)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(System.Windows.Forms.Application.ExecutablePath + ".config");

            XmlNode xNode;
            XmlElement xElem1;
            XmlElement xElem2;

            xNode = xDoc.SelectSingleNode("//appSettings");

            xElem1 = null;
            // The path starts with //, so the search covers every add element in the document, not
            // only those under appSettings; the first one with a matching key is used.
            foreach (XmlNode node in xNode.SelectNodes("//add"))
            {
                XmlElement elem = node as XmlElement;
                if (elem != null && elem.HasAttribute("key") && elem.GetAttribute("key") == AppKey)
                {
                    xElem1 = elem;
                    break;
                }
            }
            if (xElem1 != null) xElem1.SetAttribute("value", AppValue);
            else
            {
                xElem2 = xDoc.CreateElement("add");
                xElem2.SetAttribute("key", AppKey);
                xElem2.SetAttribute("value", AppValue);
                xNode.AppendChild(xElem2);
            }
            xDoc.Save(System.Windows.Forms.Application.ExecutablePath + ".config");

            xDoc.Save(AppConfig());
        }



        /// <summary>
        /// 获得App.Config的路径
        /// </summary>
        /// <returns></returns>
        public static string AppConfig()
        {
            // Example: StartupPath C:\proj\bin\Debug gives IndexOf("bin") = 8, so s = 7 and the
            // result is C:\proj\App.config. If "bin" is absent, s is -2, Substring throws, and the
            // catch falls back to the startup folder itself.
            int s = System.Windows.Forms.Application.StartupPath.Trim().IndexOf("bin") - 1;
            string folder = "";
            try
            {
                folder = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath.Trim().Substring(0, s), "App.config");
            }
            catch (Exception)
            {
                folder = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath.Trim(), "App.config");
            }
            return folder;
        }
    }
}
