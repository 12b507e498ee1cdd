/*
 * Starts StoreMan.Update.exe with the given path and the version from XmlConfig\ver.xml, saving
 * that version in FirstLoadLst.version. Returns true once the process has started, and false if
 * any step throws.
 */
using System;
using System.Xml;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace StoreMan
{
    public class StartAppliction
    {
        public static bool StartProcess(string path)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // The relative path resolves against the working directory, so starting from
                // elsewhere makes the method return false.
                doc.Load("XmlConfig\\ver.xml");

                string ver = doc.SelectSingleNode("root/ver").InnerText;

                // Each argument is quoted (quotes escaped, backslashes before them doubled), so a
                // path that contains spaces reaches the updater as one argument.
                string[] args = new string[]{path, ver};

                string cmd = "";
                FirstLoadLst.version = ver;
                foreach (string arg in args)
                {
                    // Trailing backslashes are doubled too, so C:\a b\ becomes "C:\a b\\" and the
                    // closing quote is not escaped.
                    cmd += "\"" + Regex.Replace(Regex.Replace(arg, "(\\\\*)\"", "$1$1\\\""), "(\\\\+)$", "$1$1") + "\" ";
                }

                cmd = cmd.Trim();

                Process pc = new Process();

                ProcessStartInfo psi = new ProcessStartInfo("StoreMan.Update.exe", cmd);
                pc.StartInfo = psi;
                pc.StartInfo.UseShellExecute = false;
                pc.Start();

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return false;
        }
    }
}
