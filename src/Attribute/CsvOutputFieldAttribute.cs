/*
 * Marks properties that CSVHelper reads and writes, giving the column header, the column order and
 * an optional key property of a referenced object.
 */
using System;

namespace BusinessLogic.Attribute
{
    [AttributeUsage(AttributeTargets.Property)]
    public class CsvOutputFieldAttribute : System.Attribute
    {
        public CsvOutputFieldAttribute(string header)
        {
            this.Header = header;
        }

        public string Header { get; set; }

        public string ReferencePropertyName { get; set; }

        public int FieldOrder { get; set; }
    }
}
