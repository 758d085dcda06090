/*
 * Reads a comma-separated text file into a DataTable. ReadCSVFile opens the file and calls
 * DataFromFile, which pulls lines through ReadLine until it returns null. ReadLine splits each
 * line by calling ParseData repeatedly; ParseData cuts one field off the shared m_curData. Column
 * types come from the converted field types, merged across rows by StringConverter.FindCommonType,
 * and the optional header row supplies column names.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Data;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Data.OleDb;
using ZedGraph;

namespace SysaVan
{
    public class CSVReader : IDisposable
	{
		/// <summary>
		/// Holds the part of the current line not yet split; ParseData shortens it one field at a
		/// time until it is empty.
		/// </summary>
		string m_curData;
		BinaryReader m_reader;

		private CSVReader(FileInfo file)
		{
			m_curData = "";
			if (file == null)
                throw new ArgumentNullException("file");

			m_reader = new BinaryReader(file.OpenRead());
		}

		/// <summary>
		/// ReadChar throws at end of stream, and the empty catch ends the read, so the last line
		/// needs no CR LF. A null return ends DataFromFile's read loop, so a line with no letter or
		/// digit is treated like the end of the file.
		/// </summary>
		List<object> ReadLine(bool tnOnly, bool scan)
		{
			if (m_reader.BaseStream.Position >= m_reader.BaseStream.Length)
				return null;

			StringBuilder sb = new StringBuilder();
			char last = '0';
			try
			{
				char c;
				while (true)
				{
					c = m_reader.ReadChar();
					sb.Append(c);
					if (c == '\n' && last == '\r')
						break;
					last = c;
				}
			}
			catch { }

			m_curData = sb.ToString();

			// The loop stops at the first CR LF, so IndexOf finds that same pair at the end.
			if (m_curData.EndsWith("\r\n"))
				m_curData = m_curData.Remove(m_curData.IndexOf("\r\n"), "\r\n".Length);

			bool emptyLine = true;

			for (int i = 0; i < m_curData.Length; i++)
			{
				char c = m_curData[i];

				if (char.IsLetterOrDigit(c))
				{
					emptyLine = false;
					break;
				}
			}
			if (emptyLine)
				return null;

			List<object> vals = new List<object>();

			while (m_curData != "")
				vals.Add(ParseData(tnOnly, scan));

			return vals;
		}

		/// <summary>
		/// A field starting with a single quote ends at a quote followed by a comma, or at a final
		/// quote. Example: with "'a,b',5" the scan stops at 4, pos becomes 5, the field is "a,b"
		/// and m_curData becomes "5".
		/// </summary>
		object ParseData(bool tnOnly, bool scan)
		{
			if (m_curData == null)
				return null;

			bool quotedData = false;

			if (m_curData.StartsWith("'"))
				quotedData = true;

			string theData = "";
			int pos = 0, end = m_curData.Length;
			bool found = false;

			while (!found && pos <= end)
			{
				if (!quotedData && pos == end)
					found = true;
				else if (!quotedData && m_curData.Substring(pos, 1) == ",")
					found = true;
				else if (quotedData && pos == end - 1 && m_curData.EndsWith("'"))
					found = true;
				else if (quotedData && pos < end - 1 && m_curData.Substring(pos, 2) == "',")
					found = true;
				else
					pos++;
			}

			if (quotedData)
			{
				if (pos > end || !m_curData.Substring(pos, 1).StartsWith("'"))
					throw new FormatException("Invalid quoted data: " + m_curData);

				pos++;
			}

			// A doubled quote inside the taken text becomes one quote.
			theData = m_curData.Substring(0, pos).Replace("''", "'");

			if (pos >= end)
				m_curData = "";
			else
				m_curData = m_curData.Substring(pos + 1);

			if (quotedData)
			{
				if (theData.StartsWith("'"))
					theData = theData.Substring(1);

				if (theData.EndsWith("'"))
					theData = theData.Substring(0, theData.Length - 1);

				return theData;
			}

			// Unquoted fields go through the string extension converters, and tnOnly picks which
			// one.
			if (tnOnly)
			{
				object o;
				theData.ConvertStringTN(out o, scan);
				return o;
			}
			else
			{
				object o;
				theData.ConvertString(out o);
				return o;
			}
		}

		DataTable DataFromFile(bool hdr, bool scan, bool tnOnly)
		{
			List<List<object>> data = new List<List<object>>();

			List<object> istr = null;
			bool first = true;
			// The scan argument passed to ReadLine is true only for the first line.
			while ((istr = ReadLine(tnOnly, first)) != null)
			{
				data.Add(istr);
				first = false;
			}

			// create DataTable
			List<Type> dt = new List<Type>();
			List<string> ds = new List<string>();

			if (hdr && data.Count > 0)
			{
				foreach (object i in data[0])
					ds.Add(i.ToString());
			}

			bool hdrSkipped = false;

			// A row with more fields than earlier rows adds new column types; with scan, each
			// later field widens its column through FindCommonType.
			foreach (List<object> lo in data)
			{
				bool typesFound = false;

				if (!hdrSkipped && hdr)
				{
					hdrSkipped = true;
				}
				else
				{
					int j;

					for (j = 0; j < lo.Count; j++)
					{
						if (dt.Count < j+1)
							dt.Add(lo[j].GetType());
						else
							dt[j] = StringConverter.FindCommonType(dt[j], lo[j].GetType());
					}
					typesFound = true;
				}

				// Without scan, types come from the first data row alone; a later field past its
				// columns, or of a type its column can't hold, is left out of the table.
				if (!scan && typesFound)	// quit looking for types!
					break;
			}

			DataTable dtOut = new DataTable();

			for (int i = 0; i < dt.Count; i++)
			{
				dtOut.Columns.Add();
				dtOut.Columns[i].DataType = dt[i];

				// Columns beyond the header's length keep the default names that Columns.Add gives
				// them.
				if (i < ds.Count)
					dtOut.Columns[i].ColumnName = ds[i];
			}

			hdrSkipped = false;
			foreach (List<object> lo in data)
			{
				if (!hdrSkipped && hdr)
				{
					hdrSkipped = true;
					continue;
				}

				DataRow dr = dtOut.NewRow();
				for (int i=0; i < lo.Count; i++)
					if (scan || (i < dt.Count && StringConverter.FindCommonType(dt[i], lo[i].GetType()) == dt[i]))
						dr[i] = lo[i];

				dtOut.Rows.Add(dr);
			}

			return dtOut;
		}

		/// <summary>
		/// A missing file raises a plain Exception before any stream is opened.
		/// </summary>
		public static DataTable ReadCSVFile(string filename, bool headerRow, bool scanRows, bool tnOnly)
		{
			FileInfo file = new FileInfo(filename);

			if (!file.Exists)
				throw new Exception("File not found: " + filename);

			using (CSVReader reader = new CSVReader(file))
			{
				return reader.DataFromFile(headerRow, scanRows, tnOnly);
			}
		}

		/// <summary>
		/// Scans every row for types and uses the plain converter.
		/// </summary>
		public static DataTable ReadCSVFile(string filename, bool headerRow)
		{
			return ReadCSVFile(filename, headerRow, true, false);
		}
		
		/// <summary>
		/// Expects a header, takes types from the first data row only and uses the TN converter.
		/// </summary>
		public static DataTable ReadCSVFileTN(string filename)
		{
			return ReadCSVFile(filename, true, false, true);
		}

		/// <summary>
		/// Any error while closing is swallowed.
		/// </summary>
		public void Dispose()
        {
            if (m_reader != null)
            {
                try
                {
                    m_reader.Close();
                }
                catch { }
            }
        }
    }
}
