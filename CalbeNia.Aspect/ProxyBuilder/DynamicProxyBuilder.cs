using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace CalbeNia.Aspect.ProxyBuilder
{
    /// <summary>
    /// Defines a type that derives from a parent and implements interfaces, each redirected
    /// interface method calling a target method with the arguments its RedirectionParameters
    /// describe. Values and context objects live in fields that the constructors fill from the
    /// DynamicProxyType, in the order of its FieldInitializers.
    /// </summary>
    public class DynamicProxyBuilder
    {
        private AspectTypeBuilder typeBuilder;
        private Type parent;
        private List<FieldInitializer> initializers = new List<FieldInitializer>();

        public DynamicProxyBuilder(AspectContext context, string name, Type parent, params Type[] interfaces)
        {
            this.parent = parent;
            this.typeBuilder = context.DefineType(name, parent, interfaces);
        }

        /// <summary>
        /// An instance target is called on the first argument; a caller's parameter is taken by its
        /// zero-based index.
        /// </summary>
        public void Redirect(MethodInfo interfaceMethod, MethodInfo target, params RedirectionParameter[] parameters)
        {
            ILGenerator il = typeBuilder.CreateExplicitInterfaceMethod(interfaceMethod).GetILGenerator();
            ParameterInfo[] targetParameters = target.GetParameters();
            int first = target.IsStatic ? 0 : 1;

            for (int i = 0; i < parameters.Length; i++)
            {
                RedirectionParameter parameter = parameters[i];
                if (!parameter.IsExternal)
                {
                    il.Emit(OpCodes.Ldarg, (short)(parameter.InjectedParameter + 1));
                    continue;
                }
                Type fieldType = i < first ? target.DeclaringType : targetParameters[i - first].ParameterType;
                object value = parameter.IsContext
                    ? typeBuilder.Context.GetContextObject(parameter.InjectedContext)
                    : parameter.InjectedValue;
                FieldBuilder field = typeBuilder.CreatePrivateField("redirection" + initializers.Count, fieldType);
                initializers.Add(new FieldInitializer(field, value, parameter.IsContext));
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Ldfld, field);
            }
            il.Emit(target.IsStatic ? OpCodes.Call : OpCodes.Callvirt, target);
            if (target.ReturnType != typeof(void) && interfaceMethod.ReturnType == typeof(void))
            {
                il.Emit(OpCodes.Pop);
            }
            il.Emit(OpCodes.Ret);
        }

        /// <summary>
        /// Each constructor of the parent that a derived type may call gets one that takes the
        /// DynamicProxyType first, then the parent constructor's parameters.
        /// </summary>
        public DynamicProxyType Build()
        {
            FieldInitializer[] fields = initializers.ToArray();
            MethodInfo getValue = typeof(DynamicProxyType).GetMethod("GetFieldInitialValue");

            foreach (ConstructorInfo baseConstructor in parent.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (baseConstructor.IsPrivate || baseConstructor.IsAssembly)
                {
                    continue;
                }
                ParameterInfo[] baseParameters = baseConstructor.GetParameters();
                Type[] parameterTypes = new Type[baseParameters.Length + 1];
                parameterTypes[0] = typeof(DynamicProxyType);
                for (int i = 0; i < baseParameters.Length; i++)
                {
                    parameterTypes[i + 1] = baseParameters[i].ParameterType;
                }

                ILGenerator il = typeBuilder.CreateConstructor(parameterTypes).GetILGenerator();
                il.Emit(OpCodes.Ldarg_0);
                for (int i = 0; i < baseParameters.Length; i++)
                {
                    il.Emit(OpCodes.Ldarg, (short)(i + 2));
                }
                il.Emit(OpCodes.Call, baseConstructor);
                for (int i = 0; i < fields.Length; i++)
                {
                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Ldarg_1);
                    il.Emit(OpCodes.Ldc_I4, i);
                    il.Emit(OpCodes.Callvirt, getValue);
                    il.Emit(OpCodes.Unbox_Any, fields[i].Field.FieldType);
                    il.Emit(OpCodes.Stfld, fields[i].Field);
                }
                il.Emit(OpCodes.Ret);
            }
            return new DynamicProxyType(typeBuilder.FinalizeType(), fields);
        }
    }
}
