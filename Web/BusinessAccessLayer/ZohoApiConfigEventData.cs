using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Web.Security;
using System.Xml;
using System.Xml.Linq;

namespace BusinessAccessLayer
{
    /// <summary>
    /// Org Settings - Zoho API: the collector's settings and modules in the database, and the
    /// token refresh and API calls the page's Test buttons make against Zoho.
    /// </summary>
    public class ZohoApiConfigEventData
    {
        // The purpose the secrets are protected for; Reveal must name the same one.
        private const string ProtectPurpose = "ZohoApiConfiguration.Secret";

        // The data centres of the Accounts URL (the page's hint lists them).
        private static readonly string[] AccountsHosts = { "accounts.zoho.com", "accounts.zoho.eu", "accounts.zoho.in", "accounts.zoho.com.au", "accounts.zoho.jp", "accounts.zoho.com.cn", "accounts.zoho.sa", "accounts.zohocloud.ca" };
        private static readonly string[] ApiDomains = { "zoho.com", "zoho.eu", "zoho.in", "zoho.com.au", "zoho.jp", "zoho.com.cn", "zoho.sa", "zohocloud.ca" };

        // Every stored key and its value (NULL as "").
        public Dictionary<string, string> GetSettings()
        {
            Dictionary<string, string> settings = new Dictionary<string, string>();
            DataSet ds = GetReports.GetDataSet("Proc_TA_ZohoApiGetSettings", new Hashtable());
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                settings[Convert.ToString(row["SettingKey"])] = Convert.ToString(row["SettingValue"]);
            }
            return settings;
        }

        // Inserts or updates the key, with who saved it and when.
        public void SaveSetting(string key, string value, string loginId)
        {
            Hashtable parameters = new Hashtable();
            parameters.Add("@SettingKey", key);
            parameters.Add("@SettingValue", value);
            parameters.Add("@LoginId", loginId);
            GetReports.GetDataSet("Proc_TA_ZohoApiSaveSetting", parameters);
        }

        // ModuleCode, ModuleName, RequiredScope, IsEnabled, GrantedScope, TokenStatus.
        public DataTable GetModules()
        {
            return GetReports.GetDataSet("Proc_TA_ZohoApiGetModules", new Hashtable()).Tables[0];
        }

        // A null name, scope or sort order leaves the stored value as it is.
        public void SaveModule(string code, bool enabled, string moduleName, string requiredScope, int? sortOrder, string loginId)
        {
            Hashtable parameters = new Hashtable();
            parameters.Add("@ModuleCode", code);
            parameters.Add("@IsEnabled", enabled ? 1 : 0);
            parameters.Add("@ModuleName", moduleName);
            parameters.Add("@RequiredScope", requiredScope);
            parameters.Add("@SortOrder", sortOrder);
            parameters.Add("@LoginId", loginId);
            GetReports.GetDataSet("Proc_TA_ZohoApiSaveModule", parameters);
        }

        // Stores the scope and the status as given (null clears them).
        public void SaveModuleTokenResult(string code, string grantedScope, string status)
        {
            Hashtable parameters = new Hashtable();
            parameters.Add("@ModuleCode", code);
            parameters.Add("@GrantedScope", grantedScope);
            parameters.Add("@TokenStatus", status);
            GetReports.GetDataSet("Proc_TA_ZohoApiSaveModuleTokenResult", parameters);
        }

        // A new access token from the refresh token (grant refresh_token). Zoho answers an error
        // as JSON {"error": "..."}; that, a refused or unreachable server, comes back as Error.
        public ZohoTokenResult RefreshAccessToken(string accountsUrl, string clientId, string secret, string refreshToken)
        {
            string form = "grant_type=refresh_token&client_id=" + Uri.EscapeDataString(clientId)
                + "&client_secret=" + Uri.EscapeDataString(secret) + "&refresh_token=" + Uri.EscapeDataString(refreshToken);
            ZohoTokenResult result = Send(accountsUrl.TrimEnd('/') + "/oauth/v2/token", "POST", null, form);
            if (!result.Success && result.Body == null) return result;
            XElement json = ParseJson(result.Body);
            string token = json == null ? null : (string)json.Element("access_token");
            if (string.IsNullOrEmpty(token))
            {
                result.Success = false;
                string error = json == null ? null : (string)json.Element("error");
                result.Error = !string.IsNullOrEmpty(error) ? error : (result.Error ?? "no access token in the answer: " + result.Body);
                return result;
            }
            result.Success = true;
            result.Error = null;
            result.AccessToken = token;
            result.Scope = (string)json.Element("scope");
            return result;
        }

