// Stand-in for the Branch deep-link SDK: initSession answers with the parameters of the link this
// launch was opened from (UnityEngine.Host.OpenedFromLink); shareLink keeps parameters under a new
// link and answers with its URL.
using System.Collections.Generic;

public class Branch
{
    public delegate void BranchCallbackWithParams(Dictionary<string, object> parameters, string error);
    public delegate void BranchCallbackWithUrl(string url, string error);

    private static readonly Dictionary<string, Dictionary<string, object>> links = new Dictionary<string, Dictionary<string, object>>();

    public static void initSession(BranchCallbackWithParams callback)
    {
        string link = UnityEngine.Host.OpenedFromLink;
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        if (link != null)
        {
            if (!links.TryGetValue(link, out Dictionary<string, object> stored)) { callback(parameters, "Unknown link " + link); return; }
            parameters = new Dictionary<string, object>(stored);
        }
        callback(parameters, null);
    }

    public static void shareLink(Dictionary<string, object> parameters, List<string> tags, string message, string feature, string stage, string defaultUrl, BranchCallbackWithUrl callback)
    {
        string url = "https://links.example/" + (links.Count + 1);
        links[url] = new Dictionary<string, object>(parameters);
        UnityEngine.Debug.Log("Branch: shared " + url + " (" + message + ")");
        callback(url, null);
    }

    internal static void Clear() => links.Clear();
}
