/*
 * Serves the detailed attendance report page. It collects employee, category, type, designation,
 * gender, swipe card and date-range filters, then opens a report viewer popup, fills an on-page
 * grouped grid, starts an Excel export or builds an XML attendance download; in the
 * scheduled-email popup it saves the filters as text for the parent page instead. Page_Load must
 * run before every click handler, because it rebuilds the resource manager and converts the two
 * date boxes into strFromdate and strTodate, which the handlers and AddZohoColumns read. The grid
 * and the Excel export share GetDataFromDatabase, then trim columns with ToRemoveUnknownColumns,
 * which also adds any missing PayDays, TotalDays and Month columns, and append per-employee WFH,
 * bypass and leave day counts. The grid's data set is kept in session so that later grouping and
 * file-export callbacks can rebind without querying again.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Globalization;
using System.Drawing.Printing;
using System.Text;
using System.Security;
using DevExpress.Web;
using System.Collections.Generic;

public partial class Reports_TA_UI_Report_DetailAttendance : Base.BasePage
{
    /// <summary>
    /// Used both for the rights check in UserRights and for CheckIndividualUser; together these
    /// decide which filters are shown and which employee the queries use.
    /// </summary>
    private Cls_CheckUser objCheckUser = new Cls_CheckUser();
    /// <summary>
    /// Holds the rights result read in UserRights; only the viewPrv value of the first row is
    /// inspected.
    /// </summary>
    DataSet ds_Checkuser = new DataSet();
    GetReports rptEmp = new GetReports();
    Rpt_Common rptcommon = new Rpt_Common();
    EmployeeEventData objEmployee = new EmployeeEventData();
    cls_Common objCommon = new cls_Common();
    /// <summary>
    /// Rebuilt on every request in Page_Load from the session's active language, because page
    /// fields do not survive between postbacks; every localized label and message is read through
    /// it together with ci.
    /// </summary>
    System.Resources.ResourceManager rm;
    System.Globalization.CultureInfo ci;
    /// <summary>
    /// strFromdate and strTodate hold the date boxes after DateConvertion with the session date
    /// format. Page_Load sets them on every request, the validators overwrite them with the same
    /// converted values, and the click handlers and AddZohoColumns read them.
    /// </summary>
    String strFromdate;
    String gstrDateFormat;
    String strTodate;
    /// <summary>
    /// Set late in Page_Load from CheckIndividualUser. A value of 1 or more hides the employee
    /// filters, and every query then uses the session's own employee code instead of the typed id,
    /// name and level.
    /// </summary>
    int intIndividualUser = 0;
    /// <summary>
    /// Copied from the normal-report radio button before a query; btn_View_Click passes it to the
    /// viewer as the Normal parameter.
    /// </summary>
    Boolean blnNormal;
    /// <summary>
    /// Voucher number for the XML export, reset to 1 before the row loop, so each download numbers
    /// its vouchers 1, 2, 3 and so on.
    /// </summary>
    int intXML = 1;


    /// <summary>
    /// Decides whether a SuperAdmin is sent to the day-wise page. All three checks must pass: no
    /// Standard=1 in the query string, a session group of SuperAdmin in any letter case, and a
    /// Zoho_DetailedAttendanceView setting equal to true in any letter case. A missing key, any
    /// other value, or an exception while reading the settings all give false.
    /// </summary>
    private bool ShowZohoDailyView()
    {
        if (Request.QueryString["Standard"] == "1")
        {
            return false;
        }
        if (!String.Equals(Convert.ToString(Session["UserGroupName"]), "SuperAdmin",
                StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }
        try
        {
            ZohoApiConfigEventData configData = new ZohoApiConfigEventData();
            Dictionary<string, string> settings = configData.GetSettings();
            string flag;
            return settings.TryGetValue("Zoho_DetailedAttendanceView", out flag)
                && String.Equals(flag, "true", StringComparison.OrdinalIgnoreCase);
        }
        catch (Exception)
        {
            // Config lookup failed - fall back to standard view rather than break the page
            return false;
        }
    }

    /// <summary>
    /// Runs on every request before any click handler. The order of its steps matters, because the
    /// handlers depend on rm, ci, intIndividualUser, strFromdate and strTodate, and all of them are
    /// set here.
    /// </summary>
    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);

        // SuperAdmin gets the day-wise, Zoho-merged view by default.
        // The existing standard report stays reachable via ?Standard=1.
        if (!Page.IsPostBack && ShowZohoDailyView())
        {
            // Passing false keeps Redirect from ending the thread with an exception;
            // CompleteRequest then skips the rest of the pipeline, and the return keeps this
            // method from building the standard page.
            Response.Redirect("TA_UI_Report_DetailAttendanceZoho.aspx", false);
            Context.ApplicationInstance.CompleteRequest();
            return;
        }

        if (!Page.IsPostBack)
        {
            // Runs only on the first request; the menu call passes the same 30 that UserRights
            // passes to checkRights.
            CheckPages(0);
            objCommon.menu("Attendance Reports", "30");
        }
        // The XML export button is hidden on every request, on the first load and on postbacks
        // alike.
        btn_EporttoXML.Visible = false;
        String strCurrentCulture = Convert.ToString(Session["Session_ActiveLanguage"]);
        // The session's language value is used as the resource base name inside the
        // App_GlobalResources assembly, so it must name a resource set there for later GetString
        // calls to find strings.
        rm = new System.Resources.ResourceManager(strCurrentCulture, System.Reflection.Assembly.Load("App_GlobalResources"));
        ci = System.Threading.Thread.CurrentThread.CurrentCulture;
        site.SiteMapProvider = Convert.ToString(Session["SiteMapProvider"]);
        gvData.Styles.CssFilePath = Convert.ToString(Session["GridCSS"]);
        if (!Page.IsPostBack)
        {
            // UserRights can redirect away when the user group has no rights row for this report,
            // so it runs before the strings and lists are loaded.
            UserRights();
            LoadStrings(ci);
            String strMessage = "";
            strMessage += "<script language='javascript'>";
            // Every message is JavaScript-string encoded before it is placed between single
            // quotes, so quotes inside translations stay part of the string.
            strMessage += "MaxLengthh('" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_MaximumLengthis", ci)) + "');";
            strMessage += "SetAlertMessages('" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_EnterDate", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_EnterToDate", ci)) + "');";
            strMessage += "SetAlertCheckDate('" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_Validmonthdatefourdigit", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_Validdatemonthfourdigit", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_Invalidyearentry", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_Invalidmonthentry", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_Invaliddateentry", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_IncorrectdateformatDDMONYYYY", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_Entertime", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_Invalidvalueforhours", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_Invalidvalueforminites", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_Invalidtimeformat1", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_PleaseentervalidDateandTime", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_ValiddatemonthMMDDYYHHMM", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_ValiddatemonthMMDDYYHHMMTT", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_PleaseentervalidDateandTime", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_Invalidvalueforhours", ci)) + "','" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_Invalidvalueforminites", ci)) + "');";
            strMessage += "</script>";
            Page.RegisterStartupScript("SetAlertMessages", strMessage);

            // Clears grid data left in session by an earlier visit, so the session check at the
            // end of this method does not rebind old results onto a fresh page.
            Session.Remove("DetailedAttendanceData");
            BindingEmployeeCategoryandType();
            FillDesignation();
            // A Source value other than Email leaves the panels as the markup sets them; only a
            // missing Source explicitly shows the date panel and the View row.
            if (Request.QueryString["Source"] != null)
            {
                if (Convert.ToString(Request.QueryString["Source"]) == "Email")
                {
                    divdateTime.Visible = false;
                    trView.Visible = false;
                    trSave.Visible = true;
                }
            }
            else
            {
                divdateTime.Visible = true;
                trView.Visible = true;
                trSave.Visible = false;
            }
            // Editing a schedule with no saved filter text: the stored filters for that schedule
            // are read into the controls, and the client script GethiddenValue is registered to
            // run on load.
            if ((Request.QueryString["ScheduleId"] != null && (Convert.ToString(Session["hdnReportFilters"]) == string.Empty)))
            {
                string sScript;
                sScript = "<script language='javascript' type='text/javascript'>";
                sScript += "GethiddenValue();";
                sScript += " </script>";
                Page.RegisterStartupScript("setScript", sScript);
                if ((Request.QueryString["ScheduleId"] != null))
                {
                    DataSet dstScheduler = new DataSet();
                    dstScheduler = rptEmp.GetEmailSchedulerFilterDetails(Convert.ToInt32(Request.QueryString["ScheduleId"]));
                    // Only the first row of the first table is used; an empty result leaves the
                    // controls as the list binding left them.
                    if ((dstScheduler.Tables.Count > 0))
                    {
                        if ((dstScheduler.Tables[0].Rows.Count > 0))
                        {
                            txtEmpId.Text = Convert.ToString(dstScheduler.Tables[0].Rows[0]["empid"]);
                            txtEmployeeName.Text = Convert.ToString(dstScheduler.Tables[0].Rows[0]["EmployeeName"]);
                            // Setting SelectedValue to a value that is not in a bound list throws,
                            // so the stored category, type, designation and gender must match
                            // items bound earlier in this method.
                            ddlEmpCatagory.SelectedValue = Convert.ToString(dstScheduler.Tables[0].Rows[0]["EmployeeCategory"]);
                            ddlEmpType.SelectedValue = Convert.ToString(dstScheduler.Tables[0].Rows[0]["EmployeeType"]);
                            txtSwipeCard.Text = Convert.ToString(dstScheduler.Tables[0].Rows[0]["EmpSwipeCard"]);
                            ddlDesignation.SelectedValue = Convert.ToString(dstScheduler.Tables[0].Rows[0]["DesignationID"]);
                            ddlGender.SelectedValue = Convert.ToString(dstScheduler.Tables[0].Rows[0]["Gender"]);
                            Session["EMailParentId"] = Convert.ToString(dstScheduler.Tables[0].Rows[0]["ParentID"]);
                        }
                    }
                }
            }
            else if ((Convert.ToString(Session["hdnReportFilters"]) != string.Empty))
            {
                // Parses the text saved by btnSave_Click. The entries are split on commas, and
                // each one keeps the second piece of a split on '='. Given the order written
                // there, index 2 is @empId, 3 @EmployeeName, 8 @EmployeeCategory, 9 @EmployeeType,
                // 10 @ParentId, 11 @DesignationID and 13 @Gender.
                string[] strURLValues = null;
                string[] strURLValuesFinal = new string[50];
                String strSAF;
                strSAF = Convert.ToString(Session["hdnReportFilters"]);
                strURLValues = new string[50];
                strURLValues = strSAF.Split(',');

                for (int i = 0; i < strURLValues.Length; i++)
                {
                    string[] strArray = new string[5];
                    strArray = strURLValues[i].Split('=');
                    strURLValuesFinal[i] = strArray[1];
                }

                // Turns '~' back into commas, reversing the substitution btnSave_Click makes so
                // that commas inside names and ids do not break the split above.
                txtEmployeeName.Text = (Convert.ToString(strURLValuesFinal[3])).Replace("~", ",");
                txtEmpId.Text = (Convert.ToString(strURLValuesFinal[2])).Replace("~", ",");
                ddlEmpCatagory.SelectedValue = Convert.ToString(strURLValuesFinal[8]);
                ddlEmpType.SelectedValue = Convert.ToString(strURLValuesFinal[9]);
                ddlDesignation.SelectedValue = Convert.ToString(strURLValuesFinal[11]);
                ddlGender.SelectedValue = Convert.ToString(strURLValuesFinal[13]);
                Session["EMailParentId"] = Convert.ToString(strURLValuesFinal[10]);
            }
            if ((Session["parentLevelId"] != null) || (Convert.ToInt16(Session["parentLevelId"]) != 0))
            {
                Session["parentLevelId"] = null;
            }
            // ListItem attributes such as title are not kept in view state, so this handler
            // re-adds the designation tooltips just before rendering; it is attached only during
            // the first request.
            ddlDesignation.PreRender += new EventHandler(LB_PreRender);
            Hidden1.Value = Convert.ToString(Session["IDateFormat"]);
            // Defaults the range to the start of the current month through today, both formatted
            // with the session's display date format.
            txtFromDate.Text = Convert.ToDateTime(objCommon.CurrentMonthStartDate()).ToString(Convert.ToString(Session["MDateFormat"]));
            txtToDate.Text = Convert.ToDateTime(DateTime.Now.ToShortDateString()).ToString(Convert.ToString(Session["MDateFormat"]));
        }
        else
        {
            if (Request.QueryString["Source"] != null)
            {
                if (Convert.ToString(Request.QueryString["Source"]) == "Email")
                {
                    divdateTime.Visible = false;
                    trView.Visible = false;
                    trSave.Visible = true;
                }
            }
            else
            {
                divdateTime.Visible = true;
                trView.Visible = true;
                trSave.Visible = false;
            }
        }
        // Evaluated on every request after the filters are restored, so both the hidden-filter
        // state and the click handlers that run afterwards see the result.
        intIndividualUser = objCheckUser.CheckIndividualUser(Convert.ToString(Session["UserGroupName"]));
        if (intIndividualUser >= 1)
        {
            PlaceHolderDetailedAttendance.Controls.Clear();
            divEmployeeDetails.Visible = false;
            lblEmpSwipe.Visible = false;
            txtSwipeCard.Visible = false;
        }
        // The dates are converted again on every request, so a click handler, which runs after
        // Page_Load, reads the values typed in this postback.
        gstrDateFormat = Convert.ToString(Session["MDateFormat"]);
        strFromdate = txtFromDate.Text;
        strFromdate = objCommon.DateConvertion(gstrDateFormat, strFromdate);
        strTodate = txtToDate.Text;
        strTodate = objCommon.DateConvertion(gstrDateFormat, strTodate);
        // Page_PreInit switches to this master page whenever a Source parameter is present, and
        // the popup then hides the content header.
        if (Convert.ToString(Page.MasterPageFile) == "TA_Popup_Report_MasterPage.master")
            conHeader.Visible = false;

        // Rebinding the session data set on every request lets grid callbacks for grouping and
        // exporting work without running the query again; lnbtnClear_Click removes the data set.
        if (Session["DetailedAttendanceData"] != null)
        {
            gvData.DataSource = (DataSet)Session["DetailedAttendanceData"];
        }
    }
    /// <summary>
    /// The master page can only be changed in PreInit, so any Source query value, not only Email,
    /// selects the popup master before Page_Load runs.
    /// </summary>
    protected void Page_PreInit(object sender, EventArgs e)
    {
        if (Request.QueryString["Source"] != null)
        {
            Page.MasterPageFile = "TA_Popup_Report_MasterPage.master";
        }
    }
    /// <summary>
    /// Fills the category and type lists. Each list is bound only when the first table of its
    /// result has rows; otherwise it keeps its markup items. In both cases every item receives a
    /// title equal to its text, which serves as a tooltip.
    /// </summary>
    private void BindingEmployeeCategoryandType()
    {
        //Categorys Binding
        DataSet dsEmployeeCategory = new DataSet();
        dsEmployeeCategory = objEmployee.SelectCategoryDetailsEmployee("");
        if (dsEmployeeCategory != null)
        {
            if (dsEmployeeCategory.Tables[0].Rows.Count > 0)
            {
                ddlEmpCatagory.DataSource = dsEmployeeCategory;
                ddlEmpCatagory.DataTextField = "CategoryName";
                ddlEmpCatagory.DataValueField = "CategoryId";
                ddlEmpCatagory.DataBind();
            }
            dsEmployeeCategory.Dispose();
            foreach (ListItem li in ddlEmpCatagory.Items)
            {
                li.Attributes.Add("title", li.Text);
            }
        }


        //Type Binding
        DataSet dsEmployeeType = new DataSet();
        dsEmployeeType = objEmployee.SelectTypeDetailsEmployee("");
        if (dsEmployeeType != null)
        {
            if (dsEmployeeType.Tables[0].Rows.Count > 0)
            {
                ddlEmpType.DataSource = dsEmployeeType;
                ddlEmpType.DataTextField = "TypeName";
                ddlEmpType.DataValueField = "TypeId";
                ddlEmpType.DataBind();
            }
            dsEmployeeType.Dispose();
            foreach (ListItem li in ddlEmpType.Items)
            {
                li.Attributes.Add("title", li.Text);
            }
        }

    }
    /// <summary>
    /// Server validator for the From date. The converted date minus today, in whole days, must be
    /// zero or less: today or an earlier date passes, while a date two days ahead gives 2 and
    /// fails. Any conversion or parse error reports an invalid date instead.
    /// </summary>
    public void ValidateFromDate(Object s, ServerValidateEventArgs e)
    {
        try
        {
            strFromdate = txtFromDate.Text;
            gstrDateFormat = Convert.ToString(Session["MDateFormat"]);
            strFromdate = objCommon.DateConvertion(gstrDateFormat, strFromdate);

            DateTime d1 = Convert.ToDateTime(System.DateTime.Today.Date);
            DateTime d2 = System.DateTime.Parse(strFromdate);
            TimeSpan d3 = d2.Subtract(d1);
            int days = d3.Days;
            if (days <= 0)
                e.IsValid = true;
            else
            {

                Message(rm.GetString("Alert_EnterValidFromDate", ci));
                e.IsValid = false;
            }
        }
        catch
        {
            Message(rm.GetString("Alert_Invaliddateentry", ci));
            e.IsValid = false;
        }
    }
    /// <summary>
    /// Same rule as ValidateFromDate, applied to the To date: it must not lie after today, and a
    /// parse failure reports an invalid date.
    /// </summary>
    public void ValidateToDate(Object s, ServerValidateEventArgs e)
    {
        try
        {
            gstrDateFormat = Convert.ToString(Session["MDateFormat"]);
            strTodate = txtToDate.Text;
            strTodate = objCommon.DateConvertion(gstrDateFormat, strTodate);
            DateTime d1 = Convert.ToDateTime(System.DateTime.Today.Date);
            DateTime d2 = System.DateTime.Parse(strTodate);
            TimeSpan d3 = d2.Subtract(d1);
            int days = d3.Days;
            if (days <= 0)
                e.IsValid = true;
            else
            {
                Message(rm.GetString("Alert_EnterValidToDate", ci));
                e.IsValid = false;
            }
        }
        catch
        {
            Message(rm.GetString("Alert_Invaliddateentry", ci));
            e.IsValid = false;
        }
    }
    /// <summary>
    /// Passes when To minus From is zero or more whole days. Equal dates give 0 and pass; a To date
    /// one day before From gives -1 and fails. Both texts go through DateConvertion before parsing.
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

            DateTime d1 = System.DateTime.Parse(strTodate);
            DateTime d2 = System.DateTime.Parse(strFromdate);
            TimeSpan d3 = d1.Subtract(d2);
            int days = d3.Days;
            if (days >= 0)
                e.IsValid = true;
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

    /// <summary>
    /// Sets every caption from resources for the given culture. It runs before the lists are
    /// data-bound, so the first item of the category, type and designation lists and the first
    /// three gender items must already exist in the markup.
    /// </summary>
    private void LoadStrings(CultureInfo ci)
    {
        lblFilter.Text = rm.GetString("lblFilter", ci);
        btn_View.Text = "&nbsp;&nbsp;" + rm.GetString("btn_View", ci);
        lblDetailedAttendanceReport.Text = rm.GetString("Reports_DetailedAttendance_DetailedAttendanceReport", ci);
        lblEmployeeName.Text = rm.GetString("email_EmployeeName", ci);
        lblEmployeeId.Text = rm.GetString("email_EmployeeId", ci);
        lblTimePeriod.Text = rm.GetString("Reports_TimePeriod", ci);
        lblFrom.Text = rm.GetString("email_FromDate", ci);
        lblTo.Text = rm.GetString("email_ToDate", ci);
        lblEmpSwipe.Text = rm.GetString("TerminalDataType_Card_No", ci);
        reqFromDate.ErrorMessage = rm.GetString("Alert_PleaseselectFromDate", ci);
        reqToDate.ErrorMessage = rm.GetString("Alert_PleaseselectToDate", ci);
        lblDesignation.Text = rm.GetString("EmployeeMaster_Designation", ci);
        lblGender.Text = rm.GetString("EmployeeMaster_Gender", ci);
        lblEmpCategory.Text = rm.GetString("Master_Category", ci);
        lblEmpType.Text = rm.GetString("Master_Type", ci);
        ddlEmpCatagory.Items[0].Text = rm.GetString("Select", ci);
        ddlEmpType.Items[0].Text = rm.GetString("Select", ci);
        btnSave.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Save", ci);
        btnBack.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Cancel", ci);
        lblDateFilter.Text = rm.GetString("lbl_DateFilter", ci);
        btn_Export.Text = "&nbsp;&nbsp;" + rm.GetString("btn_ExporttoExcel", ci);
        rbCustom.Text = rm.GetString("rb_Custom", ci);
        rbpreviousMonth.Text = rm.GetString("rb_PreviousMonth", ci);
        rbpreviousweek.Text = rm.GetString("rb_PreviousWeek", ci);
        rbThisMonth.Text = rm.GetString("rb_ThisMonth", ci);
        rbThisweek.Text = rm.GetString("rb_ThisWeek", ci);
        btn_EporttoXML.Text = "&nbsp;&nbsp;" + rm.GetString("Caption_ExportToXML", ci);
        ddlGender.Items[0].Text = rm.GetString("Caption_Both", ci);
        ddlGender.Items[1].Text = rm.GetString("rbtn_EmployeeMaster_Male", ci);
        ddlGender.Items[2].Text = rm.GetString("rbtn_EmployeeMaster_Female", ci);
        ddlDesignation.Items[0].Text = rm.GetString("ExportData_All", ci);
    }

    /// <summary>
    /// Reads the view privilege for report right 30 of the session's user group. A null or 1
    /// viewPrv shows the View button and any other value hides it. When no row comes back, the user
    /// is redirected to the reports landing page, which ends the response.
    /// </summary>
    private void UserRights()
    {
        ds_Checkuser = objCheckUser.checkRights(30, Convert.ToInt32(Session["userGroup_Id"]), "viewPrv");
        if (ds_Checkuser.Tables[0].Rows.Count > 0)
        {
            if (ds_Checkuser.Tables[0].Rows[0]["viewPrv"] == DBNull.Value || Convert.ToInt32(ds_Checkuser.Tables[0].Rows[0]["viewPrv"]) == 1)
                btn_View.Visible = true;
            else
                btn_View.Visible = false;
        }
        else
        {
            Response.Redirect("ReportsLandingPage.aspx");
        }
    }

    /// <summary>
    /// Binds designations the same way as the category list: only when the first table has rows,
    /// after which every item receives a title equal to its text.
    /// </summary>
    private void FillDesignation()
    {
        DataSet objDesignationDataSet = new DataSet();
        objDesignationDataSet = objEmployee.select_CommonDesignation();
        if (objDesignationDataSet != null)
        {
            if (objDesignationDataSet.Tables[0].Rows.Count > 0)
            {
                ddlDesignation.DataSource = objDesignationDataSet;
                ddlDesignation.DataTextField = "TitleName";
                ddlDesignation.DataValueField = "TitleId";
                ddlDesignation.DataBind();
            }
            objDesignationDataSet.Dispose();
            foreach (ListItem li in ddlDesignation.Items)
            {
                li.Attributes.Add("title", li.Text);
            }
        }

    }
    private void LB_PreRender(object sender, EventArgs e)
    {
        foreach (ListItem li in ddlDesignation.Items)
        {
            li.Attributes.Add("title", li.Text);
        }
    }

    /// <summary>
    /// Opens the report viewer in a new window by writing a script directly into the response,
    /// ahead of the page markup. Each filter travels in the query string. Text values are
    /// URL-encoded, while category, type and designation are sent as integers, so a non-numeric
    /// selected value throws and the exception text is shown instead.
    /// </summary>
    protected void btn_View_Click(object sender, EventArgs e)
    {
        string s = "";
        try
        {
            if (Page.IsValid)
            {
                string strFDate = "";
                string strTDate = "";
                if (txtFromDate.Text != "")
                {
                    strFDate = strFromdate;
                }
                if (txtToDate.Text != "")
                {
                    strTDate = strTodate;
                }
                String strEmp = "";
                string strEmpName = string.Empty;
                string strlevel = string.Empty;
                // Individual users always report on their own employee code from session, with the
                // name and level filters left empty; the same branch appears in btnSave_Click,
                // GetDataFromDatabase and btn_XMl_Click.
                if (intIndividualUser >= 1)
                {
                    strEmpName = string.Empty;
                    strlevel = string.Empty;
                    strEmp = Convert.ToString(Session["EmployeeCodeId"]);
                }
                else
                {
                    strEmp = Convert.ToString(txtEmpId.Text).Trim();
                    strEmpName = (txtEmployeeName.Text).Replace("'", "''");
                    // The level filter is derived from the session's parent level id and level
                    // rights, not from any control on the page.
                    strlevel = rptcommon.getNodes(Convert.ToInt16(Session["parentLevelId"]), Convert.ToString(Session["LevelRights"]));
                }
                blnNormal = rbtNormalReport.Checked;
                s += "<!DOCTYPE html PUBLIC '-//W3C//DTD XHTML 1.0 Transitional//EN' 'http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd'>";
                s += "<meta http-equiv='X-UA-Compatible' content='IE=edge' />";
                s += "<script language='javascript'>";
                s += "window.open('TA_UI_Report_ReportViewer.aspx?ReportName=DetailedAttendance&dtFrom=" + HttpUtility.UrlEncode(strFDate) + "&dtTo=" + HttpUtility.UrlEncode(strTDate) + "&empid=" + HttpUtility.UrlEncode(strEmp) + "&shft=0&EmpName=" + HttpUtility.UrlEncode(strEmpName) + "&Level=" +
                    HttpUtility.UrlEncode(strlevel) + "&EmpCategory=" + Convert.ToInt32(ddlEmpCatagory.SelectedValue) + "&EmpType=" + Convert.ToInt32(ddlEmpType.SelectedValue) + "&ParentLevelId=" +
                    Convert.ToInt16(Session["parentLevelId"]) + "&UserGroupName=" + HttpUtility.UrlEncode(Convert.ToString(Session["UserGroupName"])) +
                    "&GradeLevel=" + HttpUtility.UrlEncode(Convert.ToString(Session["GradeLevel"])) + "&Normal=" + blnNormal + "&SwipeCard=" + HttpUtility.UrlEncode(txtSwipeCard.Text.Trim()) +
                    "&Designation=" + Convert.ToInt32(ddlDesignation.SelectedValue) + "&Gender=" + HttpUtility.UrlEncode(ddlGender.SelectedValue) + "','','left=10px, top=60px, width=1000px, height=600px, scrollbars=yes, status=no, resizable=yes');";
                s += "</script>";

                Response.Write(s);
            }
        }
        catch (Exception err)
        {
            Message(err.ToString());
        }
    }


    protected void btnSave_Click(object sender, EventArgs e)
    {
        string strEmp = "";
        string strEmpName = "";
        string strlevel = "";
        try
        {
            if (Page.IsValid)
            {
                if (intIndividualUser >= 1)
                {
                    strEmp = Convert.ToString(Session["EmployeeCodeId"]);
                    strlevel = string.Empty;
                }
                else
                {
                    strEmp = Convert.ToString(txtEmpId.Text).Trim();
                    strEmpName = (txtEmployeeName.Text).Replace("'", "''");
                    strlevel = rptcommon.getNodes(Convert.ToInt16(Session["parentLevelId"]), Convert.ToString(Session["LevelRights"]));
                    // Commas inside the level list, name and id become '~', so the comma-joined
                    // list keeps exactly one entry per filter; Page_Load turns '~' back into
                    // commas for name and id.
                    if ((strlevel.Contains(",")))
                        strlevel = strlevel.Replace(",", "~");
                    if ((strEmpName.Contains(",")))
                        strEmpName = strEmpName.Replace(",", "~");
                    if ((strEmp.Contains(",")))
                        strEmp = strEmp.Replace(",", "~");
                }
                StringBuilder sbSelectionFormula = new StringBuilder();
                // Duration_From and Duration_To are written as literal tokens rather than the
                // typed dates, and Page_Load does not read indexes 0 and 1 back.
                sbSelectionFormula.Append("@fromDat= Duration_From ,");
                sbSelectionFormula.Append("@ToDat= Duration_To ,");
                sbSelectionFormula.Append("@empId=" + strEmp + ",");
                sbSelectionFormula.Append("@EmployeeName=" + strEmpName + ",");
                sbSelectionFormula.Append("@LevelID=" + strlevel + ",");
                sbSelectionFormula.Append("@UserGroupName=" + Convert.ToString(Session["UserGroupName"]) + ",");
                sbSelectionFormula.Append("@GradeLevel=" + Convert.ToString(Session["GradeLevel"]) + ",");
                sbSelectionFormula.Append("@EmpSwipeCard=" + Convert.ToString(txtSwipeCard.Text).Trim().Replace("'", "''") + ",");
                sbSelectionFormula.Append("@EmployeeCategory=" + ddlEmpCatagory.SelectedValue + ",");
                sbSelectionFormula.Append("@EmployeeType=" + ddlEmpType.SelectedValue + ",");
                sbSelectionFormula.Append("@ParentId=" + Convert.ToInt32(Session["parentLevelId"]) + ",");
                sbSelectionFormula.Append("@DesignationID=" + ddlDesignation.SelectedValue + ",");
                sbSelectionFormula.Append("@EmpAutoId=" + 0 + ",");
                sbSelectionFormula.Append("@Gender=" + ddlGender.SelectedValue + "");
                Session["hdnReportFilters"] = string.Empty;
                // The StringBuilder object itself is stored; Page_Load's Convert.ToString on the
                // session value yields its text.
                Session["hdnReportFilters"] = sbSelectionFormula;
                string s1 = "<script language=\"javascript\">";
                // The list is JavaScript-encoded before being placed inside single quotes, and the
                // element ids address hidden fields in the topmost parent page.
                s1 += "{window.top.parent.document.getElementById('ctl00_BodyContentPH_hdnFilters').value='" + HttpUtility.JavaScriptStringEncode(sbSelectionFormula.ToString()) + "'; window.top.parent.document.getElementById('ctl00_BodyContentPH_hdnCompanyId').value='" + Convert.ToInt32(Session["parentLevelId"]) + "';}";
                s1 += "parent.$('#myModalReport').modal('hide');";
                s1 += "</script>";
                Response.Write(s1);
            }
        }
        catch
        {
        }
    }
    /// <summary>
    /// Closes the parent page's report modal through a startup script without saving anything.
    /// </summary>
    protected void btnBack_Click(object sender, EventArgs e)
    {
        string s1 = "<script language='javascript'>";
        s1 += "parent.$('#myModalReport').modal('hide');";
        s1 += "</script>";
        Page.RegisterStartupScript("close report window", s1);
    }

    /// <summary>
    /// Excel export path. It validates, queries through GetDataFromDatabase, and stops with a
    /// no-record message when the table named Table is missing or empty. Otherwise it trims
    /// columns, adds the day counts, and hands the data set to Excel_Export.aspx through session,
    /// passing the From and To texts in the query string as typed.
    /// </summary>
    protected void btn_Export_Click(object sender, EventArgs e)
    {
        try
        {
            DataSet dsExport = new DataSet();
            if (Page.IsValid)
            {
                dsExport = GetDataFromDatabase();
                if (Convert.ToInt16(Session["parentLevelId"]) != 0)
                {
                    rptEmp.getHeader(Convert.ToInt16(Session["parentLevelId"]));
                }
                if (dsExport.Tables["Table"] == null || dsExport.Tables["Table"].Rows.Count == 0)
                {
                    Message(rm.GetString("Alert_Thereisnorecord", ci));
                    return;
                }
                ToRemoveUnknownColumns(dsExport);
                // Attach WFH / ByPassed / Leave day counts per employee.
                AddZohoColumns(dsExport.Tables[0]);
                Session["Export_ExcelData"] = dsExport;
                Response.Redirect("Excel_Export.aspx?ReportName=Detailed Attendance" + "&FrmDate=" + Convert.ToString(txtFromDate.Text) + "&toDate=" + Convert.ToString(txtToDate.Text) + "");
            }
        }
        catch (Exception err)
        {
            Message(err.ToString());
        }
    }

    /// <summary>
    /// Shared query for the grid and the Excel export. When CheckPageExistsInLicense returns 0,
    /// SelectDetailAttend runs. Otherwise SelectDetailAttend_Old runs first, and its result is kept
    /// only if the first table has a PayDays column; a null result, a result with no tables, or one
    /// without PayDays is replaced by the SelectDetailAttend result. strEmpAutoId feeds only the
    /// older query: 0 when ReportsBasedOn is the text False, otherwise the session's EmpAutoID.
    /// </summary>
    private DataSet GetDataFromDatabase()
    {
        DataSet dsDetailedAttendance = new DataSet();
        int intStatus = 0;
        String strEmpAutoId = "";
        if (Session["ReportsBasedOn"] != null)
        {
            if (Convert.ToString(Session["ReportsBasedOn"]) == "False")
            {
                strEmpAutoId = "0";
            }
            else
            {
                strEmpAutoId = Convert.ToString(Session["EmpAutoID"]);
            }
        }
        string strFDate1 = "";
        string strTDate1 = "";
        if (txtFromDate.Text != "")
        {
            strFDate1 = strFromdate;
        }
        if (txtToDate.Text != "")
        {
            strTDate1 = strTodate;
        }
        String strEmp = "";
        string strEmpName = string.Empty;
        string strlevel = string.Empty;
        if (intIndividualUser >= 1)
        {
            strEmpName = string.Empty;
            strlevel = string.Empty;
            strEmp = Convert.ToString(Session["EmployeeCodeId"]);
        }
        else
        {
            strEmp = Convert.ToString(txtEmpId.Text).Trim();
            strEmpName = (txtEmployeeName.Text).Replace("'", "''");
            strlevel = rptcommon.getNodes(Convert.ToInt16(Session["parentLevelId"]), Convert.ToString(Session["LevelRights"]));
        }

        if (rbtNormalReport.Checked)
            blnNormal = true;
        else
            blnNormal = false;

        intStatus = objCommon.CheckPageExistsInLicense(185);
        if (intStatus == 0)
        {
            dsDetailedAttendance = rptEmp.SelectDetailAttend(strFDate1, strTDate1, strEmp, strEmpName, strlevel, Convert.ToString(Session["UserGroupName"]), Convert.ToString(Session["GradeLevel"]),
                txtSwipeCard.Text, Convert.ToInt16(Session["parentLevelId"]), Convert.ToInt32(ddlDesignation.SelectedValue), ddlGender.SelectedValue,
                Convert.ToInt16(ddlEmpCatagory.SelectedValue), Convert.ToInt32(ddlEmpType.SelectedValue), Convert.ToInt32(Session["EmpAutoID"]));
        }
        else
        {
            dsDetailedAttendance = rptEmp.SelectDetailAttend_Old(strFDate1, strTDate1, strEmp, strEmpName, strlevel, Convert.ToString(Session["UserGroupName"]), Convert.ToString(Session["GradeLevel"]), txtSwipeCard.Text, Convert.ToInt64(strEmpAutoId), Convert.ToInt32(ddlDesignation.SelectedValue), ddlGender.SelectedValue,
                Convert.ToInt16(Session["parentLevelId"]), 1);
            if (dsDetailedAttendance == null || dsDetailedAttendance.Tables.Count == 0 || !dsDetailedAttendance.Tables[0].Columns.Contains("PayDays"))
            {
                dsDetailedAttendance = rptEmp.SelectDetailAttend(strFDate1, strTDate1, strEmp, strEmpName, strlevel, Convert.ToString(Session["UserGroupName"]), Convert.ToString(Session["GradeLevel"]), txtSwipeCard.Text, Convert.ToInt16(Session["parentLevelId"]),
                    Convert.ToInt32(ddlDesignation.SelectedValue), ddlGender.SelectedValue, Convert.ToInt16(ddlEmpCatagory.SelectedValue), Convert.ToInt32(ddlEmpType.SelectedValue), Convert.ToInt32(Session["EmpAutoID"]));
            }
        }
        return dsDetailedAttendance;
    }

    /// <summary>
    /// Builds an XML import envelope from Select_DetailAttendanceforExportTally, using the same
    /// filters as GetDataFromDatabase, and sends it as DayBook.xml. An empty result shows an alert
    /// and closes the window instead.
    /// </summary>
    protected void btn_XMl_Click(object sender, EventArgs e)
    {
        // This function is to Export  DetailAttendance report to  Tally
        try
        {
            DataSet dsExport = new DataSet();
            if (Page.IsValid)
            {
                string strFDate1 = "";
                string strTDate1 = "";
                if (txtFromDate.Text != "")
                {
                    strFDate1 = strFromdate;
                }
                if (txtToDate.Text != "")
                {
                    strTDate1 = strTodate;
                }
                String strEmp = "";
                string strEmpName = string.Empty;
                string strlevel = string.Empty;
                if (intIndividualUser >= 1)
                {
                    strEmpName = string.Empty;
                    strlevel = string.Empty;
                    strEmp = Convert.ToString(Session["EmployeeCodeId"]);
                }
                else
                {
                    strEmp = Convert.ToString(txtEmpId.Text).Trim();
                    strEmpName = (txtEmployeeName.Text).Replace("'", "''");
                    strlevel = rptcommon.getNodes(Convert.ToInt16(Session["parentLevelId"]), Convert.ToString(Session["LevelRights"]));
                }
                if (rbtNormalReport.Checked)
                    blnNormal = true;
                else
                    blnNormal = false;

                dsExport = rptEmp.Select_DetailAttendanceforExportTally(strFDate1, strTDate1, strEmp, strEmpName, strlevel, Convert.ToString(Session["UserGroupName"]), Convert.ToString(Session["GradeLevel"]), txtSwipeCard.Text
                    , Convert.ToInt16(Session["parentLevelId"]), Convert.ToInt32(ddlDesignation.SelectedValue), ddlGender.SelectedValue, Convert.ToInt16(ddlEmpCatagory.SelectedValue),
                    Convert.ToInt32(ddlEmpType.SelectedValue), Convert.ToInt32(Session["EmpAutoID"]));


                if (Convert.ToInt16(Session["parentLevelId"]) != 0)
                {
                    rptEmp.getHeader(Convert.ToInt16(Session["parentLevelId"]));
                }
                string s;

                if (dsExport.Tables["Table"] == null || dsExport.Tables["Table"].Rows.Count == 0)
                {
                    s = "<script language='javascript'>";
                    s += "alert('" + HttpUtility.JavaScriptStringEncode(rm.GetString("Alert_Thereisnorecord", ci)) + "');window.close();";
                    s += "</script>";
                    Page.RegisterStartupScript("Display Message", s);
                    return;
                }
                // declared a variable used in writing the data to the Xml Format.
                string strxml = string.Empty;
                strxml = "<ENVELOPE><HEADER><TALLYREQUEST>Import Data</TALLYREQUEST></HEADER><BODY><IMPORTDATA><REQUESTDATA>";

                // looping through all the records in the database and writing the data in Xml Format for Absent(s),WeeklyOff(s),Holiday(s),
                // Leave(s), LOP, OverTime and Present
                intXML = 1;
                // Each row becomes one voucher. Every voucher carries the whole range, with From
                // as DATE and To as EFFECTIVEDATE in yyyyMMdd. Names go through
                // SecurityElement.Escape so characters such as & and < stay valid XML, and numeric
                // columns are written as their text. The OverTime entry uses the ATTDTYPEVALUE
                // tag, while every other entry uses ATTDTYPETIMEVALUE.
                foreach (DataRow dr in dsExport.Tables[0].Rows)
                {
                    strxml = strxml + "" + "<TALLYMESSAGE xmlns:UDF=\"TallyUDF\"><VOUCHER><DATE>" +
                        Convert.ToDateTime(strFDate1).ToString("yyyyMMdd")
                        + "</DATE>" + "<EFFECTIVEDATE>" + Convert.ToDateTime(strTDate1).ToString("yyyyMMdd")
                        + "</EFFECTIVEDATE>" + "<VOUCHERTYPENAME>Attendance</VOUCHERTYPENAME>"
                        + "<VOUCHERNUMBER>" + Convert.ToString(intXML) + "</VOUCHERNUMBER>" + "<ATTENDANCEENTRIES.LIST><NAME>" +
                        SecurityElement.Escape(Convert.ToString(dr["Employee Name"])) + "</NAME><ATTENDANCETYPE>Absent</ATTENDANCETYPE><ATTDTYPETIMEVALUE>" + Convert.ToString(dr["Absent"]) +
                        "</ATTDTYPETIMEVALUE></ATTENDANCEENTRIES.LIST>" +
                        "<ATTENDANCEENTRIES.LIST><NAME>" + SecurityElement.Escape(Convert.ToString(dr["Employee Name"])) + "</NAME><ATTENDANCETYPE>WeeklyOff</ATTENDANCETYPE><ATTDTYPETIMEVALUE>" + Convert.ToString(dr["WeeklyOff"]) +
                        "</ATTDTYPETIMEVALUE></ATTENDANCEENTRIES.LIST>" +
                        "<ATTENDANCEENTRIES.LIST><NAME>" + SecurityElement.Escape(Convert.ToString(dr["Employee Name"])) + "</NAME><ATTENDANCETYPE>Holiday</ATTENDANCETYPE><ATTDTYPETIMEVALUE>" + Convert.ToString(dr["Holiday"]) +
                        "</ATTDTYPETIMEVALUE></ATTENDANCEENTRIES.LIST>" +
                        "<ATTENDANCEENTRIES.LIST><NAME>" + SecurityElement.Escape(Convert.ToString(dr["Employee Name"])) + "</NAME><ATTENDANCETYPE>Leave</ATTENDANCETYPE><ATTDTYPETIMEVALUE>" + Convert.ToString(dr["Leave"]) +
                        "</ATTDTYPETIMEVALUE></ATTENDANCEENTRIES.LIST>" +
                        "<ATTENDANCEENTRIES.LIST><NAME>" + SecurityElement.Escape(Convert.ToString(dr["Employee Name"])) + "</NAME><ATTENDANCETYPE>LOP</ATTENDANCETYPE><ATTDTYPETIMEVALUE>" + Convert.ToString(dr["LOP"]) +
                        "</ATTDTYPETIMEVALUE></ATTENDANCEENTRIES.LIST>" +
                        "<ATTENDANCEENTRIES.LIST><NAME>" + SecurityElement.Escape(Convert.ToString(dr["Employee Name"])) + "</NAME><ATTENDANCETYPE>OverTime</ATTENDANCETYPE><ATTDTYPEVALUE>" + Convert.ToString(dr["Total OT Hours"]) +
                        "</ATTDTYPEVALUE></ATTENDANCEENTRIES.LIST>" +
                        "<ATTENDANCEENTRIES.LIST><NAME>" + SecurityElement.Escape(Convert.ToString(dr["Employee Name"])) + "</NAME><ATTENDANCETYPE>Present</ATTENDANCETYPE><ATTDTYPETIMEVALUE>" + Convert.ToString(dr["Present"]) +
                        "</ATTDTYPETIMEVALUE></ATTENDANCEENTRIES.LIST></VOUCHER></TALLYMESSAGE>";
                    intXML = intXML + 1;
                }
                // updating the data with End Tags.
                strxml = strxml + "</REQUESTDATA></IMPORTDATA></BODY></ENVELOPE>";
                // the data is written to a DayBook file of this request in the temporary folder, deleted once read.
                string path = Path.Combine(Path.GetTempPath(), "DayBook_" + Guid.NewGuid().ToString("N") + ".xml");
                File.WriteAllText(path, strxml);

                String contentOfFile = null;

                // read content
                StreamReader reader = null;
                reader = new StreamReader(path);
                contentOfFile = reader.ReadToEnd();
                reader.Close();
                File.Delete(path);


                var contdis = "attachment; filename=DayBook.xml";
                // ClearContent discards any page output buffered so far, so the download contains
                // only the XML, and Response.End stops the page from rendering after it.
                Response.ClearContent();
                Response.ContentType = "application/xml";
                Response.AddHeader("content-disposition", contdis);
                Response.Write(contentOfFile);
                Response.End();
            }
        }
        catch (Exception err)
        {
            Message(err.ToString());
        }
    }


    /// <summary>
    /// Shows the report in the on-page grid. It queries and stops with a message when the result is
    /// empty; otherwise it trims columns and keeps the data set in session for later callbacks.
    /// BindCaption then binds, captions and groups the data before the grid tools are shown.
    /// </summary>
    protected void lnkbtnGrid_Click(object sender, EventArgs e)
    {
        try
        {
            DataSet dsDetailsAttendanceData = new DataSet();
            if (Page.IsValid)
            {
                dsDetailsAttendanceData = GetDataFromDatabase();

                if (dsDetailsAttendanceData.Tables["Table"] == null || dsDetailsAttendanceData.Tables["Table"].Rows.Count == 0)
                {
                    Message(rm.GetString("Alert_Thereisnorecord", ci));
                    return;
                }

                ToRemoveUnknownColumns(dsDetailsAttendanceData);
                Session["DetailedAttendanceData"] = dsDetailsAttendanceData;
                gvData.Visible = true;
                lnkbtnExpand.Visible = true;
                lnkbtnCollapse.Visible = true;
                BindCaption(dsDetailsAttendanceData);
                btnCustWindow.Visible = true;
                lnktbnexcel.Visible = true;
                lnkbtnpdf.Visible = true;
                lnbtnClear.Visible = true;
                gvData.SettingsText.Title = "Detailed Attendance Report : " + txtFromDate.Text + " - " + txtToDate.Text; ;
            }
        }
        catch (Exception err)
        {
            Message(err.ToString());
        }
    }
    /// <summary>
    /// Pads the table to at least 33 columns, records every column's original name, and renames the
    /// columns from position 23 onward to Field1, Field2 and so on. After binding, it restores the
    /// original names as captions from position 23. For example, a 30-column result gets iField0 to
    /// iField2, columns 23 to 32 become Field1 to Field10, and grid columns 30 to 32, which are the
    /// padding, are hidden.
    /// </summary>
    private void BindCaption(DataSet dsEmp)
    {
        int k = 1, l = 0, intFieldNo = 1;
        DataTable dt1 = new DataTable();
        dt1.TableName = "HeaderLabels";
        int intFieldIte = 0;
        // Tables with fewer than 33 columns are topped up with empty text columns, so the fixed
        // positions used below always exist.
        if (dsEmp.Tables[0].Columns.Count < 33)
        {
            intFieldIte = (33 - dsEmp.Tables[0].Columns.Count);
            for (int i = 0; i < intFieldIte; i++)
            {
                dsEmp.Tables[0].Columns.Add(new DataColumn("iField" + l, System.Type.GetType("System.String")));
                l++;
            }
        }
        // dt1 gets one Header column per data column, and its single row keeps each original name,
        // with Others replaced by its translated caption.
        DataRow dr = dt1.NewRow();
        for (int i = 0; i < dsEmp.Tables[0].Columns.Count; i++)
        {
            dt1.Columns.Add(new DataColumn("Header" + k, System.Type.GetType("System.String")));
            if (dsEmp.Tables[0].Columns[i].ColumnName != "Others")
            {
                dr[i] = dsEmp.Tables[0].Columns[i].ColumnName;
            }
            else if (dsEmp.Tables[0].Columns[i].ColumnName == "Others")
                dr[i] = rm.GetString("Employee_Others", ci);

            k++;
        }
        dt1.Rows.InsertAt(dr, 0);
        // Renaming starts at 23 and leaves the first 23 names untouched, so ApplyLayout can still
        // group by Month and Employee Id when they sit in that range; a Month column inserted by
        // EnsureStandardColumns lands at 22.
        for (int m = 23; m < dsEmp.Tables[0].Columns.Count; m++)
        {
            dsEmp.Tables[0].Columns[m].ColumnName = "Field" + intFieldNo;
            intFieldNo++;
        }
        // Show WFH / ByPassed / Leave day columns
        AddZohoColumns(dsEmp.Tables[0]);
        // The day-count columns are added after the renaming and after dt1 was built, so their
        // captions stay WfhDays, BypassDays and ZohoLeaveDays, and they sit beyond the hidden
        // padding positions.
        gvData.DataSource = dsEmp;
        gvData.DataBind();
        // Layout 0 groups by Month on the first display; the client can choose another layout
        // later through the custom callback.
        ApplyLayout(0);
        // first 23 columnheaders were not fixed 
        for (int m = 23; m < dt1.Columns.Count; m++)
        {
            gvData.Columns[m].Caption = dt1.Rows[0][m].ToString();
        }
        // hide the ifields placed at the end.
        for (int j = 33 - intFieldIte; j < 33; j++)
        {
            gvData.Columns[j].Visible = false;
        }
    }
    /// <summary>
    /// Drops the swipe card, gender, special overtime and level name and detail columns, each only
    /// when present, so a missing column is not an error, and then adds any missing standard
    /// columns. The grid, the Excel export and the positions used by BindCaption all see the table
    /// after this step.
    /// </summary>
    private static void ToRemoveUnknownColumns(DataSet dsDetailedAttendanceData)
    {
        if (dsDetailedAttendanceData.Tables[0].Columns.Contains("SwipeCardNo"))     //5
        {
            dsDetailedAttendanceData.Tables[0].Columns.Remove("SwipeCardNo");
        }
        if (dsDetailedAttendanceData.Tables[0].Columns.Contains("Gender"))      //9
        {
            dsDetailedAttendanceData.Tables[0].Columns.Remove("Gender");
        }
        if (dsDetailedAttendanceData.Tables[0].Columns.Contains("WD Spec.OT1"))      //12
        {
            dsDetailedAttendanceData.Tables[0].Columns.Remove("WD Spec.OT1");
        }
        if (dsDetailedAttendanceData.Tables[0].Columns.Contains("WD Spec.OT2"))      //13
        {
            dsDetailedAttendanceData.Tables[0].Columns.Remove("WD Spec.OT2");
        }
        if (dsDetailedAttendanceData.Tables[0].Columns.Contains("WO Spec.OT1"))      //14
        {
            dsDetailedAttendanceData.Tables[0].Columns.Remove("WO Spec.OT1");
        }
        if (dsDetailedAttendanceData.Tables[0].Columns.Contains("WO Spec.OT2"))      //15
        {
            dsDetailedAttendanceData.Tables[0].Columns.Remove("WO Spec.OT2");
        }
        if (dsDetailedAttendanceData.Tables[0].Columns.Contains("H Spec.OT1"))      //16
        {
            dsDetailedAttendanceData.Tables[0].Columns.Remove("H Spec.OT1");
        }
        if (dsDetailedAttendanceData.Tables[0].Columns.Contains("H Spec.OT2"))      //17
        {
            dsDetailedAttendanceData.Tables[0].Columns.Remove("H Spec.OT2");
        }
        if (dsDetailedAttendanceData.Tables[0].Columns.Contains("Level1Name"))      //18
        {
            dsDetailedAttendanceData.Tables[0].Columns.Remove("Level1Name");
        }
        if (dsDetailedAttendanceData.Tables[0].Columns.Contains("Level2Name"))      //19
        {
            dsDetailedAttendanceData.Tables[0].Columns.Remove("Level2Name");
        }
        if (dsDetailedAttendanceData.Tables[0].Columns.Contains("Level3Name"))      //20
        {
            dsDetailedAttendanceData.Tables[0].Columns.Remove("Level3Name");
        }
        if (dsDetailedAttendanceData.Tables[0].Columns.Contains("Level4Name"))      //21
        {
            dsDetailedAttendanceData.Tables[0].Columns.Remove("Level4Name");
        }
        if (dsDetailedAttendanceData.Tables[0].Columns.Contains("Level5Name"))      //22
        {
            dsDetailedAttendanceData.Tables[0].Columns.Remove("Level5Name");
        }
        if (dsDetailedAttendanceData.Tables[0].Columns.Contains("Level4Details"))   //23
        {
            dsDetailedAttendanceData.Tables[0].Columns.Remove("Level4Details");
        }
        if (dsDetailedAttendanceData.Tables[0].Columns.Contains("Level5Details"))   //24
        {
            dsDetailedAttendanceData.Tables[0].Columns.Remove("Level5Details");
        }

        // The stored procedure may not return the PayDays / TotalDays /
        // Month columns this report expects.
        EnsureStandardColumns(dsDetailedAttendanceData.Tables[0]);
    }

    /// <summary>
    /// Adds the PayDays, TotalDays and Month columns if the stored
    /// procedure did not return them. PayDays is computed per row as
    /// Present + WeeklyOff + Holiday plus the columns that follow Month.
    /// </summary>
    private static void EnsureStandardColumns(DataTable table)
    {
        // The columns after Month are added into PayDays.
        int payDaysPosition = table.Columns.Contains("Month")
            ? table.Columns["Month"].Ordinal + 1
            : table.Columns.Count;

        if (!table.Columns.Contains("PayDays"))
        {
            DataColumn payDays = new DataColumn(
                "PayDays", typeof(decimal));
            table.Columns.Add(payDays);

            foreach (DataRow dr in table.Rows)
            {
                // Example: with Month at ordinal 22 and two columns after it, the loop covers
                // ordinals 23 and 24. A row with Present 20, WeeklyOff 4, Holiday 1 and those two
                // columns at 2 and 0.5 gets a PayDays of 27.5. Without a Month column,
                // payDaysPosition equals the old column count and the loop adds nothing.
                decimal payDayValue = Num(dr, "Present")
                    + Num(dr, "WeeklyOff") + Num(dr, "Holiday");
                // The new PayDays column is last and is not summed.
                for (int i = payDaysPosition; i < table.Columns.Count - 1; i++)
                {
                    payDayValue += Num(dr, table.Columns[i].ColumnName);
                }

                dr["PayDays"] = payDayValue;
            }

            // Moves PayDays to ordinal 20, or to the last position when the table is narrower.
            // TotalDays and Month then go to 21 and 22 in the same way, so adding them in this
            // order keeps the three columns next to each other.
            payDays.SetOrdinal(System.Math.Min(20, table.Columns.Count - 1));
        }

        if (!table.Columns.Contains("TotalDays"))
        {
            // Added as an empty text column; no value is filled in for any row.
            table.Columns.Add("TotalDays", typeof(string)).SetOrdinal(
                System.Math.Min(21, table.Columns.Count - 1));
        }

        if (!table.Columns.Contains("Month"))
        {
            table.Columns.Add("Month", typeof(string)).SetOrdinal(
                System.Math.Min(22, table.Columns.Count - 1));
        }
    }

    /// <summary>
    /// Reads a cell as a decimal, returning 0 when the column is absent, the cell is DBNull or the
    /// text does not parse. Parsing uses the invariant culture with NumberStyles.Any, so 4.5 reads
    /// as 4.5 and 1,234 as 1234, while a time such as 08:30 gives 0.
    /// </summary>
    private static decimal Num(DataRow row, string column)
    {
        if (!row.Table.Columns.Contains(column) || row[column] == DBNull.Value)
        {
            return 0;
        }

        decimal value;
        return decimal.TryParse(
            Convert.ToString(row[column],
                System.Globalization.CultureInfo.InvariantCulture),
            System.Globalization.NumberStyles.Any,
            System.Globalization.CultureInfo.InvariantCulture,
            out value) ? value : 0;
    }


    // Adds the WfhDays / BypassDays / ZohoLeaveDays columns to the
    // Detailed Attendance result. The counts come from the Zoho daily
    // procedure (Proc_TA_RptZohoDetailedAttendanceDaily): the number of
    // day-records with the WFH or Leave status, and of days with a
    // bypassed punch, in the selected date range.
    private void AddZohoColumns(DataTable table)
    {
        // The array order matches the bucket indexes below: 0 for WfhDays, 1 for BypassDays and 2
        // for ZohoLeaveDays.
        string[] zohoColumns =
        {
            "WfhDays", "BypassDays", "ZohoLeaveDays"
        };

        foreach (string columnName in zohoColumns)
        {
            if (!table.Columns.Contains(columnName))
            {
                DataColumn column = new DataColumn(columnName, typeof(int));
                column.DefaultValue = 0;
                table.Columns.Add(column);
            }
        }

        // Every row is reset to 0 even when the column already existed, so a value from the query
        // or from an earlier call never survives for an employee with no day records.
        foreach (DataRow row in table.Rows)
        {
            foreach (string columnName in zohoColumns)
            {
                row[columnName] = 0;
            }
        }

        // Rows are matched on the Employee Id column; without that column the counts stay 0 and
        // the procedure is never called.
        string employeeColumn = table.Columns.Contains("Employee Id")
            ? "Employee Id" : null;
        if (employeeColumn == null)
        {
            return;
        }

        try
        {
            Hashtable parameters = new Hashtable();
            // The range comes from strFromdate and strTodate, set in Page_Load, and is parsed with
            // the current culture; a parse failure falls into the catch below and leaves the zeros
            // in place.
            parameters.Add("@FromDate", DateTime.Parse(strFromdate));
            parameters.Add("@ToDate", DateTime.Parse(strTodate));

            // Only the two dates are passed, so the result covers every employee in the range, and
            // the matching loop below picks out those present in the table.
            DataSet zoho = GetReports.GetDataSet(
                "Proc_TA_RptZohoDetailedAttendanceDaily", parameters);
            if (zoho == null || zoho.Tables.Count == 0)
            {
                return;
            }

            // Codes are trimmed and compared ignoring case, so ' e01' and 'E01' fill the same
            // bucket.
            Dictionary<string, int[]> counts =
                new Dictionary<string, int[]>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow day in zoho.Tables[0].Rows)
            {
                string employeeCode = Convert.ToString(day["EmployeeCode"]).Trim();
                string status = Convert.ToString(day["Status"]);

                int[] bucket;
                if (!counts.TryGetValue(employeeCode, out bucket))
                {
                    bucket = new int[3];
                    counts[employeeCode] = bucket;
                }

                // A status that starts with WFH counts as work from home, while only an exact
                // Leave, in any letter case, counts as leave. Example: three day rows for one code
                // with the statuses WFH, Leave, and Present with 2 bypassed punches give buckets
                // of 1, 1 and 1.
                if (status.StartsWith(
                        "WFH", StringComparison.OrdinalIgnoreCase))
                {
                    bucket[0]++;
                }
                else if (status.Equals(
                        "Leave", StringComparison.OrdinalIgnoreCase))
                {
                    bucket[2]++;
                }
                // A bypass is a day with a bypassed punch, apart from its status.
                if (Convert.ToInt32(day["BypassedPunches"]) > 0)
                {
                    bucket[1]++;
                }
            }

            // Rows whose trimmed Employee Id has no day records keep the zeros set above.
            foreach (DataRow row in table.Rows)
            {
                int[] bucket;
                if (counts.TryGetValue(
                    Convert.ToString(row[employeeColumn]).Trim(), out bucket))
                {
                    row["WfhDays"] = bucket[0];
                    row["BypassDays"] = bucket[1];
                    row["ZohoLeaveDays"] = bucket[2];
                }
            }
        }
        catch (Exception)
        {
            // A lookup failure must never block the report itself -
            // the columns simply stay at 0 and the rest of the
            // attendance report is unaffected.
        }
    }
    /// <summary>
    /// Exports the grid as currently bound, with all rows included, on landscape A3 paper with side
    /// margins of 10 and columns capped at 400 wide. The clicked link's CommandName picks the
    /// format: excel writes XLSX and pdf writes PDF, while any other name writes nothing.
    /// </summary>
    protected void btnExport_Click(object sender, EventArgs e)
    {
        LinkButton btnSend = (LinkButton)sender;
        this.ASPxGridViewExporter1.Landscape = true;
        this.ASPxGridViewExporter1.LeftMargin = 10;
        this.ASPxGridViewExporter1.RightMargin = 10;
        this.ASPxGridViewExporter1.ExportedRowType = GridViewExportedRowType.All;
        this.ASPxGridViewExporter1.MaxColumnWidth = 400;
        // The {0:d} short date follows the current culture. Slashes become dashes and every space
        // is removed, including those in the title, so the name reads DetailedAttendanceReport-
        // followed by the date.
        string fileName = string.Format("Detailed Attendance Report -{0:d}", DateTime.Now).Replace("/", "-").Replace(" ", "");
        ASPxGridViewExporter1.FileName = fileName;

        ASPxGridViewExporter1.PaperKind = PaperKind.A3;
        switch (btnSend.CommandName)
        {
            case "excel":
                {
                    this.ASPxGridViewExporter1.WriteXlsxToResponse();
                    break;
                }
            case "pdf":
                this.ASPxGridViewExporter1.WritePdfToResponse();
                break;
        }
    }

    /// <summary>
    /// Undoes lnkbtnGrid_Click. It unbinds the grid, removes the session data set so Page_Load
    /// stops rebinding it, hides the grid tools, and clears any filter applied in the grid.
    /// </summary>
    protected void lnbtnClear_Click(object sender, EventArgs e)
    {
        gvData.DataSource = null;
        gvData.DataBind();
        Session.Remove("DetailedAttendanceData");
        gvData.Visible = false;
        lnkbtnpdf.Visible = false;
        lnktbnexcel.Visible = false;
        lblmanual.Visible = false;
        lnbtnClear.Visible = false;
        lnkbtnExpand.Visible = false;
        lnkbtnCollapse.Visible = false;
        btnCustWindow.Visible = false;
        gvData.FilterExpression = "";
    }

    /// <summary>
    /// Groups the grid by one of five layouts, listed from the outermost group inward: 0 is Month;
    /// 1 is Employee Id then Month; 2 is Month then Employee Id; 3 and 4 add Shift Name as the
    /// innermost level. Any other index only clears the sort. The finally block makes sure
    /// EndUpdate runs even if a GroupBy call throws.
    /// </summary>
    private void ApplyLayout(int layoutIndex)
    {
        // One deferred grouping pass, then every group is expanded
        gvData.BeginUpdate();
        try
        {
            gvData.ClearSort();
            switch (layoutIndex)
            {
                case 0: gvData.GroupBy(gvData.Columns["Month"]); break;
                case 1: gvData.GroupBy(gvData.Columns["Employee Id"]); gvData.GroupBy(gvData.Columns["Month"]); break;
                case 2: gvData.GroupBy(gvData.Columns["Month"]); gvData.GroupBy(gvData.Columns["Employee Id"]); break;
                case 3: gvData.GroupBy(gvData.Columns["Employee Id"]); gvData.GroupBy(gvData.Columns["Month"]); gvData.GroupBy(gvData.Columns["Shift Name"]); break;
                case 4: gvData.GroupBy(gvData.Columns["Month"]); gvData.GroupBy(gvData.Columns["Employee Id"]); gvData.GroupBy(gvData.Columns["Shift Name"]); break;
            }
        }
        finally
        {
            gvData.EndUpdate();
        }

        gvData.ExpandAll();
    }

    /// <summary>
    /// The callback parameter sent from the client is the layout index, so text that is not an
    /// integer makes int.Parse throw. The grid's data comes from the session data set rebound in
    /// Page_Load.
    /// </summary>
    protected void gvData_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {
        ApplyLayout(int.Parse(e.Parameters));
    }
}
