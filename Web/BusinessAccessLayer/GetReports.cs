using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using MySqlConnector;

namespace BusinessAccessLayer
{
    /// <summary>
    /// Report data: runs the report procedures of the database.
    /// </summary>
    public class GetReports
    {
        /// <summary>
        /// Runs the stored procedure with the Hashtable's @-named values. A parameter the procedure
        /// has and the caller leaves out is passed as NULL. Each result set becomes a table of the
        /// DataSet: "Table", "Table1", ...
        /// </summary>
        public static DataSet GetDataSet(string procedureName, Hashtable parameters)
        {
            DataSet ds = new DataSet();
            using (MySqlConnection con = new MySqlConnection(ConfigurationManager.ConnectionStrings["TAConnection"].ConnectionString))
            {
                con.Open();
                MySqlCommand names = new MySqlCommand("SELECT PARAMETER_NAME FROM information_schema.PARAMETERS WHERE SPECIFIC_SCHEMA = DATABASE() AND SPECIFIC_NAME = @Name AND ROUTINE_TYPE = 'PROCEDURE' AND PARAMETER_NAME IS NOT NULL ORDER BY ORDINAL_POSITION", con);
                names.Parameters.AddWithValue("@Name", procedureName);
                MySqlCommand cmd = new MySqlCommand("", con);
                List<string> list = new List<string>();
                using (MySqlDataReader reader = names.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string name = "@" + reader.GetString(0);
                        object value = null;
                        foreach (DictionaryEntry entry in parameters)
                        {
                            if (string.Equals(Convert.ToString(entry.Key), name, StringComparison.OrdinalIgnoreCase))
                            {
                                value = entry.Value;
                            }
                        }
                        cmd.Parameters.AddWithValue(name, value ?? DBNull.Value);
                        list.Add(name);
                    }
                }
                cmd.CommandText = "CALL `" + procedureName.Replace("`", "") + "`(" + string.Join(",", list) + ")";
                new MySqlDataAdapter(cmd).Fill(ds);
            }
            return ds;
        }
    }
}
