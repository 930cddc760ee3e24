using System.ComponentModel;

namespace BusinessLogic.CSVDataAccess.ViewModel
{
    /// <summary>
    /// Base of the view models: tells listeners which property changed.
    /// </summary>
    public class NotifycationVM : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
