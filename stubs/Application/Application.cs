// Stand-in for the application surface of Silverlight's System.Windows.Application that WPF's
// Application lacks: RootVisual, UnhandledException and an Exit event of type EventHandler. It is
// declared in the application's namespace, so App (App.xaml.cs) derives from it unchanged. The
// root visual becomes what the main window shows, and exceptions that reach the dispatcher are
// raised as UnhandledException.
using System;
using System.Windows;
using System.Windows.Threading;

namespace DateTimeValues
{
    public class Application : System.Windows.Application
    {
        public Application()
        {
            DispatcherUnhandledException += OnDispatcherUnhandledException;
            base.Exit += OnExit;
        }

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public new event EventHandler Exit;

        /// <summary>
        /// Gets or sets the element the application shows.
        /// </summary>
        public UIElement RootVisual
        {
            get { return MainWindow != null ? MainWindow.Content as UIElement : null; }
            set
            {
                if (MainWindow == null)
                    MainWindow = new Window();
                MainWindow.Content = value;
                MainWindow.Show();
            }
        }

        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            EventHandler<ApplicationUnhandledExceptionEventArgs> handler = UnhandledException;
            if (handler == null)
                return;
            ApplicationUnhandledExceptionEventArgs args = new ApplicationUnhandledExceptionEventArgs(e.Exception, e.Handled);
            handler(this, args);
            e.Handled = args.Handled;
        }

        private void OnExit(object sender, ExitEventArgs e)
        {
            EventHandler handler = Exit;
            if (handler != null)
                handler(this, e);
        }
    }
}
