using System.Collections.Generic;
using UnityEngine;

  
namespace CSVParsing
{ 
    /// <summary>
    /// Lines split on "\r\n" or "\n"; cells split on both ',' and ';' with no quoting.
    /// </summary>
    public static class CSVDataParsing
    {
        /// <summary>
        /// Gets all values from csv text in a column defined by "key"
        /// </summary>
        /// <param name="csvData"></param>
        /// <param name="columnKey"></param>
        /// <returns></returns>
        public static List<string> GetCSVColumn(this string csvData, string columnKey)
        {
            // Empty lines are dropped, so row indices count only non-empty lines.
            string[] data = csvData.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            List<string> csvColumnValues = new List<string>();
            string[] row = data[0].Split(new char[] { ',', ';' });
            int loc = 0;
            //get header
            //find cvs column we want to extract
            bool hasFoundKeyLocation = false;

            // With duplicate headers the last match wins.
            for (int i = 0; i < row.Length; i++)
            {
                if(row[i] == columnKey)
                {
                    loc = i;
                    hasFoundKeyLocation = true;
                }
            }

            // A missing column only logs an error; loc stays 0 and the first column is returned.
            if(!hasFoundKeyLocation)
            {
                Debug.LogError("Could not find the specified column");
            }

            //extract them column items rom csv data
            for (int i = 1; i < data.Length; i++)
            {
                row = data[i].Split(new char[] { ',', ';' });
                // A row with fewer cells than the header throws IndexOutOfRangeException.
                csvColumnValues.Add(row[loc]);

            }

            return csvColumnValues;
        }

        /// <summary>
        /// if you want to use get rows at any other row than one then define it. 
        /// Otherwise first data ROW will be returned
        /// </summary>
        /// <param name="csvData"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetCSVRow(this string csvData, int index = 1)
        {
            // Index 0 only logs; the header row itself is then returned as its own values.
            if(index == 0)
            {
                Debug.Log("index 0 should be reseverved for header values. data rows should start at 1");
            }

            string[] data = csvData.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            List<string> headers = new List<string>();
            //get header
            string[] row = data[0].Split(new char[] { ',', ';' });

            for (int i = 0; i < row.Length; i++)
            {
                headers.Add(row[i]);
            }

            //extract them column items rom csv data

            row = data[index].Split(new char[] { ',', ';' });
            Dictionary<string, string> ret = new Dictionary<string, string>();

            // Duplicate header names make Add throw; a row longer than the header overruns
            // headers.
            for (int i = 0; i < row.Length; i++)
            {
                ret.Add(headers[i], row[i]);
            }

            return ret;
        }

        /// <summary>
        /// The type comes from the text after the first underscore, e.g. "hp_int" parses as int; a
        /// header without '_' throws.
        /// </summary>
        public static ParsedObject ParseObject(string headerKey, string dataValue)
        {
            string[] typeKey = headerKey.Split(new char[] { '_' });
            string key = typeKey[1];

            if( key == "srt" || key == "str")
            {
                key = "string";
            }

            int intObject = 0;
            float floatObject = 0f;

            if (key == "int")
            {
                // An unparsable int becomes -1, whereas an unparsable float becomes 0.
                return new ParsedObject(intVal: int.TryParse(dataValue, out intObject) ? intObject : -1);
            }
            else if (key == "float")
            {
                return new ParsedObject(floatVal: float.TryParse(dataValue, out floatObject) ? floatObject : 0f);
            }

            //defaults
            return new ParsedObject(strVal: dataValue);
        }

        /// <summary>
        /// row indexes data rows only, so 0 is the first line after the header.
        /// </summary>
        public static ParsedObject ParseObjectAtCell(this string csvData, string header, int row)
        {
            return ParseObject(header, GetCSVColumn(csvData, header)[row]);
        }

        public static int GetTotalRowCount(this string csvData)
        {
            string[] data = csvData.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);

            // Includes the header line.
            return data.Length;
        }

        public class ParsedObject
        {
            protected string strVal;
            protected int? intVal;
            protected float? floatVal;


            public ParsedObject(string strVal = null, int? intVal = null, float? floatVal = null)
            {
                this.strVal = strVal;
                this.intVal = intVal; 
                this.floatVal = floatVal;
            }

            /// <summary>
            /// Each cast throws when that kind of value was not stored, e.g. casting an int cell to
            /// float.
            /// </summary>
            public static explicit operator float(ParsedObject x)
            {
                return x.floatVal.Value;
            }

            public static explicit operator int(ParsedObject x)
            {
                return x.intVal.Value;
            }

            public static explicit operator string(ParsedObject x)
            {
                return x.strVal.ToString();
            }
        }
    }
}
