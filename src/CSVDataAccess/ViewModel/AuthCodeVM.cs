/*
 * Holds one authorization-code row that links a user to a code. Each setter stores the value and
 * then raises PropertyChanged through NotifycationVM, even when the new value equals the old one.
 */
using BusinessLogic.Attribute;

namespace BusinessLogic.CSVDataAccess.ViewModel
{
    /// <summary>
    /// An authorization code of a user, kept in AuthCode.csv.
    /// </summary>
    public class AuthCodeVM : NotifycationVM
    {
        private UserInfoVM _User;

        /// <summary>
        /// FieldOrder 0 puts User in the first column, and ReferencePropertyName makes that column
        /// hold the user's ID instead of the whole object.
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

        private string _Code;

        [CsvOutputField("Code", FieldOrder = 1)]
        public string Code
        {
            get { return _Code; }
            set
            {
                _Code = value;
                OnPropertyChanged("Code");
            }
        }
    }
}
