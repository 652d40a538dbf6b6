using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Mono.Data.Sqlite;
using Xunit;

namespace FOAS.Tests
{
    /// <summary>
    /// One copy of the web root with its own database and the test-only entry page, started
    /// through start.sh on a free loopback port, with a mail server that keeps what it receives.
    /// </summary>
    public sealed class Site : IDisposable
    {
        public static readonly string Root = FindRoot();
        public readonly string WebRoot;
        public readonly string BaseUrl;
        public readonly string MailDir;
        public readonly string MailHost;
        public readonly string WebcamUrl;
        /// <summary>Four characters that differ from one test run to the next, so that what one run adds
        /// to a database stays apart from another's.</summary>
        public static readonly string RunId = Guid.NewGuid().ToString("N").Substring(0, 4).ToUpperInvariant();
        private static int uniqueCounter;
        private readonly string work;
        private readonly List<Process> processes = new List<Process>();

        public Site()
        {
            work = Path.Combine(Path.GetTempPath(), "foas-test-" + Guid.NewGuid().ToString("N"));
            WebRoot = Path.Combine(work, "web");
            Copy(Path.Combine(Root, "FOAS"), WebRoot);
            Copy(Path.Combine(Root, "tests", "FOAS.Tests", "web"), WebRoot);
            string config = Path.Combine(WebRoot, "web.config");
            foreach (string page in new[] { "TestEntry.aspx", "TestReload.aspx" })
                File.WriteAllText(config, File.ReadAllText(config).Replace("</configuration>",
                    "<location path=\"" + page + "\"><system.web><authorization><allow users=\"*\"/></authorization></system.web></location></configuration>"));
            int port = FreePort();
            BaseUrl = "http://127.0.0.1:" + port + "/";
            Run("bash", "\"" + Path.Combine(Root, "start.sh") + "\" makedb \"" + DbFile + "\"");
            // The mail server listens on port 25 of a loopback address of its own, so that test
            // runs side by side keep their mails apart; the setting points the site at it.
            Random random = new Random();
            MailHost = "127.0." + random.Next(1, 255) + "." + random.Next(2, 255);
            MailDir = Path.Combine(work, "mail");
            // aiosmtpd refuses lines over 1000 characters, which the site's one-line HTML mails
            // have (real servers take them), so its limit is raised.
            Start("/usr/bin/python3", "-c \"import aiosmtpd.smtp, aiosmtpd.main; aiosmtpd.smtp.SMTP.line_length_limit = 1 << 20; aiosmtpd.main.main()\" -n -l "
                + MailHost + ":25 -c aiosmtpd.handlers.Mailbox " + MailDir, null);
            // The webcam server: a JPEG frame over HTTP.
            string cam = Path.Combine(work, "cam");
            Directory.CreateDirectory(cam);
            using (Bitmap frame = new Bitmap(32, 24))
            {
                using (Graphics g = Graphics.FromImage(frame)) g.Clear(Color.SteelBlue);
                frame.Save(Path.Combine(cam, "frame.jpg"), ImageFormat.Jpeg);
            }
            int camPort = FreePort();
            WebcamUrl = "http://127.0.0.1:" + camPort + "/frame.jpg";
            Start("/usr/bin/python3", "-m http.server --bind 127.0.0.1 --directory " + cam + " " + camPort, null);
            Exec("Update Config Set [Value] = '" + MailHost + "' Where Category = 'system' And Name = 'smtpclientname'");
            Exec("Update Config Set [Value] = '" + WebcamUrl + "' Where Category = 'system' And Name = 'web_cam_server_url'");
            Start("bash", "\"" + Path.Combine(Root, "start.sh") + "\"", new Dictionary<string, string> { { "FOAS_WEBROOT", WebRoot }, { "FOAS_PORT", port.ToString() } });
            DateTime until = DateTime.Now.AddMinutes(3);
            while (true)
            {
                try
                {
                    using (WebClient client = new WebClient()) client.DownloadString(BaseUrl + "Login.aspx");
                    break;
                }
                catch (WebException) when (DateTime.Now < until)
                {
                    Thread.Sleep(500);
                }
            }
        }

