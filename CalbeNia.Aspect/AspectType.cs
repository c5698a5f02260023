/*
 * Wraps a runtime Type and creates instances of it with Activator.CreateInstance, using either the
 * parameterless constructor or the one that matches the given arguments; subclasses override both
 * to change the argument list.
 */
using System;

namespace CalbeNia.Aspect
{
    public class AspectType
    {
        protected Type dynamicType;

        public Type DynamicType
        {
            get { return dynamicType; }
        }

        public AspectType(Type dynamicType)
        {
            this.dynamicType = dynamicType;
        }

        public virtual object CreateInstance()
        {
            return Activator.CreateInstance(dynamicType);
        }
        public virtual object CreateInstance(params object[] args)
        {
            return Activator.CreateInstance(dynamicType, args);
        }
    }
}
