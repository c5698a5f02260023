using System;

namespace LaunchedExample
{
    /// <summary>
    /// Run by CalbeNia.Process.Launcher: its entry point, or a named public static method.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Console.WriteLine("LaunchedExample: Main ran (args: {0})", args == null ? "null" : string.Join(" ", args));
        }

        public static void Run()
        {
            Console.WriteLine("LaunchedExample: Run ran");
        }

        public static void Fail()
        {
            throw new InvalidOperationException("LaunchedExample failed on purpose");
        }
    }
}
