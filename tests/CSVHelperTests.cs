/*
 * Tests CSVHelper directly on files in a fresh temporary folder. The tests cover a write-then-read
 * round trip with user references, how attributes choose and order columns, what happens on empty,
 * missing and unparsable input, and the result of two queued asynchronous writes. WaitFor gives
 * the asynchronous writes time to land. The assembly attribute runs tests one at a time because
 * another test changes the process's current folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using BusinessLogic.Attribute;
using BusinessLogic.CSVDataAccess;
using BusinessLogic.CSVDataAccess.EntityModel;
using BusinessLogic.CSVDataAccess.ViewModel;
using Xunit;

// CSVDataViewModelTests changes the current folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BusinessLogic.Tests
{
    public class CSVHelperTests
    {
        /// <summary>
        /// Column order comes from FieldOrder, not declaration order, so Sync comes before Plain.
        /// An empty header name falls back to the property name, and Ignored has no attribute, so
        /// it is neither written nor read.
        /// </summary>
        public class RuleRow
        {
            [CsvOutputField("", FieldOrder = 1)]
            public string Plain { get; set; }

            [CsvOutputField("Sync", FieldOrder = 0)]
            public CSVSynchronizeEnum Sync { get; set; }

            public string Ignored { get; set; }
        }

        /// <summary>
        /// xUnit creates a new instance for each test, so every test writes into its own random
        /// folder and file names never clash.
        /// </summary>
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        private string PathOf(string fileName)
        {
            return Path.Combine(_folder, fileName);
        }

        /// <summary>
        /// Tries the condition up to 100 times, 100 ms apart (about ten seconds in all), and
        /// returns true at the first success. CSVDataViewModelTests uses it too.
        /// </summary>
        internal static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100; i++)
            {
                if (condition())
                {
                    return true;
                }
                Thread.Sleep(100);
            }
            return false;
        }

        [Fact]
        public void WriteThenReadResolvesReferencesToUsersReadBefore()
        {
            var ann = new UserInfoVM { ID = "u1", Name = "Ann" };
            var time = new DateTime(2026, 1, 2, 3, 4, 5);
            CSVHelper.Write(PathOf("User.csv"), new List<UserInfoVM> { ann });
            // The second booking refers to "nobody", an ID absent from User.csv, to show that
            // reading turns it into null.
            CSVHelper.Write(PathOf("UserBook.csv"), new List<UserBookVM>
            {
                new UserBookVM { User = ann, BookTime = time },
                new UserBookVM { User = new UserInfoVM { ID = "nobody" }, BookTime = time },
            });
            Assert.Equal("ID,Name" + Environment.NewLine + "u1,Ann" + Environment.NewLine, File.ReadAllText(PathOf("User.csv")));
            // Only the start is compared; it shows that the User column holds the ID u1 rather
            // than the object.
            Assert.StartsWith("User,BookTime" + Environment.NewLine + "u1,", File.ReadAllText(PathOf("UserBook.csv")));

            var users = new List<UserInfoVM>();
            var books = new List<UserBookVM>();
            CSVHelper.Read(PathOf("User.csv"), users);
            // Users are read before bookings because a booking's user ID resolves only against
            // users read before it.
            CSVHelper.Read(PathOf("UserBook.csv"), books);
            Assert.Equal("Ann", Assert.Single(users).Name);
            Assert.Equal(2, books.Count);
            Assert.Same(users[0], books[0].User);
            Assert.Equal(time, books[0].BookTime);
            Assert.Null(books[1].User);
        }

        [Fact]
        public void ColumnRulesCoverEnumsHeadersAndUnmarkedProperties()
        {
            CSVHelper.Write(PathOf("Rule.csv"), new List<RuleRow> { new RuleRow { Plain = "p", Sync = CSVSynchronizeEnum.Write, Ignored = "x" } });
            // The enum is written as its number, 1 for Write. The empty header became "Plain", and
            // Ignored is absent.
            Assert.Equal("Sync,Plain" + Environment.NewLine + "1,p" + Environment.NewLine, File.ReadAllText(PathOf("Rule.csv")));

            var rows = new List<RuleRow>();
            CSVHelper.Read(PathOf("Rule.csv"), rows);
            var row = Assert.Single(rows);
            Assert.Equal(CSVSynchronizeEnum.Write, row.Sync);
            Assert.Equal("p", row.Plain);
            Assert.Null(row.Ignored);
        }

        [Fact]
        public void ErrorPathsNeitherThrowNorLoseTheFile()
        {
            // Writing an empty list deletes the existing file rather than leaving a header-only
            // file.
            File.WriteAllText(PathOf("Empty.csv"), "Sync,Plain\n");
            CSVHelper.Write(PathOf("Empty.csv"), new List<RuleRow>());
            Assert.False(File.Exists(PathOf("Empty.csv")));

            var rows = new List<RuleRow> { new RuleRow() };
            // A missing file throws nothing and leaves the list empty, dropping the row it held.
            CSVHelper.Read(PathOf("Missing.csv"), rows);
            Assert.Empty(rows);

            // Text that cannot parse as the enum throws nothing; Read copies the file unchanged to
            // Bad.csv.ErrorBak.
            File.WriteAllText(PathOf("Bad.csv"), "Sync,Plain\nnot-a-number,p\n");
            CSVHelper.Read(PathOf("Bad.csv"), rows);
            Assert.Equal(File.ReadAllText(PathOf("Bad.csv")), File.ReadAllText(PathOf("Bad.csv.ErrorBak")));
        }

        [Fact]
        public void AsynchronizeWriteLeavesTheLastRequestedList()
        {
            var file = PathOf("Async.csv");
            // The two requests are queued back to back on the same file. The test passes only when
            // the file ends up holding the second list alone.
            CSVHelper.AsynchronizeWrite(file, new List<UserInfoVM> { new UserInfoVM { ID = "first" } });
            CSVHelper.AsynchronizeWrite(file, new List<UserInfoVM> { new UserInfoVM { ID = "second" } });
            var written = new List<UserInfoVM>();
            Assert.True(WaitFor(() =>
            {
                // The read is retried because at first the file may be missing or may still hold
                // the first list.
                CSVHelper.Read(file, written);
                return written.Count == 1 && written[0].ID == "second";
            }));
        }
    }
}
