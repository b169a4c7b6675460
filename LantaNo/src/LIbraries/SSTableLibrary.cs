/*
 * Looks up rows of a DataTable by one string column and reads a column of a row as text. The three
 * GetRowFrom methods differ only in the column they filter on (Epic, EnsignSymbol or Symbol). Each
 * builds a DataTable.Select filter and returns the first match or null. Each logs any exception
 * through MainForm.Log instead of throwing. GetString is the null-tolerant reader used on the rows
 * they return.
 */
using System;
using System.Data;
using System.Reflection;

namespace LantaNo.LIbraries
{
    public static class SSTableLibrary
    {
        public static DataRow GetRowFromEpic(string AEpic, DataTable ATable)
        {
            DataRow drRetVal = null;
            try
            {
                // Single quotes are doubled so a value containing a quote stays inside the filter
                // literal. A null AEpic becomes an empty string, giving the filter Epic=''.
                string sColumn = $"Epic='{AEpic?.Replace("'", "''")}'";

                DataRow[] array = ATable.Select(sColumn);
                // Only the first match is returned. With no match, or when Select throws (null
                // table, unknown column), the result stays null.
                if (array.Length > 0)
                {
                    drRetVal = array[0];
                }
            }
            catch (Exception e){ MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
            return drRetVal;
        }


        public static DataRow GetRowFromEnsignSymbol(string AEnsignSymbol, System.Data.DataTable ATable)
        {
            DataRow drRetVal = null;
            try
            {
                // Same lookup as GetRowFromEpic, on the EnsignSymbol column.
                string sColumn = $"EnsignSymbol='{AEnsignSymbol?.Replace("'", "''")}'";

                DataRow[] array = ATable.Select(sColumn);
                if (array.Length > 0)
                {
                    drRetVal = array[0];
                }
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
            return drRetVal;
        }

        public static DataRow GetRowFromCannonSymbol(string ACannonSymbol, System.Data.DataTable ATable)
        {
            DataRow drRetVal = null;
            try
            {
                // Same lookup on the Symbol column, which holds the dotted vendor symbol.
                string sColumn = $"Symbol='{ACannonSymbol?.Replace("'", "''")}'";

                DataRow[] array = ATable.Select(sColumn);
                if (array.Length > 0)
                {
                    drRetVal = array[0];
                }
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
            return drRetVal;
        }

        public static string GetString(string AHeader, DataRow ARow)
        {
            string sRetVal = string.Empty;
            try
            {
                // A null row, a missing column, DBNull or a null value all give an empty string,
                // never null.
                if(ARow == null) { return string.Empty; }
                if(ARow.Table.Columns.Contains(AHeader)==false) { return string.Empty; }
                object o = ARow[AHeader];
                if (o != DBNull.Value && o != null)
                {
                    sRetVal = o.ToString();
                }
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
            return sRetVal;
        }
    }
}
