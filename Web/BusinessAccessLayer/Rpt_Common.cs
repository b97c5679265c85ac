using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace BusinessAccessLayer
{
    /// <summary>
    /// Helpers the report pages share: the organisation levels a user may report on.
    /// </summary>
    public class Rpt_Common
    {
        // The level ids under parentLevelId (itself included) that the user's level rights allow,
        // comma separated. Empty rights allow every level under it.
        public string getNodes(int parentLevelId, string levelRights)
        {
            Hashtable ht = new Hashtable();
            ht.Add("@ParentLevelId", parentLevelId);
            ht.Add("@LevelRights", levelRights);
            DataSet ds = GetReports.GetDataSet("Proc_TA_Rpt_GetNodes", ht);
            List<string> list = new List<string>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                list.Add(Convert.ToString(dr["LevelId"]));
            }
            return string.Join(",", list);
        }
    }
}
