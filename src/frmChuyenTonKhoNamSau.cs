/*
 * Carries stock balances from one year into the next. On load the source year comes from
 * frmParent.m_strNamBC, and the read-only target year is set to source plus one; editing the
 * source keeps the target in step. The OK button checks whether TON_HHOA already holds rows for
 * the target year and, if so, asks before redoing the transfer. The transfer itself is the stored
 * function f_chuyentonkhosangnamsau_chitiet. All four query helpers share the one connection
 * field, pass any exception to ExceptionHandler.Process and return a default value instead of
 * throwing.
 */
using System;
using System.Data;
using System.Windows.Forms;
using IFS2008_Controls;
using Npgsql;
using IFS;
namespace VTHH
{
    public partial class frmChuyenTonKhoNamSau : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Created from frmParent.m_strCon when the instance is built, before the constructor body
        /// runs.
        /// </summary>
        NpgsqlConnection conn = new NpgsqlConnection(frmParent.m_strCon);
        public frmChuyenTonKhoNamSau()
        {
            // Opened before InitializeComponent because every helper uses this connection as is
            // and never opens it; if Open fails, the constructor throws and no form is shown.
            conn.Open();
            InitializeComponent();
        }
        /// <summary>
        /// Binds parameters by position, so values and sqldbtype need at least as many entries as
        /// parameters. A shorter array throws inside the try, and the method returns 0. Callers
        /// read a nonzero result as success.
        /// </summary>
        public int ExcuteNonQuery(string query, CommandType commandtype, string[] parameters, object[] values, NpgsqlTypes.NpgsqlDbType[] sqldbtype)
        {
            int rs = 0;
            try
            {
                NpgsqlCommand cmd = new NpgsqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = query;
                cmd.CommandType = commandtype;
                // Ten minutes, so a long transfer is not cut off at the default timeout.
                cmd.CommandTimeout = 600;
                for (int i = 0; i < parameters.Length; i++)
                {
                    cmd.Parameters.Add(new NpgsqlParameter(parameters[i], sqldbtype[i])).Value = values[i];
                }
                rs = cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Process(ex);
            }
            
            return rs;
        }
        /// <summary>
        /// Loads the whole result into memory and hands back a reader over that copy; it returns
        /// null if the query fails.
        /// </summary>
        public System.Data.DataTableReader FillDataTableReader(string strQuery, CommandType commandType)
        {
            System.Data.DataTableReader rs = null;
            try
            {
                NpgsqlCommand cmd = new NpgsqlCommand();
                cmd.CommandText = strQuery;
                cmd.CommandType = commandType;
                cmd.Connection = conn;
                NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(cmd);
                System.Data.DataTable table = new System.Data.DataTable();
                adapter.Fill(table);
                rs = table.CreateDataReader();
                adapter.Dispose();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Process(ex);
            }
            
            return rs;
        }
        /// <summary>
        /// On failure the caller gets an empty table rather than null.
        /// </summary>
        public System.Data.DataTable FillDataTable(string strQuery, CommandType commandType)
        {
            System.Data.DataTable rs = new System.Data.DataTable();
            try
            {
                NpgsqlCommand cmd = new NpgsqlCommand();
                cmd.CommandText = strQuery;
                cmd.CommandType = commandType;
                cmd.Connection = conn;
                NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(cmd);
                adapter.Fill(rs);
                adapter.Dispose();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Process(ex);
            }
            
            return rs;
        }
        /// <summary>
        /// The command is built outside the try, so only execution errors are caught. The result is
        /// null on error or when the query yields no row.
        /// </summary>
        public object ExecuteScalar(string strQuery, CommandType commandType)
        {
            object rs = null;
            NpgsqlCommand cmd = new NpgsqlCommand();
            cmd.CommandText = strQuery;
            cmd.Connection = conn;
            cmd.CommandType = commandType;
            try
            {
                rs = cmd.ExecuteScalar();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Process(ex);
            }
            
