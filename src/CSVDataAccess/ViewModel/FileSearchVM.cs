/*
 * Holds one search-keyword row made of a user reference and a keyword. Each setter stores the
 * value and then raises PropertyChanged with the property's name, without comparing it to the old
 * value.
 */
using BusinessLogic.Attribute;

namespace BusinessLogic.CSVDataAccess.ViewModel
{
    /// <summary>
    /// A search keyword of a user, kept in FileSearch.csv.
    /// </summary>
    public class FileSearchVM : NotifycationVM
    {
        private UserInfoVM _User;

        /// <summary>
        /// The User column comes first (FieldOrder 0) and, through ReferencePropertyName, is
        /// written as the referenced user's ID rather than the object.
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

        private string _Keyword;

        [CsvOutputField("Keyword", FieldOrder = 1)]
        public string Keyword
        {
            get { return _Keyword; }
            set
            {
                _Keyword = value;
                OnPropertyChanged("Keyword");
            }
        }
    }
}
