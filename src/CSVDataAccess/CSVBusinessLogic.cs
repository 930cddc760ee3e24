/*
 * Holds a CSV file-name constant and a private generic helper that, depending on the synchronize
 * flag, either refills a list from a CSV file or queues the list for background writing.
 */
using System.Collections.Generic;
using BusinessLogic.Exceptions;
using BusinessLogic.CSVDataAccess.ViewModel;
using BusinessLogic.CSVDataAccess.EntityModel;

namespace BusinessLogic.CSVDataAccess
{
    public class CSVBusinessLogic
    {
        public const string CSV_FILE_NAME = @"csv\user.csv";

        private static void SynchronizeCSVData<T>(string fileName, IList<T> tList, CSVSynchronizeEnum syncEnum) where T:NotifycationVM , new()
        {
            if (syncEnum == CSVSynchronizeEnum.Read)
            {
                CSVHelper.Read<T>(fileName, tList);
            }
            else
            {
                CSVHelper.AsynchronizeWrite<T>(fileName, tList);
            }
        }
    }
}
