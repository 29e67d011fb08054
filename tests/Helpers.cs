using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The program keeps its state in static Settings, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObsaVik.Tests
{
    /// <summary>
    /// Runs the stand-in of stubs/ in this process on a free port and sends every web request
    /// through it, as the http_proxy setting does for the program.
    /// </summary>
    internal static class Web
    {
        public static readonly string Www = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/www"));

        static Web()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string port = ((IPEndPoint)probe.LocalEndpoint).Port.ToString();
            probe.Stop();
            MethodInfo main = Type.GetType("StandIn, StandIn").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            string[] args = { port, Www };
            new Thread(() => main.Invoke(null, new object[] { args })) { IsBackground = true }.Start();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
            for (int tries = 0; ; tries++)
            {
                try
                {
                    new WebClient().DownloadData("http://rutor.org/torrent/303");
                    return;
                }
                catch (WebException) when (tries < 50)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Does nothing but make sure that the stand-in runs.
        /// </summary>
        public static void Start()
        {
        }

        public static byte[] Get(string url)
        {
            return new WebClient().DownloadData(url);
        }
    }

    /// <summary>
    /// Reaches FormMain's private parts, as its own event handlers and worker do.
    /// </summary>
    internal static class FormParts
    {
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        public static T Get<T>(FormMain form, string name)
        {
            return (T)typeof(FormMain).GetField(name, Private).GetValue(form);
        }

        public static object Call(FormMain form, string name, params object[] args)
        {
            return typeof(FormMain).GetMethod(name, Private).Invoke(form, args);
        }

        /// <summary>
        /// Puts the link in the box and runs FormMain.Parse on the saved page, as the worker does.
        /// </summary>
        public static string Parse(FormMain form, string url, string page)
        {
            Get<TextBox>(form, "txtUrl").Text = url;
            Settings.TempFile = Path.Combine(Web.Www, page);
            Call(form, "Parse");
            return Get<TextBox>(form, "txtResult").Text;
        }

        public static List<string> Images(FormMain form)
        {
            return Get<List<string>>(form, "m_lstImages");
        }
    }
}
