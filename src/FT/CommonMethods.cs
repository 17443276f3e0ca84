/*
 * Builds two-column Value/Text DataTables for selection lists: mail types and the product types
 * offered in preferences. Both lists come from ValueTextTable. The product list then adds three
 * rows only when the manager version is in the configured 10.x list, and ends with the two auction
 * rows in every case.
 */
using System.Data;
using FT.Constant;
using FT.GenericBL;

namespace FT
{
    public static class CommonMethods
    {
        public static DataTable GetMailType()
        {
            return ValueTextTable("2", "HTML", "3", "Text");
        }

        /// <summary>Product types offered in the preferences; MTF, PTST and MARGIN PLUS only for a 10.x integrated manager.</summary>
        public static DataTable GetProductTypeForPref(string strManagerVersion)
        {
            // Values repeat: M stands for MARGIN, INTRADAY and their combination, and D for
            // DELIVERY, CARRYFORWARD and theirs, so a selected value doesn't identify a single
            // row.
            DataTable dt = ValueTextTable("ALL", "ALL", "M", Constants.C_S_PRODUCTTYPE_MARGIN_TEXT, "D", Constants.C_S_PRODUCTTYPE_DELIVERY_TEXT,
                "M", Constants.C_S_PRODUCTTYPE_INTRADAY_TEXT, "D", Constants.C_S_PRODUCTTYPE_CARRYFORWARD_TEXT,
                "M", "MARGIN/INTRADAY", "D", "DELIVERY/CARRYFORWARD");
            // Matching is exact and case sensitive against the trimmed configured entries.
            if (GenericConfigManager.MANAGER_VERSION_INTEGRATED_10X_LIST.ContainsKey(strManagerVersion))
            {
                dt.Rows.Add("MF", Constants.C_S_PRODUCTTYPE_MTF_TEXT);
                dt.Rows.Add("PT", Constants.C_S_PRODUCTTYPE_PTST_TEXT);
                dt.Rows.Add("MP", Constants.C_S_PRODUCTTYPE_MP_TEXT);
            }
            dt.Rows.Add("AM", "AUCTION MARGIN");
            dt.Rows.Add("AD", "AUCTION DELIVERY");
            return dt;
        }

        private static DataTable ValueTextTable(params string[] arrValueText)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Value");
            dt.Columns.Add("Text");
            // Arguments are read as value/text pairs, and each pair becomes one row in argument
            // order.
            for (int i = 0; i < arrValueText.Length; i += 2)
                dt.Rows.Add(arrValueText[i], arrValueText[i + 1]);
            return dt;
        }
    }
}
