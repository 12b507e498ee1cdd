namespace StoreMan.Common
{
    /// <summary>
    /// Error log codes; the name itself is what gets logged.
    /// </summary>
    public enum ErrorLogEnum
    {
        ProExcelImportPage,
        StoreMan_HQ_Pro_Import_ProExcelCSZYImportPage_CheckResult
    }
}
