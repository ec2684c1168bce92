namespace Dalnotix.Synchronization.ViewModels
{
    using System.ComponentModel;

    /// <summary>
    /// Base of the view models: property change notification and the busy state that the windows show.
    /// </summary>
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        private bool isBusy;
        private string reasonForBeingBusy;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// True while the view model works (the window shows ReasonForBeingBusy and takes no input).
        /// </summary>
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                // This always notifies, even when the value has not changed.
                OnPropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// The message shown while the view model is busy.
        /// </summary>
        public string ReasonForBeingBusy
        {
            get { return reasonForBeingBusy; }
            set
            {
                reasonForBeingBusy = value;
                OnPropertyChanged("ReasonForBeingBusy");
            }
        }

        /// <summary>
        /// Called by the WindowManager when the window of this view model is loaded.
        /// </summary>
        /// <param name="contextData">data the window is opened with (e.g. a container id)</param>
        public virtual void InitializeData(object contextData)
        {
        }

        /// <summary>
        /// Every property setter in the derived view models raises its change through this method.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first. A subscriber removed between the null check
            // and the call then cannot leave a null delegate to invoke.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
