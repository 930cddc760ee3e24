/*
 * Holds one item row of a user; the same type serves two files. Each setter stores the value and
 * then raises PropertyChanged with the property's name, even if it is unchanged.
 */
using BusinessLogic.Attribute;

namespace BusinessLogic.CSVDataAccess.ViewModel
{
    /// <summary>
    /// An item of a user, kept in SekillInfo.csv and HWSekillInfo.csv.
    /// </summary>
    public class UserSekillVM : NotifycationVM
    {
        private UserInfoVM _User;

        /// <summary>
        /// The first column holds the referenced user's ID, as ReferencePropertyName says, and not
        /// the object itself.
        /// </summary>
        [CsvOutputField("User", FieldOrder = 0, ReferencePropertyName = "ID")]
        public UserInfoVM User
        {
            get { return _User; }
            set
            {
                _User = value;
                OnPropertyChanged("User");
            }
        }

        private string _Item;

        [CsvOutputField("Item", FieldOrder = 1)]
        public string Item
        {
            get { return _Item; }
            set
            {
                _Item = value;
                OnPropertyChanged("Item");
            }
        }
    }
}
