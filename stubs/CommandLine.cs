// Stand-in for the CommandLine parser library 1.9: the members Program.cs calls.
using System.Reflection;

namespace CommandLine
{
    public class OptionAttribute : Attribute
    {
        public string LongName, HelpText;
        public bool Required;
        /// <summary>
        /// This stub ignores the short name, so only the --long form is recognised; the library
        /// also accepts the short form.
        /// </summary>
        public OptionAttribute(string shortName, string longName) => LongName = longName;
    }

    public class HelpOptionAttribute : Attribute { public string HelpText; }

    public class CommandLineParserSettings
    {
        public TextWriter HelpWriter;
        public CommandLineParserSettings(TextWriter helpWriter) => HelpWriter = helpWriter;
    }

    public interface ICommandLineParser
    {
        bool ParseArguments(string[] args, object options);
    }

    public class CommandLineParser : ICommandLineParser
    {
        private readonly CommandLineParserSettings settings;
        public CommandLineParser(CommandLineParserSettings settings) => this.settings = settings;

        public bool ParseArguments(string[] args, object options)
        {
            var fields = options.GetType().GetFields().ToDictionary(f => "--" + f.GetCustomAttribute<OptionAttribute>().LongName);
            var ok = args.Length % 2 == 0;
            for (var i = 0; ok && i < args.Length; i += 2)
            {
                // This stub accepts only pairs of the form --name value and stores each value as a
                // string; the library also parses other forms, such as --name=value.
                ok = fields.TryGetValue(args[i], out var field) && !args[i + 1].StartsWith("--");
                if (ok) field.SetValue(options, args[i + 1]);
            }
            ok = ok && fields.Values.All(f => !f.GetCustomAttribute<OptionAttribute>().Required || f.GetValue(options) != null);
            if (!ok) settings.HelpWriter.WriteLine(options.GetType().GetMethods().First(m => m.IsDefined(typeof(HelpOptionAttribute))).Invoke(options, null));
            return ok;
        }
    }
}

namespace CommandLine.Text
{
    public class HelpText
    {
        private string text;
        public bool AdditionalNewLineAfterOption;
        public HelpText(string heading) => text = heading + "\n";
        public void AddPreOptionsLine(string line) => text += line + "\n";

        public void AddOptions(object options)
        {
            foreach (var option in options.GetType().GetFields().Select(f => f.GetCustomAttribute<OptionAttribute>()))
                text += $"\n  --{option.LongName}\t{(option.Required ? "Required. " : "")}{option.HelpText}" + (AdditionalNewLineAfterOption ? "\n" : "");
        }

        public static implicit operator string(HelpText help) => help.text;
    }
}
