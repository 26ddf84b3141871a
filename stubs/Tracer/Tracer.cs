// Stand-in for the SQL Server trace client (namespace MyCode) that Frm_Track starts: only the members the tray tool
// calls. Start() runs on a BackgroundWorker: it logs on to the server (SQL or Windows authentication), creates a
// server-side trace of RPC:Completed (and SQL:BatchCompleted when UsesBatch) with the TextData, DatabaseName and
// EventClass columns into a file (sp_trace_create/sp_trace_setevent/sp_trace_setstatus, leaving out its own
// connection), then reads the new rows of fn_trace_gettable every second and raises TraceUpdated for each on the
// starting thread. A failure (no server, no ALTER TRACE right) ends the worker and raises BackgroundError.
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.IO;
using System.Threading;

namespace MyCode
{
    public class TraceData
    {
        public string TextData { get; set; }
        public string DatabaseName { get; set; }
        public string EventClass { get; set; }
    }

    public class TraceEventArgs : EventArgs
    {
        public TraceData EventTraceData { get; private set; }

        public TraceEventArgs(TraceData data)
        {
            EventTraceData = data;
        }
    }

    public class Tracer
    {
        private const string AppName = "MyCode.Tracer";
        private readonly string server;
        public bool UsesIntegratedSecurity { get; set; }
        /// <summary>Kept as set: with Windows authentication SqlClient logs on as the Windows user either way.</summary>
        public bool UsesNTUserName { get; set; }
        public bool UsesBatch { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }

        public event EventHandler<TraceEventArgs> TraceUpdated;
        public event RunWorkerCompletedEventHandler BackgroundError;

        public Tracer(string server)
        {
            this.server = server;
        }

        public void Start()
        {
            BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true };
            worker.DoWork += (s, e) => Run(worker);
            worker.ProgressChanged += (s, e) =>
            {
                if (TraceUpdated != null) TraceUpdated(this, new TraceEventArgs((TraceData)e.UserState));
            };
            worker.RunWorkerCompleted += (s, e) =>
            {
                if (e.Error != null && BackgroundError != null) BackgroundError(this, e);
            };
            worker.RunWorkerAsync();
        }

        private void Run(BackgroundWorker worker)
        {
            SqlConnectionStringBuilder cs = new SqlConnectionStringBuilder { DataSource = server, InitialCatalog = "master", ApplicationName = AppName };
            if (UsesIntegratedSecurity)
            {
                cs.IntegratedSecurity = true;
            }
            else
            {
                cs.UserID = UserName;
                cs.Password = Password;
            }
            using (SqlConnection conn = new SqlConnection(cs.ConnectionString))
            {
                conn.Open();
                string file = Path.Combine(Path.GetTempPath(), "MyCodeTrace" + DateTime.Now.Ticks);
                SqlCommand create = new SqlCommand(
                    "declare @id int, @on bit, @size bigint; set @on = 1; set @size = 20; " +
                    "exec sp_trace_create @id output, 2, @file, @size, null; " +
                    "exec sp_trace_setevent @id, 10, 1, @on; exec sp_trace_setevent @id, 10, 27, @on; exec sp_trace_setevent @id, 10, 35, @on; " +
                    "if @batch = 1 begin exec sp_trace_setevent @id, 12, 1, @on; exec sp_trace_setevent @id, 12, 27, @on; exec sp_trace_setevent @id, 12, 35, @on; end " +
                    "exec sp_trace_setfilter @id, 10, 0, 7, @app; exec sp_trace_setstatus @id, 1;", conn);
                create.Parameters.AddWithValue("@file", file);
                create.Parameters.AddWithValue("@batch", UsesBatch);
                create.Parameters.AddWithValue("@app", AppName);
                create.ExecuteNonQuery();
                int seen = 0;
                while (true)
                {
                    Thread.Sleep(1000);
                    SqlCommand read = new SqlCommand("select EventClass, TextData, DatabaseName from fn_trace_gettable(@file, default) where EventClass in (10, 12)", conn);
                    read.Parameters.AddWithValue("@file", file + ".trc");
                    int row = 0;
                    using (SqlDataReader r = read.ExecuteReader())
                    {
                        while (r.Read())
                        {
                            if (row++ < seen) continue;
                            worker.ReportProgress(0, new TraceData
                            {
                                EventClass = r.GetInt32(0) == 10 ? "RPC:Completed" : "SQL:BatchCompleted",
                                TextData = r.IsDBNull(1) ? "" : r.GetString(1),
                                DatabaseName = r.IsDBNull(2) ? "" : r.GetString(2)
                            });
                        }
                    }
                    seen = row;
                }
            }
        }
    }
}
