using System;
using System.IO;
using System.Text;
using System.Data;
using System.Globalization;

namespace SysaVan
{
	//******************************************************************************
	//	Writes a DataTable to a CSV file
	//******************************************************************************
	public class CSVWriter
	{
		    #region Public Methods
        //***************************************************************************
        //	Writes a DataTable to the specified filename in CSV format
        //***************************************************************************
        public static void WriteCSVFile(string filename, DataTable table)
        {            

            // Only the data rows are written; column names never appear, so the file has no header
            // line.
            StringBuilder oaLine;            
            StreamWriter writer = null;

            // Remove any existing output file
            if (File.Exists(filename))
                File.Delete(filename);

            // The old file is deleted before the try, so a failure while writing leaves no file or
            // a partial one.
            try 
            {
                // Create a writer and open a new output file 
                writer = new StreamWriter(filename); 
                // CSVReader ends a line only at CR LF, whatever the platform's own line end is.
                writer.NewLine = "\r\n";


                // Now iterate through all the rows in the data table, building the output line
                foreach (DataRow rowEntry in table.Rows) 
                {
                    // Each value gets a trailing comma, so a row of three columns gives "a,b,c,"
                    // and every line ends with a comma. Values are written in the invariant culture
                    // that CSVReader reads, and one holding a comma or line break is quoted as
                    // CSVReader reads it: in single quotes, with each quote inside doubled.
                    oaLine = new StringBuilder();

                    // Iterate through the columns in each row
                    foreach (DataColumn column in table.Columns)
                    {
                        // Add each item to the line, convert null entry to an empty string.
                        string value = Convert.ToString(rowEntry[column], CultureInfo.InvariantCulture);
                        if (value.IndexOfAny(new char[] { ',', '\r', '\n' }) >= 0)
                            value = "'" + value.Replace("'", "''") + "'";
                        oaLine.Append(value);

                        // add the comma seperator entry
                        oaLine.Append(",");
                    }

                    // Write out the constructed CSV row
                    writer.WriteLine(oaLine.ToString());
                }

            }		
            finally 
            {
                // The writer is null only when the StreamWriter constructor threw, so there is
                // nothing to close. Dispose flushes buffered lines to disk.
                if (writer != null) 
                    writer.Dispose();
            }
        }
        #endregion
	}
}
