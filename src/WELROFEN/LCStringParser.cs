using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace WELROFEN
{
  /// <summary>
  /// CSV text to tables and back, and cell parsing that keeps the old value when a cell is
  /// missing or doesn't parse.
  /// </summary>
  public class LCStringParser
  {
    private LCStringParser(){ }

    #region CSV -> Table

    public static bool ParseCSVToTableList(string csvString, out List<Hashtable> tableList)
    {
      return ParseCSVToTableList(csvString, out tableList, null);
    }

    /// <summary>
    /// The header row gives the keys and each later row becomes a Hashtable of header to cell
    /// text; blank lines are skipped and a row's missing cells stay absent. With a
    /// firstColumnName, the header is the first row whose first cell is that name, so rows above
    /// it are skipped; false when there is no such row or no text.
    /// </summary>
    public static bool ParseCSVToTableList(string csvString, out List<Hashtable> tableList, string firstColumnName)
    {
      tableList = null;
      if(string.IsNullOrEmpty(csvString)) return false;

      List<List<string>> rows = SplitCSV(csvString);
      int headerIndex = 0;
      if(!string.IsNullOrEmpty(firstColumnName))
      {
        headerIndex = rows.FindIndex(row => row[0].Trim() == firstColumnName);
        if(headerIndex < 0)
        {
          LCDebug.CoreLogError("LCStringParser.ParseCSVToTableList : no header starting with " + firstColumnName);
          return false;
        }
      }
      if(rows.Count <= headerIndex) return false;

      List<string> header = rows[headerIndex];
      tableList = new List<Hashtable>();
      for(int i = headerIndex + 1; i < rows.Count; i++)
      {
        Hashtable table = new Hashtable();
        for(int c = 0; c < header.Count && c < rows[i].Count; c++)
        {
          string key = header[c].Trim();
          if(key.Length > 0 && !table.ContainsKey(key)) table[key] = rows[i][c];
        }
        tableList.Add(table);
      }
      return true;
    }

    // Cells split on commas; a quoted cell may hold commas, line breaks and doubled quotes.
    private static List<List<string>> SplitCSV(string text)
    {
      List<List<string>> rows = new List<List<string>>();
      List<string> row = new List<string>();
      StringBuilder cell = new StringBuilder();
      bool isQuoted = false;
      bool isRowEmpty = true;

      if(text.Length > 0 && text[0] == '\uFEFF') text = text.Substring(1);

      for(int i = 0; i <= text.Length; i++)
      {
        char ch = i < text.Length ? text[i] : '\n';
        if(isQuoted && i < text.Length)
        {
          if(ch == '"' && i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
          else if(ch == '"') isQuoted = false;
          else cell.Append(ch);
          continue;
        }
        if(ch == '"') { isQuoted = true; isRowEmpty = false; }
        else if(ch == ',') { row.Add(cell.ToString()); cell.Length = 0; isRowEmpty = false; }
        else if(ch == '\r') { }
        else if(ch == '\n')
        {
          row.Add(cell.ToString());
          cell.Length = 0;
          if(!isRowEmpty || row[0].Length > 0) rows.Add(row);
          row = new List<string>();
          isRowEmpty = true;
        }
        else { cell.Append(ch); isRowEmpty = false; }
      }
      return rows;
    }

    #endregion


    #region Table -> CSV

    public static bool ParseTableListToCSV(List<Hashtable> tableList, out string csvString)
    {
      return ParseTableListToCSV(tableList, out csvString, null);
    }

    /// <summary>
    /// Writes a header row and one row per table, reading back through ParseCSVToTableList to the
    /// same cells. With a columnOrder only those columns are written, in that order; without one,
    /// every key in ordinal order. Values are written with ToString(), null as an empty cell.
    /// </summary>
    public static bool ParseTableListToCSV(List<Hashtable> tableList, out string csvString, List<string> columnOrder)
    {
      csvString = string.Empty;
      if(tableList == null) return false;

      List<string> columns = columnOrder;
      if(columns == null)
      {
        SortedSet<string> keys = new SortedSet<string>(StringComparer.Ordinal);
        foreach(Hashtable table in tableList)
        {
          foreach(object key in table.Keys) keys.Add(key.ToString());
        }
        columns = new List<string>(keys);
      }
      if(columns.Count == 0) return false;

      StringBuilder builder = new StringBuilder();
      AppendRow(builder, columns);
      foreach(Hashtable table in tableList)
      {
        List<string> cells = new List<string>();
        foreach(string column in columns)
        {
          object value = table[column];
          cells.Add(value == null ? string.Empty : value.ToString());
        }
        AppendRow(builder, cells);
      }
      csvString = builder.ToString();
      return true;
    }

    private static void AppendRow(StringBuilder builder, List<string> cells)
    {
      for(int i = 0; i < cells.Count; i++)
      {
        if(i > 0) builder.Append(',');
        string cell = cells[i];
        if(cell.IndexOfAny(new char[] { ',', '"', '\n', '\r' }) >= 0 || (i == 0 && cell.Length == 0 && cells.Count == 1))
        {
          builder.Append('"').Append(cell.Replace("\"", "\"\"")).Append('"');
        }
        else
        {
          builder.Append(cell);
        }
      }
      builder.Append('\n');
    }

    #endregion


    #region Cell

    public static void ParseToString(ref string target, object cell)
    {
      if(cell == null) return;
      target = cell.ToString();
    }

    public static void ParseToInt(ref int target, object cell)
    {
      if(cell == null) return;
      if(cell is int) { target = (int)cell; return; }

      int value;
      if(int.TryParse(cell.ToString().Trim(), out value)) target = value;
    }

    /// <summary>
    /// Takes a bool or the text true/false in any case ("true", "True", "TRUE").
    /// </summary>
    public static void ParseToBool(ref bool target, object cell)
    {
      if(cell == null) return;
      if(cell is bool) { target = (bool)cell; return; }

      bool value;
      if(bool.TryParse(cell.ToString().Trim(), out value)) target = value;
    }

    #endregion
  }
}
