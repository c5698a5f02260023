/*
 * Pairs a field being emitted on a TypeBuilder with a value and an IsContext flag, all settable
 * after construction. DynamicProxyType keeps an array of these and hands out an entry's Value by
 * its index; the field and the flag are only stored here.
 */
using System.Reflection.Emit;

namespace CalbeNia.Aspect.ProxyBuilder
{
    public class FieldInitializer
    {
        private FieldBuilder field;
        private object fieldValue;
        private bool isContext;

        public FieldBuilder Field
        {
            get { return field; }
            set { field = value; }
        }

        public object Value
        {
            get { return fieldValue; }
            set { fieldValue = value; }
        }

        public bool IsContext
        {
            get { return isContext; }
            set { isContext = value; }
        }
        public FieldInitializer() { }
        public FieldInitializer(FieldBuilder field, object fieldValue)
            : this()
        {
            this.field = field;
            this.fieldValue = fieldValue;            
        }
        public FieldInitializer(FieldBuilder field, object fieldValue, bool isContext)
            : this(field, fieldValue)
        {
            this.isContext = isContext;
        }
    }
}