        /// <summary>A number not handed out before in this test run.</summary>
        public static int UniqueNumber()
        {
            return Interlocked.Increment(ref uniqueCounter);
        }

        /// <summary>A name not handed out before in this test run: the prefix, the run's ID and a number.</summary>
        public static string UniqueName(string prefix)
        {
            return prefix + RunId + UniqueNumber();
        }

        public string DbFile { get { return Path.Combine(WebRoot, "App_Data", "FOAS.db"); } }

        /// <summary>A browser of its own, entered behind the licence check as the given login.</summary>
        public WebForm Enter(string loginId = "admin", string password = "admin")
        {
            WebForm web = new WebForm(BaseUrl);
            web.Get("TestEntry.aspx?id=" + Uri.EscapeDataString(loginId) + "&pwd=" + Uri.EscapeDataString(password));
            return web;
        }

        /// <summary>Sets a Config value and makes the running site reload its settings and ACL.</summary>
        public void Setting(string category, string name, string value)
        {
            Exec("Update Config Set [Value] = '" + value.Replace("'", "''") + "' Where Category = '" + category + "' And Name = '" + name + "'");
            Reload();
        }

        /// <summary>Makes the running site reload its settings and its ACL cache from the database.</summary>
        public void Reload()
        {
            using (WebClient client = new WebClient()) client.DownloadString(BaseUrl + "TestReload.aspx");
        }

        public object Scalar(string sql)
        {
            using (SqliteConnection conn = Open())
            using (SqliteCommand cmd = new SqliteCommand(sql, conn)) return cmd.ExecuteScalar();
        }

        public int Exec(string sql)
        {
            using (SqliteConnection conn = Open())
            using (SqliteCommand cmd = new SqliteCommand(sql, conn)) return cmd.ExecuteNonQuery();
        }

        private SqliteConnection Open()
        {
            SqliteConnection conn = new SqliteConnection("Data Source=" + DbFile + ";Default Timeout=30");
            conn.Open();
            return conn;
        }

        /// <summary>The mails received so far, as their raw text.</summary>
        public List<string> Mails()
        {
            string dir = Path.Combine(MailDir, "new");
            return Directory.Exists(dir) ? Directory.GetFiles(dir).OrderBy(File.GetLastWriteTime).Select(File.ReadAllText).ToList() : new List<string>();
        }

        public static void Run(string file, string args)
        {
            Process p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardError = true });
            string error = p.StandardError.ReadToEnd();
            p.WaitForExit();
            if (p.ExitCode != 0) throw new InvalidOperationException(file + " " + args + " failed: " + error);
        }

        private void Start(string file, string args, Dictionary<string, string> env)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            if (env != null) foreach (var pair in env) info.EnvironmentVariables[pair.Key] = pair.Value;
            Process p = Process.Start(info);
            p.OutputDataReceived += (s, e) => { };
            p.ErrorDataReceived += (s, e) => { };
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            processes.Add(p);
        }

        public void Dispose()
        {
            foreach (Process p in processes)
            {
                try
                {
                    Process.Start("kill", "-TERM " + p.Id).WaitForExit();
                    if (!p.WaitForExit(10000)) p.Kill();
                }
                catch (Exception) { }
            }
            try { Directory.Delete(work, true); } catch (Exception) { }
        }

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(to + dir.Substring(from.Length));
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                if (file.EndsWith(".db") || file.Contains(Path.DirectorySeparatorChar + "obj" + Path.DirectorySeparatorChar)) continue;
                File.Copy(file, to + file.Substring(from.Length), true);
            }
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static string FindRoot()
        {
            string dir = Path.GetDirectoryName(new Uri(typeof(Site).Assembly.CodeBase).LocalPath);
            while (!File.Exists(Path.Combine(dir, "FOAS.sln"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }
    }

    [CollectionDefinition("Site")]
    public sealed class SiteCollection : ICollectionFixture<Site> { }
}
