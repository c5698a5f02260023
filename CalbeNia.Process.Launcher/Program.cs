/*
 * Hosts another assembly in this process, as described by a startup context. After checking for at
 * least three arguments, it starts a background watcher that exits the process once the process
 * whose id is the third argument has exited. It then initializes the management information from
 * the first two arguments and loads the assembly. It invokes either the assembly's entry point or
 * a named public static method. Unhandled exceptions are reported to the management client, and
 * the main thread then idles.
 */
using CalbeNia.Process.Common.Information;
using CalbeNia.Process.Common.ProcessManagementReference;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace CalbeNia.Process.Launcher
{
    static class Program
    {
        /// <summary>
        /// Set from the third argument before the watcher thread starts, which is the only reader.
        /// </summary>
        private static int processParentId;
        private static Thread processWatcher;

        [STAThread]
        static void Main(string[] args)
        {
            if (args == null || args.Length < 3) 
            {
                Trace.WriteLine("No arguments specified, incorrect invocation");
                throw new Exception("No arguments specified, incorrect invocation");
            }

            processParentId = int.Parse(args[2]);

            // Started before initialization and loading, so the process follows its parent even
            // while those steps or the hosted code are running; as a background thread it does not
            // itself keep the process alive.
            processWatcher = new Thread(ProcessWatcher);
            processWatcher.IsBackground = true;
            processWatcher.Start();

            ProcessManagementInformation.Initialize(args[0], args[1]);
            ProcessManagementStartupContext context = ProcessManagementInformation.StartupContext;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            var assemblyFilePath = context.AssemblyName;
            // A name without Path.PathSeparator is treated as relative to the launcher's
            // directory, e.g. "Worker.dll" becomes that directory combined with "Worker.dll".
            if (!assemblyFilePath.Contains(Path.PathSeparator))
            {
                assemblyFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), assemblyFilePath);
            }

            Assembly loadedAssembly = Assembly.LoadFile(assemblyFilePath);
            if (string.IsNullOrEmpty(context.EntryPointType))
            {
                var parameters = loadedAssembly.EntryPoint.GetParameters();
                if (parameters == null || parameters.Length < 1)
                {
                    loadedAssembly.EntryPoint.Invoke(null, null);
                }
                else
                {
                    // Each parameter gets a default value: null for reference types and a
                    // zero-initialized instance for value types, so a Main(string[] args) receives
                    // null.
                    var items = new object[parameters.Length];
                    for(int i = 0; i < items.Length; i++)
                    {
                        if (parameters[i].ParameterType.IsValueType == false)
                        {
                            items[i] = null;
                        }
                        else
                        {
                            items[i] = Activator.CreateInstance(parameters[i].ParameterType);
                        }
                    }

                    loadedAssembly.EntryPoint.Invoke(null, items);
                }
            }
            else
            {
                // Only a public static method of a type in the loaded assembly is found, and it is
                // invoked with no arguments.
                loadedAssembly.GetType(context.EntryPointType).GetMethod(context.EntryPointMethod, BindingFlags.Public | BindingFlags.Static).Invoke(null, null);
            }

            // Keeps the process alive after the hosted code returns; only the watcher's
            // Environment.Exit or an outside termination ends it.
            while(true)
            {
                Thread.Sleep(1000);
            }
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // Any failure while posting is swallowed so the handler itself never throws.
                ProcessManagementInformation.Client.PostMessage(ProcessManagementInformation.ClientId, "Unhandled exception: " + e.ExceptionObject);
            }
            catch { }
        }

        private static void ProcessWatcher()
        {
            var parent = System.Diagnostics.Process.GetProcessById(processParentId);
            // Polled, since Mono's WaitForExit returns at once for a process that is not a child.
            while (parent != null && parent.HasExited == false)
            {
                Thread.Sleep(250);
            }

            // Exit code is 0 whatever state the hosted code is in.
            Environment.Exit(0);
        }
    }
}
