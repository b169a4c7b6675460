/*
 * Keeps a persisted symbol table that maps between three forms of a symbol: Epic
 * (EXCHANGE:SYMBOL), the vendor symbol with its dot, and the dot-free EnsignSymbol. The
 * constructor builds seven string columns with Epic as primary key and reloads the XML file saved
 * earlier. Dispose, AddSymbols, AddSymbolAndWaitForFindResults and ProcessFindResponse write the
 * table back. A symbol requested before its exchange is known enters as a placeholder row keyed by
 * the bare symbol. ProcessFindResponse later rewrites that row's Epic, Exchange and Description
 * from a search result.
 */
using LantaNo.LIbraries;
using LantaNo.Vendors.Cannon.FindSymbols;
using System;
using System.Data;
using System.IO;
using System.Reflection;

namespace LantaNo.Vendors.Cannon
{
    public class TableWorker : IDisposable
    {
        /////////////////////////////////
        //  PUBLIC INTERFACE
        /////////////////////////////////

        public string Name { get; private set; } = "Not Set";
        public DataTable Table { get; private set; }
        public TableWorker(string AName)
        {
            try
            {
                Name = AName;
                // MakeTable must run first, because LoadTable reads into the columns and key it
                // creates.
                MakeTable();
                LoadTable();
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
        }

        public void Dispose()
        {
            try
            {
                SaveTable();
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
        }

        /////////////////////////////////
        //  GENERAL STUFF
        /////////////////////////////////

        private void MakeTable()
        {
            try
            {
                Table = new DataTable(Name);

                Table.Columns.Add(new DataColumn("Epic", Type.GetType("System.String")));
                Table.Columns.Add(new DataColumn("Root", Type.GetType("System.String")));
                Table.Columns.Add(new DataColumn("Expiry", Type.GetType("System.String")));
                Table.Columns.Add(new DataColumn("Symbol", Type.GetType("System.String")));
                Table.Columns.Add(new DataColumn("Exchange", Type.GetType("System.String")));
                Table.Columns.Add(new DataColumn("EnsignSymbol", Type.GetType("System.String")));
                Table.Columns.Add(new DataColumn("Description", Type.GetType("System.String")));

                DataColumn[] primaryKey = new DataColumn[1];
                primaryKey[0] = Table.Columns["Epic"];
                // Epic is the primary key. Adding a row, or changing Epic to a value already
                // present, throws ConstraintException, so callers check with GetRowFromEpic first
                // or rely on the catch.
                Table.PrimaryKey = primaryKey;
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
        }

        private string GetTableFilename()
        {
            string sRetVal = string.Empty;
            try
            {
                // The folder always sits under the Ironbeam vendor name, whatever Name is, for
                // example <working dir>\Ironbeam\Tables\<Name>.dat. The path is returned even if
                // creating the folder throws, since it is assigned first.
                string sPath = $"{GarvaNor.SSLibrary.GetWorkingDirectory()}\\{SSEnums.Vendors.Ironbeam}\\Tables\\";
                string sName = $"{Name}.dat";
                sRetVal = sPath + sName;

                if (!Directory.Exists(sPath))
                {
                    Directory.CreateDirectory(sPath);
                }
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
            return sRetVal;
        }

        private void LoadTable()
        {
            try
            {
                string sName = GetTableFilename();
                if (File.Exists(sName))
                {
                    // BeginLoadData suspends notifications, index upkeep and constraints while
                    // reading, and EndLoadData re-checks them. A file with duplicate Epic values
                    // therefore fails there, and the exception is logged.
                    Table.BeginLoadData();
                    Table.ReadXml(sName);
                    Table.EndLoadData();
                }
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
        }

        private void SaveTable()
        {
            try
            {
                string sName = GetTableFilename();
                // WriteSchema stores the column definitions together with the rows.
                Table.WriteXml(sName, XmlWriteMode.WriteSchema, true);
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
        }

        /////////////////////////////////
        //  SPECIPIC STUFF
        /////////////////////////////////

        internal void AddSymbols(FindSymbolsResponse AResponse)
        {
            try
            {
                if (AResponse == null) return;

                int iCount = 0;
                // A null SEARCH_RESULTS or SYMBOL_INFOS throws and is logged before anything is
                // added.
                foreach (SYMBOLINFO info in AResponse.SEARCH_RESULTS.SYMBOL_INFOS)
                {
                    string sEpic = info.EXCHANGE + ":" + info.SYMBOL;

                    DataRow row = SSTableLibrary.GetRowFromEpic(sEpic, Table);

                    // Symbols already present by Epic are skipped, so a repeated search adds only
                    // new rows.
                    if (row == null)
                    {
                        row = Table.NewRow();

                        // SYMBOL must contain a dot. For example, EXCHANGE "X" and SYMBOL "AB.C12"
                        // give Epic "X:AB.C12", Root "AB", Expiry "C12" and EnsignSymbol "ABC12".
                        // Text after a second dot is left out of EnsignSymbol. Without a dot,
                        // array[1] throws, the loop ends, and rows added so far stay in memory
                        // unsaved.
                        string[] array = info.SYMBOL.Split('.');
                        row["Epic"] = sEpic;
                        row["Root"] = array[0];
                        row["Expiry"] = array[1];
                        row["Symbol"] = info.SYMBOL;
                        row["Exchange"] = info.EXCHANGE;
                        row["EnsignSymbol"] = array[0] + array[1];
                        row["Description"] = info.DESCRIPTION;

                        Table.Rows.Add(row);

                        iCount++;
                    }
                }
                // The file is rewritten only when at least one row was added.
                if (iCount > 0)
                {
                    SaveTable();
                }
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
        }

        internal string GetCannonSymbolFromEnsignSymbol(string AEnsignSymbol)
        {
            string sRetVal = null;
            try
            {
                // Inserts a dot before the last three characters, so "ABC123" becomes "ABC.123".
                // Fewer than four characters gives null, and a null argument throws and also gives
                // null.
                if (AEnsignSymbol.Length >= 4)
                {
                    string s1 = AEnsignSymbol.Substring(0, AEnsignSymbol.Length - 3);
                    string s2 = AEnsignSymbol.Substring(AEnsignSymbol.Length - 3, 3);
                    sRetVal = s1 + "." + s2;
                }
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
            return sRetVal;
        }

        internal string GetEpicFromTable(string AEnsignSymbol)
        {
            string sRetVal = null;
            try
            {
                // Returns the Epic of the first row whose EnsignSymbol matches. That Epic may
                // still be a placeholder without an exchange prefix; with no match the result is
                // null.
                DataRow dr = SSTableLibrary.GetRowFromEnsignSymbol(AEnsignSymbol, Table);
                if (dr != null)
                {
                    sRetVal = SSTableLibrary.GetString("Epic", dr);
                }
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
            return sRetVal;
        }

        internal string GetEnsignSymbolFromEpic(string AEpic)
        {
            string sRetVal = string.Empty;
            try
            {
                // Takes the text after the first ':', so "X:AB.C12" gives "AB.C12", and passes it
                // with '.' to DeleteFromString. An epic without ':' gives an empty string, and
                // parts after a second ':' are ignored.
                string[] array = AEpic.Split(':');
                if (array.Length >= 2)
                {
                    string sCannon = array[1];
                    sRetVal = GarvaNor.SSLibrary.DeleteFromString('.', sCannon);
                }
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
            return sRetVal;
        }

        internal void AddSymbolAndWaitForFindResults(string AEnsignSymbol)
        {
            try
            {
                // The placeholder row uses the dotted vendor symbol as both Epic and Symbol, with
                // "WAITING" for Exchange and Description until a search result fills them.
                DataRow dr = Table.NewRow();

                string csym = GetCannonSymbolFromEnsignSymbol(AEnsignSymbol);

                string[] array = csym.Split('.');
                // The result has exactly two parts unless AEnsignSymbol itself contains a dot; in
                // that case nothing is added. A null csym, from input under four characters,
                // throws on Split and is logged.
                if (array.Length == 2)
                {
                    dr["Epic"] = csym;
                    dr["Root"] = array[0];
                    dr["Expiry"] = array[1];
                    dr["Symbol"] = csym;
                    dr["Exchange"] = "WAITING";
                    dr["EnsignSymbol"] = AEnsignSymbol;
                    dr["Description"] = "WAITING";

                    // If a row with this Epic already exists, Add throws ConstraintException and
                    // the table is not saved.
                    Table.Rows.Add(dr);

                    SaveTable();
                }
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
        }

        internal bool ProcessFindResponse(SYMBOLINFO AInfo)
        {
            bool bRetVal = false;
            try
            {
                string sCannonSymbol = AInfo.SYMBOL;
                // Finds the row by Symbol, the column that both placeholder rows and searched rows
                // fill.
                DataRow dr = SSTableLibrary.GetRowFromCannonSymbol(sCannonSymbol, Table);
                if (dr != null)
                {
                    string sEpic = SSTableLibrary.GetString("Epic", dr);
                    // Only a placeholder, whose Epic still equals the bare symbol, is rewritten.
                    // For example, Epic "AB.C12" with EXCHANGE "X" becomes "X:AB.C12"; rows
                    // already keyed by exchange are left alone.
                    if (sEpic == sCannonSymbol)
                    {
                        dr["Exchange"] = AInfo.EXCHANGE;
                        dr["Description"] = AInfo.DESCRIPTION;
                        dr["Epic"] = AInfo.EXCHANGE + ":" + AInfo.SYMBOL;
                        SaveTable();
                    }
                    // True means a row exists for the symbol, whether or not it was updated. False
                    // means there is no such row, or an exception occurred.
                    bRetVal = true;
                }
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
            return bRetVal;
        }
    }
}
