using MySqlConnector;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Reflection;

namespace DataHelper
{
    /// <summary>
    /// The database helper over MySqlConnector. The connection string is "StoreMan" of the running
    /// program's config file. Parameters come as an object whose properties are named as the @names of
    /// the SQL; a list value is expanded to (@name0,@name1,…) for IN.
    /// </summary>
    public static class DbHelper
    {
        private static MySqlConnection Open()
        {
            MySqlConnection conn = new MySqlConnection(ConfigurationManager.ConnectionStrings["StoreMan"].ConnectionString);
            conn.Open();
            return conn;
        }

        private static MySqlCommand Command(MySqlConnection conn, string sql, object args)
        {
            MySqlCommand cmd = new MySqlCommand(sql, conn);
            if (args == null) return cmd;
            foreach (PropertyInfo p in args.GetType().GetProperties())
            {
                object value = p.GetValue(args, null);
                if (value is IEnumerable && !(value is string))
                {
                    List<string> names = new List<string>();
                    foreach (object item in (IEnumerable)value)
                    {
                        string name = "@" + p.Name + names.Count;
                        names.Add(name);
                        cmd.Parameters.AddWithValue(name, item);
                    }
                    cmd.CommandText = cmd.CommandText.Replace("@" + p.Name, names.Count == 0 ? "(NULL)" : "(" + string.Join(",", names) + ")");
                }
                else
                {
                    cmd.Parameters.AddWithValue("@" + p.Name, value ?? DBNull.Value);
                }
            }
            return cmd;
        }

        /// <summary>Runs one statement; returns the rows it affected.</summary>
        public static int Execute(string sql, object args = null)
        {
            using (MySqlConnection conn = Open())
                return Command(conn, sql, args).ExecuteNonQuery();
        }

        /// <summary>Reads the first column of the first row, or null.</summary>
        public static object Scalar(string sql, object args = null)
        {
            using (MySqlConnection conn = Open())
            {
                object value = Command(conn, sql, args).ExecuteScalar();
                return value == DBNull.Value ? null : value;
            }
        }

        /// <summary>Reads the rows into new T, each column into the property of its name (any case).</summary>
        public static List<T> Query<T>(string sql, object args = null) where T : new()
        {
            List<T> rows = new List<T>();
            using (MySqlConnection conn = Open())
            using (IDataReader reader = Command(conn, sql, args).ExecuteReader())
            {
                PropertyInfo[] props = new PropertyInfo[reader.FieldCount];
                for (int i = 0; i < reader.FieldCount; i++)
                    props[i] = typeof(T).GetProperty(reader.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                while (reader.Read())
                {
                    T row = new T();
                    for (int i = 0; i < props.Length; i++)
                    {
                        if (props[i] == null || reader.IsDBNull(i)) continue;
                        object value = reader.GetValue(i);
                        Type type = Nullable.GetUnderlyingType(props[i].PropertyType) ?? props[i].PropertyType;
                        props[i].SetValue(row, type == typeof(string) ? value.ToString() : Convert.ChangeType(value, type), null);
                    }
                    rows.Add(row);
                }
            }
            return rows;
        }

        /// <summary>Runs the statements in one transaction; returns the rows they affected, or rolls all back and throws.</summary>
        public static int ExecuteAll(IEnumerable<KeyValuePair<string, object>> statements)
        {
            using (MySqlConnection conn = Open())
            using (MySqlTransaction tran = conn.BeginTransaction())
            {
                int count = 0;
                foreach (KeyValuePair<string, object> statement in statements)
                {
                    MySqlCommand cmd = Command(conn, statement.Key, statement.Value);
                    cmd.Transaction = tran;
                    count += cmd.ExecuteNonQuery();
                }
                tran.Commit();
                return count;
            }
        }
    }
}
