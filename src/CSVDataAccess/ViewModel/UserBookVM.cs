/*
 * Holds one booking row made of a user reference and a time. Each setter stores the value and then
 * raises PropertyChanged with the property's name, whether or not it changed.
 */
using System;
using BusinessLogic.Attribute;

namespace BusinessLogic.CSVDataAccess.ViewModel
{
    /// <summary>
    /// A booking of a user, kept in UserBook.csv.
    /// </summary>
    public class UserBookVM : NotifycationVM
    {
        private UserInfoVM _User;

        /// <summary>
        /// With ReferencePropertyName "ID", this first column holds the user's ID, and reading maps
        /// it back to a user already loaded, or to null when no user has that ID.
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

        private DateTime _BookTime;

        [CsvOutputField("BookTime", FieldOrder = 1)]
        public DateTime BookTime
        {
            get { return _BookTime; }
            set
            {
                _BookTime = value;
                OnPropertyChanged("BookTime");
            }
        }
    }
}
