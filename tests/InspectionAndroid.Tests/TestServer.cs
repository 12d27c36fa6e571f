/*
 * Runs the InspectionServer app as a child dotnet process for one test, exposing its url and its
 * data file. The constructor picks a free loopback port and builds the data folder from the same
 * schema and seed scripts as the device database, plus any extra rows. It then launches the server
 * and blocks until the server answers. Dispose kills the process tree, and the data folder stays
 * in the temp directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TELNORO.Mobile.Infrastructure.SQLite;
using TELNORO.Mobile.Inspection;

namespace InspectionAndroid.Tests
{
    // The replacement server (stubs/InspectionServer), started on a free loopback port with its own
    // data file made from the schema and the test rows.
    sealed class TestServer : IDisposable
    {
        readonly Process _Process;
        public string Url { get; }
        public string DataFile { get; }

        public TestServer(string extra_rows = null)
        {
            // Port 0 lets the system choose a free port. The listener is stopped at once so that
            // the server can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = $"http://127.0.0.1:{port}";

            string data = Directory.CreateTempSubdirectory("inspection-server").FullName;
            DataFile = Path.Combine(data, "inspection.db");
            using (SQLiteConnection connection = new SQLiteConnection(DataFile, false))
            {
                TestApp.RunScript(connection, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Schema", "schema.sql")));
                // The seed placeholders get the app's own product values, so the office and device
                // databases start from the same rows.
                TestApp.RunScript(connection, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "seed.sql"))
                    .Replace("{PRODUCT_CODE}", AppSetting.PRODUCT_CODE).Replace("{PRODUCT_NAME}", AppSetting.PRODUCT_NAME).Replace("{BN_VERSION}", AppSetting.BN_VERSION));
                if (extra_rows != null)
                    TestApp.RunScript(connection, extra_rows);
            }

            // The build configuration is the name of BaseDirectory's parent, such as Debug for
            // bin/Debug/net10.0. Five levels up from there reach the folder that holds both tests
            // and stubs.
            string server = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/InspectionServer/bin", new DirectoryInfo(AppContext.BaseDirectory).Parent.Name, "net10.0/InspectionServer.dll"));
            _Process = Process.Start(new ProcessStartInfo("dotnet") { ArgumentList = { server, "--urls", Url, "--Data=" + data, "--DbId=DB01", "--Utc=0" }, RedirectStandardOutput = true });
            // An empty handler still reads the redirected output, so the pipe never fills and
            // stalls the server.
            _Process.OutputDataReceived += (s, e) => { };
            _Process.BeginOutputReadLine();
            using System.Net.Http.HttpClient http = new System.Net.Http.HttpClient();
            // Polls the root url until it answers with success. Up to 100 failures are caught, 100
            // ms apart (about ten seconds), and the 101st is thrown because the filter no longer
            // matches.
            for (int i = 0; ; i++)
            {
                try { http.GetStringAsync(Url).GetAwaiter().GetResult(); break; }
                catch when (i < 100) { Thread.Sleep(100); }
            }
        }

        public void Dispose()
        {
            // Kill(true) ends the whole process tree. Waiting for the exit frees the port and the
            // file before the next test.
            _Process.Kill(true);
            _Process.WaitForExit();
        }
    }
}
