// Stand-in for Silverlight's System.Windows.ApplicationUnhandledExceptionEventArgs, which WPF
// lacks: the exception that reached the application, and whether a handler dealt with it.
using System;

namespace System.Windows
{
    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; set; }

        public bool Handled { get; set; }
    }
}
