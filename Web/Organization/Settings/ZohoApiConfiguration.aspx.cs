/*
 * Builds and serves an admin settings page for a Zoho People collector. Static Field tables
 * describe each setting, Page_Init turns them into labelled inputs on every request, and on first
 * load BindFields fills them from the stored settings or from each field's default. Save validates
 * every bound field and the three credentials, writes each value with SaveSetting, protects a
 * newly typed secret or refresh token, and derives each module row's enabled flag from the chosen
 * sources. The Test buttons exchange the on-screen or stored refresh token for an access token and
 * may call a module URL. They record the outcome only when the credentials on screen match the
 * stored ones. Rights read in Page_Load set canEdit, which each click handler checks before it
 * changes or tests anything.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// Org Settings - Zoho API: every constant the Zoho collector uses, editable.
/// Connection, collection, the employee master, the device ids, the Forms module, the WFH source,
/// the WFH Manual Time Entry posting and the Clock IN / OUT push.
///
/// Values are read from the database; a value that is not there yet uses the built-in default.
/// Each module card has its own Test control and shows the scope its stored refresh token contains,
/// so a scope a module needs cannot be missing without being seen here.
///
/// Secrets are stored protected (ZohoApiConfigEventData.Protect). A blank credential
/// field keeps the saved value.
/// </summary>
public partial class Organization_Settings_ZohoApiConfiguration : Base.BasePage
{
    /// <summary>
    /// Describes one editable setting. The same instance drives the rendered row in BuildFields,
    /// the initial value in BindFields, the posted value in FieldValue, the checks in Validate and
    /// the stored key in btnSave_Click.
    /// </summary>
    private class Field
    {
        /// <summary>
        /// The settings key that is read and saved, and also the suffix of the control ID, so it
        /// must be unique across all the tables.
        /// </summary>
        public string Key;
        public string Label;
        /// <summary>
        /// Used by BindFields when the key is not stored yet, or when it is stored blank for a kind
        /// other than Text and Date. Validate also reads it: a required text field only errors when
        /// its default is non-empty.
        /// </summary>
        public string Default;
        /// <summary>
        /// Chooses the control type, CSS class and MaxLength in BuildFields, the mandatory marker,
        /// and the branch taken in Validate.
        /// </summary>
        public Kind Kind;
        public string Hint;
        /// <summary>
        /// Only Select fields use it. BuildFields enumerates it, so a Select field without options
        /// would throw there.
        /// </summary>
        public string[] Options;
        /// <summary>
        /// Set only on the field that starts a heading. Later fields with a null Group stay under
        /// the last heading BuildFields emitted.
        /// </summary>
        public string Group;
        public Field(string key, string label, string def, Kind kind, string hint = null, string[] options = null)
        { Key = key; Label = label; Default = def; Kind = kind; Hint = hint; Options = options; }
        /// <summary>
        /// Prefixed so the generated IDs cannot clash with the page's own controls. FieldControl
        /// finds the input again by this ID.
        /// </summary>
        public string ControlId { get { return "fld_" + Key; } }
    }

    /// <summary>
    /// Check becomes a CheckBox and Select becomes a DropDownList; every other kind becomes a
    /// TextBox. AccountsUrl and ApiUrl are validated as Zoho URLs, Number as a non-negative
    /// integer, Time as HH:mm, and Date as a date in the display format.
    /// </summary>
    private enum Kind { Text, Check, Select, Number, Date, Time, AccountsUrl, ApiUrl }

    /// <summary>
    /// Markup appended to a label when IsMandatory holds. It is only a visual marker; Validate does
    /// the actual enforcement.
    /// </summary>
    private const string Mandatory = " <span class=\"zc-req\">*</span>";

    /// <summary>
    /// Every settings read and write, module read and write, token refresh and module API call on
    /// this page goes through this instance.
    /// </summary>
    private ZohoApiConfigEventData objZoho = new ZohoApiConfigEventData();
    private Cls_CheckUser objCheckUser = new Cls_CheckUser();
    private cls_Common objClassCommon = new cls_Common();

    // Which saved modules are shown in the modules grid.
    private static bool IsVisibleModule(string code)
    {
        // This row is still saved by btnSave_Click from the push switch, but it is never listed in
        // the grid.
        if (code == "ATTENDANCE_PUSH") return false; // the Clock IN / OUT push card controls it
        if (code == "ATTENDANCE") return true;
        // Four codes reach the grid: ATTENDANCE, WFH_FORM, WFH_ONDUTY and FORMS. Every other code
        // is hidden.
        return code == "WFH_FORM" || code == "WFH_ONDUTY" || code == "FORMS";
    }

    /// <summary>
    /// Other code reads this table by position: [1] accounts URL, [2] v3 base URL, [3] v1 URL and
    /// [4] Attendance API mode. Reordering or inserting entries changes what ValidateApiFields, the
    /// Test buttons and the Latest/Entries check in btnSave_Click read.
    /// </summary>
    private static readonly Field[] ConnectionFields = new Field[]
    {
        new Field("Zoho_Enabled",        "Enable Zoho collection", "true",                        Kind.Check,       null, null)                                   { Group = "Zoho account and endpoints" },
        new Field("Zoho_AccountsUrl",    "Accounts URL (data centre)", "https://accounts.zoho.com", Kind.AccountsUrl, "accounts.zoho.com (US), .eu, .in, .com.au, .jp, .com.cn, .sa or accounts.zohocloud.ca - the data centre of your Zoho account."),
        new Field("Zoho_ApiBaseUrl",     "People API v3 base URL", "https://people.zoho.com/people/api/v3", Kind.ApiUrl, null),
        new Field("Zoho_PeopleApiUrl",   "People API (v1) URL",    "https://people.zoho.com/api",     Kind.ApiUrl, null),
        new Field("Zoho_ApiMode",        "Attendance API",        "Latest",                         Kind.Select,      "Latest = v1 fetchLatestAttEntries (recent punches). Entries = v3 attendance/entries (date window; needed for the initial from date and the punch audit).", new string[] { "Latest", "Entries" })
    };

    /// <summary>
    /// The regex entry carries the Collection window heading but IsVisibleField hides it.
    /// Zoho_InitialFromDate repeats that Group, so the heading is still emitted before the first
    /// visible field.
    /// </summary>
    private static readonly Field[] CollectionFields = new Field[]
    {
            new Field("Zoho_EmployeeIdRegex", "Employee ID pattern", "^[A-Za-z]+\\d{2}(\\d+)$", Kind.Text, "Turns the Zoho ID into the Renvelio Employee ID / swipe card: the first group is kept (ELRENO21878 becomes 878). Type none to use the Zoho ID unchanged.") { Group = "Collection window" },
            new Field("Zoho_InitialFromDate", "Initial from date", "",                          Kind.Date, "One-time back-fill start, e.g. the 1st of September. Read once with the Entries (date range) API, then normal collection resumes. Blank = use the look-back days.") { Group = "Collection window" },
            new Field("Zoho_LookbackDays",    "Look-back days",     "1",                         Kind.Number, null),
            new Field("Zoho_OverlapMinutes",  "Overlap minutes",    "60",                        Kind.Number, null),
            new Field("Zoho_RegLookbackDays", "Regularization look-back days", "90",             Kind.Number, null),
            new Field("Zoho_QueryDateFormat", "Query date format", "dd-MMM-yyyy",                Kind.Text, "Date format sent to the attendance/entries API."),
            new Field("Zoho_InDeviceId",      "IN device id",       "ZOHO",                      Kind.Text, null) { Group = "Device ids" },
            new Field("Zoho_OutDeviceId",     "OUT device id",      "ZOHO",                      Kind.Text, null),
            new Field("Zoho_RegDeviceId",     "Regularization device id", "",                    Kind.Text, "Terminal for regularised punches; blank = same as the normal ones."),
            new Field("Zoho_AutoCreateMissingEmployee", "Create missing employees", "true",        Kind.Check, "A Zoho employee that is not in the employee master is created with the Zoho Employee ID and name (other fields get placeholder values) so every punch is collected.") { Group = "Employee master" },
            new Field("Zoho_EmployeeSyncEnabled", "Sync employee master from Zoho", "true",        Kind.Check, "Reads the Zoho employee view and creates / updates the employee master (all values). Needs the Forms module and the ZOHOPEOPLE.forms.READ scope on the refresh token; without it only the attendance punches create employees."),
            new Field("Zoho_EmployeeCreateMissing", "Create employees found in the Zoho employee view", "true", Kind.Check, null),
            new Field("Zoho_DetailedAttendanceView", "Show the Zoho daily view in Detailed Attendance", "false", Kind.Check, "Replaces the standard Detailed Attendance grid with one row per Zoho employee per day (SuperAdmin only; other users keep the standard report). Needs 2026-10-28_ZohoDetailedAttendanceDaily.sql.") { Group = "Reports" }
    };

    /// <summary>
    /// Entry [0] (WFH source) is read by position in btnSave_Click and ModuleTestUrl, so it must
    /// stay first.
    /// </summary>
    private static readonly Field[] WfhFields = new Field[]
    {
            new Field("Zoho_WFHSource",      "WFH source", "RequestApi", Kind.Select, "WFH Request API = the Zoho WFH request endpoint below. Custom Form = WFH requests in a Zoho form (forms scope). On Duty = WFH recorded as an On Duty type on attendance. Off = no WFH collection.",
                new string[] { "RequestApi", "CustomForm", "OnDuty", "None" }) { Group = "Source" },
            new Field("Zoho_WFHRequestApiUrl",   "WFH request API URL", "https://people.zoho.com/api/attendance/wfh/request", Kind.ApiUrl, "WFH Request API source: the endpoint called with the access token. The collector reads the first array of records in its response; Test API on the WFH card shows the raw response.") { Group = "WFH Request API" },
            new Field("Zoho_WFHRequestApiParams", "Query parameters", "",                       Kind.Text, "Optional, appended to the URL, e.g. from={from}&to={to}. {from} and {to} become dates in the WFH date format below."),
            new Field("Zoho_WFHFormName",    "Form name",          "",                          Kind.Text, "Custom Form: display name or link name; blank = find the form whose name contains WFH.") { Group = "Record field mapping (WFH Request API and Custom Form)" },
            new Field("Zoho_WFHViewName",    "View name",          "",                          Kind.Text, null),
            new Field("Zoho_WFHEmployeeField","Employee field",    "Employee ID",               Kind.Text, null),
            new Field("Zoho_WFHFromField",   "From date field",    "From Date",                 Kind.Text, null),
            new Field("Zoho_WFHToField",     "To date field",      "To Date",                  Kind.Text, null),
            new Field("Zoho_WFHStatusField", "Approval status field", "Approval Status",        Kind.Text, null),
            new Field("Zoho_WFHReasonField", "Reason field",       "Reason",                    Kind.Text, null),
            new Field("Zoho_WFHApprovedValue","Approved value",    "Approved",                  Kind.Text, null),
            new Field("Zoho_WFHDateFormat",  "Date format",        "dd-MMM-yyyy",               Kind.Text, null),
            new Field("Zoho_WFHLookbackDays","Look-back days",     "90",                        Kind.Number, null),
            new Field("Zoho_WFHOnDutyField", "On Duty: entry field", "attendance_status",       Kind.Text, "On Duty source: field of the attendance entry that holds the type. Dotted path for nested fields.") { Group = "On Duty mapping" },
            new Field("Zoho_WFHOnDutyValue", "On Duty: WFH value",  "WFH",                      Kind.Text, "On Duty source: the value that means work from home. Check it against a real entry before relying on it."),
            new Field("Zoho_WFHManualEntryEnabled", "Post approved WFH to Manual Time Entry", "true", Kind.Check, "Each approved WFH day appears on the Manual Time Entry screen with a WFH remark and follows its approval workflow.") { Group = "Manual Time Entry posting" },
            new Field("Zoho_WFHManualInTime",  "IN time",         "09:00",                    Kind.Time, "Time of the IN entry (24 hour)."),
            new Field("Zoho_WFHManualOutTime", "OUT time",        "18:00",                    Kind.Time, "Time of the OUT entry (24 hour)."),
            new Field("Zoho_WFHManualEntryStatus","Entry status", "Pending",                   Kind.Text, "Status given to the entry; Pending waits for approval on the Manual Time Entry screen."),
            new Field("Zoho_WFHManualEntryUserId","Entered by (user id)", "1",                 Kind.Number, null),
            new Field("Zoho_WFHManualEntranceId","Entrance id",    "1",                        Kind.Number, "Entrance whose IN / OUT terminals the entry uses."),
            new Field("Zoho_WFHManualInPunchType","IN punch type","IN",                        Kind.Text, null),
            new Field("Zoho_WFHManualOutPunchType","OUT punch type","Out",                     Kind.Text, null),
            new Field("Zoho_WFHManualLookbackDays","Look-back days","30",                     Kind.Number, "Only WFH days inside this window are posted."),
            new Field("Zoho_WFHManualMaxPerRun",   "Maximum days per run","200",                 Kind.Number, null),
            new Field("Zoho_WFHManualSkipDaysWithoutShift","Skip days without a shift","true", Kind.Check, "The Manual Time Entry screen cannot take an entry for an employee with no shift on that day.")
    };

    /// <summary>
    /// Entry [0] (push enabled) is read by position in btnSave_Click to set the ATTENDANCE_PUSH
    /// module row.
    /// </summary>
    private static readonly Field[] PushFields = new Field[]
    {
            new Field("Zoho_ClockPushEnabled", "Push Renvelio clock IN / OUT to Zoho", "false", Kind.Check, "Sends the first punch of each employee's day as the Zoho check-in and the last punch as the check-out. Punches collected from Zoho are never sent back. Needs the ZOHOPEOPLE.attendance.ALL scope on the refresh token.") { Group = "Clock IN / OUT push" },
            new Field("Zoho_ClockPushUrl", "Zoho attendance API URL", "https://people.zoho.com/api/attendance", Kind.ApiUrl, "The endpoint that adds / updates an attendance entry."),
            new Field("Zoho_ClockPushIdentifier", "Employee identifier sent to Zoho", "empId", Kind.Select, "empId = the Zoho ID in Employee master Customizable Field 1 (ELRENO20022). mapId = the Renvelio card number, when Zoho uses it as the biometric mapper id.", new string[] { "empId", "mapId" }),
            new Field("Zoho_ClockPushDateFormat", "Date and time format", "yyyy-MM-dd HH:mm:ss", Kind.Text, "Format of checkIn / checkOut, sent to Zoho as dateFormat."),
            new Field("Zoho_ClockPushLookbackDays", "Look-back days", "3", Kind.Number, "Only punches of the last days are considered."),
            new Field("Zoho_ClockPushCheckOutDelayMinutes", "Check-out delay (minutes)", "60", Kind.Number, "The check-out is sent when the last punch is older than this, so a mid-day punch is not sent as the check-out. 0 = send at once."),
            new Field("Zoho_ClockPushMaxPerRun", "Maximum days per run", "200", Kind.Number, null),
            new Field("Zoho_ClockPushExcludeDevices", "Extra device ids not to push", "", Kind.Text, "Comma separated. The Zoho device ids above (and ZOHO, ZOHO_REG) are always excluded.")
    };

    // Leave form mapping; its card is hidden.
    private static readonly Field[] LeaveFields = new Field[]
    {
            new Field("Zoho_LeaveFormName",    "Form name",        "leave",      Kind.Text, null)                 { Group = "Leave form mapping" },
            new Field("Zoho_LeaveViewName",    "View name",        "",           Kind.Text, "Set it to skip the forms lookup (and the Forms scope)."),
            new Field("Zoho_LeaveEmployeeField","Employee field",  "Employee ID",Kind.Text, null),
            new Field("Zoho_LeaveTypeField",   "Leave type field", "Leave Type", Kind.Text, null),
            new Field("Zoho_LeaveFromField",   "From field",       "From",       Kind.Text, null),
            new Field("Zoho_LeaveToField",     "To field",         "To",         Kind.Text, null),
            new Field("Zoho_LeaveDaysField",   "Days field",       "Days Taken", Kind.Text, null),
            new Field("Zoho_LeaveStatusField", "Approval status field", "Approval Status", Kind.Text, null),
            new Field("Zoho_LeaveReasonField", "Reason field",     "Reason for leave", Kind.Text, null),
            new Field("Zoho_LeaveDateFormat",  "Date format",      "dd-MMM-yyyy",Kind.Text, null),
            new Field("Zoho_LeaveLookbackDays","Look-back days",   "90",         Kind.Number, null)
    };

    /// <summary>
    /// The set of fields that are bound, validated and saved. It must match the set whose controls
    /// Page_Init creates, or FieldValue would not find a control.
    /// </summary>
    private static IEnumerable<Field> AllFields
    {
        get
        {
            // The IsVisibleField filter removes only Zoho_EmployeeIdRegex. No connection key
            // starts with Zoho_Employee, so those fields all pass.
            IEnumerable<Field> all = ConnectionFields.Concat(CollectionFields).Where(IsVisibleField);
            // The Leave fields are not bound or saved while the Leave card is hidden.
            all = all.Concat(WfhFields);
            // The Leave fields are built by Page_Init but left out here, so their stored values
            // are neither shown nor overwritten.
            all = all.Concat(PushFields);
            // The sequence is lazy and rebuilt on each access, so callers that enumerate it twice
            // simply filter again.
            return all;
        }
    }

    /// <summary>
    /// The session holds the date picker's format with upper-case day and year tokens.
    /// DisplayDateFormat turns it into a .NET pattern.
    /// </summary>
    protected string PickerDateFormat
    {
        get
        {
            string format = Convert.ToString(Session["IDateFormat"]);
            // With no session value, both the picker and the parsing use day/month/year.
            return string.IsNullOrWhiteSpace(format) ? "DD/MM/YYYY" : format;
        }
    }
    /// <summary>
    /// Only DD and YYYY are lowered; MM already means months in .NET. For example, DD/MM/YYYY
    /// becomes dd/MM/yyyy, the pattern used to parse typed dates and to show stored yyyy-MM-dd
    /// dates.
    /// </summary>
    private string DisplayDateFormat { get { return PickerDateFormat.Replace("DD", "dd").Replace("YYYY", "yyyy"); } }

    // Page
    protected void Page_Init(object sender, EventArgs e)
    {
        // The inputs are created in Init on every request, with the same IDs in the same order, so
        // view state and posted values are restored into them before Page_Load and the click
        // handlers read them.
        BuildFields(phConnection, ConnectionFields);
        // The same IsVisibleField filter as AllFields, so every bound field has a control and the
        // hidden regex field has none.
        BuildFields(phCollection, CollectionFields.Where(IsVisibleField).ToArray());
        BuildFields(phWfh, WfhFields);
        BuildFields(phPush, PushFields);
        // The Leave controls exist but sit in pnlLeave, which Page_Load hides, and AllFields never
        // touches them.
        BuildFields(phLeave, LeaveFields);
    }

    // Employee master keys are hidden, except the sync and create switches.
    private static bool IsVisibleField(Field f)
    { return !f.Key.StartsWith("Zoho_Employee", StringComparison.Ordinal) || f.Key == "Zoho_EmployeeSyncEnabled" || f.Key == "Zoho_EmployeeCreateMissing"; }

    /// <summary>
    /// Runs on every request. It applies site navigation, reads the user's rights and sets button
    /// visibility, then fills the controls from the database on first load only.
    /// </summary>
    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);
        site.SiteMapProvider = Convert.ToString(Session["SiteMapProvider"]);
        if (!IsPostBack)
        {
            objClassCommon.menu("Configuration", "51");
            // Menu and page checks are only needed when the page is first rendered; postbacks keep
            // them in view state.
            CheckPages(51);
        }
        // Called on every request, including postbacks, because canEdit is an instance field that
        // starts false on each request. The click handlers run after Load, so they see the value
        // set here.
        CheckRights();

        pnlWfh.Visible = true;
        pnlLeave.Visible = false;

        // Hiding the buttons is only cosmetic. Each handler still calls RequireEdit.
        btnSave.Visible = btnTestShared.Visible = btnResetCheckpoint.Visible = canEdit;

        // On postback the controls keep the posted values; rebinding here would replace what the
        // user typed before Save or Test reads it.
        if (IsPostBack) return;

        try
        {
            BindFields();
            BindShared(objZoho.GetSettings(), objZoho.GetModules());
            BindModules();
        }
        catch (Exception ex)
        {
            // Any failure in the three reads lands here. The page still renders, with empty or
            // default controls.
            Alert("The Zoho configuration tables could not be read. Run DatabaseChanges/2026-10-22_ZohoApiConfiguration.sql on this database.\n" + ex.Message);
        }
    }

    /// <summary>
    /// True when the user group has add or modify rights on page 51. View rights alone leave the
    /// page read-only.
    /// </summary>
    private bool canEdit;

    private void CheckRights()
    {
        // The rights row for page 51 and the session's user group. A missing group in the session
        // converts to 0.
        DataSet rights = objCheckUser.checkRights(51, Convert.ToInt32(Session["userGroup_Id"]), "");
        // No row, a null viewPrv or a zero viewPrv sends the user away. Response.Redirect ends the
        // request here, so nothing below runs for them.
        if (rights.Tables[0].Rows.Count == 0 || Convert.ToInt32(rights.Tables[0].Rows[0]["viewPrv"] == DBNull.Value ? 0 : rights.Tables[0].Rows[0]["viewPrv"]) == 0)
        { Response.Redirect("OrganizationLandingPage.aspx"); return; }
        DataRow r = rights.Tables[0].Rows[0];
        // A null privilege counts as no right. Either add or modify rights is enough to edit.
        canEdit = (r["addPrv"] != DBNull.Value && Convert.ToInt32(r["addPrv"]) == 1)
               || (r["modifyPrv"] != DBNull.Value && Convert.ToInt32(r["modifyPrv"]) == 1);
    }

    /// <summary>
    /// A server-side guard for every change or test. A forged postback from a read-only user gets
    /// an alert instead of an action.
    /// </summary>
    private bool RequireEdit()
    {
        if (canEdit)
            return true;
        Alert("You do not have permission to change the Zoho configuration.");
        return false;
    }

    // Each alert is registered under its own key, so several can be shown on one postback.
    private int alertCount;
    /// <summary>
    /// RegisterStartupScript registers a given type and key only once, so the counter gives each
    /// message its own key. JavaScriptStringEncode escapes quotes and newlines so that messages
    /// with \n stay valid script.
    /// </summary>
    private void Alert(string message)
    {
        Page.ClientScript.RegisterStartupScript(GetType(), "zcAlert" + alertCount++, "alert('" + HttpUtility.JavaScriptStringEncode(message) + "');", true);
    }

    // Building the rows
    private void BuildFields(PlaceHolder holder, Field[] fields)
    {
        // Tracks the last heading written, so a heading appears only when Group changes to a new
        // non-null value.
        string group = null;
        foreach (Field f in fields)
        {
            if (f.Group != null && f.Group != group)
            {
                group = f.Group;
                holder.Controls.Add(new LiteralControl("<div class=\"zc-sub\">" + HttpUtility.HtmlEncode(group) + "</div>"));
            }

            System.Web.UI.Control input;
            switch (f.Kind)
            {
                case Kind.Check:
                    input = new CheckBox { ID = f.ControlId };
                    break;
                case Kind.Select:
                    DropDownList drop = new DropDownList { ID = f.ControlId, CssClass = "form-control" };
                    // The value stays the stored and API value. Only the visible text is changed,
                    // for example None is shown as Off.
                    foreach (string option in f.Options)
                        drop.Items.Add(new ListItem(OptionText(option), option));
                    input = drop;
                    break;
                default:
                    input = new TextBox
                    {
                        ID = f.ControlId,
                        CssClass = f.Kind == Kind.Date ? "form-control zc-date" : (f.Kind == Kind.Time ? "form-control zc-time" : "form-control"),
                        MaxLength = f.Kind == Kind.Number ? 9 : (f.Kind == Kind.Date ? 10 : (f.Kind == Kind.Time ? 5 : 300))
                    };
                    break;
            }

            // These kinds take a narrower input column.
            bool small = f.Kind == Kind.Number || f.Kind == Kind.Date || f.Kind == Kind.Time || f.Kind == Kind.Select;
            // Labels and hints are HTML-encoded, while the mandatory marker is trusted markup from
            // the Mandatory constant.
            holder.Controls.Add(new LiteralControl("<div class=\"zc-row\"><div class=\"zc-label\">" + HttpUtility.HtmlEncode(f.Label) + (IsMandatory(f) ? Mandatory : "") + "</div><div class=\"zc-input" + (small ? " zc-input-sm" : "") + "\">"));
            holder.Controls.Add(input);
            if (!string.IsNullOrEmpty(f.Hint))
                holder.Controls.Add(new LiteralControl("<div class=\"zc-hint\">" + HttpUtility.HtmlEncode(f.Hint) + "</div>"));
            holder.Controls.Add(new LiteralControl("</div></div>"));
        }
    }

    /// <summary>
    /// Controls only the asterisk. Check and Date fields are never marked, and Text fields are
    /// marked only when IsRequiredText names their key.
    /// </summary>
    private static bool IsMandatory(Field f)
    { return f.Kind == Kind.AccountsUrl || f.Kind == Kind.ApiUrl || f.Kind == Kind.Number || f.Kind == Kind.Time || f.Kind == Kind.Select || IsRequiredText(f.Key); }

    // Option values stay as the Zoho API / stored values; only the shown text is friendlier.
    private static string OptionText(string option)
    {
        // Maps a stored option to its display text; anything not listed is shown as it is.
        switch (option)
        {
            case "CustomForm": return "Custom Form";
            case "OnDuty": return "On Duty";
            case "None": return "Off";
            default: return option;
        }
    }

    /// <summary>
    /// Looks the control up from the page root on each call, so a cached reference is never needed.
    /// </summary>
    private Control FieldControl(Field f)
    { return FindControlRecursive(Page, f.ControlId); }

    // The fields are added inside PlaceHolders, so they are searched for recursively.
    private static Control FindControlRecursive(Control root, string id)
    {
        // Depth-first search that returns the first control with a matching ID, or null when none
        // is found.
        if (root.ID == id) return root;
        foreach (Control child in root.Controls)
        {
            Control hit = FindControlRecursive(child, id);
            if (hit != null) return hit;
        }
        return null;
    }

    /// <summary>
    /// Reads a field's posted value as the string that gets stored: checkboxes as true or false,
    /// selects as the selected value, and text trimmed.
    /// </summary>
    private string FieldValue(Field f)
    {
        Control c = FieldControl(f);
        if (c is CheckBox) return ((CheckBox)c).Checked ? "true" : "false";
        if (c is DropDownList) return ((DropDownList)c).SelectedValue;
        // Every non-check, non-select field was built as a TextBox, so this cast holds for all
        // Field kinds.
        string raw = ((TextBox)c).Text.Trim();
        DateTime d;
        // A date typed in the display format is stored as yyyy-MM-dd, so with dd/MM/yyyy a typed
        // day/month/year is converted to ISO order. A value that does not parse is returned
        // unchanged, and Validate then rejects it.
        if (f.Kind == Kind.Date && raw != "" && DateTime.TryParseExact(raw, DisplayDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
            return d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        return raw;
    }

    private void BindFields()
    {
        // One read of all stored settings; each field looks up its own key in it.
        Dictionary<string, string> saved = objZoho.GetSettings();
        foreach (Field f in AllFields)
        {
            string value;
            // A blank stored value counts as unset for checks, selects, numbers, times and URLs,
            // so the default is shown. A blank Text or Date value stays blank because blank has a
            // meaning there, such as 'use the look-back days'.
            if (!saved.TryGetValue(f.Key, out value) || (value == "" && f.Kind != Kind.Text && f.Kind != Kind.Date))
                value = f.Default;

            Control c = FieldControl(f);
            // Only a case-insensitive true checks the box; any other stored text leaves it
            // unchecked.
            if (c is CheckBox) ((CheckBox)c).Checked = string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
            else if (c is DropDownList)
            {
                DropDownList drop = (DropDownList)c;
                // When the stored value is not among the options, FindByValue gives null and
                // IndexOf returns -1. Math.Max then selects the first option.
                drop.SelectedIndex = Math.Max(0, drop.Items.IndexOf(drop.Items.FindByValue(value)));
            }
            else
            {
                DateTime d;
                // Stored dates are ISO yyyy-MM-dd and are shown in the user's format. Text that is
                // not ISO is shown as it is.
                if (f.Kind == Kind.Date && DateTime.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                    value = d.ToString(DisplayDateFormat, CultureInfo.InvariantCulture);
                ((TextBox)c).Text = value;
            }
            // Read-only users see every field disabled. A disabled control posts no value, but
            // such users cannot save anyway.
            if (!canEdit && c is WebControl) ((WebControl)c).Enabled = false;
        }

        // The client ID is the only credential written back into its box. The secret and refresh
        // token are never shown.
        txtClientId.Text = Get(saved, "Zoho_ClientId");
    }

    /// <summary>
    /// Missing keys read as an empty string, so callers can test != "" without checking for null.
    /// </summary>
    private static string Get(Dictionary<string, string> settings, string key)
    { string v; return settings.TryGetValue(key, out v) ? v : ""; }

    private void BindShared(Dictionary<string, string> settings, DataTable modules)
    {
        // Only whether a secret and a token exist is derived here; their values are not decoded.
        bool hasSecret = Get(settings, "Zoho_ClientSecret") != "";
        bool hasToken = Get(settings, "Zoho_RefreshToken") != "";
        // The placeholder tells the user a saved value exists. btnSave_Click keeps it when the box
        // is left empty.
        txtClientSecret.Attributes["placeholder"] = hasSecret ? "Saved - leave blank to keep" : "";
        txtRefreshToken.Attributes["placeholder"] = hasToken ? "Saved - leave blank to keep" : "";

        // The shared state passes no required scope, so no scope OK or missing label is shown
        // here; it appears only per module.
        lblSharedState.Text = StateHtml(hasToken ? "Refresh token saved" : "No refresh token", hasToken,
            Get(settings, "Zoho_GrantedScope"), Get(settings, "Zoho_TokenStatus"), null);

        DateTime to;
        // Zoho_LastSync is stored with the round-trip "o" format, and RoundtripKind keeps its
        // DateTimeKind. A missing or unparsable value shows the muted note instead.
        lblLastSync.Text = DateTime.TryParseExact(Get(settings, "Zoho_LastSync"), "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out to)
            ? HttpUtility.HtmlEncode(to.ToString(DisplayDateFormat + " HH:mm", CultureInfo.InvariantCulture))
            : "<span class=\"text-muted\">Not recorded in the database yet - written after the next collection cycle.</span>";
    }

    // Collection checkpoint (one-off back-fill restart)
    //
    // Sets Zoho_LastSync and Zoho_InitialFromDate to the chosen date and clears Zoho_BackfillDone,
    // so the next collection cycle collects again from that date. Duplicate punches are ignored,
    // so a re-read of days already collected changes nothing.
    protected void btnResetCheckpoint_Click(object sender, EventArgs e)
    {
        // The reset rewrites the collector checkpoint, so it needs edit rights like Save.
        if (!RequireEdit()) return;
        DateTime from;
        if (!DateTime.TryParseExact(txtResetFrom.Text.Trim(), DisplayDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out from))
        { Alert("Enter the date to collect again from (" + PickerDateFormat + ")."); return; }
        // Today is allowed, and any earlier date is accepted.
        if (from.Date > DateTime.Today)
        { Alert("The date cannot be in the future."); return; }
        try
        {
            string loginId = Convert.ToString(Session["EmpAutoID"]);
            // The checkpoint is midnight of the chosen day in round-trip format, the same format
            // BindShared parses for the Last sync display.
            objZoho.SaveSetting("Zoho_LastSync", from.Date.ToString("o", CultureInfo.InvariantCulture), loginId);
            // Stored in the ISO form that FieldValue produces for the Initial from date field, so
            // both paths write the same text.
            objZoho.SaveSetting("Zoho_InitialFromDate", from.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), loginId);
            // Clearing the flag is what makes the collector run the back-fill again on its next
            // cycle.
            objZoho.SaveSetting("Zoho_BackfillDone", "", loginId);
        }
        catch (Exception ex)
        {
            Alert("The checkpoint could not be reset: " + ex.Message);
            return;
        }
        txtResetFrom.Text = "";
        // The Initial from date box shows the reset date, so a Save on this page keeps it.
        ((TextBox)FieldControl(CollectionFields.First(f => f.Key == "Zoho_InitialFromDate"))).Text = from.ToString(DisplayDateFormat, CultureInfo.InvariantCulture);
        // Only the shared state is refreshed here; the other field boxes keep their posted values.
        BindShared(objZoho.GetSettings(), objZoho.GetModules());
        Alert("The next collection cycle will collect again from " + from.ToString(DisplayDateFormat, CultureInfo.InvariantCulture) + ". Duplicate punches are ignored.\n\nThat window is read once with the Entries (date range) API, then the collector goes back to the Attendance API setting.");
    }

    // Modules grid
    private void BindModules()
    {
        // The grid is built from a copy: Clone copies only the schema, and ImportRow adds each
        // visible row, leaving the stored table as it is.
        DataTable data = objZoho.GetModules();
        DataTable shown = data.Clone();
        // Rows are kept in the database but hidden here.
        foreach (DataRow row in data.Rows)
            if (IsVisibleModule(Convert.ToString(row["ModuleCode"]))) shown.ImportRow(row);
        rptModules.DataSource = shown;
        rptModules.DataBind();
    }

    protected void rptModules_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        // Header, footer and separator items have no data row and no controls to fill.
        if (e.Item.ItemType != ListItemType.Item && e.Item.ItemType != ListItemType.AlternatingItem) return;
        DataRowView data = (DataRowView)e.Item.DataItem;
        string code = Convert.ToString(data["ModuleCode"]);

        CheckBox chk = (CheckBox)e.Item.FindControl("chkEnabled");
        chk.Checked = Convert.ToBoolean(data["IsEnabled"]);
        if (code == "ATTENDANCE")
            chk.Checked = true; // the collection itself
        if (code == "ATTENDANCE" || code == "WFH_FORM" || code == "WFH_ONDUTY" || code == "FORMS")
            chk.Enabled = false; // set from the settings on save

        ((Label)e.Item.FindControl("lblModState")).Text = ModuleStateHtml(data.Row, objZoho.GetSettings());
        // Read-only users cannot run a module test, so the button is removed rather than disabled.
        e.Item.FindControl("btnModTest").Visible = canEdit;
        if (!canEdit) chk.Enabled = false;
    }

    // The token, the module's own recorded scope and status. Falls back to the shared scope for
    // rows collected before each module recorded its own scope.
    private static string ModuleStateHtml(DataRow row, Dictionary<string, string> settings)
    {
        bool hasToken = Get(settings, "Zoho_RefreshToken") != "";
        // A NULL column reads as empty, which triggers the fallback below.
        string granted = row["GrantedScope"] == DBNull.Value ? "" : Convert.ToString(row["GrantedScope"]);
        string status = row["TokenStatus"] == DBNull.Value ? "" : Convert.ToString(row["TokenStatus"]);
        // With no scope of its own, the module is judged against the last scope recorded for the
        // shared connection.
        if (granted == "") granted = Get(settings, "Zoho_GrantedScope");
        // The module's RequiredScope is passed, so StateHtml adds an OK or missing label whenever
        // a granted scope is known.
        return StateHtml(hasToken ? "Refresh token saved" : "No refresh token", hasToken, granted, status, Convert.ToString(row["RequiredScope"]));
    }

    /// <summary>
    /// Builds the token badge, then the granted scope and, when a required scope is given, whether
    /// it covers that scope, then the status line. Every value taken from storage is HTML-encoded.
    /// </summary>
    private static string StateHtml(string tokenText, bool hasToken, string granted, string status, string required)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("<span class=\"label label-" + (hasToken ? "success" : "danger") + "\">" + HttpUtility.HtmlEncode(tokenText) + "</span> ");
        if (!string.IsNullOrWhiteSpace(granted))
        {
            sb.Append("Granted: <code>" + HttpUtility.HtmlEncode(granted) + "</code> ");
            if (required != null)
            {
                // Coverage is decided by ScopeCovers, not by plain text equality of the two scope
                // strings.
                bool ok = ZohoApiConfigEventData.ScopeCovers(granted, required);
                sb.Append("<span class=\"label label-" + (ok ? "success" : "danger") + "\">" + (ok ? "scope OK" : "missing " + HttpUtility.HtmlEncode(required)) + "</span> ");
            }
        }
        else if (hasToken)
        {
            // A token exists but no test has recorded its scope yet. Without a token, only the red
            // badge is shown.
            sb.Append("<span class=\"label label-default\">scope not verified - click Test</span> ");
        }
        if (!string.IsNullOrWhiteSpace(status))
            sb.Append("<br/><small>" + HttpUtility.HtmlEncode(status) + "</small>");
        return sb.ToString();
    }

    // Validation
    private List<string> Validate(IEnumerable<Field> fields)
    {
        // Every problem is collected rather than stopping at the first, so Save can list them all
        // in one alert.
        List<string> errors = new List<string>();
        foreach (Field f in fields)
        {
            // Dates come back from FieldValue in ISO form when they parsed, so the date check
            // below expects yyyy-MM-dd.
            string raw = FieldValue(f);
            if (f.Kind == Kind.AccountsUrl && !ZohoApiConfigEventData.IsZohoAccountsUrl(raw))
                errors.Add(f.Label + " must be an https Zoho accounts server, e.g. https://accounts.zoho.com.");
            else if (f.Kind == Kind.ApiUrl && !ZohoApiConfigEventData.IsZohoApiUrl(raw))
                errors.Add(f.Label + " must be an https Zoho URL.");
            else if (f.Kind == Kind.Number)
            {
                int number;
                // NumberStyles.None rejects a sign, spaces and separators. For example, "30"
                // passes, while "-1", "1,000" and an empty box all fail, so zero or more is
                // enforced.
                if (!int.TryParse(raw, NumberStyles.None, CultureInfo.InvariantCulture, out number))
                    errors.Add(f.Label + " must be a whole number (0 or more).");
            }
            else if (f.Kind == Kind.Date && raw != "")
            {
                DateTime d;
                // A date that FieldValue could not convert still holds the typed text and fails
                // here. A blank date skips this branch and means 'not set'.
                if (!DateTime.TryParseExact(raw, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                    errors.Add(f.Label + " must be a valid date (" + PickerDateFormat + ").");
            }
            else if (f.Kind == Kind.Time && !Regex.IsMatch(raw, @"^([01]\d|2[0-3]):[0-5]\d$"))
                errors.Add(f.Label + " must be a time in HH:mm (24 hour).");
            else
            {
                // A date format the query date is built with - validated so a bad format does not
                // silently become a wrong collection later.
                if ((f.Key == "Zoho_QueryDateFormat" || f.Key == "Zoho_ClockPushDateFormat")
                    && !IsValidDateFormat(raw))
                { errors.Add(f.Label + " is not a valid date format (for example dd-MMM-yyyy)."); continue; }
                // All seven required keys have non-empty defaults, so this condition fires for
                // each of them when their box is left empty.
                if (f.Kind == Kind.Text && raw.Length == 0 && f.Default.Length > 0 && IsRequiredText(f.Key))
                    errors.Add(f.Label + " is required.");
            }
        }
        return errors;
    }

    /// <summary>
    /// Whether a format string is something .NET formats dates with (checked against today's date).
    /// </summary>
    private static bool IsValidDateFormat(string format)
    {
        // A blank format would fall back to the general pattern, so it is rejected here first.
        if (string.IsNullOrWhiteSpace(format)) return false;
        // Formatting today's date throws FormatException for a string .NET rejects, such as a
        // single letter that is not a standard specifier. Most multi-character strings are
        // accepted as custom formats.
        try { return DateTime.Today.ToString(format, CultureInfo.InvariantCulture).Length > 0; }
        catch (FormatException) { return false; }
    }

    // Text values that are core collection behaviour - formats, device ids and the WFH Manual Time
    // Entry values. Other text values (custom field names) may legitimately be blank.
    private static bool IsRequiredText(string key)
    {
        // Also used by IsMandatory, so the asterisk and the required check cover the same seven
        // keys.
        return key == "Zoho_QueryDateFormat" || key == "Zoho_ClockPushDateFormat"
            || key == "Zoho_InDeviceId" || key == "Zoho_OutDeviceId"
            || key == "Zoho_WFHManualEntryStatus" || key == "Zoho_WFHManualInPunchType" || key == "Zoho_WFHManualOutPunchType";
    }

    // The URLs the Test buttons call are validated before a request is built.
    private bool ValidateApiFields(List<string> errors)
    {
        // Indices 1 to 3 are the accounts URL, the v3 base URL and the v1 URL. The Attendance API
        // mode at [4] is a select and needs no check.
        errors.AddRange(Validate(new Field[] { ConnectionFields[1], ConnectionFields[2], ConnectionFields[3] }));
        // The WFH request URL is checked as well, because ModuleTestUrl may call it for the WFH
        // card.
        errors.AddRange(Validate(new Field[] { WfhFields.First(f => f.Key == "Zoho_WFHRequestApiUrl") }));
        // Returns false when this call or an earlier one added errors to the list it was given.
        return errors.Count == 0;
    }

    // Save
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // Nothing is read or written before the rights check passes.
        if (!RequireEdit()) return;
        // The stored settings are needed so that ReadCredentials can fall back to the saved client
        // ID, secret and token when their boxes are blank.
        Dictionary<string, string> saved = objZoho.GetSettings();
        List<string> errors = Validate(AllFields);

        // A credential left blank on screen is taken from the stored value, so re-entering saved
        // secrets is not required. Each of the three must still exist in one place or the other.
        Credentials cred = ReadCredentials(saved);
        if (cred.ClientId == "") errors.Add("Client ID is required.");
        if (cred.Secret == "") errors.Add("Client Secret is required.");
        if (cred.RefreshToken == "") errors.Add("Refresh Token is required.");
        // The Latest API has no date window, so a back-fill start date only works with Entries.
        if (FieldValue(ConnectionFields[4]) == "Latest" && FieldValue(CollectionFields.First(f => f.Key == "Zoho_InitialFromDate")) != "") // Initial from date read with the Latest API
            errors.Add("Initial from date needs Attendance API = Entries (the collector rejects it with Latest).");

        if (errors.Count > 0)
        {
            // Nothing is saved while any error exists. All messages go in one alert, each on its
            // own line.
            Alert("Please correct the following:\n\n- " + string.Join("\n- ", errors.ToArray()));
            return;
        }

        string loginId = Convert.ToString(Session["EmpAutoID"]);
        try
        {
            // Each value is written by its own call. If one throws, the catch reports it and the
            // values written before it stay stored.
            foreach (Field f in AllFields)
                objZoho.SaveSetting(f.Key, FieldValue(f), loginId);

            objZoho.SaveSetting("Zoho_ClientId", cred.ClientId, loginId);
            // A blank secret or token box keeps the stored value. Only newly typed values are
            // protected and written.
            if (txtClientSecret.Text.Trim() != "")
                objZoho.SaveSetting("Zoho_ClientSecret", ZohoApiConfigEventData.Protect(txtClientSecret.Text.Trim()), loginId);
            if (txtRefreshToken.Text.Trim() != "")
                objZoho.SaveSetting("Zoho_RefreshToken", ZohoApiConfigEventData.Protect(txtRefreshToken.Text.Trim()), loginId);
            // Written on every successful save. This page does not read it.
            objZoho.SaveSetting("Zoho_ModulesManaged", "true", loginId);

            // New credentials make the recorded scope and status stale. Clearing the scope shows
            // 'scope not verified - click Test' until a Test runs.
            if (cred.Typed)
            {
                objZoho.SaveSetting("Zoho_GrantedScope", "", loginId);
                objZoho.SaveSetting("Zoho_TokenStatus", Stamp("Credentials changed - run Test"), loginId);
            }
            // Each module row follows the settings it serves: FORMS is needed by the employee sync
            // and by a Custom Form WFH source without a view name.
            bool wfhFormSource = FieldValue(CollectionFields.First(f => f.Key == "Zoho_EmployeeSyncEnabled")) == "true"
                || (FieldValue(WfhFields[0]) == "CustomForm"
                    && FieldValue(WfhFields.First(f => f.Key == "Zoho_WFHViewName")) == "");
            // Every stored module row is rewritten, including those hidden from the grid.
            foreach (DataRow r in objZoho.GetModules().Rows)
            {
                string code = Convert.ToString(r["ModuleCode"]);
                bool enabled;
                switch (code)
                {
                    case "ATTENDANCE": enabled = true; break;
                    case "WFH_FORM": enabled = FieldValue(WfhFields[0]) == "CustomForm"; break;
                    // The Request API source is tied to the same module row as On Duty;
                    // ModuleTestUrl likewise tests the WFH request URL for that row.
                    case "WFH_ONDUTY": enabled = FieldValue(WfhFields[0]) == "OnDuty" || FieldValue(WfhFields[0]) == "RequestApi"; break;
                    case "FORMS": enabled = wfhFormSource; break;
                    case "ATTENDANCE_PUSH": enabled = FieldValue(PushFields[0]) == "true"; break;
                    default:
                        // A module with no setting on this page is switched off by each save.
                        enabled = false; // other modules have no setting on this page
                        break;
                }
                // The three nulls are passed as they are; only the code, the enabled flag and the
                // user change here.
                objZoho.SaveModule(code, enabled, null, null, null, loginId);
                if (cred.Typed)
                    objZoho.SaveModuleTokenResult(code, null, Stamp("Credentials changed - run Test"));
            }
        }
        catch (Exception ex)
        {
            Alert("Save failed: " + ex.Message);
            return;
        }

        // The boxes are emptied so secrets are not echoed back in the response. The placeholders
        // from BindShared then show that they are saved.
        txtClientSecret.Text = "";
        txtRefreshToken.Text = "";
        // The field boxes are not rebound; they already hold the values that were just saved.
        BindShared(objZoho.GetSettings(), objZoho.GetModules());
        BindModules();
        Alert("Zoho API configuration saved. The collector service will use it on its next cycle.");
    }

    // Test
    private Credentials ReadCredentials(Dictionary<string, string> saved)
    {
        // Each value is the trimmed box text, or the stored value when the box is blank. Stored
        // secrets are decoded with Reveal.
        Credentials c = new Credentials();
        string savedClient = Get(saved, "Zoho_ClientId");
        c.ClientId = First(txtClientId.Text, savedClient);
        c.Secret = First(txtClientSecret.Text, ZohoApiConfigEventData.Reveal(Get(saved, "Zoho_ClientSecret")));
        c.RefreshToken = First(txtRefreshToken.Text, ZohoApiConfigEventData.Reveal(Get(saved, "Zoho_RefreshToken")));
        // Typed is true when anything on screen differs from storage: a new secret, a new token or
        // a different client ID. Test results are then not recorded, because they would describe
        // credentials that are not stored.
        c.Typed = txtClientSecret.Text.Trim() != "" || txtRefreshToken.Text.Trim() != ""
            || !string.Equals(txtClientId.Text.Trim(), savedClient, StringComparison.Ordinal);
        return c;
    }

    private class Credentials
    {
        public string ClientId;
        public string Secret;
        public string RefreshToken;
        public bool Typed;
        /// <summary>
        /// Both Test handlers refuse to call Zoho unless all three values are non-empty.
        /// </summary>
        public bool Complete { get { return ClientId != "" && Secret != "" && RefreshToken != ""; } }
    }

    protected void btnTestShared_Click(object sender, EventArgs e)
    {
        // Testing writes status settings, so it needs the same rights as Save.
        if (!RequireEdit()) return;
        Dictionary<string, string> saved = objZoho.GetSettings();
        List<string> errors = new List<string>();
        // The URLs are checked before any request is made with them.
        if (!ValidateApiFields(errors)) { Alert(string.Join("\n", errors.ToArray())); return; }
        // The Accounts URL is read from the page (not yet saved), so an unsaved change is tested,
        // not the stored one.
        Credentials cred = ReadCredentials(saved);
        // A value counts as present whether it comes from the screen or from storage.
        if (!cred.Complete) { Alert("Enter the Client ID, Client Secret and Refresh Token before testing."); return; }

        // Entry [1] is the accounts URL of the data centre. The refresh token is exchanged there
        // for an access token, and the result reports success, scope and error.
        ZohoTokenResult result = objZoho.RefreshAccessToken(FieldValue(ConnectionFields[1]), cred.ClientId, cred.Secret, cred.RefreshToken);
        string loginId = Convert.ToString(Session["EmpAutoID"]);
        string message = result.Success
            ? "Connection OK." + (string.IsNullOrEmpty(result.Scope) ? "" : "\nGranted scope: " + result.Scope)
            : "Connection failed: " + result.Error;

        // Only a result for the stored credentials is written. The scope is saved on success only,
        // while the status records success or failure.
        if (!cred.Typed)
        {
            if (result.Success) objZoho.SaveSetting("Zoho_GrantedScope", result.Scope ?? "", loginId);
            objZoho.SaveSetting("Zoho_TokenStatus", Stamp(result.Success ? "Connection OK" : "Connection failed: " + result.Error), loginId);
        }
        else
        {
            message += "\n\nThe values on screen are not saved yet - click Save, then Test, to record the result.";
        }
        // Both the shared badge and the module badges read the shared scope, so both are redrawn
        // after a test.
        BindShared(objZoho.GetSettings(), objZoho.GetModules());
        BindModules();
        Alert(message);
    }

    protected void rptModules_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        // Other commands from the repeater are ignored.
        if (e.CommandName != "Test") return;
        if (!RequireEdit()) return;
        string code = Convert.ToString(e.CommandArgument);
        // The row is read again from the database rather than trusting grid data. An unknown code
        // returns without any message.
        DataRow row = objZoho.GetModules().Rows.Cast<DataRow>().FirstOrDefault(r => Convert.ToString(r["ModuleCode"]) == code);
        if (row == null) return;

        Dictionary<string, string> saved = objZoho.GetSettings();
        List<string> errors = new List<string>();
        if (!ValidateApiFields(errors)) { Alert(string.Join("\n", errors.ToArray())); return; }
        Credentials cred = ReadCredentials(saved);
        if (!cred.Complete) { Alert("Enter the Client ID, Client Secret and Refresh Token before testing."); return; }

        string name = Convert.ToString(row["ModuleName"]);
        string scope = Convert.ToString(row["RequiredScope"]);
        string loginId = Convert.ToString(Session["EmpAutoID"]);

        // The same token exchange as the shared Test, followed by one API call with the new access
        // token.
        ZohoTokenResult token = objZoho.RefreshAccessToken(FieldValue(ConnectionFields[1]), cred.ClientId, cred.Secret, cred.RefreshToken);
        string message;
        if (!token.Success)
        {
            message = name + ": the access token could not be obtained - " + token.Error;
            if (!cred.Typed) objZoho.SaveModuleTokenResult(code, null, Stamp("Connection failed: " + token.Error));
        }
        else
        {
            // A successful call shows that the token's scope is accepted by the URL chosen in
            // ModuleTestUrl.
            ZohoTokenResult call = objZoho.CallApi(ModuleTestUrl(code), token.AccessToken);
            if (call.Success)
            {
                message = name + ": API call succeeded. Scope " + scope + " is accepted."
                    + (code == "WFH_ONDUTY" && !string.IsNullOrEmpty(call.Body) ? "\n\nResponse starts:\n" + call.Body : "");
                if (!cred.Typed)
                {
                    // On success the module's required scope is recorded as granted, which turns
                    // its badge to scope OK.
                    objZoho.SaveModuleTokenResult(code, scope, Stamp("API test OK"));
                    objZoho.SaveSetting("Zoho_TokenStatus", Stamp("Connection OK"), loginId);
                }
            }
            else
            {
                message = name + ": API call failed (needs " + scope + ").\n" + call.Error;
                // On failure the scope the token actually reported is recorded, so the badge shows
                // the required scope as missing unless that scope covers it.
                if (!cred.Typed) objZoho.SaveModuleTokenResult(code, token.Scope, Stamp("API test failed: " + call.Error));
            }
        }
        if (cred.Typed)
            message += "\n\nThe values on screen are not saved yet - click Save, then Test, to record the result.";

        BindShared(objZoho.GetSettings(), objZoho.GetModules());
        // The module's row is read again after the save, so the badge shows the new scope and
        // status.
        DataRow fresh = objZoho.GetModules().Rows.Cast<DataRow>().First(r => Convert.ToString(r["ModuleCode"]) == code);
        ((Label)e.Item.FindControl("lblModState")).Text = ModuleStateHtml(fresh, objZoho.GetSettings());
        Alert(message);
    }

    // The URL each module Test button calls with the access token.
    private string ModuleTestUrl(string code)
    {
        // The v1 People API URL without a trailing slash, used for the forms listing at the end.
        string baseUrl = FieldValue(ConnectionFields[3]).TrimEnd('/');
        // With the Request API source, the WFH test calls the configured WFH endpoint instead of
        // an attendance URL.
        if (code == "WFH_ONDUTY" && FieldValue(WfhFields[0]) == "RequestApi")
        {
            string url = FieldValue(WfhFields.First(f => f.Key == "Zoho_WFHRequestApiUrl"));
            string query = FieldValue(WfhFields.First(f => f.Key == "Zoho_WFHRequestApiParams"));
            string format = FieldValue(WfhFields.First(f => f.Key == "Zoho_WFHDateFormat"));
            // An invalid WFH date format falls back to dd-MMM-yyyy, so the test URL can still be
            // built.
            if (!IsValidDateFormat(format)) format = "dd-MMM-yyyy";
            int days;
            // A non-numeric look-back value falls back to 90 days.
            if (!int.TryParse(FieldValue(WfhFields.First(f => f.Key == "Zoho_WFHLookbackDays")), out days)) days = 90;
            // The dates are URL-escaped after formatting. For example, with look-back 90, {from}
            // becomes today minus 90 days and {to} becomes today.
            query = query.Replace("{from}", Uri.EscapeDataString(DateTime.Today.AddDays(-days).ToString(format, CultureInfo.InvariantCulture)))
                         .Replace("{to}", Uri.EscapeDataString(DateTime.Today.ToString(format, CultureInfo.InvariantCulture)));
            // A leading ? or & in the parameters is dropped, so it is not doubled when joined to
            // the URL.
            query = query.TrimStart('?', '&');
            if (query.Length == 0) return url;
            // Joined with & when the URL already has a query string, otherwise with ?. Empty
            // parameters return the bare URL.
            return url + (url.Contains("?") ? "&" : "?") + query;
        }
        // The attendance Test follows the Attendance API setting.
        if (code == "ATTENDANCE" || code == "WFH_ONDUTY")
        {
            // Entries mode queries the v3 API for today's window, using the query date format
            // (dd-MMM-yyyy when that format is invalid).
            if (FieldValue(ConnectionFields[4]) == "Entries")
            {
                string format = FieldValue(CollectionFields.First(f => f.Key == "Zoho_QueryDateFormat"));
                if (!IsValidDateFormat(format)) format = "dd-MMM-yyyy";
                string today = Uri.EscapeDataString(DateTime.Today.ToString(format, CultureInfo.InvariantCulture));
                return FieldValue(ConnectionFields[2]).TrimEnd('/') + "/attendance/entries?from_date=" + today + "&to_date=" + today + "&group_entries_by_date=false&group_entries_by_employee=false&offset=0";
            }
            // Latest mode calls the v1 recent-punches endpoint with a fixed duration and date-time
            // format.
            return FieldValue(ConnectionFields[3]).TrimEnd('/') + "/attendance/fetchLatestAttEntries?duration=5&dateTimeFormat=" + Uri.EscapeDataString("dd-MM-yyyy HH:mm:ss");
        }
        // FORMS, WFH_FORM and any other code test the forms listing of the v1 API.
        return baseUrl + "/forms";
    }

    private static string First(params string[] values)
    {
        // Returns the first value that is not blank, trimmed. Whitespace-only values are skipped,
        // and when every value is blank the result is an empty string.
        foreach (string v in values)
            if (!string.IsNullOrWhiteSpace(v)) return v.Trim();
        return "";
    }

    /// <summary>
    /// Adds the server's local time in yyyy-MM-dd HH:mm to a status text, such as 'API test OK
    /// (yyyy-MM-dd HH:mm)', so the status line shows when it was recorded.
    /// </summary>
    private static string Stamp(string text) { return text + " (" + DateTime.Now.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) + ")"; }
}
