/*
 * Exercises two parts of the CalbeNia.Aspect library on the console. It first walks the IL of
 * OpcodeEncoding.Branch one instruction at a time. It then builds a proxy type on object that
 * implements IGreeter and forwards Greet to the static Greeting method. The redirection fills
 * Greeting's parameters from a fixed value, the call's first argument and a context object
 * registered on the AspectContext.
 */
using System;
using System.IO;
using CalbeNia.Aspect;
using CalbeNia.Aspect.Decoder;
using CalbeNia.Aspect.ProxyBuilder;
using CalbeNia.Tests;

namespace AspectExample
{
    public interface IGreeter
    {
        string Greet(string name);
    }

    public static class Program
    {
        public static string Greeting(string greeting, string name, TextWriter log)
        {
            log.WriteLine("  (context object reached by the proxy)");
            return greeting + ", " + name + "!";
        }

        public static void Main()
        {
            Console.WriteLine("OpcodeEncoding.Branch decoded by ILDecoder:");
            var decoder = new ILDecoder(typeof(OpcodeEncoding).GetMethod("Branch"));
            // NextInstruction returns null after the last instruction, which ends the loop.
            for (var instruction = decoder.NextInstruction(); instruction != null; instruction = decoder.NextInstruction())
            {
                Console.WriteLine("  IL_{0:x4} #{1,-2} {2} {3}", instruction.Offset, instruction.Address, instruction.OpCode.Name, instruction.Operand);
            }

            var context = new AspectContext("AspectExample.Proxies");
            context.SetContextObject("log", Console.Out);
            var builder = new DynamicProxyBuilder(context, "AspectExample.GreeterProxy", typeof(object), typeof(IGreeter));
            // The three RedirectionParameters feed greeting, name and log in that order. So
            // Greet("world") runs Greeting("Hello", "world", Console.Out), which prints the
            // context line and returns "Hello, world!".
            builder.Redirect(typeof(IGreeter).GetMethod("Greet"), typeof(Program).GetMethod("Greeting"),
                RedirectionParameter.InjectValue("Hello"),
                RedirectionParameter.InjectParameter(0),
                RedirectionParameter.InjectContextObject("log"));
            var greeter = (IGreeter)builder.Build().CreateInstance();

            Console.WriteLine("Proxy call Greet(\"world\"):");
            Console.WriteLine("  " + greeter.Greet("world"));
        }
    }
}
