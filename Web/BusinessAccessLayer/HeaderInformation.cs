using System;
using System.Data;

namespace BusinessAccessLayer
{
    /// <summary>
    /// The header table of a report: link, header lines, address lines, report name and dates.
    /// </summary>
    public class HeaderInformation
    {
        public DataTable CreateHeader()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Link", typeof(int));
            foreach (string column in new string[] { "Hdr1", "Hdr2", "Address1", "Address2", "ReportName", "FromDate", "ToDate" })
            {
                dt.Columns.Add(column, typeof(string));
            }
            return dt;
        }
    }
}
