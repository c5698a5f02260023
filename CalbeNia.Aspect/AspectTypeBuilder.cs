/*
 * A thin layer over a Reflection.Emit TypeBuilder that keeps the AspectContext it was made for and
 * adds shorthands for defining constructors, methods and fields. A method can be defined from
 * scratch or copied from an existing MethodInfo's name, return type and parameter types. Interface
 * methods lose the Abstract flag so they can be given a body, and the explicit variant also maps
 * the new method onto the interface method. FinalizeType bakes the TypeBuilder into a runtime
 * Type, so it must come last, after every member has been defined and given its IL.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace CalbeNia.Aspect
{
    public class AspectTypeBuilder
    {
        private TypeBuilder builder;
        private AspectContext context;

        public TypeBuilder Builder
        {
            get { return builder; }
        }

        public AspectContext Context
        {
            get { return context; }
        }

        public AspectTypeBuilder(AspectContext context, TypeBuilder builder)
        {
            this.context = context;
            this.builder = builder;
        }

        public Type FinalizeType()
        {
            return builder.CreateType();
        }

        public ConstructorBuilder CreateDefaultConstructor(MethodAttributes attributes)
        {
            return builder.DefineDefaultConstructor(attributes);
        }
        /// <summary>
        /// Defines a public parameterless constructor whose body only calls the base type's
        /// parameterless constructor.
        /// </summary>
        public ConstructorBuilder CreateDefaultConstructor()
        {
            return builder.DefineDefaultConstructor(MethodAttributes.Public);
        }
        public ConstructorBuilder CreateDefaultPrivateConstructor()
        {
            return CreateDefaultConstructor(MethodAttributes.Private);
        }

        public ConstructorBuilder CreateConstructor(MethodAttributes attributes, params Type[] parameterTypes)
        {
            return builder.DefineConstructor(attributes, CallingConventions.Standard, parameterTypes);
        }
        public ConstructorBuilder CreatePrivateConstructor(params Type[] parameterTypes)
        {
            return CreateConstructor(MethodAttributes.Private, parameterTypes);
        }
        public ConstructorBuilder CreateConstructor(params Type[] parameterTypes)
        {
            return CreateConstructor(MethodAttributes.Public, parameterTypes);
        }

        public MethodBuilder CreateMethod(string name, MethodAttributes attributes, Type returnType, params Type[] parameterTypes)
        {
            return builder.DefineMethod(name, attributes, returnType, parameterTypes);
        }
        /// <summary>
        /// Copies only each parameter's type, in declaration order; parameter names, modifiers and
        /// attributes are not carried over. A method with no parameters gives an empty array.
        /// </summary>
        protected Type[] GetMethodParameters(MethodInfo signature)
        {
            ParameterInfo[] parameters = signature.GetParameters();

            Type[] parameterTypes = new Type[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                parameterTypes[i] = parameters[i].ParameterType;
            }
            return parameterTypes;
        }
        public MethodBuilder CreateMethod(MethodInfo signature, MethodAttributes targetAttributes)
        {
            return CreateMethod(signature.Name, targetAttributes, signature.ReturnType, GetMethodParameters(signature));
        }
        public MethodBuilder CreateMethod(MethodInfo signature)
        {
            return CreateMethod(signature.Name, signature.Attributes, signature.ReturnType, GetMethodParameters(signature));
        }
        public MethodBuilder CreateInterfaceMethod(MethodInfo interfaceMethod)
        {
            // Interface methods carry the Abstract flag, and a class method defined with that flag
            // cannot have an IL body, so it is cleared here.
            return CreateMethod(interfaceMethod.Name, interfaceMethod.Attributes & ~MethodAttributes.Abstract, interfaceMethod.ReturnType, GetMethodParameters(interfaceMethod));
        }
        public MethodBuilder CreateExplicitInterfaceMethod(MethodInfo interfaceMethod)
        {
            MethodBuilder methodBuilder = CreateInterfaceMethod(interfaceMethod);

            // Ties the new method to the interface method's slot, so the type implements that
            // method even when the name or visibility differ.
            builder.DefineMethodOverride(methodBuilder, interfaceMethod);

            return methodBuilder;
        }

        public FieldBuilder CreateField(string name, Type fieldType, FieldAttributes attributes)
        {
            return builder.DefineField(name, fieldType, attributes);
        }
        public FieldBuilder CreateField(FieldInfo fieldInfo)
        {
            return CreateField(fieldInfo.Name, fieldInfo.FieldType, fieldInfo.Attributes);
        }
        public FieldBuilder CreatePrivateField(string name, Type fieldType)
        {
            return CreateField(name, fieldType, FieldAttributes.Private);
        }
    }
}
