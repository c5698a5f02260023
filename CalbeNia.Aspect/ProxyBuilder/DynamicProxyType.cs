/*
 * Type handle for a generated proxy whose constructors take the DynamicProxyType as their first
 * argument, so the new object can call GetFieldInitialValue to fetch field start values by index.
 * CreateInstance puts this in front of whatever arguments the caller passes, e.g. (a, b) becomes
 * (this, a, b).
 */
using System;

namespace CalbeNia.Aspect.ProxyBuilder
{
    public class DynamicProxyType : AspectType
    {
        private readonly FieldInitializer[] initializers;

        internal DynamicProxyType(Type dynamicType, FieldInitializer[] initializers)
            : base(dynamicType)
        {
            this.initializers = initializers;
        }

        public override object CreateInstance()
        {
            return base.CreateInstance(this);
        }
        public override object CreateInstance(params object[] args)
        {
            if (args == null || args.Length < 1)
            {
                return CreateInstance();
            }
            
            object[] values = new object[args.Length + 1];
            values[0] = this;
            Array.Copy(args, 0, values, 1, args.Length);
            return base.CreateInstance(values);
        }

        public object GetFieldInitialValue(int index)
        {
            return initializers[index].Value;
        }
    }
}
