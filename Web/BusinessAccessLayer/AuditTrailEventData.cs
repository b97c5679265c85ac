using System;
using System.Collections;
using System.Data;

namespace BusinessAccessLayer
{
    /// <summary>
    /// Audit trail: the tables whose changes the audit trail keeps.
    /// </summary>
    public class AuditTrailEventData
    {
        // The distinct table descriptions of the audit trail, in name order.
        public DataSet SelectAllAuditTableNames()
        {
            Hashtable htParams = new Hashtable();
            return GetReports.GetDataSet("Proc_TA_SelectAllAuditTableNames", htParams);
        }
    }
}