            return rs;
        }
        private void ifS2008_Button11_Click(object sender, EventArgs e)
        {
            this.Close(); 
        }

     
        private void btnOk_Click(object sender, EventArgs e)
        {
                int namDich;
                // A target that is not a number leaves namDich at 0. For example, "2025" parses to
                // 2025.
                int.TryParse(txttonam.Text.Trim(), out namDich);
                // Convert.ToString(null) is "", so when the target year has no rows the comparison
                // fails and the else branch transfers without asking. If rows for 2025 exist, the
                // scalar becomes "2025", which matches the text and leads to the prompt.
                if ((Convert.ToString(ExecuteScalar("select distinct \"NAM\" from \"TON_HHOA\" where \"NAM\"='" + namDich.ToString() + "'  ", CommandType.Text)) == txttonam.Text.Trim()))
                {
                    // Answering No leaves the data untouched and shows nothing further.
                    if (alert.showDialog((frmParent.m_strLanguage == "vi" ? "Đã chuyển tồn kho sang năm  " + txttonam.Text + " Có chuyển lại không? " : "English?"), alertStyle.YesNo) == DialogResult.Yes)
                    {
                        string user = frmParent.m_strUser;
                        string madvtt = frmParent.m_strMaDVthanhvien;
                        // A null user or unit code is turned into "", so the Varchar parameters
                        // receive an empty string instead of null.
                        if (((user == null) || (user == string.Empty)))
                        {
                            user = "";
                        }
                        if (((madvtt == null) || (madvtt == string.Empty)))
                        {
                            madvtt = "";
                        }
                        // Convert.ToDecimal runs here, outside ExcuteNonQuery's try, so
                        // non-numeric source text raises FormatException from this handler.
                        if (ExcuteNonQuery("f_chuyentonkhosangnamsau_chitiet", CommandType.StoredProcedure, new string[]
                        {
                            "$1",
                            "$2",
                            "$3"
                        }, new object[]
                        {
                            Convert.ToDecimal(txtfromnam.Text.Trim()),
                            madvtt,
                            user
                        }, new NpgsqlTypes.NpgsqlDbType[]
                        {
                            NpgsqlTypes.NpgsqlDbType.Numeric,
                            NpgsqlTypes.NpgsqlDbType.Varchar,
                            NpgsqlTypes.NpgsqlDbType.Varchar
                        }) != 0)
                        {
                            alert.showDialog((frmParent.m_strLanguage == "vi" ? "Đã thực hiện xong" : "English"), alertStyle.OK);
                        }
                        else
                        {
                            alert.showDialog((frmParent.m_strLanguage == "vi" ? "Chuyển tồn kho không thành công." : "English Error"), alertStyle.Warning);
                        }
                    }
                }
                else
                {
                    // Same call as the redo path, but made without a confirmation.
                    string user = frmParent.m_strUser;
                    string madvtt = frmParent.m_strMaDVthanhvien;
                    if (((user == null) || (user == string.Empty)))
                    {
                        user = "";
                    }
                    if (((madvtt == null) || (madvtt == string.Empty)))
                    {
                        madvtt = "";
                    }
                    if (ExcuteNonQuery("f_chuyentonkhosangnamsau_chitiet", CommandType.StoredProcedure, new string[]
                    {
                        "$1",
                        "$2",
                        "$3"
                    }, new object[]
                    {
                        Convert.ToDecimal(txtfromnam.Text.Trim()),
                        madvtt,
                        user
                    }, new NpgsqlTypes.NpgsqlDbType[]
                    {
                        NpgsqlTypes.NpgsqlDbType.Numeric,
                        NpgsqlTypes.NpgsqlDbType.Varchar,
                        NpgsqlTypes.NpgsqlDbType.Varchar
                    }) != 0)
                    {
                        alert.showDialog((frmParent.m_strLanguage == "vi" ? "Đã thực hiện xong" : "English"), alertStyle.OK);
                    }
                    else
                    {
                        alert.showDialog((frmParent.m_strLanguage == "vi" ? "Chuyển tồn kho không thành công." : "English Error"), alertStyle.Warning);
                    }
                }

        }

        private void frmChuyenTonKhoNamSau_Load(object sender, EventArgs e)
        {
            txtfromnam.Text = frmParent.m_strNamBC.ToString();
            // Example: a source year of 2024 gives a target year of 2025.
            txttonam.Text = Convert.ToString(ConvertIFS.ToInt32(txtfromnam.Text) + 1);
        }

        private void txtfromnam_TextChanged(object sender, EventArgs e)
        {
            // Runs on every keystroke, so while a year is being typed the target briefly follows
            // partial values; the designer caps the source box at four characters.
            txttonam.Text = Convert.ToString(ConvertIFS.ToInt32(txtfromnam.Text) + 1);
        }

    }
}
