using BusinessLogic.Attribute;

namespace BusinessLogic.CSVDataAccess.ViewModel
{
    /// <summary>
    /// A user of User.csv; ID is the key that the other files refer to.
    /// </summary>
    public class UserInfoVM : NotifycationVM
    {
        private string _ID;

        [CsvOutputField("ID", FieldOrder = 0)]
        public string ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                OnPropertyChanged("ID");
            }
        }

        private string _Name;

        [CsvOutputField("Name", FieldOrder = 1)]
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }
    }
}
