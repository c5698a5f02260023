/*
 * Builds types at run time through the CalbeNia.Aspect API and calls them through the interfaces
 * they implement. One test defines a type by hand with AspectContext.DefineType, emits the IL of
 * an explicit interface getter and instantiates the finished type. The other two let
 * DynamicProxyBuilder generate interface methods that forward to a static method. The arguments of
 * that method come from fixed values, from the caller's parameters, or from context objects that
 * were set on the AspectContext before Build.
 */
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using CalbeNia.Aspect;
using CalbeNia.Aspect.ProxyBuilder;
using CalbeNia.Tests;
using Xunit;

namespace Enterprise.Tests.Aspect
{
    public interface IGreeter
    {
        string Greet(string name, int times);
    }

    public class Named
    {
        public readonly string Name;
        public Named(string name) { Name = name; }
    }

    public class ProxyTests
    {
        /// <summary>
        /// Redirect target for IGreeter.Greet. Appending times to log lets the test see that the
        /// injected context object is the same StringBuilder it registered.
        /// </summary>
        public static string Join(string greeting, int times, StringBuilder log)
        {
            log.Append(times);
            return greeting + " x" + times;
        }

        [Fact]
        public void AspectTypeBuilderDefinesTypeThatAspectTypeInstantiates()
        {
            var context = new AspectContext("BuiltTypes");
            var builder = context.DefineType("Built.ExampleFace", typeof(object), typeof(IExampleFace));
            // Gives AspectType.CreateInstance a parameterless constructor to call on the finalized
            // type.
            builder.CreateDefaultConstructor();
            var il = builder.CreateExplicitInterfaceMethod(typeof(IExampleFace).GetProperty("Example1").GetGetMethod()).GetILGenerator();
            il.Emit(OpCodes.Ldstr, "built");
            il.Emit(OpCodes.Ret);

            var face = (IExampleFace)new AspectType(builder.FinalizeType()).CreateInstance();

            Assert.Equal("built", face.Example1);
        }

        [Fact]
        public void ProxyRedirectsInterfaceMethodAndPassesParentConstructorArguments()
        {
            var builder = new DynamicProxyBuilder(new AspectContext("Proxies1"), "Proxy.Face", typeof(Named), typeof(IExampleFace));
            // Concat receives the fixed values "re" and "directed", so Example1 returns
            // "redirected" whatever the proxy holds. The "parent" argument of CreateInstance goes
            // to the constructor of Named, the proxy's parent type.
            builder.Redirect(typeof(IExampleFace).GetProperty("Example1").GetGetMethod(),
                typeof(string).GetMethod("Concat", new[] { typeof(string), typeof(string) }),
                RedirectionParameter.InjectValue("re"), RedirectionParameter.InjectValue("directed"));
            DynamicProxyType type = builder.Build();

            var proxy = type.CreateInstance("parent");

            Assert.Equal("redirected", ((IExampleFace)proxy).Example1);
            Assert.Equal("parent", ((Named)proxy).Name);
        }

        [Fact]
        public void ProxyArgumentsComeFromValueCallerParameterAndContextObject()
        {
            var context = new AspectContext("Proxies2");
            var log = new StringBuilder();
            context.SetContextObject("log", log);
            var builder = new DynamicProxyBuilder(context, "Proxy.Greeter", typeof(object), typeof(IGreeter));
            // InjectParameter(1) picks times, counting from 0, so "ignored" never reaches Join.
            // Join gets "hello", 3 and log, giving "hello x3" and a log of "3". The injected value
            // and the context object are held in fields 0 and 1; the caller's parameter takes no
            // field slot.
            builder.Redirect(typeof(IGreeter).GetMethod("Greet"), typeof(ProxyTests).GetMethod("Join"),
                RedirectionParameter.InjectValue("hello"), RedirectionParameter.InjectParameter(1), RedirectionParameter.InjectContextObject("log"));
            var type = builder.Build();

            var greeter = (IGreeter)type.CreateInstance();

            Assert.Equal("hello x3", greeter.Greet("ignored", 3));
            Assert.Equal("3", log.ToString());
            Assert.Equal("hello", type.GetFieldInitialValue(0));
            Assert.Same(log, type.GetFieldInitialValue(1));
        }
    }
}
