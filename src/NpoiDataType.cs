/*
 * Lists spreadsheet cell types, each pinned to a fixed integer code from 0 to 6.
 */
using System;

namespace StoreMan
{
    /// <summary>
    /// 单元格类型
    /// </summary>
    public enum NpoiDataType
    {
        String = 0,
        Bool = 1,
        Datetime = 2,
        Numeric = 3,
        Richtext = 4,
        Blank = 5,
        Error = 6
    }
}
