/*
 * Moves chosen SLGOC source rows into a newly numbered CTKT voucher, with CTKT_CT detail lines and
 * new SLGOC rows, all inside one Npgsql transaction. The user filters SLGOC rows into the top grid
 * by report year, month, day range and debit or credit account, then ticks some of them. The group
 * button copies the ticked rows whose account column matches the chosen account into the bottom
 * grid; the voucher type sets NO_CO, which picks that column. Saving inserts the header, advances
 * the type's LAST_CTU, inserts one detail and one SLGOC row for each ticked bottom row, writes the
 * final keys to LIST_ID, and adds the new voucher to the left grid. Lookup text boxes open a
 * search dialog, and its choice is written back to the control kept in objTemp.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DANHMUC;
using IFS;
using IFS2008_Controls;
using IFS2008_Util;
using IFS.Data;
using IFS.Util;
using Npgsql;
using NpgsqlTypes;
namespace VTHH
{
	public class frmChuyenCTU: frmCNCT_VTHH_Parent
	{
		#region Declarare
		/// <summary>
		/// Built in Load from the parent's m_getData and m_updateData, so it is null until Load has
		/// run; lookups and last-key reads all go through it.
		/// </summary>
		IFS.Data.GetDataIFS getDataIFS;
		
		/// <summary>
		/// Cac bien phuc vu cho cac thao tac tren database
		/// </summary>
		private NpgsqlConnection connection;
		/// <summary>
		/// SaveData opens a new connection and transaction on each save and passes them by ref to
		/// every insert and update helper. Those helpers rely on SaveData having opened them first.
		/// </summary>
		private NpgsqlTransaction transaction;
		/// <summary>
		/// PR_KEY of the new CTKT header, set in GetHtbCTKT. Each detail row reuses it as FR_KEY
		/// and each SLGOC row as CTKT_ID, and it is written to LIST_ID at the end of the save.
		/// </summary>
		private int keyCTKT;
		/// <summary>
		/// Starts at the table's last key and is pre-incremented per detail row, so it holds the
		/// key of the detail just built. GetHtbSLGOC reads it as CTKT_CT_ID, which is why each
		/// detail must be built before its SLGOC row.
		/// </summary>
		private int keyCTKT_CT;
		/// <summary>
		/// Starts at SLGOC's last key and is pre-incremented once per new SLGOC row. Its final
		/// value is written back to LIST_ID.
		/// </summary>
		private int keySLGOC;
		/// <summary>
		/// 'N' or 'C', set when the voucher type changes. With 'N' the group button matches cbbTK
		/// against TK_NO and detail lines take TK_CO; with 'C' it is the reverse. The value is also
		/// stored on the header.
		/// </summary>
		private char NO_CO = 'N';
		#endregion
		#region Default
		/// <summary>
		/// SetFindForTextBox must run after InitializeComponent, because it configures the account
		/// text boxes that InitializeComponent creates.
		/// </summary>
		public frmChuyenCTU()
		{
			InitializeComponent();

			SetFindForTextBox();
		}
		#endregion

		#region Events Method
		/// <summary>
		/// Binding the top and bottom grids to the "PR_KEY = -1" query gives them the full SLGOC
		/// column set, including Chon, before any search. The Format calls that follow hide PR_KEY,
		/// so those columns must already exist.
		/// </summary>
		private void frmChuyenCTU_Load(object sender, System.EventArgs e)
		{
			getDataIFS=new GetDataIFS (m_getData,m_updateData);
			//============Tab_0
			dgrTop_Bind(GetSLGOC("\"PR_KEY\" = -1"));
			dgrTop_Format();

			dgrLeft_Bind();

			dgrBottom_Bind(GetSLGOC("\"PR_KEY\" = -1"));
			dgrBottom_Format();
			//============End
			cbbLoaiCTU.dataTable = getDataIFS.GetDM_CTUKT("\"GHICHU\" = 'KTCB' and \"MA_CTU\" <> 'DC1' and \"MA_CTU\" <> 'DC2' and \"MA_CTU\" <> 'NB01' and \"MA_CTU\" <> 'NB02'", "\"MA_CTU\"");
            cbbNghiepVu.dataTable = getDataIFS.GetNghiepVu();
			cbbTK.dataTable = getDataIFS.GetDM_TK();

            	// Each month combo gets its own table from GetKyKeToan. Sorted is turned off,
            	// overriding the designer, so the items stay in ID order 0 to 12. On the left
            	// combo the display and value members are set before DataSource, so a
            	// SelectedIndexChanged raised by binding reads the ID and not the row object.
            	cboKyKeToanLeft.Sorted=false;
                cboKyKeToanLeft.DisplayMember = "Name";
                cboKyKeToanLeft.ValueMember = "ID";
                cboKyKeToanLeft.DataSource = GetKyKeToan();

                cboKyKeToan.Sorted = false; cboKyKeToan.DataSource = GetKyKeToan();
                cboKyKeToan.DisplayMember = "Name";
                cboKyKeToan.ValueMember = "ID";            
            
		}
		
		private void btnExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// RefreshEdit makes a Chon cell that is being edited show the new value. The three other
		/// select and clear buttons work the same way on their grid.
		/// </summary>
		private void btnChonTat_Click(object sender, EventArgs e)
		{
			foreach (DataGridViewRow row in dgrTop.Rows)
			{
				row.Cells["Chon"].Value = true;
			}
			dgrTop.RefreshEdit();
		}

		private void btnBoChon_Click(object sender, EventArgs e)
		{
			foreach (DataGridViewRow row in dgrTop.Rows)
			{
				row.Cells["Chon"].Value = false;
			}
			dgrTop.RefreshEdit();
		}

		private void btnChonTat2_Click(object sender, EventArgs e)
		{
			foreach (DataGridViewRow row in dgrBottom.Rows)
			{
				row.Cells["Chon"].Value = true;
			}
			dgrBottom.RefreshEdit();
		}

		private void btnBoChon2_Click(object sender, EventArgs e)
		{
			foreach (DataGridViewRow row in dgrBottom.Rows)
			{
				row.Cells["Chon"].Value = false;
			}
			dgrBottom.RefreshEdit();
		}

		/// <summary>
		/// Builds the SLGOC filter. The report-year condition is always applied. The month
		/// condition is added only when the month combo holds a value other than 0, the blank first
		/// item.
		/// </summary>
		private void btnTimKiem_Click(object sender, EventArgs e)
		{
			string strWhere = "";

			strWhere += "date_part('year',cast(to_char(\"NGAY_CTU\", 'yyyy-mm-dd') as date)) = " + frmParent.m_strNamBC;

			if (cboKyKeToan.SelectedValue!=null && cboKyKeToan.SelectedValue.ToString()!="0")
			{
				strWhere += " and date_part('month',cast(to_char(\"NGAY_CTU\", 'yyyy-mm-dd') as date)) = " + cboKyKeToan.SelectedValue.ToString();
			}

			string strMin = "";
			string strMax = "";
			// Swaps the bounds so the range still works when "from" exceeds "to". For example,
			// from 20 and to 5 yields day >= 5 and day <= 20.
			if (numTuNgay.Value > numDenNgay.Value)
			{
				strMin = numDenNgay.Value.ToString();
				strMax = numTuNgay.Value.ToString();
			}
			else
			{
				strMin = numTuNgay.Value.ToString();
				strMax = numDenNgay.Value.ToString();
			}
			// The day range is skipped only when both boxes are 0. From 0 and to 15 gives days up
			// to 15.
			if (numTuNgay.Value > 0 || numDenNgay.Value > 0)
			{
				strWhere += " and date_part('day',cast(to_char(\"NGAY_CTU\", 'yyyy-mm-dd') as date)) >= " + strMin;
				strWhere += " and date_part('day',cast(to_char(\"NGAY_CTU\", 'yyyy-mm-dd') as date)) <= " + strMax;
			}

			// Single quotes are doubled so the typed account stays inside its SQL string literal.
			if (txtTKNO.Text.Length > 0)
			{
				strWhere += " and \"TK_NO\" = '" + txtTKNO.Text.Replace("'", "''") + "'";
			}

			if (txtTKCO.Text.Length > 0)
			{
				strWhere += " and \"TK_CO\" = '" + txtTKCO.Text.Replace("'", "''") + "'";
			}
			dgrTop_Bind(GetSLGOC(strWhere));
		}		

		/// <summary>
		/// Fills the bottom grid with ticked top rows. It needs a valid voucher type and account,
		/// and it clears the bottom grid first, so each click rebuilds the grid from scratch.
		/// </summary>
		private void btnNhom_Click(object sender, EventArgs e)
		{
			if (cbbLoaiCTU.Text.Trim().Length == 0 || !cbbLoaiCTU.IsValidate)
			{
				alert.showDialog("Bạn hãy chọn Loại chứng từ.", alertStyle.Alert);
				cbbLoaiCTU.Focus();
				return;
			}
			if (cbbTK.Text.Trim().Length == 0 || !cbbTK.IsValidate)
			{
				alert.showDialog("Bạn hãy chọn Tài khoản.", alertStyle.Alert);
				cbbTK.Focus();
				return;
			}

			(dgrBottom.DataSource as DataTable).Rows.Clear();
			(dgrTop.DataSource as DataTable).AcceptChanges();

			// Reads the tick state from the bound DataTable. If no row is ticked, the bottom grid
			// is left empty.
			DataRow[] rowArr = (dgrTop.DataSource as DataTable).Select("Chon = True");
			if (rowArr.Length == 0)
			{
				return;
			}
			DataTable dt = dgrBottom.DataSource as DataTable;
			// Sets a primary key on PR_KEY so Rows.Contains can skip a source row that has already
			// been copied.
			dt.PrimaryKey = new DataColumn[] { dt.Columns["PR_KEY"] };
			string strCol = "";
			foreach (DataRow row in rowArr)
			{
				if (!dt.Rows.Contains(row["PR_KEY"]))
				{
					if (NO_CO == 'N')
					{
						strCol = "TK_NO";
					}
					else
					{
						strCol = "TK_CO";
					}
					// Only exact text matches are copied. With NO_CO 'N' and cbbTK "1111", a row
					// whose TK_NO is "1111" is added and a row with "1121" is skipped.
					if (row[strCol].ToString() == cbbTK.Text)
					{
							// Copies the values through ItemArray, so the bottom rows are separate
							// from the top table. Chon comes across as true, which leaves every
							// copied row ticked for saving.
							dt.Rows.Add(row.ItemArray);		
					}
				}
			}
		}

		/// <summary>
		/// An empty bottom grid means nothing to save, so no transaction is opened.
		/// </summary>
		private void btnSave_Click(object sender, EventArgs e)
		{
			if (dgrBottom.Rows.Count == 0)
			{
				return;
			}
			if (SaveData())
			{
				alert.showDialog("Cập nhật thành công.", alertStyle.Alert_Acp);
			}
			else
			{
				alert.showDialog("Cập nhật không thành công.", alertStyle.Alert);
			}
		}

		/// <summary>
		/// Sets the account label and NO_CO for the type, and for some types a default account
		/// text. TM2 is the only type that switches to 'C'. Any type not listed falls back to 'N'
		/// with a plain label.
		/// </summary>
		private void cbbLoaiCTU_selectedIndexChange(object sender, EventArgs e)
		{
			if (cbbLoaiCTU.Text.Trim().Length == 0)
			{
				return;
			}
			switch (cbbLoaiCTU.Text.Trim())
			{
                case "NH1":
                    lblTK.Text = "TK Nợ";
                    NO_CO = 'N';
                    cbbTK.Text = "1121";
                    break;
                case "KHAC1":
                    lblTK.Text = "TK Nợ";
                    NO_CO = 'N';
                    break;
                case "TM1":
                    lblTK.Text = "TK Nợ";
                    NO_CO = 'N';
                    cbbTK.Text = "1111";
                    break;
                case "NH2":
                    lblTK.Text = "TK Nợ";
                    NO_CO = 'N';
                    cbbTK.Text = "1121";
                    break;
                case "KHAC2":
                    lblTK.Text = "TK Nợ";
                    NO_CO = 'N';
                    break;
                case "TM2":
                    lblTK.Text = "TK Có";
                    NO_CO = 'C';
                    cbbTK.Text = "1111";
                    break;
                default:
                    lblTK.Text = "TK";
                    NO_CO = 'N';
                    break;
			}
			(dgrBottom.DataSource as DataTable).Rows.Clear();
		}

		/// <summary>
		/// The bottom rows were matched against the previous account, so they are discarded.
		/// </summary>
		private void cbbTK_selectedIndexChange(object sender, EventArgs e)
		{
			(dgrBottom.DataSource as DataTable).Rows.Clear();
		}
		#endregion

		#region DataGridView

		/// <summary>
		/// A null or 0 month leaves the filter empty. GetCTKT still limits the rows to the report
		/// year.
		/// </summary>
		private void cboKyKeToanLeft_SelectedIndexChanged(object sender, EventArgs e)
		{
			string strWhere = "";
			//So ke toan
			if (cboKyKeToanLeft.SelectedValue != null && cboKyKeToanLeft.SelectedValue.ToString() != "0")
			{
				strWhere += "date_part('month',cast(to_char(\"NGAY_CTU\", 'yyyy-mm-dd') as date)) = " + cboKyKeToanLeft.SelectedValue.ToString();
			}
			dgrLeft_Bind(strWhere);
		}

		#region * dgrTop *

		private void dgrTop_Bind()
		{
			dgrTop_Bind(GetSLGOC());
		}

		/// <summary>
		/// SO_TIEN is passed as the numeric column to the grid's formatting and binding. The number
		/// control behind its cell template is then set to two decimals with digit separators.
		/// </summary>
		private void dgrTop_Bind(DataTable dt)
		{
			ArrayList arrNumberColName = new ArrayList();
			arrNumberColName.Add("SO_TIEN");
			dgrTop.dataBinding(dgrTop.formatCols_ToString(dt, arrNumberColName), arrNumberColName);

			// Format Value
			var nuSO_TIEN = ((DataGridViewTextboxNumberCell)(dgrTop.Columns["SO_TIEN"].CellTemplate)).m_ctr;
			nuSO_TIEN._IsDecimal = true;
			nuSO_TIEN._NumOfAfterDigitDecimal = ApterDecimal.number2;
			nuSO_TIEN._MaxLength = OverDecimal.number17;
			nuSO_TIEN.IsShowMessage = false;
			nuSO_TIEN._isSerpare = true;

			// Every column is locked and then Chon alone is reopened, so the tick box is the only
			// thing the user can edit.
			foreach (DataGridViewColumn col in dgrTop.Columns)
			{
				col.ReadOnly = true;
			}
			dgrTop.Columns["Chon"].ReadOnly = false;
		}	

		/// <summary>
		/// Holds the value that the next click on the Chon header applies to every row. It starts
		/// false, so the first click clears all ticks and the second ticks all rows.
		/// </summary>
		bool _chon;
		/// <summary>
		/// Only a click on the Chon header has any effect; other header clicks are ignored.
		/// </summary>
		private void dgrTop_ColumnHeaderMouseClick(object sender,DataGridViewCellMouseEventArgs e)
		{
			if (dgrTop.Columns[e.ColumnIndex].Name == "Chon")
			{
				foreach (DataGridViewRow row in dgrTop.Rows)
				{
					row.Cells["Chon"].Value = _chon;
				}
				_chon = !_chon;
			}
		}

		/// <summary>
		/// Desinger dgrSLGOC
		/// </summary>
		private void dgrTop_Format()
		{
			dgrTop.Columns["PR_KEY"].Visible = false;
		}
			#endregion

		#region * dgrBottom *

		private void dgrBottom_Bind()
		{
			dgrBottom_Bind(GetSLGOC());
		}

		private void dgrBottom_Bind(DataTable dt)
		{
			ArrayList arrNumberColName = new ArrayList();
			arrNumberColName.Add("SO_TIEN");
			// The key is set on the table before binding. btnNhom sets it again on the bound table
			// before it uses Rows.Contains.
			dt.PrimaryKey = new DataColumn[] { dt.Columns["PR_KEY"] };
			dgrBottom.dataBinding(dgrBottom.formatCols_ToString(dt, arrNumberColName), arrNumberColName);

			// Format Value
			var nuSO_TIEN = ((DataGridViewTextboxNumberCell)(dgrBottom.Columns["SO_TIEN"].CellTemplate)).m_ctr;
			nuSO_TIEN._IsDecimal = true;
			nuSO_TIEN._NumOfAfterDigitDecimal = ApterDecimal.number2;
			nuSO_TIEN._MaxLength = OverDecimal.number17;
			nuSO_TIEN.IsShowMessage = false;

			dgrBottom.Columns["Chon"].ReadOnly = false;
		}

		/// <summary>
		/// Desinger dgrSLGOC
		/// </summary>
		private void dgrBottom_Format()
		{
			dgrBottom.Columns["PR_KEY"].Visible = false;
		}
			#endregion

		#region * dgrLeft *

		private void dgrLeft_Bind()
		{
			dgrLeft_Bind("");
		}

		/// <summary>
		/// Loads CTKT rows through GetCTKT with an optional month condition, which comes from
		/// cboKyKeToanLeft.
		/// </summary>
		private void dgrLeft_Bind(String strWhere)
		{
			ArrayList arrNumberColName = new ArrayList();
			arrNumberColName.Add("SO_TIEN");
			DataTable dt = GetCTKT(strWhere);
			dgrLeft.dataBinding(dgrLeft.formatCols_ToString(dt, arrNumberColName), arrNumberColName);

			// Format Value
			var nuSO_TIEN = ((DataGridViewTextboxNumberCell)(dgrTop.Columns["SO_TIEN"].CellTemplate)).m_ctr;
			nuSO_TIEN._IsDecimal = true;
			nuSO_TIEN._NumOfAfterDigitDecimal = ApterDecimal.number2;
			nuSO_TIEN._MaxLength = OverDecimal.number17;
			nuSO_TIEN.IsShowMessage = false;
			nuSO_TIEN._isSerpare = true;

			// Only day and month are shown, because GetCTKT already limits the rows to the report
			// year.
			dgrLeft.Columns["NGAY_CTU"].DefaultCellStyle.Format = "dd/MM";
			DataGridViewCellStyle soTienStyle = new DataGridViewCellStyle();
			soTienStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			dgrLeft.Columns["SO_TIEN"].DefaultCellStyle = soTienStyle;
			dgrLeft.Columns["PR_KEY"].Visible = false;
		}
		#endregion
		#endregion

		#region * Common * 

		/// <summary>
		/// Row ID 0 has a blank name and means no month filter. IDs 1 to 12 go straight into the
		/// date_part('month') conditions built from these combos.
		/// </summary>
		private DataTable GetKyKeToan()
		{
			var table = new DataTable { Columns = { "ID", "Name" } };
			DataRow dtr = null;
			dtr = table.NewRow();
			dtr["ID"] = 0; dtr["Name"] = "";
			table.Rows.Add(dtr);
			dtr = table.NewRow();
			dtr["ID"] = 1; dtr["Name"] = "Tháng 1";
			table.Rows.Add(dtr);
			dtr = table.NewRow();
			dtr["ID"] = 2; dtr["Name"] = "Tháng 2";
			table.Rows.Add(dtr);
			dtr = table.NewRow();
			dtr["ID"] = 3; dtr["Name"] = "Tháng 3";
			table.Rows.Add(dtr);
			dtr = table.NewRow();
			dtr["ID"] = 4; dtr["Name"] = "Tháng 4";
			table.Rows.Add(dtr);
			dtr = table.NewRow();
			dtr["ID"] = 5; dtr["Name"] = "Tháng 5";
			table.Rows.Add(dtr);
			dtr = table.NewRow();
			dtr["ID"] = 6; dtr["Name"] = "Tháng 6";
			table.Rows.Add(dtr);
			dtr = table.NewRow();
			dtr["ID"] = 7; dtr["Name"] = "Tháng 7";
			table.Rows.Add(dtr);
			dtr = table.NewRow();
			dtr["ID"] = 8; dtr["Name"] = "Tháng 8";
			table.Rows.Add(dtr);
			dtr = table.NewRow();
			dtr["ID"] = 9; dtr["Name"] = "Tháng 9";
			table.Rows.Add(dtr);
			dtr = table.NewRow();
			dtr["ID"] = 10; dtr["Name"] = "Tháng 10";
			table.Rows.Add(dtr);
			dtr = table.NewRow();
			dtr["ID"] = 11; dtr["Name"] = "Tháng 11";
			table.Rows.Add(dtr);
			dtr = table.NewRow();
			dtr["ID"] = 12; dtr["Name"] = "Tháng 12";
			table.Rows.Add(dtr);

			return table;
		}

		/// <summary>
		/// Chon is produced as a false boolean column so the grid shows an unticked box per row. A
		/// non-empty where is appended with "and" after the fixed condition.
		/// </summary>
		private DataTable GetSLGOC(string where)
		{
			string sql = "select cast('f' as boolean) as \"Chon\", \"SO_TIEN\", \"TK_NO\", \"TK_CO\", \"DIEN_GIAI\", \"MA_VTU\", \"MA_DVT\", \"MA_LOHANG\", \"SO_LUONG\", \"MA_KHO\", \"TEN_DTPN\", \"DIA_CHI\", \"MAKH_VAT\", \"SOHD_KH\", \"NGAYHD_KH\", \"MASO_VAT\", \"MA_CTU\", \"SO_CTU\", \"NGAY_CTU\", \"NGAY_HT\", \"SERIE_VAT\", \"KMCP_NO\", \"DTTH_NO\", \"NVON_NO\", \"CHUONG_NO\", \"LOAIKHOAN_NO\", \"CPXD_NO\", \"MA_NVU\", \"SO_CTGS\", \"NGAY_CTGS\", \"PR_KEY\"  from \"SLGOC\"  WHERE (\"CTNX_ID\" <> null or \"CTNX_ID\" > 0)";
			if (where.Length > 0)
			{
				sql += " and " + where;
			}
			return m_getData.GetDataTableBySql(sql);
		}

		private DataTable GetSLGOC()
		{
			return GetSLGOC("");
		}

		/// <summary>
		/// Lay CTKT duoc tao ra trong qua trinh chuyen CTU
		/// </summary>
		/// <returns></returns>
        public DataTable GetCTKT()
        {
            return GetCTKT("");
        }

        /// <summary>
        /// Lists only CTKT rows with GHI_CHU 'VTHH', the same tag GetHtbCTKT writes, so vouchers
        /// saved here appear when the left grid reloads. Any extra condition is appended with
        /// "and".
        /// </summary>
        public DataTable GetCTKT(string strWhere)
        {
			string sql = "SELECT \"MA_CTU\", \"SO_CTU\", \"NGAY_CTU\", \"SO_TIEN\", \"PR_KEY\" FROM \"CTKT\" where \"GHI_CHU\" = 'VTHH' and date_part('year',cast(to_char(\"NGAY_CTU\", 'yyyy-mm-dd') as date)) = " + frmParent.m_strNamBC;
            if (strWhere.Length > 0)
            {
                sql += " and " + strWhere;
            }
		return m_getData.GetDataTableBySql(sql);
        }
		#endregion

		#region * Save Data *
		/// <summary>
		/// Runs the whole save in one transaction, in this order: header, LAST_CTU, one detail and
		/// one SLGOC row per ticked bottom row, then the three LIST_ID counters. Any step that
		/// reports false rolls everything back, closes the connection and returns false.
		/// </summary>
		private bool SaveData()
		{
			bool flag = false;
			connection = new NpgsqlConnection(frmParent.m_strCon);
			connection.Open();
			transaction = connection.BeginTransaction();

			// GetHtbCTKT must run first, because it sets keyCTKT, which the detail and SLGOC rows
			// link to.
			Hashtable htbCTKT = GetHtbCTKT();
			flag = InsertCTKT(htbCTKT);
			if (!flag)
			{
				transaction.Rollback();
				connection.Close();
				return flag;
			}

			// Stores the number just used so the next GetLastSoCTU call for this type starts from
			// it.
			flag = UpdateLAST_CTU(cbbLoaiCTU.Text, htbCTKT["SO_CTU"]);
			if (!flag)
			{
				transaction.Rollback();
				connection.Close();
				return flag;
			}

			// Both counters are read through getDataIFS, which is not given the open connection or
			// transaction. The helpers then pre-increment them once per inserted row.
			keyCTKT_CT = getDataIFS.GetLastID("CTKT_CT", "PR_KEY");
			keySLGOC = getDataIFS.GetLastID("SLGOC", "PR_KEY");
			// Goes through the grid rows and reads Chon from the cells, so a row unticked in the
			// bottom grid is neither inserted nor counted in the header total.
			foreach (DataGridViewRow row in dgrBottom.Rows)
			{
				if (ConvertIFS.ToBoolean(row.Cells["Chon"].Value))
				{
					flag = InsertCTKT_CT(row);
					if (!flag)
					{
						transaction.Rollback();
						connection.Close();
						return flag;
					}
					flag = InsertSLGOC(row, htbCTKT);
					if (!flag)
					{
						transaction.Rollback();
						connection.Close();
						return flag;
					}
				}
			}

			// Writes the final counters to LIST_ID. For example, a last CTKT_CT key of 40 with
			// three ticked rows gives details 41, 42 and 43, and LASTID 43.
			flag = UpdateLIST_ID("CTKT", "PR_KEY", keyCTKT);
			if (!flag)
			{
				transaction.Rollback();
				connection.Close();
				return flag;
			}

			flag = UpdateLIST_ID("CTKT_CT", "PR_KEY", keyCTKT_CT);
			if (!flag)
			{
				transaction.Rollback();
				connection.Close();
				return flag;
			}

			flag = UpdateLIST_ID("SLGOC", "PR_KEY", keySLGOC);
			if (!flag)
			{
				transaction.Rollback();
				connection.Close();
				return flag;
			}

			// Adds the saved voucher to the left grid in memory, so it appears without a reload.
			DataTable dt = dgrLeft.DataSource as DataTable;
			DataRow dtrLeft = dt.NewRow();
			dtrLeft["MA_CTU"] = cbbLoaiCTU.Text;
			dtrLeft["SO_CTU"] = htbCTKT["SO_CTU"];
			dtrLeft["NGAY_CTU"] = htbCTKT["NGAY_CTU"];
			// setNumberValue turns the header total into the grid's number format.
			dtrLeft["SO_TIEN"] = dgrLeft.setNumberValue(htbCTKT["SO_TIEN"].ToString());
			dt.Rows.Add(dtrLeft);

			transaction.Commit();
			connection.Close();
			return flag;
		}

		/// <summary>
		/// Lưu thêm 1 bản ghi vào bảng CTKT
		/// </summary>
		/// <returns></returns>
		private bool InsertCTKT()
		{
			m_updateData.Insert("CTKT",GetHtbCTKT(),connection,ref transaction);
			return true;
		}

		/// <summary>
		/// Inserts the prepared header on the open transaction and returns the result that Insert
		/// reports.
		/// </summary>
		private bool InsertCTKT(Hashtable htb)
		{
			return m_updateData.Insert("CTKT", htb, connection, ref transaction);
		}

		/// <summary>
		/// Builds the header. The voucher number comes from GenerateNextString applied to the
		/// type's last number. The date is the report year with today's month and day. SO_TIEN is
		/// the total of the ticked bottom rows.
		/// </summary>
		private Hashtable GetHtbCTKT()
		{
			Hashtable htb = new Hashtable();
			htb.Add("MA_CTU", cbbLoaiCTU.Text);
			string strLastCTU = getDataIFS.GetLastSoCTU(cbbLoaiCTU.Text);
			strLastCTU = CSupportMethod.GenerateNextString(strLastCTU);
			htb.Add("SO_CTU", strLastCTU);
			DateTime dtm = new DateTime(ConvertIFS.ToInt32(frmParent.m_strNamBC), DateTime.Now.Month, DateTime.Now.Day);
			htb.Add("NGAY_CTU", dtm);
			htb.Add("NGAY_HT", dtm);
			htb.Add("NO_CO", NO_CO);
			htb.Add("TYGIA_TTE", 0);
			htb.Add("MA_TK", cbbTK.Text);
			htb.Add("USER_NAME", frmParent.m_strUser);
			htb.Add("DIEN_GIAI", txtDienGiai.Text.Trim());
			htb.Add("SO_TIEN", TinhTong(dgrBottom, "SO_TIEN"));
			htb.Add("GHI_CHU", "VTHH");
			// Reads the table's last key and pre-increments it, so a last key of 100 gives the new
			// header PR_KEY 101.
			keyCTKT = getDataIFS.GetLastID("CTKT", "PR_KEY");
			htb.Add("PR_KEY", ++keyCTKT);
			return htb;
		}

		/// <summary>
		/// Lưu 1 bản ghi vào bảng CTKT_CT
		/// </summary>
		/// <returns></returns>
		private bool InsertCTKT_CT(DataGridViewRow row)
		{
			return m_updateData.Insert("CTKT_CT", GetHtbCTKT_CT(row), connection, ref transaction);
		}

		/// <summary>
		/// Builds one detail line from a bottom row. DIEN_GIAI and the amount come from the row,
		/// and the analysis codes come from its _NO columns.
		/// </summary>
		private Hashtable GetHtbCTKT_CT(DataGridViewRow row)
		{
			Hashtable htb = new Hashtable();

			htb.Add("DIEN_GIAI", row.Cells["DIEN_GIAI"].Value.ToString());
			AddDecimalValueToHashtable(htb, "SO_TIEN", row.Cells["SO_TIEN"].Value, 0);

			// The detail takes the account on the side opposite the one matched by btnNhom. With
			// 'N' the header's account is the debit account, so the line gets TK_CO.
			if (NO_CO == 'C')
			{
				htb.Add("MA_TK", row.Cells["TK_NO"].Value.ToString());
			}
			else
			{
				htb.Add("MA_TK", row.Cells["TK_CO"].Value.ToString());
			}
			UtilVTHH.AddValueToHashtable(htb, "MA_KMCP", row.Cells["KMCP_NO"].Value, "", NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(htb, "MA_DTTH", row.Cells["DTTH_NO"].Value, "", NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(htb, "MA_NVON", row.Cells["NVON_NO"].Value, "", NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(htb, "MA_CHUONG", row.Cells["CHUONG_NO"].Value, "", NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(htb, "MA_LOAIKHOAN", row.Cells["LOAIKHOAN_NO"].Value, "", NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(htb, "MA_CPXD", row.Cells["CPXD_NO"].Value, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_NVU", cbbNghiepVu.Text, "", NpgsqlDbType.Varchar);

			// FR_KEY links the line to the header. The pre-increment makes the line's PR_KEY one
			// above the previous line's key.
			htb.Add("FR_KEY", keyCTKT);
			htb.Add("PR_KEY", ++keyCTKT_CT);
			return htb;
		}

		private bool InsertSLGOC(DataGridViewRow row, Hashtable htbCTKT)
		{
			return m_updateData.Insert("SLGOC", GetHtbSLGOC(row, htbCTKT), connection, ref transaction);
		}

		/// <summary>
		/// Builds the new SLGOC row. The voucher type, number and date come from the new header,
		/// and the amounts and accounts come from the bottom row.
		/// </summary>
		private Hashtable GetHtbSLGOC(DataGridViewRow row, Hashtable htbCTKT)
		{
			Hashtable htb = new Hashtable();		

			//MA_CTU
			UtilVTHH.AddValueToHashtable(htb, "MA_CTU", cbbLoaiCTU.Text, "", NpgsqlDbType.Varchar);

			//SO_CTU
			UtilVTHH.AddValueToHashtable(htb, "SO_CTU", htbCTKT["SO_CTU"], "", NpgsqlDbType.Varchar);

			//NGAY_CTU
			UtilVTHH.AddValueToHashtable(htb, "NGAY_CTU", htbCTKT["NGAY_CTU"], DateTime.Now, NpgsqlDbType.TimestampTZ);

			//SO_CTGS
			UtilVTHH.AddValueToHashtable(htb, "SO_CTGS", htbCTKT["SO_CTGS"], "", NpgsqlDbType.Varchar);

			//NGAY_CTGS
			UtilVTHH.AddValueToHashtable(htb, "NGAY_CTGS", htbCTKT["NGAY_CTGS"], DateTime.Now, NpgsqlDbType.TimestampTZ);

			//NO_CO
			string noCo="N";
			// Reads NO_CO from the DM_CTUKT row of the selected type. If the lookup fails or finds
			// no row, "N" is kept.
			try
			{
				noCo= getDataIFS.GetTable("DM_CTUKT","\"MA_CTU\" = '"+cbbLoaiCTU.Text.Replace("'", "''")+"'",new string[]{"NO_CO"}).Rows[0]["NO_CO"].ToString();
			}
			catch{}
			UtilVTHH.AddValueToHashtable(htb, "NO_CO", noCo, "", NpgsqlDbType.Varchar);

			//SO_TIEN
			AddDecimalValueToHashtable(htb, "SO_TIEN", row.Cells["SO_TIEN"].Value, 0);

			//TK_NO
			UtilVTHH.AddValueToHashtable(htb, "TK_NO", row.Cells["TK_NO"].Value, null, NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(htb, "TK_CO", row.Cells["TK_CO"].Value, null, NpgsqlDbType.Varchar);

			//KMCP
			UtilVTHH.AddValueToHashtable(htb, "KMCP_NO", row.Cells["KMCP_NO"].Value, null, NpgsqlDbType.Varchar);
			// Both the _NO and _CO analysis columns get the row's _NO value; the same applies to
			// DTTH, NVON, CHUONG and CPXD below.
			UtilVTHH.AddValueToHashtable(htb, "KMCP_CO", row.Cells["KMCP_NO"].Value, null, NpgsqlDbType.Varchar);

			//DTTH
			UtilVTHH.AddValueToHashtable(htb, "DTTH_NO", row.Cells["DTTH_NO"].Value, null, NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(htb, "DTTH_CO", row.Cells["DTTH_NO"].Value, null, NpgsqlDbType.Varchar);

			//NVON
			UtilVTHH.AddValueToHashtable(htb, "NVON_NO", row.Cells["NVON_NO"].Value, null, NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(htb, "NVON_CO", row.Cells["NVON_NO"].Value, null, NpgsqlDbType.Varchar);

			//CHUONG
			UtilVTHH.AddValueToHashtable(htb, "CHUONG_NO", row.Cells["CHUONG_NO"].Value, null, NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(htb, "CHUONG_CO", row.Cells["CHUONG_NO"].Value, null, NpgsqlDbType.Varchar);

			//LOAIKHOAN
			string maLoaiKhoan = row.Cells["LOAIKHOAN_NO"].Value.ToString();
            if (maLoaiKhoan.Trim().Length > 0)
            {
                // Keeps the text after the first '.'. For example, "12.345" becomes "345", and a
                // value with no '.' stays whole, because IndexOf returns -1.
                maLoaiKhoan = maLoaiKhoan.Substring(maLoaiKhoan.IndexOf('.') + 1);
            }
            // The loan-type columns are written only when the trimmed code exists in DM_LOAIKHOAN;
            // otherwise both are left out of the row.
            if (getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", maLoaiKhoan))
            {
                UtilVTHH.AddValueToHashtable(htb, "LOAIKHOAN_NO", maLoaiKhoan, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htb, "LOAIKHOAN_CO", maLoaiKhoan, null, NpgsqlDbType.Varchar);
            }

			//CPXD
			UtilVTHH.AddValueToHashtable(htb, "CPXD_NO", row.Cells["CPXD_NO"].Value, null, NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(htb, "CPXD_CO", row.Cells["CPXD_NO"].Value, null, NpgsqlDbType.Varchar);

			//NVU
			UtilVTHH.AddValueToHashtable(htb, "MA_NVU", cbbNghiepVu.Text, "", NpgsqlDbType.Varchar);

			//TRUNG_DK
			htb.Add("TRUNG_DK", TaiKhoanTrung(cbbLoaiCTU.Text, row.Cells["TK_NO"].Value.ToString(), row.Cells["TK_CO"].Value.ToString()));

			//CTKT_ID
			UtilVTHH.AddValueToHashtable(htb, "CTKT_ID", keyCTKT, 0, NpgsqlDbType.Integer);

			//CTKT_CT_ID
			UtilVTHH.AddValueToHashtable(htb, "CTKT_CT_ID", keyCTKT_CT, 0, NpgsqlDbType.Integer);

			//PR_KEY
			UtilVTHH.AddValueToHashtable(htb, "PR_KEY", ++keySLGOC, 0, NpgsqlDbType.Integer);

			//Users Name
			UtilVTHH.AddValueToHashtable(htb, "USER_NAME", frmParent.m_strUser, "", NpgsqlDbType.Varchar);

			return htb;
		}

		/// <summary>
		/// Cap nhat lai LAST_CTU
		/// </summary>
		/// <returns></returns>
		private bool UpdateLAST_CTU(object maLoaiCTU, object lastCTU)
		{
			
			string sql = "UPDATE \"DM_CTUKT\" SET \"LAST_CTU\" = '" + lastCTU.ToString().Replace("'", "''") + "' WHERE \"MA_CTU\" = '" + maLoaiCTU.ToString().Replace("'", "''") + "'";
			return m_updateData.ExecuteQuery(sql, connection, ref transaction);
		}

		/// <summary>
		/// Add 1 Decimal value to Hashtable. Value read from dataGridView here
		/// </summary>
		/// <param name="htb"></param>
		/// <param name="key"></param>
		/// <param name="value"></param>
		private void AddDecimalValueToHashtable(Hashtable htb, string key, object value, object defaultValue)
		{
			if (value == null || value == System.DBNull.Value)
			{
				htb.Add(key, defaultValue);
			}
			else
			{
				htb.Add(key, ConvertIFS.ToDecimal(CUtil.removeSepaNumber(value.ToString())));
			}
		}

		/// <summary>
		/// Visible an column
		/// </summary>
		/// <returns></returns>
		private void VisibleColumnsDataGridView(IFS2008_DataGridView grid, bool b, params string[] colName)
		{
			foreach (string name in colName)
			{
				if (grid.Columns.Contains(name))
				{
					grid.Columns[name].Visible = b;
				}
			}
		}

		/// <summary>
		/// Cập nhật giá trị LIST_ID
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="keyName"></param>
		/// <param name="lastID"></param>
		/// <returns></returns>
		private bool UpdateLIST_ID(string tableName, string keyName, int lastID)
		{
			string atbName = "LIST_ID";
			string strWhere = "\"TABLES\" = '" + tableName + "' and \"FIELD_NAME\" = '" + keyName + "'";
			Hashtable htb = new Hashtable();
			htb.Add("LASTID", lastID);
			return m_updateData.Update(atbName, htb, strWhere, connection, ref transaction);
		}

		/// <summary>
		/// Kiem tra tai khoan da vao bang tai khoan trung hay chua
		/// </summary>
		/// <param name="loaiCTU"></param>
		/// <param name="maTK1"></param>
		/// <param name="maTK2"></param>
		/// <returns></returns>
		private bool TaiKhoanTrung(string loaiCTU, string maTK1, string maTK2)
		{
			DataTable dt = m_getData.GetDataTableBySql(string.Format("SELECT COUNT('') > 0 FROM \"DM_CTUKT\" WHERE \"TK_LQUAN\" ~'^{0}$' AND \"TK_TRUNG\" ~'^{1}$|^{1},.+$|^.+,{1},.+$|^.+,{1}$' AND \"MA_CTU\" ~'^{2}$'", maTK1.Replace("'", "''"), maTK2.Replace("'", "''"), loaiCTU.Replace("'", "''")));
			try
			{
				// The boolean result is converted through its text form. No row or any conversion
				// failure gives false.
				return Convert.ToBoolean(dt.Rows[0][0].ToString());
			}
			catch { return false; }
		}
		#endregion

		#region *TinhTong*
		/// <summary>
		/// Sums a column over the ticked rows. A missing or unparsable cell counts as 0, so ticked
		/// 100 and 250.5 plus an unticked 70 give 350.5.
		/// </summary>
		private decimal TinhTong(DataGridView dgr, string colName)
		{
			decimal giaTri = 0;
			decimal tong = 0;
			foreach (DataGridViewRow row in dgr.Rows)
			{
				if (ConvertIFS.ToBoolean(row.Cells["Chon"].Value))
				{
					try
					{
                        giaTri = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells[colName].Value.ToString()));
					}
					catch
					{
						giaTri = 0;
					}
					tong += giaTri;
				}
			}
			return tong;
		}
		#endregion

		#region Openform
		
		/// <summary>
		/// Both account boxes look up DM_TK. Their key function opens OpenFrmSearch, which reads
		/// FormName to pick the data source.
		/// </summary>
		private void SetFindForTextBox()
		{
			txtTKNO.FormName = "frmDM_TK";
			txtTKCO.FormName = "frmDM_TK";

			txtTKNO.kpFunc = OpenFrmSearch;
			txtTKCO.kpFunc = OpenFrmSearch;
		}

		/// <summary>
		/// Reads the form name and current text from the sender, maps frmDM_NTE to frmDM_TTE, and
		/// opens the form through frmDANHMUC_Parent. It then passes the text to DM_DelegateJump, if
		/// one is set, and registers setTextForCbb and setDataForCbb as callbacks. Errors go to
		/// ExceptionHandler.
		/// </summary>
		private void OpenFrmDM(object sender, string strFormName)
		{
			try
			{
				string strValues = "";
				string strOpenForm = "";
				if (sender.GetType() == typeof(IFS2008_cbbListview_Label))
				{
					IFS2008_cbbListview_Label cbb = (IFS2008_cbbListview_Label)sender;
					strOpenForm = cbb.FormName;
					strValues = cbb.Text.Trim();

				}
				if (sender.GetType() == typeof(IFS2008_cbbListview))
				{
					IFS2008_cbbListview cbb = (IFS2008_cbbListview)sender;
					strOpenForm = cbb.FormName;
					strValues = cbb.Text.Trim();
					
				}
				else if (sender.GetType() == typeof(IFS2008_TextBox))
				{
					IFS2008_TextBox tbox = (IFS2008_TextBox)sender;
					if (tbox.ReadOnly)
						return;
					strOpenForm = tbox.FormName;
					strValues = tbox.Text.Trim();
				}

				if (strOpenForm == "frmDM_NTE")
				{
					strOpenForm = "frmDM_TTE";
				}
				frmDANHMUC_Parent.OpenFormByName(strOpenForm, ParentForm, sender);

				if (frmDANHMUC_Parent.DM_DelegateJump != null)
				{
					frmDANHMUC_Parent.DM_DelegateJump(sender, strValues);
				}

				IFS2008_DataGridView.Setvalue = setTextForCbb;

				frmDANHMUC_Parent.DM_Delegate = setDataForCbb;
			}
			catch (Exception ex)
			{
				IFS.ExceptionHandler.Process(ex);
			}
		}
		
		/// <summary>
		/// Gan Datatble cho cbbListview
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="dtTable"></param>
		private void setDataForCbb(object sender, DataTable dtTable)
		{
			try
			{
				frmParent frm = (frmParent)sender;
				if (frm.objOpen != null)
				{
					if (frm.objOpen.GetType() == typeof(IFS2008_cbbListview_Label))
					{
						IFS2008_cbbListview_Label cbb = (IFS2008_cbbListview_Label)frm.objOpen;
						DataView dtView = new DataView(dtTable);
						dtView.Sort = "MA_" + cbb.FormName.Substring(cbb.FormName.IndexOf('_') + 1);
                        switch (cbb.Name)
                        {
                            case "cbbDTPhapNhan":
								cbb.dataTable = getDataIFS.GetDTPhapNhan();
								break;

							case "cbbPTNX":
								cbb.dataTable = getDataIFS.GetDM_PTNX();
									break;
							case "cbbGrid_MA_VTU":
									cbb.dataTable = getDataIFS.GetDM_HHOA();
									break;
							case "cbbGrid_MA_KMCP":
									cbb.dataTable = getDataIFS.GetDM_KMCP();
									break;
							case "cbbGrid_MA_DTTH":
									cbb.dataTable = getDataIFS.GetDM_DTTH();
									break;
							case "cbbGrid_MA_DTPN":
									cbb.dataTable = getDataIFS.GetDTPhapNhan();
									break;
							case "cbbGrid_MA_NVON":
									cbb.dataTable = getDataIFS.GetDM_NVON();
									break;
							case "cbbGrid_MA_CHUONG":
									cbb.dataTable = getDataIFS.GetDM_CHUONG();
									break;
							case "cbbGrid_MA_LOAIKHOAN":
									cbb.dataTable = getDataIFS.GetDM_LOAIKHOAN();
									break;
							case "cbbGrid_MA_CPXD":
									cbb.dataTable = getDataIFS.GetDM_CPXD();
									break;
							default:
									cbb.dataTable = dtView.ToTable().Copy();
									break;

						}
					} if (frm.objOpen.GetType() == typeof(IFS2008_cbbListview))

					{
						IFS2008_cbbListview cbb = (IFS2008_cbbListview)frm.objOpen;
						DataView dtView = new DataView(dtTable);
						// Same as the branch above, except that a HANGHOA form name sorts by
						// MA_VTU.
						string formName = (cbb.FormName.Substring(cbb.FormName.IndexOf('_') + 1));
						if (formName == "HANGHOA")
						{
							formName = "VTU";
						}
						dtView.Sort = "MA_" + formName;

						switch (cbb.Name)
						{
							case "cbbDTPhapNhan":
								cbb.dataTable = getDataIFS.GetDTPhapNhan();
								break;

							case "cbbPTNX":
								cbb.dataTable = getDataIFS.GetDM_PTNX();
								break;
							case "cbbGrid_MA_VTU":
								cbb.dataTable = getDataIFS.GetDM_HHOA();
								break;
							case "cbbGrid_MA_THUE":
								cbb.dataTable = getDataIFS.GetDM_THUE();
								break;
							case "cbbGrid_MA_KMCP":
								cbb.dataTable = getDataIFS.GetDM_KMCP();
								break;
							case "cbbGrid_MA_DTTH":
								{
									cbb.dataTable = getDataIFS.GetDM_DTTH();
									break;
								}
							case "cbbGrid_MA_DTPN":
								{
									cbb.dataTable = getDataIFS.GetDTPhapNhan();
									break;
								}
							case "cbbGrid_MA_NVON":
								{
									cbb.dataTable = getDataIFS.GetDM_NVON();
									break;
								}
							case "cbbGrid_MA_CHUONG":
								{
									cbb.dataTable = getDataIFS.GetDM_CHUONG();
									break;
								}
							case "cbbGrid_MA_LOAIKHOAN":
								{
									cbb.dataTable = getDataIFS.GetDM_LOAIKHOAN();
									break;
								}
							case "cbbGrid_MA_CPXD":
								{
									cbb.dataTable = getDataIFS.GetDM_CPXD();
									break;
								}
							default:
								cbb.dataTable = dtView.ToTable().Copy();
								break;

						}
					}
				}
			}
			catch (Exception ex)
			{
				alert.showDialog(ex.ToString(), alertStyle.Error);
			}
		}

		/// <summary>
		/// Writes a chosen code back to its control. The two combo types accept the code only when
		/// checkValue1 or checkValue passes; otherwise they show a warning. Grid combos do not take
		/// focus.
		/// </summary>
		private void setTextForCbb(object sender, string strMa)
		{
			if (sender.GetType() == typeof(IFS2008_cbbListview_Label))
			{
				IFS2008_cbbListview_Label cbb = (IFS2008_cbbListview_Label)sender;
				if (cbb.checkValue1(strMa))
				{
					cbb.Text = strMa;
					cbb.Focus();
				}
				else
				{
					alert.showDialog("Bạn không được phép chọn giá trị này", alertStyle.Alert);
					cbb.Focus();
				}
			}
			else if (sender.GetType() == typeof(IFS2008_cbbListview))
			{
				IFS2008_cbbListview cbb = (IFS2008_cbbListview)sender;
				if (cbb.checkValue(strMa))
				{
					cbb.Text = strMa;
					if (!cbb.Name.Contains("cbbGrid"))
					{
						cbb.Focus();
					}
				}
				else
				{
					alert.showDialog("Bạn không được phép chọn giá trị này", alertStyle.Alert);
					cbb.Focus();
				}
			}
			else if (sender.GetType() == typeof(IFS2008_TextBox))
			{
				IFS2008_TextBox tBox = (IFS2008_TextBox)sender;
				tBox.Text = strMa;
				if (tBox.FormName == "frmDM_TK")
				{

					// For an account box, the text is replaced with the matching MA_TK from the
					// account list when one exists. Otherwise the text is kept as given.
					DataRow[] drArr = getDataIFS.GetDM_TK().Select("MA_TK = '" + tBox.Text + "'");
					if (drArr.Length > 0)
						tBox.Text = drArr[0]["MA_TK"].ToString();
				}
				
				tBox.Focus();
			}
			IFS2008_DataGridView.booAlowCloseForm = true;
		}

		/// <summary>
		/// Opens the modal search dialog for a combo or an account box. Combos pass a copy of their
		/// table cut to the first two columns. Column names come from FormName: "frmDM_TK" becomes
		/// fName "DM_TK" and then "MA_TK" and "TEN_TK".
		/// </summary>
		private void OpenFrmSearch(object sender)
		{
			string fName ="";
			string strMA="";
			string strTen="";
			objTemp = sender;
			DataTable dtSource = new DataTable();
			if (sender.GetType() == typeof(IFS2008_cbbListview_Label))
			{
				IFS2008_cbbListview_Label cbb = (IFS2008_cbbListview_Label)sender;
				dtSource = cbb.dataTable.Copy();
				if (dtSource.Columns.Count > 2)
				{
					for (int i = dtSource.Columns.Count - 1; i > 1; i--)
					{
						dtSource.Columns.RemoveAt(i);
					}
				}
				fName = cbb.FormName.Substring(3);
				strMA = "MA" + fName.Substring(2);
				strTen = "TEN" + fName.Substring(2);
			}

			if (sender.GetType() == typeof(IFS2008_cbbListview))
			{
				IFS2008_cbbListview cbb = (IFS2008_cbbListview)sender;
				dtSource = cbb.dataTable.Copy();
				if (dtSource.Columns.Count > 2)
				{
					for (int i = dtSource.Columns.Count - 1; i > 1; i--)
					{
						dtSource.Columns.RemoveAt(i);
					}
				}
				fName = cbb.FormName.Substring(3);
				strMA = "MA" + fName.Substring(2);
				strTen = "TEN" + fName.Substring(2);
			}
			else if (sender.GetType() == typeof(IFS2008_TextBox))
			{
				IFS2008_TextBox tBox = (IFS2008_TextBox)sender;
				if (tBox.FormName == "frmDM_TK")
				{
					// A read-only account box opens no dialog.
					if (tBox.ReadOnly)
					{
						return;
					}
					else
					{
						dtSource = getDataIFS.GetDM_TK();
						fName = "DM_TK";
						strMA = "MA" + fName.Substring(2);
						strTen = "TEN" + fName.Substring(2);
					}
				}
			}
			// HANGHOA and LOAIKHOAN2 keys are renamed to the column names that the titles and data
			// use.
			if (strMA == "MA_HANGHOA")
			{
				strMA = "MA_VTU";
			}
			if (strMA == "MA_LOAIKHOAN2")
			{
				strMA = "MA_LOAIKHOAN";
			}
			// Column titles come from the parent's Vietnamese header table, with the column name
			// itself used when the title is blank.
			Hashtable htaColTitle = new Hashtable();
			if (frmParent.m_htHeaderDgr_vi[strMA].ToString() != "")
			{
				htaColTitle.Add(strMA, frmParent.m_htHeaderDgr_vi[strMA].ToString());
			}
			else
				htaColTitle.Add(strMA, strMA);

			if (strTen == "TEN_HANGHOA")
			{
				strTen = "TEN_VTU";
			}
			if (strTen == "TEN_LOAIKHOAN2")
			{
				strTen = "TEN_LOAIKHOAN";
			}
			if (frmParent.m_htHeaderDgr_vi[strTen] != null && frmParent.m_htHeaderDgr_vi[strTen].ToString() != "")
			{
				htaColTitle.Add(strTen, frmParent.m_htHeaderDgr_vi[strTen].ToString());
			}
			else
				htaColTitle.Add(strTen, strTen);

			Hashtable htaColSize = new Hashtable();
			htaColSize.Add(strMA, 100);
			htaColSize.Add(strTen, 250);

			frmSearch2 frm = new frmSearch2(dtSource, htaColTitle, htaColSize, strMA, strTen);
			try
			{

				// The handler is removed before it is added, so frm_SelectedIDs is subscribed
				// exactly once.
				frm.SelectChangerEventArgs -= frm_SelectedIDs;
			}
			catch (Exception)
			{
			}
			frm.SelectChangerEventArgs += frm_SelectedIDs;
			frm.ShowDialog();
		}
		/// <summary>
		/// Writes the first selected ID into the control that OpenFrmSearch stored in objTemp. An
		/// account box is checked against DM_TK and cleared when the code is not found. An empty
		/// selection just puts focus back on the control.
		/// </summary>
		private void frm_SelectedIDs(ArrayList SelectedIDs)
		{
			if (SelectedIDs.Count > 0)
			{
				if (objTemp.GetType() == typeof(IFS2008_cbbListview_Label))
				{
					((IFS2008_cbbListview_Label)objTemp).Text = SelectedIDs[0].ToString();
				}
				if (objTemp.GetType() == typeof(IFS2008_cbbListview))
				{
					IFS2008_cbbListview cbb = (IFS2008_cbbListview)objTemp;
					cbb.Text = SelectedIDs[0].ToString();
					if (!cbb.Visible)
					{
					    cbb.Visible = true;
					}
				}
				else if (objTemp.GetType() == typeof(IFS2008_TextBox))
				{
					IFS2008_TextBox tBox = (IFS2008_TextBox)objTemp;
					if (tBox.FormName == "frmDM_TK")
					{
						tBox.Text = SelectedIDs[0].ToString();
						DataRow[] drArr = getDataIFS.GetDM_TK().Select("MA_TK = '" + SelectedIDs[0].ToString() + "'");
						if (drArr.Length == 0)
						{
							tBox.Text = "";
						}
						else
							tBox.Text = drArr[0]["MA_TK"].ToString();
					}
				}
			}
			else
			{
				(objTemp as Control).Focus();
			}
		}
		/// <summary>
		/// Set by OpenFrmSearch and read by frm_SelectedIDs, so it always refers to the control of
		/// the most recent search.
		/// </summary>
		private object objTemp;
		#endregion

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;
		private IFS2008_Controls.IFS2008_Label ifS2008_Label1;
		/// <summary>
		/// Month filter used by the top-grid search; it has no change handler, so it takes effect
		/// only when the search button is clicked. cboKyKeToanLeft filters the left grid as soon as
		/// its selection changes.
		/// </summary>
		private IFS2008_Controls.IFS2008_ComboBox cboKyKeToan;
		private IFS2008_Controls.IFS2008_Label ifS2008_Label2;
		private IFS2008_Controls.IFS2008_Label ifS2008_Label3;
		private IFS2008_Controls.IFS2008_Label ifS2008_Label4;
		private IFS2008_Controls.IFS2008_cbbListview_Label cbbLoaiCTU;
		private IFS2008_Controls.IFS2008_Button btnSave;
		private IFS2008_Controls.IFS2008_Label ifS2008_Label5;
		private IFS2008_Controls.IFS2008_Label ifS2008_Label6;
		private IFS2008_Controls.IFS2008_TextBox txtTKNO;
		private IFS2008_Controls.IFS2008_TextBox txtTKCO;
		private IFS2008_Controls.IFS2008_ButtonText btnTimKiem;
		private IFS2008_Controls.IFS2008_DataGridView dgrTop;
		private IFS2008_Controls.IFS2008_DataGridView dgrBottom;
		private IFS2008_Controls.IFS2008_DataGridView dgrLeft;
		private IFS2008_Controls.IFS2008_TextBox txtDienGiai;
		private IFS2008_Controls.IFS2008_Label ifS2008_Label7;
		private IFS2008_Controls.IFS2008_Label lblTK;
		private IFS2008_Controls.IFS2008_cbbListview_Label cbbNghiepVu;
		private IFS2008_Controls.IFS2008_Label ifS2008_Label10;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private IFS2008_Controls.IFS2008_cbbListview_Label cbbTK;
		private IFS2008_Controls.IFS2008_ButtonText btnChonTat;
		private IFS2008_Controls.IFS2008_ButtonText btnBoChon;
		/// <summary>
		/// Both day boxes are capped at 31. A value of 0 in both means no day condition.
		/// </summary>
		private IFS2008_Controls.IFS2008_NumericUpDown numDenNgay;
		private IFS2008_Controls.IFS2008_NumericUpDown numTuNgay;
		private IFS2008_Controls.IFS2008_ButtonText btnNhom;
		private IFS2008_Controls.IFS2008_ButtonText btnBoChon2;
		private IFS2008_Controls.IFS2008_ButtonText btnChonTat2;
		private IFS2008_Controls.IFS2008_Label ifS2008_Label8;
		private IFS2008_Controls.IFS2008_ComboBox cboKyKeToanLeft;
		private IFS2008_Controls.IFS2008_ButtonText btnExit;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the controls and wires the handlers: Load, the button clicks, dgrTop's header
		/// click, cboKyKeToanLeft's index change, and selectedIndexChange on cbbLoaiCTU and cbbTK.
		/// It sets Sorted true on both month combos, which Load turns off.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			this.ifS2008_Label1 = new IFS2008_Controls.IFS2008_Label();
			this.cboKyKeToan = new IFS2008_Controls.IFS2008_ComboBox();
			this.ifS2008_Label2 = new IFS2008_Controls.IFS2008_Label();
			this.ifS2008_Label3 = new IFS2008_Controls.IFS2008_Label();
			this.ifS2008_Label4 = new IFS2008_Controls.IFS2008_Label();
			this.cbbLoaiCTU = new IFS2008_Controls.IFS2008_cbbListview_Label();
			this.btnSave = new IFS2008_Controls.IFS2008_Button();
			this.ifS2008_Label5 = new IFS2008_Controls.IFS2008_Label();
			this.ifS2008_Label6 = new IFS2008_Controls.IFS2008_Label();
			this.txtTKNO = new IFS2008_Controls.IFS2008_TextBox();
			this.txtTKCO = new IFS2008_Controls.IFS2008_TextBox();
			this.btnTimKiem = new IFS2008_Controls.IFS2008_ButtonText();
			this.dgrTop = new IFS2008_Controls.IFS2008_DataGridView();
			this.dgrBottom = new IFS2008_Controls.IFS2008_DataGridView();
			this.dgrLeft = new IFS2008_Controls.IFS2008_DataGridView();
			this.txtDienGiai = new IFS2008_Controls.IFS2008_TextBox();
			this.ifS2008_Label7 = new IFS2008_Controls.IFS2008_Label();
			this.lblTK = new IFS2008_Controls.IFS2008_Label();
			this.cbbNghiepVu = new IFS2008_Controls.IFS2008_cbbListview_Label();
			this.ifS2008_Label10 = new IFS2008_Controls.IFS2008_Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.numDenNgay = new IFS2008_Controls.IFS2008_NumericUpDown();
			this.numTuNgay = new IFS2008_Controls.IFS2008_NumericUpDown();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.cbbTK = new IFS2008_Controls.IFS2008_cbbListview_Label();
			this.btnNhom = new IFS2008_Controls.IFS2008_ButtonText();
			this.btnChonTat = new IFS2008_Controls.IFS2008_ButtonText();
			this.btnBoChon = new IFS2008_Controls.IFS2008_ButtonText();
			this.btnBoChon2 = new IFS2008_Controls.IFS2008_ButtonText();
			this.btnChonTat2 = new IFS2008_Controls.IFS2008_ButtonText();
			this.ifS2008_Label8 = new IFS2008_Controls.IFS2008_Label();
			this.cboKyKeToanLeft = new IFS2008_Controls.IFS2008_ComboBox();
			this.btnExit = new IFS2008_Controls.IFS2008_ButtonText();
			((System.ComponentModel.ISupportInitialize)(this.dgrTop)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgrBottom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgrLeft)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDenNgay)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numTuNgay)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// ifS2008_Label1
			// 
			this.ifS2008_Label1.app1 = null;
			this.ifS2008_Label1.AutoSize = true;
			this.ifS2008_Label1.currHeight = 0;
			this.ifS2008_Label1.currWidth = 0;
			this.ifS2008_Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ifS2008_Label1.Location = new System.Drawing.Point(155, 16);
			this.ifS2008_Label1.Name = "ifS2008_Label1";
			this.ifS2008_Label1.NewFont = null;
			this.ifS2008_Label1.NewSize = 0F;
			this.ifS2008_Label1.Size = new System.Drawing.Size(58, 13);
			this.ifS2008_Label1.TabIndex = 3;
			this.ifS2008_Label1.Text = "Kỳ kế toán";
			// 
			// cboKyKeToan
			// 
			this.cboKyKeToan.FormattingEnabled = true;
			this.cboKyKeToan.keyPressActive = true;
			this.cboKyKeToan.Location = new System.Drawing.Point(219, 13);
			this.cboKyKeToan.Name = "cboKyKeToan";
			this.cboKyKeToan.Size = new System.Drawing.Size(121, 21);
			this.cboKyKeToan.Sorted = true;
			this.cboKyKeToan.TabIndex = 0;
			// 
			// ifS2008_Label2
			// 
			this.ifS2008_Label2.app1 = null;
			this.ifS2008_Label2.AutoSize = true;
			this.ifS2008_Label2.currHeight = 0;
			this.ifS2008_Label2.currWidth = 0;
			this.ifS2008_Label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ifS2008_Label2.Location = new System.Drawing.Point(364, 16);
			this.ifS2008_Label2.Name = "ifS2008_Label2";
			this.ifS2008_Label2.NewFont = null;
			this.ifS2008_Label2.NewSize = 0F;
			this.ifS2008_Label2.Size = new System.Drawing.Size(42, 13);
			this.ifS2008_Label2.TabIndex = 5;
			this.ifS2008_Label2.Text = "từ ngày";
			// 
			// ifS2008_Label3
			// 
			this.ifS2008_Label3.app1 = null;
			this.ifS2008_Label3.AutoSize = true;
			this.ifS2008_Label3.currHeight = 0;
			this.ifS2008_Label3.currWidth = 0;
			this.ifS2008_Label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ifS2008_Label3.Location = new System.Drawing.Point(480, 16);
			this.ifS2008_Label3.Name = "ifS2008_Label3";
			this.ifS2008_Label3.NewFont = null;
			this.ifS2008_Label3.NewSize = 0F;
			this.ifS2008_Label3.Size = new System.Drawing.Size(52, 13);
			this.ifS2008_Label3.TabIndex = 6;
			this.ifS2008_Label3.Text = "đến ngày";
			// 
			// ifS2008_Label4
			// 
			this.ifS2008_Label4.app1 = null;
			this.ifS2008_Label4.AutoSize = true;
			this.ifS2008_Label4.currHeight = 0;
			this.ifS2008_Label4.currWidth = 0;
			this.ifS2008_Label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ifS2008_Label4.Location = new System.Drawing.Point(8, 25);
			this.ifS2008_Label4.Name = "ifS2008_Label4";
			this.ifS2008_Label4.NewFont = null;
			this.ifS2008_Label4.NewSize = 0F;
			this.ifS2008_Label4.Size = new System.Drawing.Size(52, 13);
			this.ifS2008_Label4.TabIndex = 8;
			this.ifS2008_Label4.Text = "Loại CTU";
			// 
			// cbbLoaiCTU
			// 
			this.cbbLoaiCTU.AcceptNull = true;
			this.cbbLoaiCTU.AlowValidate = false;
			this.cbbLoaiCTU.autoSetDataTable = true;
			this.cbbLoaiCTU.BackColor = System.Drawing.Color.Transparent;
			this.cbbLoaiCTU.ChangeSizeOfTextbox = false;
			this.cbbLoaiCTU.charHot = "xx";
			this.cbbLoaiCTU.ChildControl = null;
			this.cbbLoaiCTU.col2ListviewValue = null;
			this.cbbLoaiCTU.ColorListviewChild = System.Drawing.Color.Blue;
			this.cbbLoaiCTU.ColorListviewParent = System.Drawing.Color.Blue;
			this.cbbLoaiCTU.colorOfLabel = System.Drawing.SystemColors.ActiveCaption;
			this.cbbLoaiCTU.dataTable = null;
			this.cbbLoaiCTU.EnterTab = false;
			this.cbbLoaiCTU.FontListviewChild = null;
			this.cbbLoaiCTU.FontListviewParent = null;
			this.cbbLoaiCTU.fontOfLabel = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.cbbLoaiCTU.FormName = null;
			this.cbbLoaiCTU.Index = -1;
			this.cbbLoaiCTU.InvisibleLine = true;
			this.cbbLoaiCTU.isLine = false;
			this.cbbLoaiCTU.isOpenForm = true;
			this.cbbLoaiCTU.IsValidate = true;
			this.cbbLoaiCTU.keyHotLsv = "F9";
			this.cbbLoaiCTU.keyName = "F3";
			this.cbbLoaiCTU.KillHandle = false;
			this.cbbLoaiCTU.listviewColWidth1 = 70;
			this.cbbLoaiCTU.listviewHeigh = 100;
			this.cbbLoaiCTU.listviewWidth = 267;
			this.cbbLoaiCTU.Location = new System.Drawing.Point(77, 16);
			this.cbbLoaiCTU.lsvWidthMax = 540;
			this.cbbLoaiCTU.Msg = "Yeu cau nhap gia tri";
			this.cbbLoaiCTU.msgOpenForm = "Không có form này";
			this.cbbLoaiCTU.Name = "cbbLoaiCTU";
			this.cbbLoaiCTU.ParentControl = null;
			this.cbbLoaiCTU.ParentName = "SPLITS";
			this.cbbLoaiCTU.SelectedContent = "";
			this.cbbLoaiCTU.SelectedIndex = -1;
			this.cbbLoaiCTU.SelectedItem = null;
			this.cbbLoaiCTU.SelectedText = "";
			this.cbbLoaiCTU.Size = new System.Drawing.Size(336, 22);
			this.cbbLoaiCTU.SizeOfLabel = 8.25F;
			this.cbbLoaiCTU.Sorted = false;
			this.cbbLoaiCTU.Sql = null;
			this.cbbLoaiCTU.strToolTip = null;
			this.cbbLoaiCTU.TabIndex = 0;
			this.cbbLoaiCTU.widthTextbox = 100;
			this.cbbLoaiCTU.selectedIndexChange += new IFS2008_Controls.Delegates.changeIndexHandle(this.cbbLoaiCTU_selectedIndexChange);
			// 
			// btnSave
			// 
			this.btnSave.app1 = null;
			this.btnSave.currHeight = 0;
			this.btnSave.currWidth = 0;
			this.btnSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSave.Image = global::VTHH.Properties.Resources.arrow_left;
			this.btnSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnSave.Location = new System.Drawing.Point(215, 417);
			this.btnSave.Name = "btnSave";
			this.btnSave.NewFont = null;
			this.btnSave.NewSize = 0F;
			this.btnSave.Size = new System.Drawing.Size(31, 39);
			this.btnSave.TabIndex = 30;
			this.btnSave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// ifS2008_Label5
			// 
			this.ifS2008_Label5.app1 = null;
			this.ifS2008_Label5.AutoSize = true;
			this.ifS2008_Label5.currHeight = 0;
			this.ifS2008_Label5.currWidth = 0;
			this.ifS2008_Label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ifS2008_Label5.Location = new System.Drawing.Point(155, 43);
			this.ifS2008_Label5.Name = "ifS2008_Label5";
			this.ifS2008_Label5.NewFont = null;
			this.ifS2008_Label5.NewSize = 0F;
			this.ifS2008_Label5.Size = new System.Drawing.Size(38, 13);
			this.ifS2008_Label5.TabIndex = 3;
			this.ifS2008_Label5.Text = "TK Nợ";
			// 
			// ifS2008_Label6
			// 
			this.ifS2008_Label6.app1 = null;
			this.ifS2008_Label6.AutoSize = true;
			this.ifS2008_Label6.currHeight = 0;
			this.ifS2008_Label6.currWidth = 0;
			this.ifS2008_Label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ifS2008_Label6.Location = new System.Drawing.Point(366, 43);
			this.ifS2008_Label6.Name = "ifS2008_Label6";
			this.ifS2008_Label6.NewFont = null;
			this.ifS2008_Label6.NewSize = 0F;
			this.ifS2008_Label6.Size = new System.Drawing.Size(37, 13);
			this.ifS2008_Label6.TabIndex = 3;
			this.ifS2008_Label6.Text = "TK Có";
			// 
			// txtTKNO
			// 
			this.txtTKNO.app1 = null;
			this.txtTKNO.booAlowSendTabByKeyArrow = true;
			this.txtTKNO.currHeight = 0;
			this.txtTKNO.currWidth = 0;
			this.txtTKNO.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtTKNO.FormName = "";
			this.txtTKNO.isUpper = false;
			this.txtTKNO.keyName = "F3";
			this.txtTKNO.keyNameOpenForm = "F9";
			this.txtTKNO.keyPressActive = true;
			this.txtTKNO.Location = new System.Drawing.Point(219, 40);
			this.txtTKNO.Name = "txtTKNO";
			this.txtTKNO.NewFont = null;
			this.txtTKNO.NewSize = 0F;
			this.txtTKNO.onlyInputNumber = false;
			this.txtTKNO.Size = new System.Drawing.Size(100, 20);
			this.txtTKNO.strToolTip = null;
			this.txtTKNO.TabIndex = 3;
			// 
			// txtTKCO
			// 
			this.txtTKCO.app1 = null;
			this.txtTKCO.booAlowSendTabByKeyArrow = true;
			this.txtTKCO.currHeight = 0;
			this.txtTKCO.currWidth = 0;
			this.txtTKCO.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtTKCO.FormName = "";
			this.txtTKCO.isUpper = false;
			this.txtTKCO.keyName = "F3";
			this.txtTKCO.keyNameOpenForm = "F9";
			this.txtTKCO.keyPressActive = true;
			this.txtTKCO.Location = new System.Drawing.Point(412, 40);
			this.txtTKCO.Name = "txtTKCO";
			this.txtTKCO.NewFont = null;
			this.txtTKCO.NewSize = 0F;
			this.txtTKCO.onlyInputNumber = false;
			this.txtTKCO.Size = new System.Drawing.Size(100, 20);
			this.txtTKCO.strToolTip = null;
			this.txtTKCO.TabIndex = 4;
			// 
			// btnTimKiem
			// 
			this.btnTimKiem.app1 = null;
			this.btnTimKiem.currHeight = 0;
			this.btnTimKiem.currWidth = 0;
			this.btnTimKiem.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnTimKiem.Location = new System.Drawing.Point(219, 66);
			this.btnTimKiem.Name = "btnTimKiem";
			this.btnTimKiem.NewFont = null;
			this.btnTimKiem.NewSize = 0F;
			this.btnTimKiem.Size = new System.Drawing.Size(75, 23);
			this.btnTimKiem.TabIndex = 5;
			this.btnTimKiem.Text = "&Tìm kiếm";
			this.btnTimKiem.UseVisualStyleBackColor = true;
			this.btnTimKiem.Click += new System.EventHandler(this.btnTimKiem_Click);
			// 
			// dgrTop
			// 
			this.dgrTop.AcceptLostfocus = true;
			this.dgrTop.AllowUserToAddRows = false;
			this.dgrTop.AllowUserToDeleteRows = false;
			this.dgrTop.AllowUserToResizeRows = false;
			this.dgrTop.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
			this.dgrTop.booAllowAddRowByHotKey = true;
			this.dgrTop.booAllowAutoAddRows = false;
			this.dgrTop.booAllowDeleteValueOnCell = true;
			this.dgrTop.booAllowSelectNextCellWhenReadonly = true;
			this.dgrTop.booEnableSaveWidthColumn = true;
			this.dgrTop.booHandeUpdate = false;
			this.dgrTop.booKeepFootRow = false;
			this.dgrTop.ClearNumberFormatCols = false;
			this.dgrTop.ColReadonlyName = "READONLY";
			this.dgrTop.ColSplitsName = "SPLITS";
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(255, 0, 0, 0);
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgrTop.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dgrTop.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(255, 0, 0, 0);
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(255, 216, 228, 248);
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(255, 0, 0, 0);
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgrTop.DefaultCellStyle = dataGridViewCellStyle2;
			this.dgrTop.GridColor = System.Drawing.Color.FromArgb(255, 61, 149, 255);
			this.dgrTop.isBeginEdit = false;
			this.dgrTop.IsChildDGV = false;
			this.dgrTop.Location = new System.Drawing.Point(255, 139);
			this.dgrTop.Name = "dgrTop";
			this.dgrTop.RowHeadersVisible = false;
			this.dgrTop.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgrTop.Size = new System.Drawing.Size(736, 134);
			this.dgrTop.TabIndex = 3;
			this.dgrTop.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgrTop_ColumnHeaderMouseClick);
			// 
			// dgrBottom
			// 
			this.dgrBottom.AcceptLostfocus = true;
			this.dgrBottom.AllowUserToAddRows = false;
			this.dgrBottom.AllowUserToDeleteRows = false;
			this.dgrBottom.AllowUserToResizeRows = false;
			this.dgrBottom.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
			this.dgrBottom.booAllowAddRowByHotKey = true;
			this.dgrBottom.booAllowAutoAddRows = false;
			this.dgrBottom.booAllowDeleteValueOnCell = true;
			this.dgrBottom.booAllowSelectNextCellWhenReadonly = true;
			this.dgrBottom.booEnableSaveWidthColumn = true;
			this.dgrBottom.booHandeUpdate = false;
			this.dgrBottom.booKeepFootRow = false;
			this.dgrBottom.ClearNumberFormatCols = false;
			this.dgrBottom.ColReadonlyName = "READONLY";
			this.dgrBottom.ColSplitsName = "SPLITS";
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(255, 0, 0, 0);
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgrBottom.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.dgrBottom.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
			dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle4.ForeColor = System.Drawing.Color.FromArgb(255, 0, 0, 0);
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(255, 216, 228, 248);
			dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.FromArgb(255, 0, 0, 0);
			dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgrBottom.DefaultCellStyle = dataGridViewCellStyle4;
			this.dgrBottom.GridColor = System.Drawing.Color.FromArgb(255, 61, 149, 255);
			this.dgrBottom.isBeginEdit = false;
			this.dgrBottom.IsChildDGV = false;
			this.dgrBottom.Location = new System.Drawing.Point(256, 443);
			this.dgrBottom.Name = "dgrBottom";
			this.dgrBottom.ReadOnly = true;
			this.dgrBottom.RowHeadersVisible = false;
			this.dgrBottom.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgrBottom.Size = new System.Drawing.Size(735, 145);
			this.dgrBottom.TabIndex = 20;
			// 
			// dgrLeft
			// 
			this.dgrLeft.AcceptLostfocus = true;
			this.dgrLeft.AllowUserToAddRows = false;
			this.dgrLeft.AllowUserToDeleteRows = false;
			this.dgrLeft.AllowUserToResizeRows = false;
			this.dgrLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.dgrLeft.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
			this.dgrLeft.booAllowAddRowByHotKey = true;
			this.dgrLeft.booAllowAutoAddRows = true;
			this.dgrLeft.booAllowDeleteValueOnCell = true;
			this.dgrLeft.booAllowSelectNextCellWhenReadonly = true;
			this.dgrLeft.booEnableSaveWidthColumn = true;
			this.dgrLeft.booHandeUpdate = false;
			this.dgrLeft.booKeepFootRow = false;
			this.dgrLeft.ClearNumberFormatCols = false;
			this.dgrLeft.ColReadonlyName = "READONLY";
			this.dgrLeft.ColSplitsName = "SPLITS";
			dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle5.ForeColor = System.Drawing.Color.FromArgb(255, 0, 0, 0);
			dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
			dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgrLeft.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
			this.dgrLeft.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle6.BackColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
			dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle6.ForeColor = System.Drawing.Color.FromArgb(255, 0, 0, 0);
			dataGridViewCellStyle6.SelectionBackColor = System.Drawing.Color.FromArgb(255, 216, 228, 248);
			dataGridViewCellStyle6.SelectionForeColor = System.Drawing.Color.FromArgb(255, 0, 0, 0);
			dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgrLeft.DefaultCellStyle = dataGridViewCellStyle6;
			this.dgrLeft.GridColor = System.Drawing.Color.FromArgb(255, 61, 149, 255);
			this.dgrLeft.isBeginEdit = false;
			this.dgrLeft.IsChildDGV = false;
			this.dgrLeft.Location = new System.Drawing.Point(0, 38);
			this.dgrLeft.Name = "dgrLeft";
			this.dgrLeft.ReadOnly = true;
			this.dgrLeft.RowHeadersVisible = false;
			this.dgrLeft.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgrLeft.Size = new System.Drawing.Size(209, 558);
			this.dgrLeft.TabIndex = 100;
			// 
			// txtDienGiai
			// 
			this.txtDienGiai.app1 = null;
			this.txtDienGiai.booAlowSendTabByKeyArrow = true;
			this.txtDienGiai.currHeight = 0;
			this.txtDienGiai.currWidth = 0;
			this.txtDienGiai.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtDienGiai.FormName = "";
			this.txtDienGiai.isUpper = false;
			this.txtDienGiai.keyName = "F3";
			this.txtDienGiai.keyNameOpenForm = "F9";
			this.txtDienGiai.keyPressActive = true;
			this.txtDienGiai.Location = new System.Drawing.Point(77, 100);
			this.txtDienGiai.Name = "txtDienGiai";
			this.txtDienGiai.NewFont = null;
			this.txtDienGiai.NewSize = 0F;
			this.txtDienGiai.onlyInputNumber = false;
			this.txtDienGiai.Size = new System.Drawing.Size(477, 20);
			this.txtDienGiai.strToolTip = null;
			this.txtDienGiai.TabIndex = 3;
			// 
			// ifS2008_Label7
			// 
			this.ifS2008_Label7.app1 = null;
			this.ifS2008_Label7.AutoSize = true;
			this.ifS2008_Label7.currHeight = 0;
			this.ifS2008_Label7.currWidth = 0;
			this.ifS2008_Label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ifS2008_Label7.Location = new System.Drawing.Point(8, 103);
			this.ifS2008_Label7.Name = "ifS2008_Label7";
			this.ifS2008_Label7.NewFont = null;
			this.ifS2008_Label7.NewSize = 0F;
			this.ifS2008_Label7.Size = new System.Drawing.Size(48, 13);
			this.ifS2008_Label7.TabIndex = 8;
			this.ifS2008_Label7.Text = "Diễn giải";
			// 
			// lblTK
			// 
			this.lblTK.app1 = null;
			this.lblTK.AutoSize = true;
			this.lblTK.currHeight = 0;
			this.lblTK.currWidth = 0;
			this.lblTK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTK.Location = new System.Drawing.Point(8, 78);
			this.lblTK.Name = "lblTK";
			this.lblTK.NewFont = null;
			this.lblTK.NewSize = 0F;
			this.lblTK.Size = new System.Drawing.Size(38, 13);
			this.lblTK.TabIndex = 3;
			this.lblTK.Text = "TK Nợ";
			// 
			// cbbNghiepVu
			// 
			this.cbbNghiepVu.AcceptNull = true;
			this.cbbNghiepVu.AlowValidate = false;
			this.cbbNghiepVu.autoSetDataTable = true;
			this.cbbNghiepVu.BackColor = System.Drawing.Color.Transparent;
			this.cbbNghiepVu.ChangeSizeOfTextbox = false;
			this.cbbNghiepVu.charHot = "xx";
			this.cbbNghiepVu.ChildControl = null;
			this.cbbNghiepVu.col2ListviewValue = null;
			this.cbbNghiepVu.ColorListviewChild = System.Drawing.Color.Blue;
			this.cbbNghiepVu.ColorListviewParent = System.Drawing.Color.Blue;
			this.cbbNghiepVu.colorOfLabel = System.Drawing.SystemColors.ActiveCaption;
			this.cbbNghiepVu.dataTable = null;
			this.cbbNghiepVu.EnterTab = false;
			this.cbbNghiepVu.FontListviewChild = null;
			this.cbbNghiepVu.FontListviewParent = null;
			this.cbbNghiepVu.fontOfLabel = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.cbbNghiepVu.FormName = null;
			this.cbbNghiepVu.Index = -1;
			this.cbbNghiepVu.InvisibleLine = true;
			this.cbbNghiepVu.isLine = false;
			this.cbbNghiepVu.isOpenForm = true;
			this.cbbNghiepVu.IsValidate = true;
			this.cbbNghiepVu.keyHotLsv = "F9";
			this.cbbNghiepVu.keyName = "F3";
			this.cbbNghiepVu.KillHandle = false;
			this.cbbNghiepVu.listviewColWidth1 = 70;
			this.cbbNghiepVu.listviewHeigh = 100;
			this.cbbNghiepVu.listviewWidth = 267;
			this.cbbNghiepVu.Location = new System.Drawing.Point(77, 44);
			this.cbbNghiepVu.lsvWidthMax = 540;
			this.cbbNghiepVu.Msg = "Yeu cau nhap gia tri";
			this.cbbNghiepVu.msgOpenForm = "Không có form này";
			this.cbbNghiepVu.Name = "cbbNghiepVu";
			this.cbbNghiepVu.ParentControl = null;
			this.cbbNghiepVu.ParentName = "SPLITS";
			this.cbbNghiepVu.SelectedContent = "";
			this.cbbNghiepVu.SelectedIndex = -1;
			this.cbbNghiepVu.SelectedItem = null;
			this.cbbNghiepVu.SelectedText = "";
			this.cbbNghiepVu.Size = new System.Drawing.Size(336, 22);
			this.cbbNghiepVu.SizeOfLabel = 8.25F;
			this.cbbNghiepVu.Sorted = false;
			this.cbbNghiepVu.Sql = null;
			this.cbbNghiepVu.strToolTip = null;
			this.cbbNghiepVu.TabIndex = 1;
			this.cbbNghiepVu.widthTextbox = 100;
			// 
			// ifS2008_Label10
			// 
			this.ifS2008_Label10.app1 = null;
			this.ifS2008_Label10.AutoSize = true;
			this.ifS2008_Label10.currHeight = 0;
			this.ifS2008_Label10.currWidth = 0;
			this.ifS2008_Label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ifS2008_Label10.Location = new System.Drawing.Point(8, 50);
			this.ifS2008_Label10.Name = "ifS2008_Label10";
			this.ifS2008_Label10.NewFont = null;
			this.ifS2008_Label10.NewSize = 0F;
			this.ifS2008_Label10.Size = new System.Drawing.Size(56, 13);
			this.ifS2008_Label10.TabIndex = 3;
			this.ifS2008_Label10.Text = "Nghiệp vụ";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.numDenNgay);
			this.groupBox1.Controls.Add(this.numTuNgay);
			this.groupBox1.Controls.Add(this.cboKyKeToan);
			this.groupBox1.Controls.Add(this.ifS2008_Label1);
			this.groupBox1.Controls.Add(this.ifS2008_Label5);
			this.groupBox1.Controls.Add(this.ifS2008_Label6);
			this.groupBox1.Controls.Add(this.btnTimKiem);
			this.groupBox1.Controls.Add(this.ifS2008_Label2);
			this.groupBox1.Controls.Add(this.ifS2008_Label3);
			this.groupBox1.Controls.Add(this.txtTKCO);
			this.groupBox1.Controls.Add(this.txtTKNO);
			this.groupBox1.Location = new System.Drawing.Point(255, 3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(736, 103);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			// 
			// numDenNgay
			// 
			this.numDenNgay.Location = new System.Drawing.Point(538, 13);
			this.numDenNgay.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
			this.numDenNgay.Name = "numDenNgay";
			this.numDenNgay.Size = new System.Drawing.Size(43, 20);
			this.numDenNgay.TabIndex = 2;
			// 
			// numTuNgay
			// 
			this.numTuNgay.Location = new System.Drawing.Point(412, 13);
			this.numTuNgay.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
			this.numTuNgay.Name = "numTuNgay";
			this.numTuNgay.Size = new System.Drawing.Size(43, 20);
			this.numTuNgay.TabIndex = 1;
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Controls.Add(this.cbbTK);
			this.groupBox2.Controls.Add(this.btnNhom);
			this.groupBox2.Controls.Add(this.cbbLoaiCTU);
			this.groupBox2.Controls.Add(this.lblTK);
			this.groupBox2.Controls.Add(this.ifS2008_Label10);
			this.groupBox2.Controls.Add(this.ifS2008_Label4);
			this.groupBox2.Controls.Add(this.txtDienGiai);
			this.groupBox2.Controls.Add(this.cbbNghiepVu);
			this.groupBox2.Controls.Add(this.ifS2008_Label7);
			this.groupBox2.Location = new System.Drawing.Point(256, 279);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(735, 129);
			this.groupBox2.TabIndex = 4;
			this.groupBox2.TabStop = false;
			// 
			// cbbTK
			// 
			this.cbbTK.AcceptNull = true;
			this.cbbTK.AlowValidate = false;
			this.cbbTK.autoSetDataTable = true;
			this.cbbTK.BackColor = System.Drawing.Color.Transparent;
			this.cbbTK.ChangeSizeOfTextbox = false;
			this.cbbTK.charHot = "xx";
			this.cbbTK.ChildControl = null;
			this.cbbTK.col2ListviewValue = null;
			this.cbbTK.ColorListviewChild = System.Drawing.Color.Blue;
			this.cbbTK.ColorListviewParent = System.Drawing.Color.Blue;
			this.cbbTK.colorOfLabel = System.Drawing.SystemColors.ActiveCaption;
			this.cbbTK.dataTable = null;
			this.cbbTK.EnterTab = false;
			this.cbbTK.FontListviewChild = null;
			this.cbbTK.FontListviewParent = null;
			this.cbbTK.fontOfLabel = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.cbbTK.FormName = null;
			this.cbbTK.Index = -1;
			this.cbbTK.InvisibleLine = true;
			this.cbbTK.isLine = false;
			this.cbbTK.isOpenForm = true;
			this.cbbTK.IsValidate = true;
			this.cbbTK.keyHotLsv = "F9";
			this.cbbTK.keyName = "F3";
			this.cbbTK.KillHandle = false;
			this.cbbTK.listviewColWidth1 = 70;
			this.cbbTK.listviewHeigh = 100;
			this.cbbTK.listviewWidth = 267;
			this.cbbTK.Location = new System.Drawing.Point(77, 72);
			this.cbbTK.lsvWidthMax = 540;
			this.cbbTK.Msg = "Yeu cau nhap gia tri";
			this.cbbTK.msgOpenForm = "Không có form này";
			this.cbbTK.Name = "cbbTK";
			this.cbbTK.ParentControl = null;
			this.cbbTK.ParentName = "SPLITS";
			this.cbbTK.SelectedContent = "";
			this.cbbTK.SelectedIndex = -1;
			this.cbbTK.SelectedItem = null;
			this.cbbTK.SelectedText = "";
			this.cbbTK.Size = new System.Drawing.Size(336, 22);
			this.cbbTK.SizeOfLabel = 8.25F;
			this.cbbTK.Sorted = false;
			this.cbbTK.Sql = null;
			this.cbbTK.strToolTip = null;
			this.cbbTK.TabIndex = 2;
			this.cbbTK.widthTextbox = 100;
			this.cbbTK.selectedIndexChange += new IFS2008_Controls.Delegates.changeIndexHandle(this.cbbTK_selectedIndexChange);
			// 
			// btnNhom
			// 
			this.btnNhom.app1 = null;
			this.btnNhom.currHeight = 0;
			this.btnNhom.currWidth = 0;
			this.btnNhom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnNhom.Location = new System.Drawing.Point(644, 16);
			this.btnNhom.Name = "btnNhom";
			this.btnNhom.NewFont = null;
			this.btnNhom.NewSize = 0F;
			this.btnNhom.Size = new System.Drawing.Size(75, 23);
			this.btnNhom.TabIndex = 5;
			this.btnNhom.Text = "Đồ&ng ý";
			this.btnNhom.UseVisualStyleBackColor = true;
			this.btnNhom.Click += new System.EventHandler(this.btnNhom_Click);
			// 
			// btnChonTat
			// 
			this.btnChonTat.app1 = null;
			this.btnChonTat.currHeight = 0;
			this.btnChonTat.currWidth = 0;
			this.btnChonTat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnChonTat.Location = new System.Drawing.Point(255, 110);
			this.btnChonTat.Name = "btnChonTat";
			this.btnChonTat.NewFont = null;
			this.btnChonTat.NewSize = 0F;
			this.btnChonTat.Size = new System.Drawing.Size(75, 23);
			this.btnChonTat.TabIndex = 1;
			this.btnChonTat.Text = "&Chọn tất";
			this.btnChonTat.UseVisualStyleBackColor = true;
			this.btnChonTat.Click += new System.EventHandler(this.btnChonTat_Click);
			// 
			// btnBoChon
			// 
			this.btnBoChon.app1 = null;
			this.btnBoChon.currHeight = 0;
			this.btnBoChon.currWidth = 0;
			this.btnBoChon.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnBoChon.Location = new System.Drawing.Point(333, 110);
			this.btnBoChon.Name = "btnBoChon";
			this.btnBoChon.NewFont = null;
			this.btnBoChon.NewSize = 0F;
			this.btnBoChon.Size = new System.Drawing.Size(75, 23);
			this.btnBoChon.TabIndex = 2;
			this.btnBoChon.Text = "&Bỏ chọn";
			this.btnBoChon.UseVisualStyleBackColor = true;
			this.btnBoChon.Click += new System.EventHandler(this.btnBoChon_Click);
			// 
			// btnBoChon2
			// 
			this.btnBoChon2.app1 = null;
			this.btnBoChon2.currHeight = 0;
			this.btnBoChon2.currWidth = 0;
			this.btnBoChon2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnBoChon2.Location = new System.Drawing.Point(334, 414);
			this.btnBoChon2.Name = "btnBoChon2";
			this.btnBoChon2.NewFont = null;
			this.btnBoChon2.NewSize = 0F;
			this.btnBoChon2.Size = new System.Drawing.Size(75, 23);
			this.btnBoChon2.TabIndex = 6;
			this.btnBoChon2.Text = "&Bỏ chọn";
			this.btnBoChon2.UseVisualStyleBackColor = true;
			this.btnBoChon2.Click += new System.EventHandler(this.btnBoChon2_Click);
			// 
			// btnChonTat2
			// 
			this.btnChonTat2.app1 = null;
			this.btnChonTat2.currHeight = 0;
			this.btnChonTat2.currWidth = 0;
			this.btnChonTat2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnChonTat2.Location = new System.Drawing.Point(256, 414);
			this.btnChonTat2.Name = "btnChonTat2";
			this.btnChonTat2.NewFont = null;
			this.btnChonTat2.NewSize = 0F;
			this.btnChonTat2.Size = new System.Drawing.Size(75, 23);
			this.btnChonTat2.TabIndex = 5;
			this.btnChonTat2.Text = "&Chọn tất";
			this.btnChonTat2.UseVisualStyleBackColor = true;
			this.btnChonTat2.Click += new System.EventHandler(this.btnChonTat2_Click);
			// 
			// ifS2008_Label8
			// 
			this.ifS2008_Label8.app1 = null;
			this.ifS2008_Label8.AutoSize = true;
			this.ifS2008_Label8.currHeight = 0;
			this.ifS2008_Label8.currWidth = 0;
			this.ifS2008_Label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ifS2008_Label8.Location = new System.Drawing.Point(10, 14);
			this.ifS2008_Label8.Name = "ifS2008_Label8";
			this.ifS2008_Label8.NewFont = null;
			this.ifS2008_Label8.NewSize = 0F;
			this.ifS2008_Label8.Size = new System.Drawing.Size(58, 13);
			this.ifS2008_Label8.TabIndex = 3;
			this.ifS2008_Label8.Text = "Kỳ kế toán";
			// 
			// cboKyKeToanLeft
			// 
			this.cboKyKeToanLeft.FormattingEnabled = true;
			this.cboKyKeToanLeft.keyPressActive = true;
			this.cboKyKeToanLeft.Location = new System.Drawing.Point(74, 11);
			this.cboKyKeToanLeft.Name = "cboKyKeToanLeft";
			this.cboKyKeToanLeft.Size = new System.Drawing.Size(121, 21);
			this.cboKyKeToanLeft.Sorted = true;
			this.cboKyKeToanLeft.TabIndex = 101;
			this.cboKyKeToanLeft.SelectedIndexChanged += new System.EventHandler(this.cboKyKeToanLeft_SelectedIndexChanged);
			// 
			// btnExit
			// 
			this.btnExit.app1 = null;
			this.btnExit.currHeight = 0;
			this.btnExit.currWidth = 0;
			this.btnExit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnExit.Location = new System.Drawing.Point(415, 414);
			this.btnExit.Name = "btnExit";
			this.btnExit.NewFont = null;
			this.btnExit.NewSize = 0F;
			this.btnExit.Size = new System.Drawing.Size(75, 23);
			this.btnExit.TabIndex = 6;
			this.btnExit.Text = "&Thoát";
			this.btnExit.UseVisualStyleBackColor = true;
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// frmChuyenCTU
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1003, 596);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.btnBoChon2);
			this.Controls.Add(this.btnChonTat2);
			this.Controls.Add(this.cboKyKeToanLeft);
			this.Controls.Add(this.ifS2008_Label8);
			this.Controls.Add(this.btnBoChon);
			this.Controls.Add(this.btnChonTat);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.dgrLeft);
			this.Controls.Add(this.dgrBottom);
			this.Controls.Add(this.dgrTop);
			this.Controls.Add(this.btnSave);
			this.Name = "frmChuyenCTU";
			this.Text = "frmChuyenCTU";
			this.Load += new System.EventHandler(this.frmChuyenCTU_Load);
			((System.ComponentModel.ISupportInitialize)(this.dgrTop)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgrBottom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgrLeft)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDenNgay)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numTuNgay)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
