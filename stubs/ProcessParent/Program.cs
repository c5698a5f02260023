// Stand-in for the parent program that manages CalbeNia processes, which is not part of this
// project: it hosts the process-management service on 127.0.0.1, serves the startup context given
// on its command line, prints every message its child posts, and starts CalbeNia.Process.Launcher
// as that child. It ends when the child ends or Enter is pressed.
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Linq;
using System.Threading;
using CalbeNia.Process.Common.ProcessManagementReference;

namespace ProcessParent
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class ProcessManagementService : IProcessManagementService
    {
        private readonly ProcessManagementStartupContext context;

        public ProcessManagementService(ProcessManagementStartupContext context)
        {
            this.context = context;
        }

        public ProcessManagementStartupContext GetStartupContext(string clientId)
        {
            Console.WriteLine("[parent] {0} asks for its startup context", clientId);
            return context;
        }

        public void PostMessage(string clientId, string message)
        {
            Console.WriteLine("[parent] message from {0}: {1}", clientId, message);
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            string address = ConfigurationManager.AppSettings["ProcessManagementAddress"];
            if (args.Length > 0 && args[0].StartsWith("address="))
            {
                address = args[0].Substring("address=".Length);
                args = new ArraySegment<string>(args, 1, args.Length - 1).ToArray();
            }
            if (args.Length != 1 && args.Length != 3)
            {
                Console.Error.WriteLine("usage: ProcessParent.exe [address=URL] ASSEMBLY [TYPE METHOD]");
                return 2;
            }

            var context = new ProcessManagementStartupContext
            {
                AssemblyName = Path.GetFullPath(args[0]),
                EntryPointType = args.Length == 3 ? args[1] : null,
                EntryPointMethod = args.Length == 3 ? args[2] : null,
            };
            var host = new ServiceHost(new ProcessManagementService(context), new Uri(address));
            host.AddServiceEndpoint(typeof(IProcessManagementService), new BasicHttpBinding(), "");
            host.Open();
            Console.WriteLine("[parent] process-management service at {0}", address);

            string launcher = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["LauncherPath"]);
            string launcherArgs = string.Format("\"{0}\" child-1 {1}", address, Process.GetCurrentProcess().Id);
            bool mono = Type.GetType("Mono.Runtime") != null;
            var child = Process.Start(new ProcessStartInfo(mono ? "mono" : launcher, mono ? "\"" + launcher + "\" " + launcherArgs : launcherArgs)
            {
                UseShellExecute = false
            });
            Console.WriteLine("[parent] started launcher process {0}; press Enter to end", child.Id);

            var enter = new Thread(() => Console.ReadLine()) { IsBackground = true };
            enter.Start();
            while (enter.IsAlive && !child.HasExited)
            {
                Thread.Sleep(100);
            }
            Console.WriteLine(child.HasExited ? "[parent] child ended" : "[parent] ending");
            // Exit rather than close the host: the child has what it needs, and Mono's HTTP
            // listener complains when closed.
            Environment.Exit(0);
            return 0;
        }
    }
}
