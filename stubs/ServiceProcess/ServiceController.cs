// Stand-in for the Windows service manager (System.ServiceProcess.ServiceController), a host that can't be had here
// (Mono's GetServices() throws NotImplementedException). Only what the tray tool calls: the services are this
// machine's init scripts (/etc/init.d), each named by its file as ServiceName and DisplayName; Status asks
// `service NAME status` (exit code 0: running), Start() runs `service NAME start`, WaitForStatus asks Status until it
// is reached or the time is up.
using System.Diagnostics;
using System.IO;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        Running = 4
    }

    public class ServiceController
    {
        private const string ScriptFolder = "/etc/init.d";

        public ServiceController(string name)
        {
            ServiceName = name;
        }

        public string ServiceName { get; private set; }

        public string DisplayName
        {
            get { return ServiceName; }
        }

        public ServiceControllerStatus Status
        {
            get { return Service("status") == 0 ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped; }
        }

        public void Start()
        {
            if (Service("start") != 0)
            {
                throw new InvalidOperationException("Cannot start service " + ServiceName + ".");
            }
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            DateTime end = DateTime.Now + timeout;
            while (Status != desiredStatus)
            {
                if (DateTime.Now >= end)
                {
                    throw new TimeoutException("Service " + ServiceName + " did not reach " + desiredStatus + ".");
                }
                Threading.Thread.Sleep(250);
            }
        }

        public static ServiceController[] GetServices()
        {
            if (!Directory.Exists(ScriptFolder))
            {
                return new ServiceController[0];
            }
            string[] scripts = Directory.GetFiles(ScriptFolder);
            ServiceController[] services = new ServiceController[scripts.Length];
            for (int i = 0; i < scripts.Length; i++)
            {
                services[i] = new ServiceController(Path.GetFileName(scripts[i]));
            }
            return services;
        }

        private int Service(string command)
        {
            using (Process process = Process.Start(new ProcessStartInfo("service", ServiceName + " " + command) { UseShellExecute = false }))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}
