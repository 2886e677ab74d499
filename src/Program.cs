/*
 * Parses command-line options into an Options object and passes them to MWAMethods.CreateWebSite
 * to create an IIS web site. The "true"/"false" flags are converted to booleans first, and every
 * other value is passed through as a string. A parse failure ends the process with exit code 1
 * before any site work starts. Any exception from the creation step is printed and also gives exit
 * code 1.
 */
using NAntTasks;
using System;
using System.IO;

using CommandLine;
using CommandLine.Text;

namespace CreateWebSite
{
    class Program
    {
        /// <summary>
        /// The parser fills these public fields by their long option names, and fields not given on
        /// the command line keep their initializers.
        /// </summary>
        private class Options
        {
            [Option(null, "host", HelpText = "Host name or IP address")]
            public string host;

            [Option(null, "name", Required = true, HelpText = "Name of the WebSite")]
            public string name;

            [Option(null, "path", Required = true, HelpText = "Path assigned to the WebSite")]
            public string path;

            /// <summary>
            /// These flags stay strings until doCore converts them, so a value other than true or
            /// false, in any letter case, fails there with a FormatException rather than during
            /// parsing.
            /// </summary>
            [Option(null, "enableanonymousauthentication",  HelpText = "true or false")]
            public string enableanonymousauthentication="true";

            [Option(null, "enablebasicauthentication", HelpText = "true or false")]
            public string enablebasicauthentication = "true";

            [Option(null, "serverautostart", HelpText = "")]
            public string serverautostart;

            [Option(null, "apppoolname", HelpText = "Application Pool to assign to WebSite")]
            public string apppoolname;

            [Option(null, "bindings", HelpText = "Bindings with the syntax ':::[,<CertificateHash separated with :>][;other binding/s])]'")]
            public string bindings;

            [Option(null, "hostusername", HelpText = "Username to be used to connect to the host machine.")]
            public string hostusername;

            [Option(null, "hostpassword", HelpText = "Password to be used to connect to the host machine.")]
            public string hostpassword;

            [Option(null, "replaceexisting", HelpText = "Indicates if it should replace the existing Web Site or not.")]
            public string replaceExisting = "false";

            [Option(null, "enabledprotocols", HelpText = "Protocols to assign to WebSite.")]
            public string enabledprotocols;

            /// <summary>
            /// Marks this method as the help option, so the parser can call it to build the help
            /// screen it shows.
            /// </summary>
            [HelpOption(HelpText = "Display this help screen.")]
            public string GetUsage()
            {
                var help = new HelpText("CreateWebSite");
                help.AdditionalNewLineAfterOption = true;
                help.AddPreOptionsLine("Create a WebSite in IIS");
                help.AddPreOptionsLine("By Example Team"); 
                help.AddOptions(this);
                // The HelpText is returned through its conversion to string.
                return help;
            }
        }

        private static void doCore(Options options)
        {            
            NAntTasks.MWAMethods.CreateWebSite(
                options.host, 
                options.name, 
                options.path, 
                Convert.ToBoolean(options.enableanonymousauthentication), 
                Convert.ToBoolean(options.enablebasicauthentication), 
                options.serverautostart, 
                options.apppoolname, 
                options.bindings, 
                options.hostusername, 
                options.hostpassword, 
                Convert.ToBoolean(options.replaceExisting), 
                options.enabledprotocols);
        }

        static void Main(string[] args)
        {
            var options = new Options();
            // Parse errors and help output go to standard error.
            ICommandLineParser parser = new CommandLineParser(new CommandLineParserSettings(Console.Error));
            if (!parser.ParseArguments(args, options))
            {
                // Exit ends the process at once, so doCore never runs with an incompletely filled
                // Options.
                Environment.Exit(1);
            }

            try
            {
                doCore(options);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.GetAllMessagesAndStackTrace());
                // Setting ExitCode lets Main return normally while still reporting failure.
                Environment.ExitCode = 1;
            }
        }
    }
}
