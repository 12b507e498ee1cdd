/*
 * Adds an approval comment, state and time to the single price row. It also groups such rows under
 * one approval record that holds the store, the dates and the counters.
 */
using System.Collections.Generic;

namespace StoreModel.PriceModel
{
    public class PriceApprovaModell : pushPriceImp
    {
        public string Approval_Comment { get; set; }
        public string Approval_State { get; set; }
        public string Approval_Time { get; set; }
    }

    public class PriceApprovaModellKeys
    {
        public string Approval_Comment { get; set; }
        public string Approval_Person { get; set; }
        public string Approval_State { get; set; }
        public string Approval_Time { get; set; }
        /// <summary>
        /// PriceInfo starts as an empty list, so rows can be added at once; the counters are plain
        /// ints that nothing here keeps in line with it.
        /// </summary>
        public List<PriceApprovaModell> PriceInfo { get; set; } = new List<PriceApprovaModell>();
        public string action_date { get; set; }
        public string action_persion { get; set; }
        public int allCount { get; set; }
        public string bdate { get; set; }
        public string changecode { get; set; }
        public string edate { get; set; }
        public int falseCount { get; set; }
        public int handlingCount { get; set; }
        public string storecode { get; set; }
        public string storename { get; set; }
        public int successCount { get; set; }
        public int validateFalseCount { get; set; }
    }
}
