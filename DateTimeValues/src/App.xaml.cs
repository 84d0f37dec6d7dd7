/*
 * Hosts the Silverlight application. The constructor wires the startup, exit and
 * unhandled-exception handlers and then loads App.xaml. On startup a MainPage becomes the root
 * visual. Errors that escape while no debugger is attached are reported as a JavaScript error in
 * the hosting page.
 */
namespace DateTimeValues
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Browser;

    public class App : Application
    {
        private bool _contentLoaded;

        public App()
        {
            base.Startup += new StartupEventHandler(this.Application_Startup);
            base.Exit += new EventHandler(this.Application_Exit);
            base.UnhandledException += new EventHandler<ApplicationUnhandledExceptionEventArgs>(this.Application_UnhandledException);
            this.InitializeComponent();
        }

        private void Application_Exit(object o, EventArgs e)
        {
        }

        private void Application_Startup(object o, StartupEventArgs e)
        {
            this.RootVisual = new MainPage();
        }

        /// <summary>
        /// Outside a debugger the exception is marked handled so the application keeps running, and
        /// the report is queued on the dispatcher instead of being sent from inside the handler.
        /// </summary>
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (!Debugger.IsAttached)
            {
                e.Handled = true;
                Deployment.Current.Dispatcher.BeginInvoke(new Action<ApplicationUnhandledExceptionEventArgs>(this.ReportErrorToDOM), new object[] { e });
            }
        }

        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (!this._contentLoaded)
            {
                this._contentLoaded = true;
                Application.LoadComponent(this, new Uri("/DateTimeValues;component/App.xaml", UriKind.Relative));
            }
        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string str = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Double quotes become single quotes and CRLF becomes a literal backslash-n so the
                // text cannot end the double-quoted script literal built below; any failure while
                // reporting is swallowed.
                str = str.Replace('"', '\'').Replace("\r\n", @"\n");
                HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + str + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
