using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace CalbeNia.Aspect
{
    /// <summary>
    /// The dynamic assembly and module that aspect types are defined in, and the named objects
    /// that built types may be handed through RedirectionParameter.InjectContextObject.
    /// </summary>
    public class AspectContext
    {
        private AssemblyBuilder assembly;
        private ModuleBuilder module;
        private Dictionary<string, object> contextObjects = new Dictionary<string, object>();

        public AssemblyBuilder Assembly
        {
            get { return assembly; }
        }

        public ModuleBuilder Module
        {
            get { return module; }
        }

        public AspectContext(string name)
        {
            assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(name), AssemblyBuilderAccess.Run);
            module = assembly.DefineDynamicModule(name);
        }

        public void SetContextObject(string name, object value)
        {
            contextObjects[name] = value;
        }
        /// <summary>
        /// Throws KeyNotFoundException for a name that was never set.
        /// </summary>
        public object GetContextObject(string name)
        {
            return contextObjects[name];
        }

        public AspectTypeBuilder DefineType(string name, Type parent, params Type[] interfaces)
        {
            return new AspectTypeBuilder(this, module.DefineType(name, TypeAttributes.Public | TypeAttributes.Class, parent, interfaces));
        }
    }
}
