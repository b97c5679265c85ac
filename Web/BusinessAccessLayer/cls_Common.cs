using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Web;

namespace BusinessAccessLayer
{
    /// <summary>
    /// Helpers the pages share: the menu, dates and the licence check.
    /// </summary>
    public class cls_Common
    {
        // Keeps the menu section and the page the user is on, for the master page's menu.
        public void menu(string section, string pageId)
        {
            HttpContext.Current.Session["MenuSection"] = section;
            HttpContext.Current.Session["MenuPageId"] = pageId;
        }

        // The first day of the current month.
        public DateTime CurrentMonthStartDate()
        {
            return new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        }

        // A date typed in the given format (the session's MDateFormat) as yyyy-MM-dd; text that is
        // not such a date comes back as it is, for the page's validators to refuse.
        public string DateConvertion(string format, string text)
        {
            DateTime date;
            if (DateTime.TryParseExact(Convert.ToString(text).Trim(), format, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return date.ToString("yyyy-MM-dd");
            }
            return text;
        }

        // 1 when the licence lists the page; else 0.
        public int CheckPageExistsInLicense(int pageId)
        {
            Hashtable ht = new Hashtable();
            ht.Add("@PageId", pageId);
            DataSet ds = GetReports.GetDataSet("Proc_TA_CheckPageExistsInLicense", ht);
            return ds.Tables[0].Rows.Count > 0 ? 1 : 0;
        }
    }
}
