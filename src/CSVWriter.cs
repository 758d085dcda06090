using System;
using System.IO;
using System.Text;
using System.Data;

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
            DataRow rowEntry;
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


                // Now iterate through all the rows in the data table, building the output line
                foreach (DataRow tempLoopVar_rowEntry in table.Rows) 
                {
                    rowEntry = tempLoopVar_rowEntry;

                    // Each value gets a trailing comma, so a row of three columns gives "a,b,c,"
                    // and every line ends with a comma. Values are written as-is, without quoting
                    // or escaping.
                    oaLine = new StringBuilder();

                    // Iterate through the columns in each row
                    foreach (DataColumn column in table.Columns)
                    {
                        // Add each item to the line, convert null entry to an empty string.
                        oaLine.Append(Convert.ToString(rowEntry[column]));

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
