namespace BusinessAccessLayer
{
    /// <summary>
    /// The answer of a Zoho request: the access token and its scope for a token refresh, the start
    /// of the response for an API call, or why it failed.
    /// </summary>
    public class ZohoTokenResult
    {
        public bool Success;
        public string AccessToken;
        public string Scope;
        public string Error;
        public string Body;
    }
}
