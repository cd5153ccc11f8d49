// Stand-in for the maker's IFS2008_DataAccess library (not available): writes to PostgreSQL.
// Table and column names are quoted; a where clause is raw SQL without WHERE ("" means all rows).
// Values are sent as parameters; database errors propagate to the caller.
using System;
using System.Collections;
using System.Text;
using Npgsql;
using NpgsqlTypes;

namespace IFS2008_DataAccess
{
    public class CUpdateData
    {
        private string m_strCon;

        public CUpdateData(string strCon)
        {
            m_strCon = strCon;
        }

        public bool Insert(string table, Hashtable values, NpgsqlConnection conn, ref NpgsqlTransaction tran)
        {
            NpgsqlCommand cmd = new NpgsqlCommand();
            StringBuilder cols = new StringBuilder();
            StringBuilder pars = new StringBuilder();
            foreach (DictionaryEntry entry in values)
            {
                if (cols.Length > 0) { cols.Append(", "); pars.Append(", "); }
                cols.Append(Quote(entry.Key.ToString()));
                pars.Append(AddParameter(cmd, entry.Value));
            }
            cmd.CommandText = "INSERT INTO " + Quote(table) + " (" + cols + ") VALUES (" + pars + ")";
            return Execute(cmd, conn, tran);
        }

        public bool Insert(string table, Hashtable values, ref NpgsqlTransaction tran, ref NpgsqlConnection conn)
        {
            return Insert(table, values, conn, ref tran);
        }

        public bool Update(string table, Hashtable values, string where, NpgsqlConnection conn, ref NpgsqlTransaction tran)
        {
            NpgsqlCommand cmd = new NpgsqlCommand();
            StringBuilder sets = new StringBuilder();
            foreach (DictionaryEntry entry in values)
            {
                if (sets.Length > 0) sets.Append(", ");
                sets.Append(Quote(entry.Key.ToString())).Append(" = ").Append(AddParameter(cmd, entry.Value));
            }
            cmd.CommandText = "UPDATE " + Quote(table) + " SET " + sets + Where(where);
            return Execute(cmd, conn, tran);
        }

        public bool Update(string table, Hashtable values, string where)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(m_strCon))
            {
                NpgsqlTransaction tran = null;
                return Update(table, values, where, conn, ref tran);
            }
        }

        public bool Delete(string table, string where, NpgsqlConnection conn, ref NpgsqlTransaction tran)
        {
            return Execute(new NpgsqlCommand("DELETE FROM " + Quote(table) + Where(where)), conn, tran);
        }

        public bool Delete(string table, string where)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(m_strCon))
            {
                NpgsqlTransaction tran = null;
                return Delete(table, where, conn, ref tran);
            }
        }

        public bool ExecuteQuery(string sql, NpgsqlConnection conn, ref NpgsqlTransaction tran)
        {
            return Execute(new NpgsqlCommand(sql), conn, tran);
        }

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        private static string Where(string where)
        {
            return where == null || where.Trim().Length == 0 ? "" : " WHERE " + where;
        }

        /// <summary>
        /// Adds a value as a parameter: null and DBNull give NULL, text and characters go as
        /// untyped literals the server reads as the column's type, other values keep their type.
        /// </summary>
        private static string AddParameter(NpgsqlCommand cmd, object value)
        {
            string name = "@p" + cmd.Parameters.Count;
            if (value == null || value is DBNull)
                cmd.Parameters.AddWithValue(name, DBNull.Value);
            else if (value is string || value is char)
                cmd.Parameters.Add(new NpgsqlParameter(name, NpgsqlDbType.Unknown) { Value = value.ToString() });
            else
                cmd.Parameters.AddWithValue(name, value);
            return name;
        }

        /// <summary>
        /// Runs the command on the caller's connection and transaction. A server error reaches the
        /// caller as "ERROR: code: text" (e.g. "ERROR: 22003: numeric field overflow"), the text
        /// the forms recognise.
        /// </summary>
        private static bool Execute(NpgsqlCommand cmd, NpgsqlConnection conn, NpgsqlTransaction tran)
        {
            using (cmd)
            {
                if (conn.State != System.Data.ConnectionState.Open) conn.Open();
                cmd.Connection = conn;
                cmd.Transaction = tran;
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (PostgresException ex)
                {
                    throw new NpgsqlException("ERROR: " + ex.SqlState + ": " + ex.MessageText, ex);
                }
                return true;
            }
        }
    }
}
