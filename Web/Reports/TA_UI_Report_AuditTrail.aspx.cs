/*
 * Serves the audit trail report filter page. On the first request it fills the table-name list
 * from the audit data and sets a default date range. On every request it checks rights, loads the
 * localised labels and registers the client alert texts. The From and To text boxes are turned
 * into parseable strings with the session date format and kept in shared fields, which the three
 * server validators refresh and compare against today and each other. When the page is valid, the
 * View click builds a viewer URL from the dates, the chosen table and operation and some session
 * values, then writes a script that opens that URL in a new window.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using BusinessAccessLayer;
using System.Globalization;
using System.Threading;
using System.Resources;
using System.Reflection;   //Provide access to the information on a Type declaration
using System.IO;
using Wilson.ORMapper;

public partial class Reports_TA_UI_Report_AuditTrail : Base.BasePage
{

    /// <summary>
    /// Rights lookup used only by UserRights, which stores its result in ds_Checkuser; the first
    /// table of that result must exist when it is read.
    /// </summary>
    Cls_CheckUser objCheckUser = new Cls_CheckUser();
    DataSet ds_Checkuser = new DataSet();
    /// <summary>
    /// Supplies the empty header table schema that btn_View_Click fills with a single row.
    /// </summary>
    HeaderInformation hdrTable = new HeaderInformation();
    cls_Common objCommon = new cls_Common();
    /// <summary>
    /// Set in Page_Load from the session language and read by LoadStrings, the alert script and
    /// every validator message. Those can only run after Page_Load has set it.
    /// </summary>
    ResourceManager rm;
    CultureInfo ci;
    /// <summary>
    /// Source of the audit table names bound in fillTable.
    /// </summary>
    AuditTrailEventData auditEvent = new AuditTrailEventData();
    /// <summary>
    /// Holds the From text after DateConvertion. Page_Load, ValidateFromDate and CompareDate each
    /// rewrite it, and btn_View_Click reads whatever value was stored last.
    /// </summary>
    string strFromdate;
    /// <summary>
    /// The session MDateFormat, read again wherever a conversion happens.
    /// </summary>
    string gstrDateFormat;
    string strTodate;

    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);
        if (!Page.IsPostBack)
        {
            CheckPages(0);
            // Uses the same page id 79 as the rights check in UserRights.
            objCommon.menu("Shift", "79");
        }  
        // Load the Localisation File
        string str_langmode = System.Convert.ToString(Session["Session_ActiveLanguage"]);
        // The session language name is used as the base name of a resource set inside the
        // App_GlobalResources assembly, and the thread's culture picks the culture-specific
        // strings.
        Assembly assembly = Assembly.Load("App_GlobalResources");
        rm = new ResourceManager(str_langmode, assembly);
        ci = Thread.CurrentThread.CurrentCulture;

        // Set the SiteMap provider
        site.SiteMapProvider = System.Convert.ToString(Session["SiteMapProvider"]);
        // Runs on every request, before the first-load block. At this point ddlTableName must
        // already hold at least one item and ddlOperation at least four, because LoadStrings
        // indexes them directly.
        LoadStrings(ci);

        // The localised alerts, escaped for JavaScript, are placed between single quotes in a startup
        // script, in the argument order that SetAlertMessages and SetAlertCheckDate expect.
        string strscript = "";
        strscript += "<script language='javascript'>";
        strscript += "SetAlertMessages('" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_EnterDate", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_EnterToDate", ci)) + "');";
        strscript += "SetAlertCheckDate('" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_Validmonthdatefourdigit", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_Validdatemonthfourdigit", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_Invalidyearentry", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_Invalidmonthentry", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_Invaliddateentry", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_IncorrectdateformatDDMONYYYY", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_Entertime", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_Invalidvalueforhours", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_Invalidvalueforminites", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_Invalidtimeformat1", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_PleaseentervalidDateandTime", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_ValiddatemonthMMDDYYHHMM", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_ValiddatemonthMMDDYYHHMMTT", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_PleaseentervalidDateandTime", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_Invalidvalueforhours", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_Invalidvalueforminites", ci)) + "');";
        strscript += "</script>";
        // Registered again on every request under the same key, so the alert setup is present in
        // each response.
        Page.RegisterStartupScript("SetAlertMessages", strscript);

        // User Rights
        UserRights();

        //first time setting of dates
        if (!Page.IsPostBack)
        {
            // Copies the session's IDateFormat into a hidden field on the page.
            Hidden1.Value = Convert.ToString(Session["IDateFormat"]);
            Page.SetFocus("ctl00_BodyContentPH_ddlTableName");

            // The default range runs from the first day of the current month to today, both shown
            // in the session MDateFormat. CurrentMonthStartDate's value must be convertible by
            // Convert.ToDateTime.
            txtFromDate.Text = Convert.ToDateTime(objCommon.CurrentMonthStartDate()).ToString(Convert.ToString(Session["MDateFormat"]));
            // Going through ToShortDateString and back drops the time of day before formatting.
            txtToDate.Text = Convert.ToDateTime(System.DateTime.Now.ToShortDateString()).ToString(Convert.ToString(Session["MDateFormat"]));
            fillTable();
            
            if (Session["parentLevelId"] != null || Convert.ToInt16(Session["parentLevelId"]) != 0)
                Session["parentLevelId"] = null;
        }
        else
        {
            // The items' titles are not kept in view state, so each post back sets them again.
            foreach (ListItem li in ddlTableName.Items)
            {
                li.Attributes.Add("title", li.Text);
            }
        }
        
        // Recomputed on every request, so btn_View_Click, which runs after Page_Load, sees this
        // post's converted dates even when no validator rewrites them.
        gstrDateFormat = Convert.ToString(Session["MDateFormat"]);
        strFromdate = txtFromDate.Text;
        strFromdate = objCommon.DateConvertion(gstrDateFormat, strFromdate);
        strTodate = txtToDate.Text;
        strTodate = objCommon.DateConvertion(gstrDateFormat, strTodate);
    }

    /// <summary>
    /// Binds the audit table descriptions as both text and value, so the selected value later sent
    /// to the viewer is the description itself. A result with no rows binds nothing and the list
    /// keeps its current items. A null result, or one without tables, leaves the list untouched and
    /// adds no titles.
    /// </summary>
    protected void fillTable()
    {
        DataSet dsTable = new DataSet();
        dsTable = auditEvent.SelectAllAuditTableNames();
        if (dsTable != null)
        {
            if (dsTable.Tables.Count > 0)
            {
                if (dsTable.Tables[0].Rows.Count > 0)
                {
                   ddlTableName.DataSource = dsTable;
                   // A DataTable's string form is its name, so this selects the first table of the
                   // result.
                   ddlTableName.DataMember = Convert.ToString(dsTable.Tables[0]);
                   ddlTableName.DataTextField = "TableDescription";
                   ddlTableName.DataValueField = "TableDescription";
                   ddlTableName.DataBind();
                }
                // Clearing after DataBind leaves the list as it is, since binding has already
                // copied the rows into items.
                dsTable.Clear();
                foreach (ListItem li in ddlTableName.Items)
                {
                    // Each item's title repeats its text, so the browser shows the full
                    // description as a tooltip.
                    li.Attributes.Add("title", li.Text);
                }
            }
        }
    }
     
    /// <summary>
    /// Rejects a From date later than today: the whole-day difference from today must not be
    /// positive. Example: a From date two days ahead gives Days = 2 and fails, while today gives 0
    /// and passes. Any conversion or parse failure falls to the catch and shows the invalid-date
    /// message.
    /// </summary>
    public void ValidateFromDate(Object s, ServerValidateEventArgs e)
    {
        try
        {
            strFromdate = txtFromDate.Text;
            gstrDateFormat = Convert.ToString(Session["MDateFormat"]);
            strFromdate = objCommon.DateConvertion(gstrDateFormat, strFromdate);

            // Today at midnight, so a date-only value compares by whole days.
            DateTime dlgdate = Convert.ToDateTime(DateTime.Today.Date);
            DateTime dlgFromdate = DateTime.Parse(strFromdate);
            TimeSpan dlgnumDays = dlgFromdate.Subtract(dlgdate);
            int iFromThanCurr = dlgnumDays.Days;

            if (iFromThanCurr > 0)
            {
                Message(rm.GetString("Alert_EnterValidFromDate", ci));
                e.IsValid = false;
            }
            else
            {
                e.IsValid = true;
            }
        }
        catch
        {
            Message(rm.GetString("Alert_Invaliddateentry", ci));
            e.IsValid = false;
        }
    }

    /// <summary>
    /// Applies the same rule as ValidateFromDate to the To date, with its own message. It also
    /// refreshes strTodate for the click handler.
    /// </summary>
    public void ValidateToDate(Object s, ServerValidateEventArgs e)
    {
        try
        {
            gstrDateFormat = Convert.ToString(Session["MDateFormat"]);
            strTodate = txtToDate.Text;
            // For custom date format
            strTodate = objCommon.DateConvertion(gstrDateFormat, strTodate);
            DateTime dlgdate = Convert.ToDateTime(DateTime.Today.Date);
            DateTime dlgTodate = DateTime.Parse(strTodate);
            TimeSpan dlgnumDays = dlgTodate.Subtract(dlgdate);
            int iToThanCurr = dlgnumDays.Days;

            if (iToThanCurr > 0)
            {
                Message(rm.GetString("Alert_SelectvalidToDate", ci));
                e.IsValid = false;
            }
            else
            {
                e.IsValid = true;
            }
        }
        catch
        {
            Message(rm.GetString("Alert_Invaliddateentry", ci));
            e.IsValid = false;
        }
    }

    /// <summary>
    /// Requires To to be on or after From. A single-day range gives Days = 0 and passes; a To date
    /// one day before From gives -1 and fails. Both texts are converted again here rather than
    /// taken from Page_Load's fields.
    /// </summary>
    public void CompareDate(Object s, ServerValidateEventArgs e)
    {
        try
        {
            strFromdate = txtFromDate.Text;
            strTodate = txtToDate.Text;
            gstrDateFormat = Convert.ToString(Session["MDateFormat"]);
            strTodate = objCommon.DateConvertion(gstrDateFormat, strTodate);
            strFromdate = objCommon.DateConvertion(gstrDateFormat, strFromdate);

            DateTime dlgTodate = DateTime.Parse(strTodate);
            DateTime dlgFromdate = DateTime.Parse(strFromdate);
            TimeSpan dlgnumDays = dlgTodate.Subtract(dlgFromdate);
            int iTothanFormDate = dlgnumDays.Days;

            if (iTothanFormDate >= 0)
            {
                e.IsValid = true;
            }
            else
            {
                Message(rm.GetString("Msg_SelectvaliddatecomparewithFromdate", ci));
                e.IsValid = false;
            }
        }
        catch
        {
            Message(rm.GetString("Alert_Invaliddateentry", ci));
            e.IsValid = false;
        }

    }

    // Method to Load all the strings from LocalisationTool
    private void LoadStrings(CultureInfo ci)
    {
        // Every label and list text is reset from rm on each request; only Page_Load calls this
        // method.
        lblFilter.Text = rm.GetString("lblFilter", ci);
        // Two non-breaking spaces pad the link text in front of the localised caption.
        btn_View.Text = "&nbsp;&nbsp;" + rm.GetString("btn_View", ci);
        lblAuditTrailReport.Text = rm.GetString("Report_Audit_Trail", ci);
        lblPageName.Text = rm.GetString("Report_PageName", ci);
        lblOperation.Text = rm.GetString("Report_Operation", ci);
        lblTimePeriod.Text = rm.GetString("Reports_TimePeriod", ci);
        lblFrom.Text = rm.GetString("email_FromDate", ci);
        lblTo.Text = rm.GetString("email_ToDate", ci);
        reqFromDate.ErrorMessage = rm.GetString("Alert_PleaseselectFromDate", ci);
        reqToDate.ErrorMessage = rm.GetString("Alert_PleaseselectToDate", ci);
        // Item 0 of each list is labelled as the "all" entry, and items 1 to 3 of ddlOperation
        // become insert, update and delete by position. Reordering the markup items would mislabel
        // them.
        ddlTableName.Items[0].Text = rm.GetString("ExportData_All", ci);
        ddlOperation.Items[0].Text = rm.GetString("ExportData_All", ci);
        ddlOperation.Items[1].Text = rm.GetString("Alert_Insert", ci);
        ddlOperation.Items[2].Text = rm.GetString("Grid_Update", ci);
        ddlOperation.Items[3].Text = rm.GetString("btn_Delete", ci);

        lblDateFilter.Text = rm.GetString("lbl_DateFilter", ci);
        rbCustom.Text = rm.GetString("rb_Custom", ci);
        rbpreviousMonth.Text = rm.GetString("rb_PreviousMonth", ci);
        rbpreviousweek.Text = rm.GetString("rb_PreviousWeek", ci);
        rbThisMonth.Text = rm.GetString("rb_ThisMonth", ci);
        rbThisweek.Text = rm.GetString("rb_ThisWeek", ci);

    }
    // Method to Load all the strings from LocalisationTool End

    //Method to check user rights
    private void UserRights()
    {
        // Checks the view right for page 79 and the session's user group. A viewPrv of null or 1
        // shows the View button, and any other value hides it. No row at all sends the user to the
        // reports landing page, and Response.Redirect ends the request there.
        ds_Checkuser = objCheckUser.checkRights(79, System.Convert.ToInt32(Session["userGroup_Id"]), "viewPrv");
        if (ds_Checkuser.Tables[0].Rows.Count > 0)
        {
            if (ds_Checkuser.Tables[0].Rows[0]["viewPrv"] == DBNull.Value || System.Convert.ToInt32(ds_Checkuser.Tables[0].Rows[0]["viewPrv"]) == 1)
                btn_View.Visible = true;
            else
                btn_View.Visible = false;
        }
        else
        {
            Response.Redirect("ReportsLandingPage.aspx");
        }
    }
    //Method to check user rights End

     
    protected void btn_View_Click(object sender, EventArgs e)
    {
        try
        {
            // Continues only when every validator passed. Empty text boxes give empty header dates
            // and empty dtFrom/dtTo parameters. Otherwise the strings converted in Page_Load are
            // parsed for the header and passed unchanged in the URL.
            if (Page.IsValid)
            {
                DataTable dtEmployee = new DataTable();
                dtEmployee = hdrTable.CreateHeader();
                dtEmployee.TableName = "Header";

                //For inserting header field data into their respective Table
                DataRow drEmployee = dtEmployee.NewRow();
                // The header row holds link 1, blank header and address lines and the fixed report
                // name. Its dates are written as a two-digit day, an abbreviated month and a
                // four-digit year.
                drEmployee["Link"] = 1;
                drEmployee["Hdr1"] = " ";
                drEmployee["Hdr2"] = " ";
                drEmployee["Address1"] = " ";
                drEmployee["Address2"] = " ";
                drEmployee["ReportName"] = "Audit Trail Report";
                if (txtFromDate.Text != "")
                {
                    // DateTime.Parse uses the current culture, so DateConvertion's output must be
                    // in a form that culture accepts.
                    DateTime dtDtls = DateTime.Parse(strFromdate);
                    drEmployee["FromDate"] = dtDtls.ToString("dd-MMM-yyyy");
                }
                else
                    drEmployee["FromDate"] = "";

                if (txtToDate.Text != "")
                {
                    DateTime dtDtls = DateTime.Parse(strTodate);
                    drEmployee["ToDate"] = dtDtls.ToString("dd-MMM-yyyy");
                }
                else
                    drEmployee["ToDate"] = "";

                dtEmployee.Rows.Add(drEmployee);

                string strDateFrom = "";
                string strDateTo = "";
                if (txtFromDate.Text != "")
                    strDateFrom = strFromdate;
                if (txtToDate.Text != "")
                    strDateTo = strTodate;

                String strpgName = ddlTableName.SelectedValue;
                String strop = ddlOperation.SelectedValue;

                // Each value taken from the user or the session is URL-encoded. Employee, shift,
                // category, type and parent level are fixed at 0, and the table description and
                // operation come from the two lists' selected values.
                string strViewerUrl = "TA_UI_Report_ReportViewer.aspx?ReportName=AuditTrail&dtFrom=" + HttpUtility.UrlEncode(strDateFrom) + "&dtTo=" + HttpUtility.UrlEncode(strDateTo) +
                    "&empid=" + 0 + "&shft=" + 0 + "&EmpName= &Level= &EmpCategory=0" + "&EmpType=0"
                    + "&ParentLevelId=0" + "&UserGroupName=" + HttpUtility.UrlEncode(Convert.ToString(Session["UserGroupName"]))
                    + "&GradeLevel=" + HttpUtility.UrlEncode(Convert.ToString(Session["GradeLevel"]))
                    + "&TableDescription=" + HttpUtility.UrlEncode(strpgName) + "&Operation=" + HttpUtility.UrlEncode(strop);

                string strscript1 = "";
                strscript1 += "<!DOCTYPE html PUBLIC '-//W3C//DTD XHTML 1.0 Transitional//EN' 'http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd'>";
                strscript1 += "<meta http-equiv='X-UA-Compatible' content='IE=edge' />";
                strscript1 += "<script language='javascript'>";
                // The finished URL is then JavaScript-string-encoded, because it sits inside
                // single quotes in window.open.
                strscript1 += "window.open('" + HttpUtility.JavaScriptStringEncode(strViewerUrl)
                    + "','','left=10px, top=60px, width=1000px, height=600px, scrollbars=yes, status=no, resizable=yes');";
                strscript1 += "</script>";
                // Writing during the click puts the script ahead of the rendered page markup in
                // the response.
                Response.Write(strscript1);
            }
        }
        catch (Exception err)
        {
            // Any exception's text is written to the response, and no viewer window is opened.
            Response.Write(err);
        }
    }
}
