/*
 * Turns any sequence into a DataTable, with one column for each public property of its element
 * type and one row for each item. An empty sequence still gives all the columns and no rows.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace StoreMan
{
    /// <summary>
    /// C#添加实体,将IEnumerable<T>转化为DataTable
    /// </summary>
    public class ToDataHelper
    {
        public static DataTable StockToDataTable(System.Collections.IEnumerable list)
        {
            List<PropertyInfo> pList = new List<PropertyInfo>();//临时存放实体里的所有柱名
            // The element type is the T of the IEnumerable<T> that the sequence implements. The
            // item values are not used to find it.
            System.Type type = list.AsQueryable().ElementType;
            DataTable dt = new DataTable();
            // Each column takes its property's name and type, and pList keeps the properties in
            // the same order, to read values from.
            System.Array.ForEach(type.GetProperties(), p => { pList.Add(p); dt.Columns.Add(p.Name, p.PropertyType); });
            foreach (var item in list)
            {
                DataRow row = dt.NewRow();
                // The value of each property is read with reflection and written to the cell named
                // after that property.
                pList.ForEach(p => row[p.Name] = p.GetValue(item, null));
                dt.Rows.Add(row);
            }
            return dt;
        }
    }

}
