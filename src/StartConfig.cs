/*
 * Holds process-wide static values: a start executable name and a flag.
 */
namespace StoreMan
{
    public class StartConfig
    {
        public StartConfig() { }
        public static string startExe = "";
        public static bool bl = false;
    }
}
