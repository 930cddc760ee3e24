/*
 * Reads and writes lists of objects as comma-separated text files, choosing columns by
 * CsvOutputFieldAttribute and ordering them by FieldOrder. Write builds a header line and one line
 * per item, then overwrites the file as UTF-8. AsynchronizeWrite snapshots a list, keeps one
 * pending write per file name, and lets a background call run the pending writes one at a time.
 * Read clears the target list, fills it line by line, and records it by element type so later
 * reads can turn reference columns back into objects. Failures are passed to ExceptionHandler
 * rather than thrown to the caller.
 */
using System;
using System.Linq;
using BusinessLogic.Exceptions;
using System.IO;
using BusinessLogic.CSVDataAccess.EntityModel;
using BusinessLogic.CSVDataAccess.ViewModel;
using System.Collections.Generic;
using System.Reflection;
using BusinessLogic.Attribute;
using System.Collections;
using System.Text;
using BusinessLogic.Common;

namespace BusinessLogic.CSVDataAccess
{
    public static class CSVHelper
    {
        /// <summary>
        /// Suffix added to the file name when a file that failed to read is copied aside; an
        /// existing copy with that name is overwritten.
        /// </summary>
        private const string CSV_ERROR_BACKUP_EXTENTION = ".ErrorBak";

        /// <summary>
        /// Separator used both to join fields on write and to split lines on read; values are
        /// written as their plain text without quoting.
        /// </summary>
        private const char CSV_FIELD_SEGMENT = ',';

        /// <summary>
        /// Pending write per file name; a newer request for the same file replaces the older one,
        /// so only the latest snapshot gets written. Access is guarded by locking this dictionary
        /// itself.
        /// </summary>
        private static Dictionary<string, System.Action> m_csvWriteTaskDic = new Dictionary<string, System.Action>();

        /// <summary>
        /// Serializes the drain loops, so only one ExecuteWriteTask performs writes at a time even
        /// though every AsynchronizeWrite call starts one.
        /// </summary>
        private static Object m_ExecuteWriteTaskLockObj = new System.Object();

        /// <summary>
        /// Most recent list read for each element type; GetReferenceObjectFromOtherCsv searches it
        /// to turn stored key values back into objects.
        /// </summary>
        private static Dictionary<Type, IEnumerable> m_AllReadCsvDic = new Dictionary<Type, IEnumerable>();

        public static void AsynchronizeWrite<T>(string fileName, IList<T> outputList)
        {
            // The copy is taken on the caller's thread, so edits made to the list while the queued
            // write runs don't race with it.
            var outputTemp = outputList == null ? null : outputList.ToArray();
            // The closure captures the snapshot, not the caller's list; a null list becomes a null
            // array, which Write treats like an empty one by deleting the file.
            Action action = () => Write<T>(fileName, outputTemp);
            lock (m_csvWriteTaskDic)
            {
                m_csvWriteTaskDic[fileName] = action ;
            }
            // Runs the drain on a thread-pool thread through the delegate's asynchronous invoke;
            // extra drains wait on the lock and exit at once if an earlier drain already ran their
            // writes.
            new Action(ExecuteWriteTask).BeginInvoke(null, null);
        }

        private static void ExecuteWriteTask()
        {
            lock (m_ExecuteWriteTaskLockObj)
            {
                // Keeps draining until nothing is pending, so requests added while a write runs
                // are handled in the same pass.
                while (m_csvWriteTaskDic.Count > 0)
                {
                    Action action = null;
                    lock (m_csvWriteTaskDic)
                    {
                        // Takes whichever entry the dictionary enumerates first and removes it
                        // before running it, so the write itself runs outside the dictionary lock
                        // and new requests are not blocked.
                        var kvp = m_csvWriteTaskDic.First();
                        action = kvp.Value;
                        m_csvWriteTaskDic.Remove(kvp.Key);
                    }
                    if (action != null)
                    {
                        action();
                    }
                }
            }
        }

