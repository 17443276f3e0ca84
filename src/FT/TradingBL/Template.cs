using System.Data;

namespace FT.TradingBL
{
    /// <summary>A report profile's columns and the columns a user has assigned to it.</summary>
    public class Template
    {
        public string UserCode { get; set; }
        public int ColumnProfileID { get; set; }
        /// <summary>Columns sColumnId, sColumnName and cIsDefault ("1" or "0") of the profile.</summary>
        public DataTable CompleteColumnList { get; private set; }
        /// <summary>The assigned column ids joined by "|"; "" when none are saved.</summary>
        public string AssignedColumns { get; set; }

        public Template()
        {
        }

        /// <param name="bOption1">Not used by this application.</param>
        /// <param name="bOption2">Not used by this application.</param>
        public Template(string strConnection, string strUserCode, int intProfileId, bool bOption1, bool bOption2)
        {
            UserCode = strUserCode;
            ColumnProfileID = intProfileId;
            CompleteColumnList = Db.Table(strConnection, "SELECT column_id AS \"sColumnId\", column_name AS \"sColumnName\", is_default AS \"cIsDefault\" "
                + "FROM report_columns WHERE profile_id = @p0 ORDER BY position", intProfileId);
            AssignedColumns = (string)Db.Scalar(strConnection, "SELECT assigned_columns FROM user_report_columns WHERE user_code = @p0 AND profile_id = @p1",
                strUserCode, intProfileId) ?? "";
        }

        public bool SaveReportDetails(string strConnection)
        {
            return Db.ExecuteOne(strConnection, "INSERT INTO user_report_columns (user_code, profile_id, assigned_columns) VALUES (@p0, @p1, @p2) "
                + "ON CONFLICT (user_code, profile_id) DO UPDATE SET assigned_columns = EXCLUDED.assigned_columns", UserCode, ColumnProfileID, AssignedColumns);
        }
    }
}
