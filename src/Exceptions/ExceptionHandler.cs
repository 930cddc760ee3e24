using System;
using System.Threading;

namespace BusinessLogic.Exceptions
{
    /// <summary>
    /// Reports errors that CSVHelper catches; it never throws, so its callers never see them.
    /// </summary>
    public static class ExceptionHandler
    {
        /// <summary>
        /// Writes the whole exception, inner exception included, to the standard error.
        /// </summary>
        public static void Handle(object sender, ThreadExceptionEventArgs e)
        {
            Console.Error.WriteLine(e.Exception.ToString());
        }
    }
}
