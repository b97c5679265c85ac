using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using MySqlConnector;

namespace BusinessAccessLayer
{
    /// <summary>
    /// User rights: the privileges of a user group on a page.
    /// </summary>
    public class Cls_CheckUser
    {
        private static readonly string[] PrivilegeColumns = { "viewPrv", "addPrv", "modifyPrv" };

        /// <summary>
        /// The group's rights row for the page (no row when the group has none). columns is a
        /// comma separated list of privilege columns; "" gives all of them.
        /// </summary>
        public DataSet checkRights(int pageId, int userGroupId, string columns)
        {
            List<string> list = new List<string>();
            foreach (string column in PrivilegeColumns)
            {
                if (columns == "" || Array.Exists(columns.Split(','), c => string.Equals(c.Trim(), column, StringComparison.OrdinalIgnoreCase)))
                {
                    list.Add(column);
                }
            }
            DataSet ds = new DataSet();
            using (MySqlConnection con = new MySqlConnection(ConfigurationManager.ConnectionStrings["TAConnection"].ConnectionString))
            {
                MySqlCommand cmd = new MySqlCommand("SELECT " + string.Join(", ", list) + " FROM TA_PageRights WHERE PageId = @PageId AND UserGroupId = @UserGroupId", con);
                cmd.Parameters.AddWithValue("@PageId", pageId);
                cmd.Parameters.AddWithValue("@UserGroupId", userGroupId);
                new MySqlDataAdapter(cmd).Fill(ds);
            }
            return ds;
        }

        // 1 when the user group is one of individual users, who see only their own record; else 0.
        public int CheckIndividualUser(string userGroupName)
        {
            Hashtable ht = new Hashtable();
            ht.Add("@UserGroupName", userGroupName);
            DataSet ds = GetReports.GetDataSet("Proc_TA_CheckIndividualUser", ht);
            return ds.Tables[0].Rows.Count > 0 ? Convert.ToInt32(ds.Tables[0].Rows[0]["IndividualUser"]) : 0;
        }
    }
}
