/*
 * Sets up and tears down the database shared by the HARDMonitor tests, and gives tests reflective
 * access to WinForms forms. The fixture picks a free loopback port, starts the server program
 * named by the assembly's SqlServerStandIn metadata through dotnet, waits for it to report that it
 * is listening, and writes a Settings.txt that points the program at that server. xUnit creates
 * one fixture for the "Database" collection and hands it to each test class in it, so data written
 * by one test stays visible to the others until Dispose kills the server and deletes its database
 * file. FormAccess reads private fields, calls private methods and answers the modal dialogs that
 * a button click opens.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace HARDMonitor.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in on a free port with a new database, and points Settings.txt at it.
    /// </summary>
    public sealed class DatabaseFixture : IDisposable
    {
        private readonly Process m_server;
        private readonly string m_databaseFile = Path.Combine(Path.GetTempPath(), "hardmonitor-tests-" + Guid.NewGuid().ToString("N") + ".db");
        public readonly string ConnectionString;

        public DatabaseFixture()
        {
            // Binding to port 0 makes the OS choose a free loopback port; the listener is stopped
            // again at once so the server process can bind that same port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // First throws InvalidOperationException when the test assembly has no
            // SqlServerStandIn metadata entry; backslashes in the stored path become forward
            // slashes before the path is passed to dotnet.
            string server = typeof(DatabaseFixture).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "SqlServerStandIn").Value.Replace('\\', '/');
            string schema = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HARDMonitor.sql");
            m_server = Process.Start(new ProcessStartInfo("dotnet", string.Format("\"{0}\" --port {1} --database \"{2}\" --schema \"{3}\"", server, port, m_databaseFile, schema))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // ReadLine blocks until the server writes its first line, so no test connects before
            // the server is up; if that line does not contain "listening", the fixture's
            // constructor fails.
            Assert.Contains("listening", m_server.StandardOutput.ReadLine());

            ConnectionString = "Data Source=127.0.0.1," + port + ";Initial Catalog=HARDMonitor;User ID=tests;Password=tests";
            // Settings.txt is written to the current directory. The 5-second log interval is what
            // the report tests use to turn stored values into per-second rates and to find gaps in
            // the data.
            File.WriteAllLines("Settings.txt", new[] { "Connection String = " + ConnectionString, "Log Interval = 5" });
        }

        public void Dispose()
        {
            // Waiting for the process to exit after Kill comes before the delete, so the server no
            // longer has the database file in use when it is removed.
            m_server.Kill();
            m_server.WaitForExit();
            File.Delete(m_databaseFile);
        }

        /// <summary>Runs SQL on the database beside the program, as the logging service would.</summary>
        public object Execute(string sql, params object[] nameValuePairs)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            using (SqlCommand command = new SqlCommand(sql, connection))
            {
                // The arguments alternate between names and values: ("@Moment", t, "@Cpu", 10.0)
                // adds two parameters. An odd count makes nameValuePairs[i + 1] throw
                // IndexOutOfRangeException. ExecuteScalar returns the first column of the first
                // row.
                for (int i = 0; i < nameValuePairs.Length; i += 2)
                    command.Parameters.AddWithValue((string)nameValuePairs[i], nameValuePairs[i + 1]);
                connection.Open();
                return command.ExecuteScalar();
            }
        }
    }

    /// <summary>
    /// Every test class marked [Collection("Database")] gets this one DatabaseFixture instance, and
    /// xUnit does not run those classes in parallel with each other.
    /// </summary>
    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }

    /// <summary>Reaches a form's controls and handlers, and answers the modal dialogs that a click opens.</summary>
    internal static class FormAccess
    {
        public static T Get<T>(object form, string fieldName)
        {
            // Only instance fields declared non-public on the form's runtime type are found; a
            // wrong name gives null from GetField, and the call then throws
            // NullReferenceException.
            return (T)form.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        public static void Call(object form, string methodName, params object[] arguments)
        {
            // An exception thrown inside the handler comes back wrapped in
            // TargetInvocationException.
            form.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, arguments);
        }

        /// <summary>Clicks a button whose handler shows a modal dialog, and lets <paramref name="answer"/> act on that dialog.</summary>
        public static void ClickAndAnswer(Button button, Func<Form, bool> answer)
        {
            // A WinForms Timer ticks on the UI thread, so it keeps firing inside the modal message
            // loop that PerformClick enters. Every 100 ms it offers each visible form to answer,
            // and it stops once answer returns true, meaning that answer handled a dialog.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // OpenForms is copied first because answer may close a form, which would change
                // the collection while it is being enumerated.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (form.Visible && answer(form))
                    {
                        timer.Stop();
                        return;
                    }
                }
            };
            timer.Start();
            button.PerformClick();
            // The timer also stops here for a click that opened no dialog, or a dialog that answer
            // never accepted.
            timer.Stop();
        }

        public static Button ButtonWithText(Control parent, string text)
        {
            // Only the direct children of parent are searched. The first button whose text matches
            // exactly is returned, or null if there is none.
            foreach (Control control in parent.Controls)
            {
                if (control is Button && control.Text == text)
                    return (Button)control;
            }
            return null;
        }
    }
}
