/*
 * Gathers objects and, on Dispose, hands each to MarshalUtils.MaybeReleaseComObject, newest first,
 * emptying the stack so a repeated Dispose releases nothing twice.
 */
namespace LannoLin.Logmail.Business.Utils
{
    using System;
    using System.Collections.Generic;

    public class ComCleaner : IDisposable
    {
        /// <summary>
        /// A stack makes release run in reverse order of Add.
        /// </summary>
        private Stack<Object> comObjects = new Stack<object>();

        public ComCleaner()
        {
        }

        public void Add(Object o)
        {
            this.comObjects.Push(o);
        }

        public void Dispose()
        {
            if (comObjects != null)
            {
                while(comObjects.Count > 0)
                {
                    object comObject = comObjects.Pop();

                    MarshalUtils.MaybeReleaseComObject(comObject);
                }
            }
        }
    }
}
