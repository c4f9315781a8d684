using System;
using System.ComponentModel;
using System.Windows;

namespace NorneTo.ViewModel
{
    class ViewModelBase : INotifyPropertyChanged
    {
        internal void RaisePropertyChanged(string prop)
        {
            if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs(prop)); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool? _CloseWindowFlag;

        public bool? CloseWindowFlag
        {
            get { return _CloseWindowFlag; }
            set
            {
                _CloseWindowFlag = value;
                RaisePropertyChanged("CloseWindowFlag");
            }
        }
        /// <summary>
        /// Close Window
        /// </summary>
        /// <param name="result">bool result</param>
        public virtual void CloseWindow(bool? result = true)
        {
            // The flag takes the result, and the setter notifies on every call. Background
            // priority queues this on the UI thread after pending work.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { CloseWindowFlag = result; }));
        }
    }
}
