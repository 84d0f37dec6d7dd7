// Stand-in for Silverlight's System.Windows.Deployment, which WPF lacks. The application uses
// only Deployment.Current.Dispatcher, the dispatcher of the thread the application runs on.
namespace System.Windows
{
    public class Deployment : DependencyObject
    {
        private static Deployment current;

        /// <summary>
        /// Gets the deployment of the running application, created on its thread at first use.
        /// </summary>
        public static Deployment Current
        {
            get
            {
                if (current == null)
                    current = new Deployment();
                return current;
            }
        }
    }
}
