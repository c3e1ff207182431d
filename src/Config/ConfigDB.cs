using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Microsoft.Data.Sqlite;

/// <summary>
/// One config table of the in-memory SQLite database built by DataCenter. Rows come back as new
/// T objects whose public fields are filled from the columns of the same name.
/// </summary>
public class ConfigDB<T> where T : class, new()
{
    private static Dictionary<string, FieldInfo> s_Fields;

    private SqliteConnection m_Connection;
    private string m_TableName;

    public ConfigDB(SqliteConnection connection, string tableName)
    {
        m_Connection = connection;
        m_TableName = tableName;
    }

    /// <summary>
    /// The row with this id, or null when the table has none.
    /// </summary>
    public T this[int id]
    {
        get
        {
            List<T> rows = Query("select * from " + m_TableName + " where id = @p0", id);
            if (rows.Count > 0)
            {
                return rows[0];
            }
            return null;
        }
    }

    /// <summary>
    /// All rows, ordered by id.
    /// </summary>
    public List<T> GetAllList()
    {
        return Query("select * from " + m_TableName + " order by id");
    }

    /// <summary>
    /// All rows keyed by id.
    /// </summary>
    public Dictionary<int, T> QueryAll()
    {
        Dictionary<int, T> result = new Dictionary<int, T>();
        FieldInfo idField = GetFields()["id"];
        List<T> rows = GetAllList();
        for (int i = 0; i < rows.Count; i++)
        {
            result[(int)idField.GetValue(rows[i])] = rows[i];
        }
        return result;
    }

    /// <summary>
    /// Runs the given SQL and returns its rows as T, columns matched to fields by name. The values
    /// are bound to the parameters @p0, @p1, ... in order.
    /// </summary>
    public List<T> Query(string sql, params object[] values)
    {
        List<T> result = new List<T>();
        Dictionary<string, FieldInfo> fields = GetFields();
        using (SqliteCommand command = m_Connection.CreateCommand())
        {
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("@p" + i, values[i]);
            }
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                FieldInfo[] columns = new FieldInfo[reader.FieldCount];
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    FieldInfo field;
                    fields.TryGetValue(reader.GetName(i), out field);
                    columns[i] = field;
                }
                while (reader.Read())
                {
                    T row = new T();
                    for (int i = 0; i < columns.Length; i++)
                    {
                        if (columns[i] != null && !reader.IsDBNull(i))
                        {
                            columns[i].SetValue(row, Convert.ChangeType(reader.GetValue(i), columns[i].FieldType, CultureInfo.InvariantCulture));
                        }
                    }
                    result.Add(row);
                }
            }
        }
        return result;
    }

    private static Dictionary<string, FieldInfo> GetFields()
    {
        if (s_Fields == null)
        {
            s_Fields = new Dictionary<string, FieldInfo>();
            FieldInfo[] infos = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance);
            for (int i = 0; i < infos.Length; i++)
            {
                s_Fields[infos[i].Name] = infos[i];
            }
        }
        return s_Fields;
    }
}
