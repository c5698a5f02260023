/*
 * Describes where one argument comes from, and is built only through three factories, each setting
 * a different source: a fixed object, a parameter index or a context name.
 */
namespace CalbeNia.Aspect.ProxyBuilder
{
    public class RedirectionParameter
    {
        private object injectedValue = null;
        /// <summary>
        /// Payloads left unused keep their defaults, e.g. InjectValue leaves InjectedParameter at
        /// 0, which is a valid index, so read it only when neither flag is set.
        /// </summary>
        private int injectedParameter = 0;
        private bool external;
        private bool context;
        private string injectedContext;
        /// <summary>
        /// Stays -1 until a caller assigns it, since none of the factories sets it.
        /// </summary>
        private int position = -1;

        public int Position
        {
            get { return position; }
            set { position = value; }
        }
        public object InjectedValue
        {
            get { return injectedValue; }
        }
        public int InjectedParameter
        {
            get { return injectedParameter; }
        }
        public string InjectedContext
        {
            get { return injectedContext; }
        }
        internal bool IsExternal
        {
            get { return external; }
        }
        internal bool IsContext
        {
            get { return context; }
        }

        /// <summary>
        /// The flags tell the sources apart: a fixed value is external but not context, a parameter
        /// index is neither, and a context name is both.
        /// </summary>
        private RedirectionParameter(bool external, bool context)
        {
            this.external = external;
            this.context = context;
        }
        
        public static RedirectionParameter InjectValue(object value)
        {
            return new RedirectionParameter(true, false) { injectedValue = value };
        }
        public static RedirectionParameter InjectParameter(int index)
        {
            return new RedirectionParameter(false, false) { injectedParameter = index };
        }
        public static RedirectionParameter InjectContextObject(string name)
        {
            return new RedirectionParameter(true, true) { injectedContext = name };
        }
    }
}