        /// <summary>
        /// Write List Data to csv file
        /// </summary>
        /// <typeparam name="T">ViewModel Class</typeparam>
        /// <param name="fileName">file name</param>
        /// <param name="inputList">Data</param>
        public static void Write<T>(string fileName, IList<T> inputList)
        {
            StreamWriter csvWriter = null;
            try
            {
                // A null or empty list means no rows: the file is deleted instead of keeping only
                // a header, and Read treats a missing file as an empty list.
                if (inputList == null || inputList.Count == 0)
                {
                    if (File.Exists(fileName))
                    {
                        File.Delete(fileName);
                    }
                    return;
                }
                // Only properties carrying CsvOutputFieldAttribute become columns, sorted by
                // FieldOrder; equal orders keep the order GetProperties returns. The query is
                // lazy, so it runs again on every enumeration and every Last() call.
                StringBuilder csvBuilder = new StringBuilder();
                // Filtered By CSvOutputFieldAttribute, Because of sort exception
                var pInfos = typeof(T).GetProperties()
                                      .Where(pi => pi.GetCustomAttributes(typeof(CsvOutputFieldAttribute), false).Length > 0)
                                      .OrderBy(pi => ((CsvOutputFieldAttribute)pi.GetCustomAttributes(typeof(CsvOutputFieldAttribute), false)[0]).FieldOrder);

                // Header Process
                foreach (var pInfo in pInfos)
                {
                    var outputAttr = pInfo.GetCustomAttributes(typeof(CsvOutputFieldAttribute), false)[0] as CsvOutputFieldAttribute;
                    // A missing header falls back to the property name; Read skips the header
                    // line, so header text never affects reading.
                    if (String.IsNullOrEmpty(outputAttr.Header))
                    {
                        csvBuilder.Append(pInfo.Name);
                    }
                    else
                    {
                        csvBuilder.Append(outputAttr.Header);
                    }
                    // The last column ends the line and every other column is followed by the
                    // separator, so three columns give a,b,c and then a newline.
                    if (pInfos.Last() == pInfo)
                    {
                        csvBuilder.Append(Environment.NewLine);
                    }
                    else
                    {
                        csvBuilder.Append(CSV_FIELD_SEGMENT);
                    }
                }

                // body Process
                // Copy For thread safe
                var outputTemp = inputList.ToArray();
                // Every item writes every column; a null value leaves an empty field between
                // separators, which Read turns back into the default value or null.
                foreach (var output in outputTemp)
                {
                    foreach (var pInfo in pInfos)
                    {
                        var outputAttr = pInfo.GetCustomAttributes(typeof(CsvOutputFieldAttribute), false)[0] as CsvOutputFieldAttribute;
                        var value = pInfo.GetValue(output, null);
                        if (value != null)
                        {
                            if (pInfo.PropertyType.IsEnum)
                            {
                                // Enums are written as their hash code, which for int-based enums
                                // equals the underlying number; on read, Enum.Parse accepts that
                                // numeric string.
                                csvBuilder.Append(value.GetHashCode().ToString());
                            }
                            else if (!String.IsNullOrEmpty(outputAttr.ReferencePropertyName))
                            {
                                // A reference column stores one property of the referenced object,
                                // named by ReferencePropertyName; the field stays empty if that
                                // property does not exist or is null.
                                var pInfoTmp = pInfo.PropertyType.GetProperties().Where(item => item.Name == outputAttr.ReferencePropertyName);
                                if (pInfoTmp.Count() > 0 && value != null)
                                {
                                    var CSVIDValue = pInfoTmp.First().GetValue(value, null);
                                    if (CSVIDValue != null)
                                    {
                                        csvBuilder.Append(CSVIDValue.ToString());
                                    }
                                }
                            }
                            else
                            {
                                csvBuilder.Append(value.ToString());
                            }
                        }
                        if (pInfos.Last() == pInfo)
                        {
                            csvBuilder.Append(Environment.NewLine);
                        }
                        else
                        {
                            csvBuilder.Append(CSV_FIELD_SEGMENT);
                        }
                    }
                }
                new FileInfo(fileName).Directory.Create();
                // Passing false overwrites the whole file; because the text was built fully in
                // memory first, an error while formatting leaves the old file unchanged.
                csvWriter = new StreamWriter(fileName, false, Encoding.UTF8);
                csvWriter.Write(csvBuilder.ToString());
            }
            catch (Exception e)
            {
                // The error is reported with the list as sender and not rethrown, so both callers
                // and the background drain carry on.
                ExceptionHandler.Handle(inputList, new System.Threading.ThreadExceptionEventArgs(new CSVAccessException(CSVSynchronizeEnum.Write, fileName, e)));
            }
            finally
            {
                if (csvWriter != null)
                {
                    csvWriter.Close();
                }
            }
        }

