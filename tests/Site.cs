using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;

namespace Tests;

/// <summary>
/// The site that ./run test started: loads the rows of tests/data into MariaDB once, and gives
/// signed-in browsers.
/// </summary>
public class Site
{
    public const string Url = "http://127.0.0.1:8080/";

    static Site()
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "run"))) root = Path.GetDirectoryName(root);
        foreach (string file in Directory.GetFiles(Path.Combine(root, "tests", "data"), "*.sql").Order())
        {
            var start = new ProcessStartInfo("mariadb", $"--socket={root}/.run/mysql.sock -u root ta") { RedirectStandardInput = true };
            using Process process = Process.Start(start);
            process.StandardInput.Write(File.ReadAllText(file));
            process.StandardInput.Close();
            process.WaitForExit();
            if (process.ExitCode != 0) throw new InvalidOperationException("Could not load " + file);
        }
    }

    /// <summary>A browser signed in as the user, or a failed sign-in left on Login.aspx.</summary>
    public static Browser SignIn(string user, string password)
    {
        var browser = new Browser();
        browser.Get("Login.aspx");
        browser.Post(new() { ["txtUserName"] = user, ["txtPassword"] = password }, "btnLogin");
        return browser;
    }

    public static Browser Admin() => SignIn("admin", "Admin@123");
}

/// <summary>Keeps the cookies and the last page; posts the page back with its hidden fields.</summary>
public class Browser
{
    readonly HttpClient client = new(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(Site.Url) };
    public HttpResponseMessage Response;
    public string Html;

    public string Path => Response.RequestMessage.RequestUri.AbsolutePath;

    public Browser Get(string url) => Load(client.GetAsync(url).Result);

    /// <summary>Posts the current page back with its hidden fields, the given fields and the button's name.</summary>
    public Browser Post(Dictionary<string, string> fields, string button)
    {
        var form = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(Html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
            form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
        foreach (var field in fields) form[field.Key] = field.Value;
        form[button] = "x";
        return Load(client.PostAsync(Response.RequestMessage.RequestUri, new FormUrlEncodedContent(form)).Result);
    }

    Browser Load(HttpResponseMessage response)
    {
        Response = response;
        Html = response.Content.ReadAsStringAsync().Result;
        return this;
    }

    /// <summary>The text of the element with the id, tags removed.</summary>
    public string Text(string id)
    {
        Match m = Regex.Match(Html, "id=\"" + id + "\"[^>]*>(.*?)</", RegexOptions.Singleline);
        return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value).Trim() : null;
    }
}
