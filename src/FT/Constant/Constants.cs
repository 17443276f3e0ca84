/*
 * Holds the product-type texts used in the Text column of the preference product list, and the
 * online message mode values.
 */
namespace FT.Constant
{
    public static class Constants
    {
        public const string C_S_PRODUCTTYPE_MARGIN_TEXT = "MARGIN";
        public const string C_S_PRODUCTTYPE_DELIVERY_TEXT = "DELIVERY";
        public const string C_S_PRODUCTTYPE_INTRADAY_TEXT = "INTRADAY";
        public const string C_S_PRODUCTTYPE_CARRYFORWARD_TEXT = "CARRYFORWARD";
        public const string C_S_PRODUCTTYPE_MTF_TEXT = "MTF";
        public const string C_S_PRODUCTTYPE_PTST_TEXT = "PTST";
        public const string C_S_PRODUCTTYPE_MP_TEXT = "MARGIN PLUS";
    }

    /// <summary>Online message modes, summed as flags.</summary>
    public enum OnlineMsgMode
    {
        /// <summary>
        /// POPUP is bit value 1, so it can be combined with other modes by summing.
        /// </summary>
        POPUP = 1
    }
}