        /// <summary>
        /// Read csv data to out List
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="fileName"></param>
        /// <param name="outputList"></param>
        public static void Read<T>(string fileName, IList<T> outputList) where T : new()
        {
            Stream fileStream = null;
            StreamReader csvReader = null;
            try
            {
                // Clearing happens before the existence check, so a missing file leaves the list
                // empty rather than holding stale rows.
                outputList.Clear ();
                if (!File.Exists(fileName))
                {
                    return;
                }
                // This list becomes the lookup target for reference columns typed as T in files
                // read afterwards, replacing any list registered earlier for T.
                m_AllReadCsvDic[typeof(T)] = outputList;
                // Shared read-write access lets the file open even if another handle has it open
                // for writing.
                fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                csvReader = new StreamReader(fileStream, Encoding.UTF8);
                var pInfos = typeof(T).GetProperties()
                                      .Where(pi => pi.GetCustomAttributes(typeof(CsvOutputFieldAttribute), false).Length > 0)
                                      .OrderBy(pi => ((CsvOutputFieldAttribute)pi.GetCustomAttributes(typeof(CsvOutputFieldAttribute), false)[0]).FieldOrder);
                // drop Header
                csvReader.ReadLine();
                // first data line
                var line = csvReader.ReadLine();
                // Reading stops at end of file or at the first empty line, so rows after a blank
                // line are not loaded.
                while (!String.IsNullOrEmpty(line))
                {
                    var fieldEnumerator = line.Split(CSV_FIELD_SEGMENT).ToList().GetEnumerator();
                    // The item is added before its fields are set, so if parsing throws, the
                    // partly filled item stays in the list.
                    var t = new T();
                    outputList.Add(t);
                    foreach (var pInfo in pInfos)
                    {
                        // Fields match columns by position in FieldOrder; on a short line MoveNext
                        // fails and Current becomes null, so the remaining properties get default
                        // or null values, while extra fields are ignored.
                        fieldEnumerator.MoveNext();
                        var outputAttr = pInfo.GetCustomAttributes(typeof(CsvOutputFieldAttribute), false)[0] as CsvOutputFieldAttribute;
                        if (!String.IsNullOrEmpty(outputAttr.ReferencePropertyName))
                        {
                            var pInfoTmp = pInfo.PropertyType.GetProperties().Where(item => item.Name == outputAttr.ReferencePropertyName);
                            if (pInfoTmp.Count() > 0)
                            {
                                var referencePInfo = pInfoTmp.First();
                                // Resolves the stored key into an object from a list read earlier;
                                // an empty field or an unmatched key sets null.
                                var value = GetReferenceObjectFromOtherCsv(pInfo.PropertyType, referencePInfo, fieldEnumerator.Current);
                                pInfo.SetValue(t, value, null);
                            }
                        }
                        else
                        {
                            // Read-only properties are written out by Write but left unset here.
                            if (pInfo.CanWrite)
                            {
                                pInfo.SetValue(t, ConvertUtils.ParseByType(pInfo.PropertyType, fieldEnumerator.Current), null);
                            }
                        }
                    }
                    line = csvReader.ReadLine();
                }
            }
            catch (Exception e)
            {
                // Copies the file that failed before reporting; the list keeps the items read up
                // to the failure.
                File.Copy(fileName,fileName + CSV_ERROR_BACKUP_EXTENTION,true);
                ExceptionHandler.Handle(outputList, new System.Threading.ThreadExceptionEventArgs(new CSVAccessException(CSVSynchronizeEnum.Read, fileName, e)));
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
                if (fileStream != null)
                {
                    csvReader.Close();
                }
            }
        }

        /// <summary>
        /// Get Reference Object From read Csv Data
        /// </summary>
        /// <param name="type"></param>
        /// <param name="pi"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private static object GetReferenceObjectFromOtherCsv(Type type,PropertyInfo pi,string value)
        {
            // An empty field means the row refers to no object.
            if (String.IsNullOrEmpty(value))
            {
                return null;
            }
            // Lookup needs an exact type match, so a list registered under a base or derived type
            // is not searched.
            foreach (var kvp in m_AllReadCsvDic)
            {
                if (type == kvp.Key)
                {
                    var enumerator = kvp.Value.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        // The field is parsed to the key property's type and compared with Equals;
                        // for the text 7 and an int key, the first item whose key equals 7 is
                        // returned.
                        var convertValue = ConvertUtils.ParseByType(pi.PropertyType, value);
                        if (convertValue != null && convertValue.Equals(pi.GetValue(enumerator.Current,null)))
                        {
                            return enumerator.Current;
                        }
                    }
                }
            }
            return null;
        }
    }
    
}
