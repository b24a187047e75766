/*
 * Parses the command line into one of three verbs and runs one WinForms window for it. StreamLive
 * and StreamArchive both end in RunPopUpLive, which fills in defaults for any option not given and
 * hands the settings to a PopUpForm, live or archive according to the verb. Sample opens MainForm,
 * and parse errors open UsageForm. Each path returns 0, and Main discards that result.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using CommandLine;

namespace VmsCommandline
{
    //Console commands

    internal class Global
    {
        public Global()
        {
        }
        /// <summary>
        /// Substituted for the $Version$ token in the usage text by UsageForm.
        /// </summary>
        public static string vcpop_version="Version 1.0.4";
    }

    [Verb("StreamLive", HelpText = "Connect to live stream.")]       
    public class StreamLiveOptions
    {

        /// <summary>
        /// Every option is an optional string; RunPopUpLive supplies the defaults when one is
        /// missing.
        /// </summary>
        [Option('h', "host", Required = false, HelpText = "Remote VMS server IP address")]
        public string host { get; set; }

        [Option('o', "port", Required = false, HelpText = "Remote VMS server port number")]
        public string port { get; set; }

        [Option('u', "username", Required = false, HelpText = "Username")]
        public string username { get; set; }

        [Option('p', "password", Required = false, HelpText = "Password")]
        public string password { get; set; }

        [Option('c', "channel", Required = false, HelpText = "Camera channel number")]
        public string channel { get; set; }

        /// <summary>
        /// Only the exact text "1" turns HTTPS on; any other value, such as "true", leaves it off.
        /// </summary>
        [Option('s', "secure", Required = false, HelpText = "Use HTTPS/TLS")]
        public string secure { get; set; }
        
        /// <summary>
        /// Giving any message, even an empty one, raises the popup's alert flag.
        /// </summary>
        [Option('a', "alert message", Required = false, HelpText = "Alert message")]
        public string alertMessage { get; set; }
    }

    /// <summary>
    /// Holds the same options as StreamLive; Main copies them field by field, so a new option has
    /// to be added to both classes and to that copy.
    /// </summary>
    [Verb("StreamArchive", HelpText = "Connect to archive stream")]
    public class StreamArchiveOptions
    {
        [Option('h', "host", Required = false, HelpText = "Remote VMS server IP address")]
        public string host { get; set; }

        [Option('o', "port", Required = false, HelpText = "Remote VMS server port number")]
        public string port { get; set; }

        [Option('u', "username", Required = false, HelpText = "Username")]
        public string username { get; set; }

        [Option('p', "password", Required = false, HelpText = "Password")]
        public string password { get; set; }

        [Option('c', "channel", Required = false, HelpText = "Camera channel number")]
        public string channel { get; set; }

        [Option('s', "secure", Required = false, HelpText = "Use HTTPS/TLS")]
        public string secure { get; set; }

        [Option('a', "alert message", Required = false, HelpText = "Alert message")]
        public string alertMessage { get; set; }
    }

    /// <summary>
    /// Takes no options; the verb alone opens MainForm.
    /// </summary>
    [Verb("Sample", HelpText = "VMS Sample")]
    public class SampleOptions
    {
    }

    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Any parse error, including an unknown verb, opens the usage window.
            CommandLine.Parser.Default.ParseArguments<StreamLiveOptions, StreamArchiveOptions, SampleOptions>(args)
              .MapResult(
                (StreamLiveOptions opts) => RunPopUpLive(opts, true),
                (StreamArchiveOptions opts) => RunPopUpLive(new StreamLiveOptions { host = opts.host, port = opts.port,
                    username = opts.username, password = opts.password, channel = opts.channel, secure = opts.secure,
                    alertMessage = opts.alertMessage }, false),
                (SampleOptions opts) => RunSample(opts),
                errs => ShowUsage(errs));

        }

        /// <summary>
        /// The parse errors are not shown; the usage window takes their place and the result is
        /// always 0.
        /// </summary>
        static int ShowUsage(IEnumerable<CommandLine.Error> errs)
        {
            // Visual styles and text rendering are set before the first window is created, as
            // Application requires.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // show usage form
            Application.Run(new UsageForm());
            return 0;
        }

        static int RunSample(SampleOptions opts)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
 
            return 0;
        }

        /// <summary>
        /// With no options this connects to localhost port 8080 as admin with an empty password,
        /// channel 0 and no HTTPS. Port and channel stay strings, and nothing here checks their
        /// values.
        /// </summary>
        static int RunPopUpLive(StreamLiveOptions opts, bool isLive)
        {
            bool alert = false;

            // set default values
            if(opts.host==null)
                opts.host="localhost";
            if (opts.port == null)
                opts.port = "8080";
            if (opts.username == null)
                opts.username = "admin";
            if (opts.password == null)
                opts.password = "";
            if (opts.channel == null)
                opts.channel = "0";
            if (opts.secure == null)
                opts.secure = "0";

            if (opts.alertMessage != null)
                alert = true;
            
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // isLive false opens the archive popup, with the playback buttons.
            var popUpForm = new PopUpForm(alert, isLive);

            popUpForm.host = opts.host;
            popUpForm.port = opts.port;
            popUpForm.username = opts.username;
            popUpForm.password = opts.password;
            popUpForm.channelNum = opts.channel;
            if (opts.secure == "1")
                popUpForm.useHttps = true;
            popUpForm.alertMessage = opts.alertMessage;

            Application.Run(popUpForm);
            return 0;
        }

        static void HandleParseError(IEnumerable<CommandLine.Error> errs)
        {
            Console.WriteLine("Please ensure all required options are set.");
        }

    }
}
