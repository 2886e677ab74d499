/*
 * Creates an IIS web site on the local server, or on the named host when host is given, and
 * replaces a site with the same name only when replaceExisting is true. It then sets the bindings,
 * auto-start, application defaults and the site's anonymous and basic authentication. All of these
 * changes are saved together by the single commit at the end.
 */
using Microsoft.Web.Administration;

namespace NAntTasks
{
    public static class MWAMethods
    {
        public static void CreateWebSite(string host, string name, string path, bool enableAnonymousAuthentication, bool enableBasicAuthentication,
            string serverAutoStart, string appPoolName, string bindings, string hostUserName, string hostPassword, bool replaceExisting, string enabledProtocols)
        {
            using var serverManager = host == null ? new ServerManager() : ServerManager.OpenRemote(host);
            var existing = serverManager.Sites[name];
            if (existing != null)
            {
                if (!replaceExisting)
                {
                    throw new Exception("WebSite " + name + " already exists.");
                }
                serverManager.Sites.Remove(existing);
            }

            var site = serverManager.Sites.Add(name, path, 80);
            if (bindings != null)
            {
                site.Bindings.Clear();
                foreach (var binding in bindings.Split(';'))
                {
                    // Each entry has the form protocol:bindingInformation and must contain a
                    // colon; the limit of 2 keeps later colons, so http:*:8080: gives protocol
                    // http and binding *:8080:.
                    var parts = binding.Split(':', 2);
                    site.Bindings.Add(parts[1], parts[0]);
                }
            }
            if (serverAutoStart != null)
            {
                // Convert.ToBoolean accepts true or false in any letter case and throws
                // FormatException for any other text.
                site.ServerAutoStart = Convert.ToBoolean(serverAutoStart);
            }
            var defaults = site.ApplicationDefaults;
            defaults.ApplicationPoolName = appPoolName ?? defaults.ApplicationPoolName;
            defaults.EnabledProtocols = enabledProtocols ?? defaults.EnabledProtocols;

            var config = serverManager.GetApplicationHostConfiguration();
            var authentication = "system.webServer/security/authentication/";
            // The location path is the site name, so these settings apply to this site only.
            config.GetSection(authentication + "anonymousAuthentication", name)["enabled"] = enableAnonymousAuthentication;
            config.GetSection(authentication + "basicAuthentication", name)["enabled"] = enableBasicAuthentication;
            // Nothing above is saved until this call, so an exception thrown earlier leaves the
            // stored configuration unchanged.
            serverManager.CommitChanges();
        }

        public static string GetAllMessagesAndStackTrace(this Exception ex) => ex.ToString();
    }
}
