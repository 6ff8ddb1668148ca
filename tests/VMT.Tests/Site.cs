/*
 * Starts the site through start.sh in a new run folder with a pair of free loopback ports, waits
 * until it answers, then lets tests run SQL on its database through the Unix socket in that
 * folder. On disposal it stops the site and deletes the folder. SiteCollection makes xUnit build
 * one instance for every test class in the "Site" collection and dispose of it after them all.
 * Root, RunDir and Port must be set before Script runs, because it passes them to start.sh.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MySqlConnector;
using Xunit;

namespace VMT.Tests
{
    /// <summary>
    /// The site as start.sh runs it, with a database and a port of its own: a new run folder in
    /// the temp folder, so the schema is loaded fresh. Tests insert the rows they need.
    /// </summary>
    public sealed class Site : IDisposable
    {
        public readonly string Root;
        public readonly string RunDir;
        public readonly int Port;

        public Site()
        {
            Root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries until it reaches a folder holding start.sh. Past the
            // file-system root, GetDirectoryName returns null and Path.Combine throws.
            while (!File.Exists(Path.Combine(Root, "start.sh")))
            {
                Root = Path.GetDirectoryName(Root);
            }
            // Eight hex characters of a new GUID give each run its own folder, so the schema loads
            // into an empty database.
            RunDir = Path.Combine(Path.GetTempPath(), "vmt-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Port = FreePortPair();
            Script("");
            // The loop allows 240 tries × 500 ms, about two minutes. The site counts as up once an
            // anonymous request for Default.aspx gets Unauthorized; any other status means keep
            // waiting.
            for (int i = 0; i < 240; i++)
            {
                if (WebPage.Get(this, null, "Default.aspx").Status == HttpStatusCode.Unauthorized)
                {
                    return;
                }
                Thread.Sleep(500);
            }
            throw new Exception("The site did not start.");
        }

        public string Url
        {
            get { return "http://127.0.0.1:" + Port + "/"; }
        }

        /// <summary>Runs SQL in vegdbo and returns the first value it selects, if any.</summary>
        public object Sql(string sql, params object[] values)
        {
            // Opens a new connection on every call, over the socket start.sh creates in RunDir.
            using (MySqlConnection connection = new MySqlConnection("Server=" + Path.Combine(RunDir, "mysqld.sock") + ";Protocol=Unix;Database=vegdbo;User ID=root;AllowUserVariables=true"))
            {
                connection.Open();
                MySqlCommand command = new MySqlCommand(sql, connection);
                for (int i = 0; i < values.Length; i++)
                {
                    // Values bind in order as @p0, @p1, …, which the SQL strings in the tests
                    // refer to.
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                }
                // With "INSERT …; SELECT LAST_INSERT_ID()" the INSERT yields no rows, so the
                // scalar comes from the SELECT. A query with no rows returns null.
                return command.ExecuteScalar();
            }
        }

        /// <summary>Gives a directory group access to a page at a level.</summary>
        public void Grant(string role, string pageTitle, int level)
        {
            // REPLACE overwrites an existing row, so granting the same access on every test
            // construction doesn't fail.
            Sql("REPLACE INTO USER_ACCESS VALUES (@p0, @p1, @p2)", role, pageTitle, level);
        }

        private void Script(string argument)
        {
            // An empty argument starts the site and "stop" stops it. RUN_DIR and PORT tell the
            // script which instance to use.
            ProcessStartInfo start = new ProcessStartInfo("bash", "start.sh " + argument);
            start.WorkingDirectory = Root;
            start.UseShellExecute = false;
            start.EnvironmentVariables["RUN_DIR"] = RunDir;
            start.EnvironmentVariables["PORT"] = Port.ToString();
            using (Process process = Process.Start(start))
            {
                process.WaitForExit();
            }
        }

        private static int FreePortPair()
        {
            while (true)
            {
                // Port 0 makes the OS pick a free port. The first listener holds that port while
                // the next one up is tried.
                TcpListener first = new TcpListener(IPAddress.Loopback, 0);
                first.Start();
                int port = ((IPEndPoint)first.LocalEndpoint).Port;
                try
                {
                    // If port + 1 is taken, the SocketException is swallowed and the loop tries a
                    // new pair.
                    TcpListener second = new TcpListener(IPAddress.Loopback, port + 1);
                    second.Start();
                    second.Stop();
                    return port;
                }
                catch (SocketException)
                {
                }
                finally
                {
                    // Both ports are released before returning, so start.sh can bind them.
                    first.Stop();
                }
            }
        }

        public void Dispose()
        {
            // Stops the site before deleting its folder. An IOException from the delete is
            // ignored, so leftover files don't fail the run.
            Script("stop");
            try
            {
                Directory.Delete(RunDir, true);
            }
            catch (IOException)
            {
            }
        }
    }

    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<Site>
    {
    }
}
