// Stand-in for the DevExpress ASP.NET grid (DevExpress.Web.ASPxGridView): renders the first table
// of its DataSource as an HTML table, one column per data column, with the rows grouped under
// group rows by the columns given to GroupBy (nested, groups in sorted order of the value) and
// filtered by FilterExpression. The columns (field name, caption, visible, group order), the title,
// the filter and the expanded state live in ViewState, so a postback renders the DataSource set again
// without DataBind. A client object named ClientInstanceName gives PerformCallback (a postback that
// raises CustomCallback), ExpandAll, CollapseAll and ShowCustomizationWindow (the column list).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
    public class GridViewDataColumn
    {
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public bool Visible { get; set; } = true;
        public int GroupIndex { get; set; } = -1;
    }

    public class GridViewColumnCollection : List<GridViewDataColumn>
    {
        public GridViewDataColumn this[string fieldName]
        {
            get { return this.FirstOrDefault(c => c.FieldName == fieldName); }
        }
    }

    public class ASPxGridViewSettingsText
    {
        readonly StateBag state;
        internal ASPxGridViewSettingsText(StateBag state) { this.state = state; }

        public string Title
        {
            get { return Convert.ToString(state["Title"]); }
            set { state["Title"] = value; }
        }
    }

    public class ASPxGridViewStyles
    {
        public string CssFilePath { get; set; }
    }

    public class ASPxGridViewCustomCallbackEventArgs : EventArgs
    {
        public ASPxGridViewCustomCallbackEventArgs(string parameters) { Parameters = parameters; }
        public string Parameters { get; private set; }
    }

    public delegate void ASPxGridViewCustomCallbackEventHandler(object sender, ASPxGridViewCustomCallbackEventArgs e);

    [ParseChildren(true), PersistChildren(false)]
    public class ASPxGridView : WebControl, IPostBackEventHandler
    {
        readonly GridViewColumnCollection columns = new GridViewColumnCollection();
        readonly ASPxGridViewStyles styles = new ASPxGridViewStyles();
        ASPxGridViewSettingsText settingsText;

        public event ASPxGridViewCustomCallbackEventHandler CustomCallback;

        public object DataSource { get; set; }
        public string ClientInstanceName { get; set; }
        public GridViewColumnCollection Columns { get { return columns; } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ASPxGridViewStyles Styles { get { return styles; } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ASPxGridViewSettingsText SettingsText
        {
            get { return settingsText ?? (settingsText = new ASPxGridViewSettingsText(ViewState)); }
        }

        public string FilterExpression
        {
            // This stub applies the expression with DataView.RowFilter syntax, whereas DevExpress
            // parses its own criteria language, so an expression is checked against different
            // rules here.
            get { return Convert.ToString(ViewState["FilterExpression"]); }
            set { ViewState["FilterExpression"] = value; }
        }

        bool Expanded
        {
            get { return ViewState["Expanded"] != null && (bool)ViewState["Expanded"]; }
            set { ViewState["Expanded"] = value; }
        }

        /// <summary>The first table of the DataSource (a DataSet or a DataTable), or null.</summary>
        internal DataTable Table
        {
            get
            {
                DataSet ds = DataSource as DataSet;
                if (ds != null) return ds.Tables.Count > 0 ? ds.Tables[0] : null;
                return DataSource as DataTable;
            }
        }

        /// <summary>Makes one column per data column of the DataSource (none when it is null).</summary>
        public override void DataBind()
        {
            base.DataBind();
            columns.Clear();
            Expanded = false;
            BindColumns();
        }

        void BindColumns()
        {
            if (Table == null) return;
            foreach (DataColumn dc in Table.Columns)
                columns.Add(new GridViewDataColumn { FieldName = dc.ColumnName, Caption = dc.ColumnName });
        }

        // Grouping and layout are worked out at render, so there is nothing to defer.
        public void BeginUpdate() { }
        public void EndUpdate() { }

        /// <summary>Clears the sorting and the grouping.</summary>
        public void ClearSort()
        {
            foreach (GridViewDataColumn c in columns) c.GroupIndex = -1;
            Expanded = false;
        }

        /// <summary>Groups by the column at the next group level; returns that level.</summary>
        public int GroupBy(GridViewDataColumn column)
        {
            column.GroupIndex = GroupedColumns().Count;
            Expanded = false;
            return column.GroupIndex;
        }

        public void ExpandAll() { Expanded = true; }

        internal List<GridViewDataColumn> GroupedColumns()
        {
            return columns.Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex).ToList();
        }

        /// <summary>The rows after FilterExpression, in data order.</summary>
        internal List<DataRow> FilteredRows()
        {
            if (Table == null) return new List<DataRow>();
            DataView view = new DataView(Table);
            if (!String.IsNullOrWhiteSpace(FilterExpression)) view.RowFilter = FilterExpression;
            return view.Cast<DataRowView>().Select(r => r.Row).ToList();
        }

        internal static object Value(DataRow row, string field)
        {
            return row.Table.Columns.Contains(field) ? row[field] : null;
        }

        internal static string Text(DataRow row, string field)
        {
            return Convert.ToString(Value(row, field));
        }

        /// <summary>Walks the rows grouped by the grouped columns: group(level, column, value) before
        /// each group's rows, row(level, row) for each data row.</summary>
        internal void Walk(List<DataRow> rows, int level, Action<int, GridViewDataColumn, object> group, Action<int, DataRow> row)
        {
            List<GridViewDataColumn> grouped = GroupedColumns();
            if (level == grouped.Count)
            {
                foreach (DataRow r in rows) row(level, r);
                return;
            }
            GridViewDataColumn column = grouped[level];
            var keys = rows.Select(r => Value(r, column.FieldName)).Distinct().ToList();
            keys.Sort(CompareValues);
            foreach (object key in keys)
            {
                group(level, column, key);
                Walk(rows.Where(r => Equals(Value(r, column.FieldName), key)).ToList(), level + 1, group, row);
            }
        }

        static int CompareValues(object a, object b)
        {
            bool aNull = a == null || a is DBNull, bNull = b == null || b is DBNull;
            if (aNull || bNull) return aNull == bNull ? 0 : (aNull ? -1 : 1);
            if (a.GetType() == b.GetType() && a is IComparable) return ((IComparable)a).CompareTo(b);
            return String.CompareOrdinal(Convert.ToString(a), Convert.ToString(b));
        }

        /// <summary>
        /// PerformCallback in this stub causes a full page postback through __doPostBack, whereas
        /// the DevExpress grid sends a callback that refreshes only the grid.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            if (CustomCallback != null) CustomCallback(this, new ASPxGridViewCustomCallbackEventArgs(eventArgument));
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.ClientScript.GetPostBackEventReference(this, "");
        }

        protected override object SaveViewState()
        {
            ArrayList state = new ArrayList();
            foreach (GridViewDataColumn c in columns)
            {
                state.Add(c.FieldName); state.Add(c.Caption); state.Add(c.Visible); state.Add(c.GroupIndex);
            }
            ViewState["Columns"] = state;
            return base.SaveViewState();
        }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
            ArrayList state = ViewState["Columns"] as ArrayList;
            columns.Clear();
            for (int i = 0; state != null && i + 3 < state.Count; i += 4)
                columns.Add(new GridViewDataColumn { FieldName = (string)state[i], Caption = (string)state[i + 1], Visible = (bool)state[i + 2], GroupIndex = (int)state[i + 3] });
        }

        /// <summary>
        /// Unlike the DevExpress grid, which pages its rows (ten per page by default), this stub
        /// writes every filtered row into one table, with no paging, sorting or row selection.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            if (columns.Count == 0) BindColumns();
            string id = ClientID;
            StringBuilder html = new StringBuilder();
            html.Append("<div id=\"" + id + "\">");
            if (!String.IsNullOrEmpty(styles.CssFilePath))
                html.Append("<link rel=\"stylesheet\" href=\"" + HttpUtility.HtmlAttributeEncode(ResolveUrl(styles.CssFilePath)) + "\" />");
            List<GridViewDataColumn> cells = columns.Where(c => c.Visible && c.GroupIndex < 0).ToList();
            if (Table != null)
            {
                int span = Math.Max(cells.Count, 1);
                string hidden = Expanded ? "" : " style=\"display:none\"";
                html.Append("<table class=\"grid\">");
                if (!String.IsNullOrEmpty(SettingsText.Title))
                    html.Append("<tr><th colspan=\"" + span + "\">" + HttpUtility.HtmlEncode(SettingsText.Title) + "</th></tr>");
                html.Append("<tr>");
                foreach (GridViewDataColumn c in cells) html.Append("<th>" + HttpUtility.HtmlEncode(c.Caption) + "</th>");
                html.Append("</tr>");
                Walk(FilteredRows(), 0,
                    (level, column, key) => html.Append("<tr data-level=\"" + level + "\"" + (level > 0 ? hidden : "")
                        + "><td colspan=\"" + span + "\" style=\"padding-left:" + (8 + 16 * level) + "px\"><b>"
                        + HttpUtility.HtmlEncode(column.Caption + ": " + Convert.ToString(key)) + "</b></td></tr>"),
                    (level, row) =>
                    {
                        html.Append("<tr data-level=\"" + level + "\"" + (level > 0 ? hidden : "") + ">");
                        foreach (GridViewDataColumn c in cells) html.Append("<td>" + HttpUtility.HtmlEncode(Text(row, c.FieldName)) + "</td>");
                        html.Append("</tr>");
                    });
                html.Append("</table>");
            }
            // The column list that ShowCustomizationWindow toggles.
            html.Append("<div id=\"" + id + "_cw\" style=\"display:none;position:absolute;background:#fff;border:1px solid #c8d0da;padding:4px 8px\">");
            // The DevExpress customization window lets columns be dragged out of and back into the
            // grid; this one only lists the visible captions and changes nothing.
            foreach (GridViewDataColumn c in columns.Where(c => c.Visible)) html.Append("<div>" + HttpUtility.HtmlEncode(c.Caption) + "</div>");
            html.Append("</div></div>");
            if (!String.IsNullOrEmpty(ClientInstanceName))
            {
                html.Append("<script type=\"text/javascript\">var " + ClientInstanceName + " = {"
                    + "PerformCallback: function (p) { __doPostBack('" + UniqueID + "', p); },"
                    + "show: function (on) { var r = document.getElementById('" + id + "').getElementsByTagName('tr');"
                    + " for (var i = 0; i < r.length; i++) if (r[i].getAttribute('data-level') > 0) r[i].style.display = on ? '' : 'none'; },"
                    + "ExpandAll: function () { this.show(true); }, CollapseAll: function () { this.show(false); },"
                    + "ShowCustomizationWindow: function () { var w = document.getElementById('" + id + "_cw'); w.style.display = w.style.display == 'none' ? '' : 'none'; } };</script>");
            }
            writer.Write(html.ToString());
        }
    }
}
