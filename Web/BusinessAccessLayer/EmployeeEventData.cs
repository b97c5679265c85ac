using System;
using System.Collections;
using System.Data;

namespace BusinessAccessLayer
{
    /// <summary>
    /// The employee masters the report filters offer: categories, types and designations.
    /// </summary>
    public class EmployeeEventData
    {
        // CategoryId, CategoryName: the categories of the name given (all when blank).
        public DataSet SelectCategoryDetailsEmployee(string categoryName)
        {
            Hashtable ht = new Hashtable();
            ht.Add("@CategoryName", categoryName);
            return GetReports.GetDataSet("Proc_TA_SelectEmployeeCategories", ht);
        }

        // TypeId, TypeName: the employee types of the name given (all when blank).
        public DataSet SelectTypeDetailsEmployee(string typeName)
        {
            Hashtable ht = new Hashtable();
            ht.Add("@TypeName", typeName);
            return GetReports.GetDataSet("Proc_TA_SelectEmployeeTypes", ht);
        }

        // TitleId, TitleName: the designations.
        public DataSet select_CommonDesignation()
        {
            return GetReports.GetDataSet("Proc_TA_SelectDesignations", new Hashtable());
        }
    }
}
