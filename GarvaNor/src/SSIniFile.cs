/*
 * Keeps a text settings file in memory as a list of raw lines and reads or writes "Name=Value"
 * entries in that list. The constructor trims the path, creates a missing folder and loads every
 * line. All reads and writes then work on the list, and nothing reaches disk until SaveFile
 * rewrites the whole file. The typed readers and writers for ints, doubles, bools and fonts
 * convert through strings, and the readers fall back to the caller's default when conversion
 * fails. The form and DataGridView helpers store layout under fixed key names, using these same
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace GarvaNor
{
	/// <summary>
	/// A name value pair class with support for type conversion
	/// </summary>
	public class SSIniFile
	{
		/// <summary>
		/// Raw file lines in order, including lines that hold no entry; SaveFile writes them all
		/// back, changed only where WriteString replaced a line.
		/// </summary>
		private List<string> ItemList { get; set; } = new List<string>();
		private string Filename;

		public SSIniFile(string AFilename)
		{
			Filename = AFilename.Trim();
			ItemList.Clear();

			//If there isn't an ini file directory, create it
			string path = Path.GetDirectoryName(Filename);

			// GetDirectoryName gives an empty string for a bare filename such as "a.ini", so no
			// folder is created and the path stays relative to the current directory.
			if ( !string.IsNullOrEmpty(path) && !Directory.Exists(path) )
			{
				Directory.CreateDirectory(path);
			}

			LoadFile();
		}

		private void LoadFile()
		{
			// If the file does not exist the list stays empty, and every read returns its default
			// until values are written.
			if (File.Exists(Filename))
			{
				string? str;

				StreamReader reader = new StreamReader(Filename);

				ItemList.Clear();

				// Lines are stored exactly as read, without trimming, so a line " Width=10" does
				// not match the name "Width".
				while ((str = reader.ReadLine()) != null)
				{
					ItemList.Add(str);
				}

				reader.Dispose();
			}
		}

		/// <summary>
		/// This is a private method to find the index of the item in the list array
		/// </summary>
		/// <param name="AName">Name of the string</param>
		/// <returns>Index of the item</returns>
		private int IndexOf(string AName)
		{
			int index = -1;
			int result = -1;

			// Matching ignores case because both sides are upper-cased, so "width" finds the line
			// "Width=10".
			string name = AName.ToUpper();

			foreach (string str in ItemList)
			{
				index++;
				// The name is the text before the first ',' or '='; "Width=10" splits into "Width"
				// and "10". A line with neither character gives one token and is skipped, so blank
				// lines never match.
				string[] tokens = str.Split(new char[] { ',', '=' });

				if ( tokens.Length >= 2)
				{
					if ( tokens[0].ToUpper() == name )
					{
						// The first matching line wins; later lines with the same name are never
						// read or updated.
						result = index;
						break;
					}
				}
			}

			return result;
		}

		public void SaveFile()
		{
			// Overwrites the whole file with the current list, one item per line.
			StreamWriter sw = new StreamWriter(Filename);
			for (int i = 0; i < ItemList.Count; i++)
			{
				sw.WriteLine(ItemList[i].ToString());
			}

			sw.Dispose();
		}

		private string FindValue(string AName, string ADefault)
		{
			string result = ADefault;

			try
			{
				int nIndex = IndexOf(AName);

				if (nIndex >= 0)
				{
					//It is there
					string resultString = ItemList[nIndex].ToString();
					// The value is everything after the first '=', so "Path=a=b" yields "a=b", and
					// "Name=" yields an empty string rather than the default.
					int nPos = resultString.IndexOf('=');

					//Only get the value after the '=', e.g. in "Name=Value" the value is "Value"
					result = resultString.Substring(nPos + 1);
				}
			}
			catch
			{
				//This happens when the program first runs
			}

			return result;
		}

		public void SaveFileIfNotExist()
		{
			try
			{
				// An existing file on disk is left untouched; any I/O error here is ignored.
				if (!File.Exists(Filename))
				{
					SaveFile();
				}
			}
			catch
			{
			}
		}

		public string ReadString(string AName, string ADefault)
		{
			return FindValue(AName, ADefault);
		}

		public void WriteString(string AName, string AValue)
		{
			int nIndex = IndexOf(AName);

			// An existing entry is replaced in place and keeps its position; a new name is
			// appended at the end. The stored name takes the casing passed in.
			if (nIndex >= 0)
				ItemList[nIndex] = string.Format("{0}={1}", AName, AValue);
			else
				ItemList.Add(string.Format("{0}={1}", AName, AValue));
		}

		public int ReadInt(string AName, int ADefault)
		{
			int Result = ADefault;

			// The default is passed as text so that a missing entry converts back to the same
			// number.
			string ResultString = ReadString(AName, ADefault.ToString());

			try
			{
				// Convert.ToInt32 uses the current culture; text such as "12.5" or "abc" throws,
				// and the default is kept.
				Result = Convert.ToInt32(ResultString);
			}
			catch
			{
			}

			return Result;
		}

		public void WriteInt(string AName, int AValue)
		{
			WriteString(AName, AValue.ToString());
		}

		public double ReadDouble(string AName, double ADefault)
		{
			double result = ADefault;

			string resultString = ReadString(AName, ADefault.ToString());


			try
			{
				result = Convert.ToDouble(resultString);
			}
			catch
			{
			}

			return result;
		}

		public void WriteDouble(string AName, double AValue)
		{
			WriteString(AName, AValue.ToString());
		}

		public bool ReadBool(string AName, bool ADefault)
		{
			bool result = ADefault;

			string resultString = ReadString(AName, ADefault.ToString());

			try
			{
				// bool.ToString writes "True" or "False", which Convert.ToBoolean parses in any
				// case; text such as "1" or "yes" throws, and the default is kept.
				result = Convert.ToBoolean(resultString);
			}
			catch
			{
			}

			return result;
		}

		public void WriteBool(string AName, bool AValue)
		{
			WriteString(AName, AValue.ToString());
		}

		public List<string> GetLineList()
		{
			// Returns a copy, so changes to the returned list do not touch the stored lines.
			return new List<string>(ItemList);
		}

		public void SetLines(List<string> AList)
		{

			ItemList.Clear();

			for (int n = 0; n < AList.Count; n++)
			{
				ItemList.Add(AList[n]);
			}

		}

		public void Clear()
		{
			ItemList.Clear();
		}

		/// <summary>
		/// Appends without checking names; if a name appears twice, lookups find only the earlier
		/// line.
		/// </summary>
		public void AddLines(List<string> AList)
		{
			for (int n = 0; n < AList.Count; n++)
			{
				ItemList.Add(AList[n]);
			}
		}

		public void SaveFormCoordinates(Form AForm)
		{
			try
			{
				// Stored under the fixed keys FormTop, FormLeft, FormWidth and FormHeight; they
				// reach disk only after SaveFile.
				WriteInt("FormTop", AForm.Top);
				WriteInt("FormLeft", AForm.Left);
				WriteInt("FormWidth", AForm.Width);
				WriteInt("FormHeight", AForm.Height);
			}
			catch
			{
			}
		}

		public void SetFormCoordinates(Form AForm)
		{
			try
			{				
				// The form's current position is the default for each missing key.
				int newTop = ReadInt("FormTop", AForm.Top);
				int newLeft = ReadInt("FormLeft", AForm.Left);

				// If either stored coordinate is -32000, both are reset and the form is placed at
				// point 0,0.
				if ((newLeft == -32000)  || (newTop == -32000))
				{
					newTop = 0;
					newLeft = 0;
				}

				AForm.Location = new Point(newLeft, newTop);

				// Size is applied after location; if a step throws, the steps before it stay
				// applied.
				AForm.Width = ReadInt("FormWidth", AForm.Width);
				AForm.Height = ReadInt("FormHeight", AForm.Height);
			}
			catch
			{
			}


		}



		public void SaveDataGridRowHeaders(DataGridView AGrid)
		{
			// Rows.Count includes the grid's blank new row when AllowUserToAddRows is set, so that
			// row is counted too; LoadDataGridRowHeaders subtracts it again.
			WriteInt("RowCount", AGrid.Rows.Count);

			for (int row = 0; row < AGrid.Rows.Count; row++)
			{
				// Column 0 of each row holds the row's label; an empty cell is stored as an empty
				// value.
				object? rowValueObject = AGrid[0, row].Value;

				if (rowValueObject == null)
				{
					rowValueObject = string.Empty;
				}
				
				string rowValue = rowValueObject.ToString();

				WriteString("Row_" + row.ToString(), rowValue);
			}
		}

		public void LoadDataGridRowHeaders(DataGridView AGrid)
		{

			// If RowCount is missing, 5 rows are assumed.
			int rowcount = this.ReadInt("RowCount", 5);
			// With the grid's own new row, one fewer row is added: a RowCount of 5 adds 4 rows,
			// plus the new row, so rows 0 to 4 exist for the loop below.
			int rowsToAdd = rowcount - (AGrid.AllowUserToAddRows ? 1 : 0);
			if (rowsToAdd > 0)
				AGrid.Rows.Add(rowsToAdd);
			for (int row = 0; row < rowcount; row++)
			{
				string rowname = "Row_" + row.ToString();
				string rowvalue = ReadString(rowname, "");

				AGrid[0, row].Value = rowvalue;
			}



		}

		public void SaveDataGridColumnHeaders(DataGridView AGrid)
		{
			WriteInt("ColCount", AGrid.Columns.Count);

			for (int col = 0; col < AGrid.Columns.Count; col++)
			{
				// Headers are read from row 0 of each column. A null cell writes nothing, so any
				// earlier Col_n entry stays as it was.
				object huntDate = AGrid[col, 0].Value;

				if (huntDate != null)
				{
					WriteString("Col_" + col.ToString(), huntDate.ToString());
				}
			}
		}

		public void LoadDataGridColumnHeaders(DataGridView AGrid)
		{
			int colcount = this.ReadInt("ColCount", 5);

			for (int col = 0; col < colcount; col++)
			{
				string colname = "Col_" + col.ToString();
				string colvalue = ReadString(colname, "");

				// Missing columns are added as text box columns so that every stored header has a
				// cell; row 0 must already exist.
				if (col >= AGrid.Columns.Count)
				{
					DataGridViewColumn newColumn = new DataGridViewTextBoxColumn();
					AGrid.Columns.Add(newColumn);
				}

				AGrid[col, 0].Value = colvalue;
			}



		}

		public void SaveDataGridViewColumn(DataGridView AGrid, int AColumnIndex )
		{
			for (int row = 0; row < AGrid.Rows.Count; row++)
			{
				object huntDate = AGrid[AColumnIndex, row].Value;

				if (huntDate != null)
				{
					// Keys combine column and row, so column 2, row 7 is stored as RowValue_2_7.
					WriteString("RowValue_" + AColumnIndex.ToString() + "_" + row.ToString(), huntDate.ToString());
				}
			}
		}

		public void LoadDataGridViewColumn(DataGridView AGrid,int AColumnIndex)
		{
			// Uses the grid's current row count, so rows must exist before loading; a missing key
			// puts an empty string in the cell.
			for (int row = 0; row < AGrid.RowCount; row++)
			{
				string rowvalue = ReadString("RowValue_" + AColumnIndex.ToString() + "_" + row.ToString(), "");
				AGrid[AColumnIndex, row].Value = rowvalue;
			}



		}

		public void LoadDataGridViewBody(DataGridView AGrid)
		{
			List<string> rowList = new List<string>();

			// If a step throws, loading stops at that row; rows already filled keep their values.
			try
			{
				for (int row = 0; row < AGrid.RowCount; row++)
				{
					string keyName = String.Format("fullRow_{0}", row);
					string rowData = ReadString(keyName, "");

					// Saved rows end with a tab, so three cells "a\tb\tc\t" split into four parts,
					// the last one empty; parts beyond the grid's column count are dropped.
					rowList = rowData.Split('\t').ToList<string>();

					for (int col = 0; col < rowList.Count; col++)
					{
						if (col < AGrid.Columns.Count)
						{
							AGrid[col, row].Value = rowList[col];
						}
					}
				}

				rowList.Clear();
			}
			catch
			{
			}
		}

		public void SaveDataGridViewBody(DataGridView AGrid)
		{
			StringBuilder SB = new StringBuilder();

			try
			{
				for (int row = 0; row < AGrid.RowCount; row++)
				{
					string keyName = String.Format("fullRow_{0}", row);

					SB.Clear();
					for (int col = 0; col < AGrid.ColumnCount; col++)
					{
						// StringBuilder.Append adds nothing for a null cell, so an empty cell
						// becomes an empty field between tabs.
						SB.Append(AGrid[col, row].Value).Append('\t');
					}

					WriteString(keyName, SB.ToString());
				}
			}
			catch
			{
			}

			SB.Clear();
		}

		public void SaveDataGridViewColumnWidths(DataGridView AGrid)
		{
			StringBuilder SB = new StringBuilder();

			//save the row header width
			WriteInt("RowHeaderWidth", AGrid.RowHeadersWidth);

			//\t is the range separator.
			for (int index = 0; index < AGrid.Columns.Count; index++)
			{
				int colWidth = AGrid.Columns[index].Width;

				SB.Append(colWidth).Append('\t');
			}

			// All widths go into one tab-separated entry: widths 80, 120 and 60 are stored as
			// "80\t120\t60\t".
			WriteString("ColumnWidths", SB.ToString());
			SB.Clear();
		}

		public void LoadDataGridViewColumnWidths(DataGridView AGrid)
		{
			// A missing entry splits into one empty part, and a saved entry has an empty part
			// after its last tab.
			List<string> rowList = ReadString("ColumnWidths", "").Split('\t').ToList<string>();

			AGrid.RowHeadersWidth = ReadInt("RowHeaderWidth", AGrid.RowHeadersWidth);

			try
			{
				for (int col = 0; col < rowList.Count; col++)
				{
					if ((col < AGrid.Columns.Count))
					{
						if (col < rowList.Count)
						{
							string colData = rowList[col].Trim();
							// Blank parts are skipped, so the trailing empty part and a missing
							// entry leave widths unchanged.
							if (colData.Length > 0)
							{
								// StrToInt keeps the current width when the text is not a whole
								// number.
								AGrid.Columns[col].Width = SSLibrary.StrToInt(rowList[col], AGrid.Columns[col].Width);
							}
						}
					}
				}

				rowList.Clear();
			}
			catch
			{
			}

		}

		public void SaveDataGridViewColumnVisible(DataGridView AGrid)
		{
			try
			{
				for (int col = 0; col < AGrid.Columns.Count; col++)
				{
					DataGridViewColumn colInfo = AGrid.Columns[col];

					WriteBool("ColumnVisible_" + col.ToString(), colInfo.Visible);
				}
			}
			catch
			{
			}

		}

		public void LoadDataGridViewColumnVisible(DataGridView AGrid)
		{
			try
			{
				for (int col = 0; col < AGrid.Columns.Count; col++)
				{
					DataGridViewColumn colInfo = AGrid.Columns[col];

					// A missing key leaves the column visible.
					colInfo.Visible = ReadBool("ColumnVisible_" + col.ToString(), true);
				}
			}
			catch
			{
			}

		}

		public void WriteFont(string AName, Font AFont)
		{
			try
			{
				System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Font));
				// The Font type converter turns the whole font into one line of text, which is
				// stored as an ordinary value.
				string tmpString = converter.ConvertToString(AFont);
				WriteString(AName, tmpString);
			}
			catch
			{
			}
		}

		public Font ReadFont(string AName, Font ADefault)
		{
			Font result = ADefault;

			try
			{
				System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Font));
				// The default font is converted to text first, so a missing key converts back to
				// an equivalent font.
				string def = converter.ConvertToString(ADefault);

				string tmpString = ReadString(AName, def);
				// Any conversion failure keeps ADefault.
				result = (Font)converter.ConvertFromString(tmpString);
			}
			catch
			{
			}
			return result;
		}

	}//end class
}
