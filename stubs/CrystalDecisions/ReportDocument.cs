// Stand-in for the Crystal Reports engine's ReportDocument (CrystalDecisions.CrystalReports.Engine):
// a report is its layout file (a blank placeholder under Web/Reports/Rpt) and the data set given to
// it; CrystalReportViewer renders that data set as HTML tables.
using System;
using System.Data;
using System.IO;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument
    {
        // The data set given by SetDataSource: a "Header" table and the report's rows.
        public DataSet DataSource { get; private set; }

        // Opens the layout file; a file that is not there is refused, as the engine refuses it.
        public void Load(string filename)
        {
            if (!File.Exists(filename))
            {
                throw new Exception("Load report failed: " + filename);
            }
        }

        public void SetDataSource(DataSet dataSet)
        {
            DataSource = dataSet;
        }
    }
}
