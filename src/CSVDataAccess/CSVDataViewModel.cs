/*
 * Keeps one process-wide set of observable lists, each loaded from its own CSV file, plus one
 * settings object stored in a separate CSV file. The single instance is built during type
 * initialization, which creates the lists and then reads every file and the settings, so
 * GetInstance returns already filled data. Save queues background writes of all six lists, while
 * SaveSetting writes the settings synchronously. The list properties are only assigned in the
 * constructor, so reloads refill the same collections that bindings may already hold.
 */
using BusinessLogic.Exceptions;
using System.Collections.ObjectModel;
using BusinessLogic.CSVDataAccess.ViewModel;
using BusinessLogic.CSVDataAccess.EntityModel;
using System.Collections.Generic;
using CSVManager.CSVDataAccess.ViewModel;

namespace BusinessLogic.CSVDataAccess
{
    public class CSVDataViewModel
    {
        /// <summary>
        /// Created eagerly by the static initializer, so the CSV files are read the first time the
        /// type is used.
        /// </summary>
        static CSVDataViewModel m_Instance = new CSVDataViewModel();
        public static CSVDataViewModel GetInstance()
        {
            return m_Instance;
        }

        /// <summary>
        /// Order matters here: a reference column resolves only against lists of its type that were
        /// read earlier, so a file must be read after any file it references.
        /// </summary>
        public void ReLoadCSVData()
        {
            CSVHelper.Read("User.csv", UserIdInfoList);
            CSVHelper.Read("SekillInfo.csv", SekillInfoList);
            CSVHelper.Read("HWSekillInfo.csv", HWSekillInfoList);
            CSVHelper.Read("FileSearch.csv", FileSearchList);
            CSVHelper.Read("UserBook.csv", UserBookList);
            CSVHelper.Read("AuthCode.csv", AuthCodeList);
        }

        private MIBookSettingVM _MIBookSettingVM = new MIBookSettingVM();

        private CSVDataViewModel()
        {
            UserIdInfoList = new ObservableCollection<UserInfoVM>();
            UserBookList = new ObservableCollection<UserBookVM>();
            HWSekillInfoList = new ObservableCollection<UserSekillVM>();
            SekillInfoList = new ObservableCollection<UserSekillVM>();
            FileSearchList = new ObservableCollection<FileSearchVM>();
            AuthCodeList = new ObservableCollection<AuthCodeVM>();
            // The lists must exist before this call, because CSVHelper.Read clears and fills the
            // passed collection in place.
            ReLoadCSVData();
            ReLoadSetting();

        }

        public void Save()
        {
            CSVHelper.AsynchronizeWrite<UserInfoVM>("User.csv", UserIdInfoList);
            CSVHelper.AsynchronizeWrite<UserSekillVM>("SekillInfo.csv", SekillInfoList);
            CSVHelper.AsynchronizeWrite<UserSekillVM>("HWSekillInfo.csv", HWSekillInfoList);
            CSVHelper.AsynchronizeWrite<FileSearchVM>("FileSearch.csv", FileSearchList);
            CSVHelper.AsynchronizeWrite<UserBookVM>("UserBook.csv", UserBookList);
            CSVHelper.AsynchronizeWrite<AuthCodeVM>("AuthCode.csv", AuthCodeList);

        }

        public IList<UserInfoVM> UserIdInfoList { get; private set; }
        public IList<UserBookVM> UserBookList { get; private set; }
        public IList<UserSekillVM> SekillInfoList { get; private set; }
        public IList<UserSekillVM> HWSekillInfoList { get; private set; }
        public IList<FileSearchVM> FileSearchList { get; private set; }
        public IList<AuthCodeVM> AuthCodeList { get; private set; }

        public MIBookSettingVM GetMIBookSettingVM()
        {
            return _MIBookSettingVM;
        }

        public void ReLoadSetting()
        {
            List<MIBookSettingVM> settingList = new List<MIBookSettingVM>();
            CSVHelper.Read("MIBookSetting.csv", settingList);
            // An absent or empty settings file keeps the current object, which at construction is
            // the default instance from the field initializer.
            if (settingList.Count > 0)
            {
                _MIBookSettingVM = settingList[0];
            }
        }

        public void SaveSetting()
        {
            List<MIBookSettingVM> settingList = new List<MIBookSettingVM>();
            // A null setting produces an empty list, and Write then deletes the settings file.
            if(_MIBookSettingVM != null)
                settingList.Add(_MIBookSettingVM);
            CSVHelper.Write("MIBookSetting.csv", settingList);
        }

    }
}
