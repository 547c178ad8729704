using System.Collections.Generic;

namespace OBVELIX.ViewModel.Observer
{
    /// <summary>
    /// Base for foreground requests: besides the one-shot receive listeners of ObBackGround it keeps
    /// one-shot listeners that hide the loading indicator when the request ends.
    /// </summary>
    public abstract class ObLoadingInvisible : ObBackGround
    {
        private readonly List<IObReceiver> _ReceiverObservers = new List<IObReceiver>();
        protected override List<IObReceiver> ReceiverObservers
        {
            get { return _ReceiverObservers; }
        }

        private readonly List<IObLoadingInvisible> LoadingObservers = new List<IObLoadingInvisible>();

        public void addLoadingObserver(IObLoadingInvisible argObserver)
        {
            lock (LoadingObservers)
            {
                LoadingObservers.Add(argObserver);
            }
        }

        public void notifyLoadingObserver()
        {
            List<IObLoadingInvisible> temp;
            lock (LoadingObservers)
            {
                temp = new List<IObLoadingInvisible>(LoadingObservers);
                LoadingObservers.Clear();
            }
            temp.ForEach(o => o.LoadingInvisibleExecute());
        }
    }
}
