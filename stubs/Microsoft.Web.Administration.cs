// Stand-in for IIS's Microsoft.Web.Administration: the members MWAMethods calls, keeping the sites as JSON in applicationHost.json (HOST.applicationHost.json for OpenRemote(HOST)).
using System.Text.Json;

namespace Microsoft.Web.Administration
{
    public class ServerManager : IDisposable
    {
        private static readonly JsonSerializerOptions json = new() { IncludeFields = true };
        private readonly string file;
        public SiteCollection Sites = new();

        public ServerManager(string file = "applicationHost.json")
        {
            this.file = file;
            if (File.Exists(file)) Sites = JsonSerializer.Deserialize<SiteCollection>(File.ReadAllText(file), json);
        }

        /// <summary>
        /// This stub reads and writes a local JSON file named after the host, while the library
        /// connects to IIS on that machine.
        /// </summary>
        public static ServerManager OpenRemote(string serverName) => new(serverName + ".applicationHost.json");
        /// <summary>
        /// This stub returns the site list itself, and GetSection stores each section on the site
        /// whose name is the location path.
        /// </summary>
        public SiteCollection GetApplicationHostConfiguration() => Sites;
        public void CommitChanges() => File.WriteAllText(file, JsonSerializer.Serialize(Sites, json));
        /// <summary>
        /// This stub's Dispose does nothing.
        /// </summary>
        public void Dispose() { }
    }

    public class SiteCollection : List<Site>
    {
        public Site this[string name] => Find(site => site.Name == name);

        public Site Add(string name, string physicalPath, int port)
        {
            var site = new Site { Name = name, PhysicalPath = physicalPath };
            site.Bindings.Add($"*:{port}:", "http");
            Add(site);
            return site;
        }

        public ConfigurationSection GetSection(string sectionPath, string locationPath)
        {
            var sections = this[locationPath].Sections;
            sections.TryAdd(sectionPath, new());
            return sections[sectionPath];
        }
    }

    public class Site
    {
        public string Name, PhysicalPath;
        public bool ServerAutoStart = true;
        public BindingCollection Bindings = new();
        public ApplicationDefaults ApplicationDefaults = new();
        public Dictionary<string, ConfigurationSection> Sections = new();
    }

    public class BindingCollection : List<Binding>
    {
        public void Add(string bindingInformation, string bindingProtocol) => Add(new Binding { Protocol = bindingProtocol, BindingInformation = bindingInformation });
    }

    public class Binding { public string Protocol, BindingInformation; }

    public class ApplicationDefaults { public string ApplicationPoolName, EnabledProtocols; }

    public class ConfigurationSection : Dictionary<string, object> { }
}
