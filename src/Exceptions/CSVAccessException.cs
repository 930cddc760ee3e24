using System;
using BusinessLogic.CSVDataAccess.EntityModel;

namespace BusinessLogic.Exceptions
{
    /// <summary>
    /// Wraps an error met while reading or writing a CSV file, naming the operation and the file.
    /// </summary>
    public class CSVAccessException : Exception
    {
        public CSVAccessException(CSVSynchronizeEnum syncEnum, string fileName, Exception innerException)
            : base(String.Format("CSV {0} of {1} failed.", syncEnum, fileName), innerException)
        {
        }
    }
}
