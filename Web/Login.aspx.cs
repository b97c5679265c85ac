using System;
using System.Collections;
using System.Data;

public partial class Login : System.Web.UI.Page
{
    // Checks the user name and password against the users table (Proc_TA_Login compares the
    // salted hash) and fills the session keys the pages read.
    protected void btnLogin_Click(object sender, EventArgs e)
    {
        if (txtUserName.Text.Trim() == "" || txtPassword.Text == "")
        {
            lblMessage.Text = "Enter the user name and the password.";
            return;
        }

        Hashtable parameters = new Hashtable();
        parameters.Add("@LoginName", txtUserName.Text.Trim());
        parameters.Add("@Password", txtPassword.Text);
        DataSet ds = GetReports.GetDataSet("Proc_TA_Login", parameters);
        if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            lblMessage.Text = "The user name or the password is not correct.";
            return;
        }

        // The procedure names its columns as the session keys: EmpAutoID, EmployeeCodeId,
        // userGroup_Id, UserGroupName, GradeLevel, parentLevelId, LevelRights, ReportsBasedOn.
        Session.Clear();
        DataRow row = ds.Tables[0].Rows[0];
        foreach (DataColumn column in ds.Tables[0].Columns)
        {
            Session[column.ColumnName] = row[column];
        }
        Session["IDateFormat"] = "DD/MM/YYYY";
        Session["MDateFormat"] = "dd/MM/yyyy";
        Session["SiteMapProvider"] = "TASiteMap";
        Session["Session_ActiveLanguage"] = "Resources.English";
        Session["GridCSS"] = "~/Styles/Grid.css";
        Response.Redirect("~/Reports/ReportsLandingPage.aspx");
    }
}
