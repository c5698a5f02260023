using System;
using System.Windows.Forms;

namespace LannoLin.Logmail.Presentation.Utils
{
    /// <summary>
    /// Shows a cursor on a control until disposed, then puts back the one it had.
    /// </summary>
    public sealed class ScopedCursor : IDisposable
    {
        private readonly Control control;
        private readonly Cursor previous;

        public ScopedCursor(Control control, Cursor cursor)
        {
            this.control = control;
            this.previous = control.Cursor;
            control.Cursor = cursor;
        }

        public void Dispose()
        {
            control.Cursor = previous;
        }
    }
}
