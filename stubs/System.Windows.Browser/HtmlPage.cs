// Stand-in for Silverlight's System.Windows.Browser.HtmlPage: a Silverlight application runs in a
// browser page whose window can evaluate script. There is no browser here, so the script goes to
// the error output, where a browser would show it.
using System;

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        private static readonly HtmlWindow window = new HtmlWindow();

        public static HtmlWindow Window
        {
            get { return window; }
        }
    }

    public class HtmlWindow
    {
        /// <summary>
        /// Hands the script to the host; it returns no result.
        /// </summary>
        public object Eval(string code)
        {
            Console.Error.WriteLine(code);
            return null;
        }
    }
}