        // A GET of the API URL with the access token; Body is the start of the answer.
        public ZohoTokenResult CallApi(string url, string accessToken)
        {
            return Send(url, "GET", "Zoho-oauthtoken " + accessToken, null);
        }

        private static ZohoTokenResult Send(string url, string method, string authorization, string form)
        {
            ZohoTokenResult result = new ZohoTokenResult();
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = method;
                request.Timeout = 30000;
                if (authorization != null) request.Headers["Authorization"] = authorization;
                if (form != null)
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(form);
                    request.ContentType = "application/x-www-form-urlencoded";
                    using (Stream stream = request.GetRequestStream()) stream.Write(bytes, 0, bytes.Length);
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    result.Body = Read(response);
                    result.Success = true;
                }
            }
            catch (WebException ex)
            {
                HttpWebResponse response = ex.Response as HttpWebResponse;
                if (response != null)
                {
                    result.Body = Read(response);
                    result.Error = "HTTP " + (int)response.StatusCode + " " + response.StatusDescription + ": " + result.Body;
                }
                else
                {
                    result.Error = ex.Message;
                }
            }
            catch (Exception ex)
            {
                // A URL that cannot be requested at all.
                result.Error = ex.Message;
            }
            return result;
        }

        // The first 2000 characters of the answer.
        private static string Read(HttpWebResponse response)
        {
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                string body = reader.ReadToEnd();
                return body.Length > 2000 ? body.Substring(0, 2000) : body;
            }
        }

        // The JSON object as XML elements (one a member), or null when it is not JSON.
        private static XElement ParseJson(string body)
        {
            if (string.IsNullOrEmpty(body)) return null;
            try
            {
                using (XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(Encoding.UTF8.GetBytes(body), XmlDictionaryReaderQuotas.Max))
                    return XElement.Load(reader);
            }
            catch (Exception)
            {
                return null;
            }
        }

        // The secret protected with the site's machineKey, as base64; blank stays blank.
        public static string Protect(string text)
        {
            if (string.IsNullOrEmpty(text)) return "";
            return Convert.ToBase64String(MachineKey.Protect(Encoding.UTF8.GetBytes(text), ProtectPurpose));
        }

        // The text of a value Protect stored; blank stays blank.
        public static string Reveal(string stored)
        {
            if (string.IsNullOrEmpty(stored)) return "";
            return Encoding.UTF8.GetString(MachineKey.Unprotect(Convert.FromBase64String(stored), ProtectPurpose));
        }

        // Whether Zoho's comma-separated granted scope holds the required one: the same scope
        // (any case), or the module's .ALL for any of its operations.
        public static bool ScopeCovers(string granted, string required)
        {
            foreach (string scope in Convert.ToString(granted).Split(','))
            {
                string g = scope.Trim();
                if (string.Equals(g, required, StringComparison.OrdinalIgnoreCase)) return true;
                if (g.EndsWith(".ALL", StringComparison.OrdinalIgnoreCase)
                    && required.StartsWith(g.Substring(0, g.Length - 3), StringComparison.OrdinalIgnoreCase)
                    && required.IndexOf('.', g.Length - 3) < 0)
                    return true;
            }
            return false;
        }

        // https and one of the Zoho accounts servers.
        public static bool IsZohoAccountsUrl(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.Scheme == Uri.UriSchemeHttps
                && AccountsHosts.Contains(uri.Host, StringComparer.OrdinalIgnoreCase);
        }

        // https and a host of the Zoho domains.
        public static bool IsZohoApiUrl(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.Scheme == Uri.UriSchemeHttps
                && ApiDomains.Any(d => string.Equals(uri.Host, d, StringComparison.OrdinalIgnoreCase) || uri.Host.EndsWith("." + d, StringComparison.OrdinalIgnoreCase));
        }
    }
}
