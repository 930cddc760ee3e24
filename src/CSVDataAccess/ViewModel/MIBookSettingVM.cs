using BusinessLogic.Attribute;
using BusinessLogic.CSVDataAccess.ViewModel;

namespace CSVManager.CSVDataAccess.ViewModel
{
    /// <summary>
    /// The booking settings, kept as the first row of MIBookSetting.csv.
    /// </summary>
    public class MIBookSettingVM : NotifycationVM
    {
        private int _Interval;

        [CsvOutputField("Interval", FieldOrder = 0)]
        public int Interval
        {
            get { return _Interval; }
            set
            {
                _Interval = value;
                OnPropertyChanged("Interval");
            }
        }
    }
}
