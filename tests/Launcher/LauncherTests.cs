/*
 * Runs the launcher end to end under mono and checks the text its processes print. Most tests go
 * through RunUntil: it starts the parent with a fresh loopback service address and a target
 * assembly, and reads the parent's output until an expected marker appears. It then takes the
 * launcher child's id from that output, sends Enter so the parent shuts down, and waits for both
 * processes to end. One test hosts the management service itself and starts the launcher directly;
 * another compiles a throwaway executable into the temp folder first.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text.RegularExpressions;
using CalbeNia.Process.Common.ProcessManagementReference;
using Microsoft.CSharp;
using Xunit;

namespace Enterprise.Tests.Launcher
{
    /// <summary>
    /// Runs the parent stand-in, which hosts the process-management service and starts the real
    /// launcher as its child, and reads what both print.
    /// </summary>
    public class LauncherTests
    {
        /// <summary>
        /// Folder the test assembly runs from. The parent, launcher and example executables are
        /// looked up here, so they must sit beside the tests.
        /// </summary>
        private static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;

        private static Process Start(string exe, string arguments)
        {
            // Each executable runs through mono with its full path quoted, so a folder with spaces
            // stays one argument. All three standard streams are redirected so tests can read
            // output and send Enter, which needs UseShellExecute off.
            return Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Dir, exe) + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
        }

        private static int FreePort()
        {
            // Binding port 0 lets the OS pick an unused loopback port. The listener is stopped at
            // once so the service can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Reads the parent's output up to the line that contains the text, presses Enter, and
        /// checks that the parent and its launcher child both end.
        /// </summary>
        private static string RunUntil(string expected, string target, params string[] method)
        {
            // Parent arguments are the address= setting with the fresh port, the quoted target
            // assembly path, then an optional type name and method name.
            var parent = Start("ProcessParent.exe", "address=http://127.0.0.1:" + FreePort() + "/pm \"" + target + "\" " + string.Join(" ", method));
            var output = "";
            string line;
            // The marker is tested before each read, so reading stops at the first line that
            // contains it. A null line, meaning the parent closed its output, also ends the loop.
            while (!output.Contains(expected) && (line = parent.StandardOutput.ReadLine()) != null)
            {
                output += line + "\n";
            }
            // If no 'started launcher process' line was read, Groups[1].Value is empty and
            // int.Parse throws, failing the test.
            var child = int.Parse(Regex.Match(output, @"started launcher process (\d+)").Groups[1].Value);
            // An empty line on the parent's standard input is what ends it; the parent then gets
            // 20 seconds to exit.
            parent.StandardInput.WriteLine();
            Assert.True(parent.WaitForExit(20000));
            // The child may outlive the parent briefly, so its id is polled every 100 ms for up to
            // 10 seconds. The assert after the loop fails if the id is still listed.
            var watch = Stopwatch.StartNew();
            while (Process.GetProcesses().Any(p => p.Id == child) && watch.ElapsedMilliseconds < 10000)
            {
                System.Threading.Thread.Sleep(100);
            }
            Assert.DoesNotContain(Process.GetProcesses(), p => p.Id == child);
            return output;
        }

        [Fact]
        public void RunsAnEntryPointWithParametersAndEndsWithTheParent()
        {
            // No type or method is passed, so the launcher runs the example's Main, which reports
            // null args.
            var output = RunUntil("LaunchedExample: Main ran", Path.Combine(Dir, "LaunchedExample.exe"));

            Assert.Contains("child-1 asks for its startup context", output);
            Assert.Contains("LaunchedExample: Main ran (args: null)", output);
        }

        [Fact]
        public void FindsAnAssemblyNamedWithoutAFolderBesideTheLauncher()
        {
            // The service is hosted here instead of in the parent, with an AssemblyName that has
            // no folder. The launcher must therefore find the file next to its own executable.
            var address = "http://127.0.0.1:" + FreePort() + "/pm";
            var context = new ProcessManagementStartupContext { AssemblyName = "LaunchedExample.exe" };
            var host = new ServiceHost(new ProcessParent.ProcessManagementService(context), new Uri(address));
            host.AddServiceEndpoint(typeof(IProcessManagementService), new BasicHttpBinding(), "");
            host.Open();
            // Launcher arguments are the service address, the child name and this test process's
            // id.
            var launcher = Start("CalbeNia.Process.Launcher.exe", address + " child-1 " + Process.GetCurrentProcess().Id);
            try
            {
                Assert.Equal("LaunchedExample: Main ran (args: null)", launcher.StandardOutput.ReadLine());
            }
            finally
            {
                // The launcher is killed only if it is still running. The host is aborted rather
                // than closed, so teardown does not wait on open calls.
                if (!launcher.HasExited) launcher.Kill();
                host.Abort();
            }
        }

        [Fact]
        public void RunsAnEntryPointWithoutParameters()
        {
            // A unique temp name keeps repeated or parallel runs from clashing over the compiled
            // file.
            var path = Path.Combine(Path.GetTempPath(), "noargs-" + Guid.NewGuid() + ".exe");
            // The compiled Main takes no parameters, which covers an entry point without a
            // string[] argument.
            var result = new CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters { GenerateExecutable = true, OutputAssembly = path },
                "class P { static void Main() { System.Console.WriteLine(\"no-argument Main ran\"); } }");
            Assert.Empty(result.Errors);

            Assert.Contains("no-argument Main ran", RunUntil("no-argument Main ran", path));
        }

        [Fact]
        public void RunsANamedPublicStaticMethod()
        {
            // Passing a type and a method name makes the launcher call Program.Run instead of
            // Main.
            var output = RunUntil("LaunchedExample: Run ran", Path.Combine(Dir, "LaunchedExample.exe"), "LaunchedExample.Program", "Run");

            Assert.DoesNotContain("Main ran", output);
        }

        [Fact]
        public void ReportsAnUnhandledExceptionToTheParent()
        {
            // The run waits for the parent's child-ended line so that the failure report is read
            // first. Reflection invocation wraps the exception thrown by Fail in
            // TargetInvocationException.
            var output = RunUntil("[parent] child ended", Path.Combine(Dir, "LaunchedExample.exe"), "LaunchedExample.Program", "Fail");

            Assert.Contains("message from child-1: Unhandled exception: System.Reflection.TargetInvocationException", output);
            Assert.Contains("LaunchedExample failed on purpose", output);
        }

        [Fact]
        public void FewerThanThreeArgumentsIsAnIncorrectInvocation()
        {
            // Only two arguments are given, so the launcher is expected to stop before it contacts
            // port 1.
            var launcher = Start("CalbeNia.Process.Launcher.exe", "http://127.0.0.1:1/pm child-1");
            // Standard error is read to its end before WaitForExit, which keeps the child from
            // blocking on a full pipe.
            var error = launcher.StandardError.ReadToEnd();
            launcher.WaitForExit();

            Assert.NotEqual(0, launcher.ExitCode);
            Assert.Contains("No arguments specified, incorrect invocation", error);
        }
    }
}
