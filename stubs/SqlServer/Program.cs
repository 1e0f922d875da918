// Stand-in for SQL Server: listens on 127.0.0.1 and serves System.Data.SqlClient from a SQLite database file.
// Settings: --port (14330), --database (hardmonitor.db), --schema (a T-SQL script run when the database file is new).
using System.Net;
using System.Net.Sockets;

namespace SqlServerStandIn;

static class Program
{
    static void Main(string[] args)
    {
        Dictionary<string, string> settings = new Dictionary<string, string> { { "--port", "14330" }, { "--database", "hardmonitor.db" }, { "--schema", null } };
        for (int i = 0; i + 1 < args.Length; i += 2)
            settings[args[i]] = args[i + 1];

        bool isNewDatabase = !File.Exists(settings["--database"]);
        SqlEngine engine = new SqlEngine(settings["--database"]);
        if (isNewDatabase && settings["--schema"] != null)
            engine.RunScript(File.ReadAllText(settings["--schema"]));

        TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(settings["--port"]));
        listener.Start();
        Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + settings["--port"] + ", database " + Path.GetFullPath(settings["--database"]));
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(new TdsSession(client, engine).Run) { IsBackground = true }.Start();
        }
    }
}
