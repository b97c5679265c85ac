using System;
using System.Web;

namespace Base
{
    /// <summary>
    /// The page every screen of the application derives from: signed-in check, page check and
    /// the alert message.
    /// </summary>
    public class BasePage : System.Web.UI.Page
    {
        // A request without a signed-in user (no EmpAutoID in session) goes to the sign-in page.
        protected virtual void Page_Load(object sender, EventArgs e)
        {
            if (Session["EmpAutoID"] == null)
            {
                Response.Redirect("~/Login.aspx");
            }
        }

        // Keeps the page the user is on (0 = a report page), for the master page's menu.
        protected void CheckPages(int pageId)
        {
            Session["PageId"] = pageId;
        }

        // Shows the text in an alert through a startup script.
        protected void Message(string text)
        {
            ClientScript.RegisterStartupScript(GetType(), "Message", "alert('" + HttpUtility.JavaScriptStringEncode(text) + "');", true);
        }
    }
}
