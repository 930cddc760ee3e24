/*
 * Runs CSVDataViewModel end to end in a temporary folder. It writes three CSV files, makes that
 * folder current so the singleton loads them, and checks that references between files resolve. It
 * then checks that Save reaches User.csv and that SaveSetting survives a reload. The singleton is
 * created once per process, so this test depends on being the first to touch it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BusinessLogic.CSVDataAccess;
using BusinessLogic.CSVDataAccess.ViewModel;
using Xunit;

namespace BusinessLogic.Tests
{
    public class CSVDataViewModelTests
    {
        [Fact]
        public void LoadsAllFilesAndSavesChanges()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var time = new DateTime(2026, 1, 2, 3, 4, 5);
            File.WriteAllText(Path.Combine(folder, "User.csv"), "ID,Name\nu1,Ann\n");
            // Concatenating time uses its current-culture text, and Read must parse that text back
            // to a value equal to time.
            File.WriteAllText(Path.Combine(folder, "UserBook.csv"), "User,BookTime\nu1," + time + "\n");
            File.WriteAllText(Path.Combine(folder, "MIBookSetting.csv"), "Interval\n15\n");
            // The singleton reads the current folder when first touched; Save writes there later,
            // on a pool thread, so the folder is not changed back.
            Directory.SetCurrentDirectory(folder);

            var data = CSVDataViewModel.GetInstance();
            var ann = Assert.Single(data.UserIdInfoList);
            Assert.Equal("Ann", ann.Name);
            var book = Assert.Single(data.UserBookList);
            // Assert.Same shows that the u1 in UserBook.csv resolved to the very user object
            // loaded from User.csv.
            Assert.Same(ann, book.User);
            Assert.Equal(time, book.BookTime);
            Assert.Equal(15, data.GetMIBookSettingVM().Interval);

            data.UserIdInfoList.Add(new UserInfoVM { ID = "u2", Name = "Bob" });
            data.Save();
            var written = new List<UserInfoVM>();
            // Save returns before the file is written, so the test polls User.csv for about ten
            // seconds until it holds both users with Bob second.
            Assert.True(CSVHelperTests.WaitFor(() =>
            {
                CSVHelper.Read("User.csv", written);
                return written.Count == 2 && written[1].Name == "Bob";
            }));

            data.GetMIBookSettingVM().Interval = 30;
            data.SaveSetting();
            // Unlike after Save, nothing is polled here, so the test expects the reloaded Interval
            // to be 30 at once.
            data.ReLoadSetting();
            Assert.Equal(30, data.GetMIBookSettingVM().Interval);
        }
    }
}
