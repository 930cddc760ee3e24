using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using BusinessLogic.CSVDataAccess;
using BusinessLogic.CSVDataAccess.ViewModel;

namespace Example
{
    /// <summary>
    /// Lists the CSV data of a folder: Example FOLDER [add ID NAME | interval N]
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // CSVDataViewModel reads the current folder the first time it is touched.
            Directory.SetCurrentDirectory(args[0]);
            var data = CSVDataViewModel.GetInstance();
            if (args.Length > 3 && args[1] == "add")
            {
                data.UserIdInfoList.Add(new UserInfoVM { ID = args[2], Name = args[3] });
                data.Save();
                // Save writes on a pool thread, so wait until User.csv holds the new user.
                var written = new List<UserInfoVM>();
                for (int i = 0; i < 100 && !written.Exists(user => user.ID == args[2] && user.Name == args[3]); i++)
                {
                    Thread.Sleep(100);
                    CSVHelper.Read("User.csv", written);
                }
            }
            else if (args.Length > 2 && args[1] == "interval")
            {
                data.GetMIBookSettingVM().Interval = int.Parse(args[2]);
                data.SaveSetting();
            }
            foreach (var user in data.UserIdInfoList)
            {
                Console.WriteLine("User {0} {1}", user.ID, user.Name);
            }
            foreach (var book in data.UserBookList)
            {
                Console.WriteLine("Book {0} {1}", book.User == null ? "" : book.User.ID, book.BookTime);
            }
            Console.WriteLine("Interval {0}", data.GetMIBookSettingVM().Interval);
        }
    }
}
