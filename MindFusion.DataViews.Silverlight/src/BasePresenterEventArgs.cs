/*
 * Event data that carries a BasePresenter, set once by the constructor and read-only to other code
 * afterwards.
 */
namespace MindFusion.DataViews.Silverlight
{
    public class BasePresenterEventArgs : 
        System.EventArgs
    {
        
        public BasePresenterEventArgs(BasePresenter presenter)
        {
            Presenter = presenter;
        }

        public BasePresenter Presenter
        {
            get;
            private set;
        }
    }
}
