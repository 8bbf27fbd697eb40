/*
 * Describes a table loaded into memory: PogTableColumn holds one column's name, type and format,
 * and POG_TableConfig pairs a DataTable with name-to-index maps and index-to-column info.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace OS_LandaTor_Dalteto.Synchronizator.Classes;

public class PogTableColumn
{
    public string ColumnDataType;
    public string ColumnName;
    public string ColumnDataFormat;
    public PogTableColumn(string _Name, string _DataType, string _DataFormat)
    {
        ColumnDataType = _DataType;
        ColumnDataFormat = _DataFormat;
        ColumnName = _Name;
    }
}
public class POG_TableConfig
{
    public DataTable DataTable { get; set; }

    public Dictionary<string,int> ColumnNames { get; set; }
    public Dictionary<string, int> ColumnNamesCamel { get; set; }
    public Dictionary<int, PogTableColumn> ColumnInfos { get; set; }
    public string PrimaryKeyName()
    {
        // Reads dictionary key 0, not the first entry, so a non-empty map without key 0 throws
        // KeyNotFoundException.
        if (ColumnInfos.Count > 0)
            return ColumnInfos[0].ColumnName;
        else
            throw new InvalidOperationException("No columns are defined.");

    }

}
