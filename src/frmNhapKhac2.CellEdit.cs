/*
 * Keeps the derived money cells of one dgrChiTiet row consistent while the user edits it, and
 * reacts to two header combo boxes. CellEndEdit handles rate/amount pairs and quantity or price
 * edits, and each of its paths ends with TinhThue, usually followed by
 * dgrChiTiet_TinhTienVonTienBan and TinhTong. CellValueChanged handles item, unit, tax-code and
 * cost-price changes, then runs DinhKhoanTuDong for whatever column changed. Both handlers do
 * nothing while _isBindingSource is set or for the header row. Derived amounts are written as
 * strings through tinhtongCellReadOnly, and every read passes cell text through
 * CUtil.removeSepaNumber before ConvertIFS.ToDecimal.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Data.OleDb;
using IFS.Data;
using IFS2008_Controls;
using IFS;

namespace VTHH
{
	public partial class frmNhapKhac2 : frmCNCT_VTHH_Parent
	{
		/// <summary>
		/// Recomputes the partner cells of the column just edited in the current row, then runs the
		/// shared tax and total steps.
		/// </summary>
		private void dgrChiTiet_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			// Skips all recalculation while _isBindingSource is set, so values loaded by binding
			// are not recomputed.
			if (_isBindingSource)
			{
				return;
			}
			if (e.RowIndex == -1) return;
			// Uses == on two object references, so it returns early only when the cell still holds
			// the very same object stored in _currentCellValue.
			if (_currentCellValue == ((IFS2008_DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
			{
				return;
			}
			string columnName = dgrChiTiet.Columns[e.ColumnIndex].Name;
			DataGridViewRow selectedRow = dgrChiTiet.Rows[e.RowIndex];
			decimal soLuong1 = 0;
			decimal donGia1 = 0;
			decimal tien_Hang = 0;
			decimal thueXuatNhap = 0;
			decimal thueTieuThuDacBiet = 0;
			decimal ty_le_ck = 0;
			decimal tien_ck = 0;
			decimal tien_thue = 0;
			decimal tienThueTTDB = 0;
			decimal cp_Khac = 0;// tich hop chi phi khac vao nhap kho

			object vMA_THUE = null;
			decimal THUE_XUAT = 0;
			bool VAT_TTIEP = false;
			DataRow[] arrRow_DM_THUE = null;

			// Columns not listed here cause no recalculation; each rate/amount case fills its
			// partner cell before TinhThue, dgrChiTiet_TinhTienVonTienBan and TinhTong run, in
			// that order.
			switch (columnName)
			{
				// CPHI_KHAC has no partner cell, so only the three shared steps run.
				case "CPHI_KHAC":
					// tich hop chi phi khac vao nhap kho
					TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
					dgrChiTiet_TinhTienVonTienBan(sender, e);
					TinhTong();
					break;
				case "TYLE_CK":
					// tính tiền chiết khấu
					ty_le_ck = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["TYLE_CK"].Value.ToString()));
					tien_Hang = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["TIEN_HANG"].Value.ToString()));
					// Example: TIEN_HANG 2,000,000 with TYLE_CK 5 gives TIEN_CK 100,000.
					selectedRow.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(((tien_Hang * ty_le_ck) / 100));
					TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
					dgrChiTiet_TinhTienVonTienBan(sender, e);
					TinhTong();
					break;
				case "TIEN_CK":
					// tính tỷ lệ chiết khấu
					tien_ck = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["TIEN_CK"].Value.ToString()));
					tien_Hang = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["TIEN_HANG"].Value.ToString()));
					// The inverse divides by TIEN_HANG, so a zero goods amount leaves TYLE_CK
					// unchanged instead of throwing on decimal division by zero; TIEN_CK 100,000
					// on 2,000,000 gives 5.
					if (tien_Hang != 0)
						selectedRow.Cells["TYLE_CK"].Value = tinhtongCellReadOnly(((tien_ck * 100) / tien_Hang));
					TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
					dgrChiTiet_TinhTienVonTienBan(sender, e);
					TinhTong();
					break;
				case "THUEXUATNK":
					// tính tiền thuế xuất nhập khẩu
					thueXuatNhap = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["THUEXUATNK"].Value.ToString()));
					tien_Hang = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["TIEN_HANG"].Value.ToString()));
					// Example: TIEN_HANG 1,000,000 at rate 10 gives TIENTHUENK 100,000.
					selectedRow.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(((tien_Hang * thueXuatNhap) / 100));
					TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
					dgrChiTiet_TinhTienVonTienBan(sender, e);
					TinhTong();
					break;
				case "TIENTHUENK":
					// tính tỷ lệ thuế XNK
					tien_thue = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["TIENTHUENK"].Value.ToString()));
					tien_Hang = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["TIEN_HANG"].Value.ToString()));
					if (tien_Hang != 0)
						selectedRow.Cells["THUEXUATNK"].Value = tinhtongCellReadOnly(((tien_thue * 100) / tien_Hang));
					TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
					dgrChiTiet_TinhTienVonTienBan(sender, e);
					TinhTong();
					break;
				case "THUETTDB":
					// tính tiền thuế TTDB
					thueTieuThuDacBiet = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["THUETTDB"].Value.ToString()));
					thueXuatNhap = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["THUEXUATNK"].Value.ToString()));
					tien_Hang = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["TIEN_HANG"].Value.ToString()));
					// The TTDB base includes the NK tax: 1,000,000 at NK 10 gives base 1,100,000,
					// and THUETTDB 20 gives TIEN_TTTDB 220,000.
					tienThueTTDB = ((tien_Hang + ((tien_Hang * thueXuatNhap) / 100)) * thueTieuThuDacBiet) / 100;
					selectedRow.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(tienThueTTDB);
					TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
					dgrChiTiet_TinhTienVonTienBan(sender, e);
					TinhTong();
					break;
				case "TIEN_TTTDB":
					// tính tỷ lệ thuế TTĐB
					tienThueTTDB = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["TIEN_TTTDB"].Value.ToString()));
					thueXuatNhap = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["THUEXUATNK"].Value.ToString()));
					tien_Hang = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["TIEN_HANG"].Value.ToString()));
					if (tien_Hang != 0)
					{
						// Reverses the formula above on the same base: 220,000 × 100 / 1,100,000 =
						// 20.
						thueTieuThuDacBiet = (tienThueTTDB * 100) / (tien_Hang + (tien_Hang * thueXuatNhap) / 100);
						selectedRow.Cells["THUETTDB"].Value = tinhtongCellReadOnly(thueTieuThuDacBiet);
					}
					TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
					dgrChiTiet_TinhTienVonTienBan(sender, e);
					TinhTong();
					break;
				case "SO_LUONG":
				case "DON_GIA1":
					if (_currentCellValue == ((IFS2008_DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
					{
						return;
					}

					// kich hoat DNhap lai 1000_50_52_53_54 khi thay doi
					vMA_THUE = selectedRow.Cells["MA_THUE"].Value;
					THUE_XUAT = 0;
					VAT_TTIEP = false;
					// When no tax row matches, VAT_TTIEP stays false and the price is treated as
					// excluding tax.
					arrRow_DM_THUE = _cboDM_THUE.dataTable.Select("MA_THUE = '" + vMA_THUE.ToString() + "'");
					if (arrRow_DM_THUE.Length != 0)
					{
						VAT_TTIEP = IFS.ConvertIFS.ToBoolean(arrRow_DM_THUE[0]["VAT_TTIEP"].ToString());
					}

					object MA_DVT = selectedRow.Cells["MA_DVT"].Value;
					object MA_DVT1 = selectedRow.Cells["MA_DVT1"].Value;
					// Same unit codes copy SO_LUONG into SO_LUONG1; otherwise SO_LUONG1 = SO_LUONG
					// × QUYDOI of MA_DVT, for example 3 × 12 = 36.
					if (MA_DVT.ToString() == MA_DVT1.ToString())
					{
						soLuong1 = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["SO_LUONG"].Value.ToString()));
						selectedRow.Cells["SO_LUONG1"].Value = soLuong1;
					}
					else
					{
						if (_cboDVT.dataTable != null)
						{
							DataRow[] arrRow_DVT = _cboDVT.dataTable.Select("MA_DVT = '" + MA_DVT.ToString() + "'");
							// With no matching unit row, or no unit table loaded, SO_LUONG1 keeps
							// its earlier value.
							if (arrRow_DVT.Length != 0)
							{
								decimal QUYDOI = IFS.ConvertIFS.ToDecimal(arrRow_DVT[0]["QUYDOI"].ToString());
								soLuong1 = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["SO_LUONG"].Value.ToString()));
								selectedRow.Cells["SO_LUONG1"].Value = soLuong1 * QUYDOI;
							}
						}
					}

					soLuong1 = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["SO_LUONG"].Value.ToString()));
					donGia1 = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["DON_GIA1"].Value.ToString()));
					decimal giavon = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["DGIA_VON"].Value.ToString()));
					decimal thanhTien = soLuong1 * donGia1;
					decimal tienTruocThue = thanhTien;
					decimal tongTien = thanhTien;
					tien_Hang = thanhTien;
					// Cost value uses the converted SO_LUONG1, as the DGIA_VON case below does.
					decimal tien_von = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["SO_LUONG1"].Value.ToString())) * giavon;
					// VAT_TTIEP is true only when a tax row was found, so arrRow_DM_THUE[0] exists
					// here. The price includes tax, so it is split out: 1,100,000 at THUE_XUAT 10
					// gives 1,000,000.
					if (VAT_TTIEP)
					{
						// bổ sung kiểm tra tax = 0.00
						THUE_XUAT = IFS.ConvertIFS.ToDecimal(arrRow_DM_THUE[0]["THUE_XUAT"].ToString());
						tienTruocThue = (thanhTien * 100) / (100 + THUE_XUAT);
						tongTien = tienTruocThue;
					}
					else
					{
						tienTruocThue = thanhTien;
						tongTien = tienTruocThue;
					}

					// The rate is read every time but applied only when chkNgoaiTe is checked.
					decimal tyGiaTinhThue = IFS.ConvertIFS.ToDecimal(this.txtTyGiaTT.TextBoxNumber.Value);
					// thanhTien stays in the document currency while the other three are
					// converted; thanhTien 1,000 at rate 23,000 gives TIEN_HANG 23,000,000.
					if (this.chkNgoaiTe.Checked)
					{
						tien_Hang *= tyGiaTinhThue;
						tienTruocThue *= tyGiaTinhThue;
						tongTien *= tyGiaTinhThue;
					}

					// THANH_TIEN keeps the unconverted amount, while TIEN_HANG and GIA_VON receive
					// the values computed above.
					selectedRow.Cells["THANH_TIEN"].Value = tinhtongCellReadOnly(thanhTien);
					selectedRow.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(tien_Hang);
					selectedRow.Cells["GIA_VON"].Value = tinhtongCellReadOnly(tien_von);

					// Công thức tính thuế NK: hàng ngoại tệ tính trên tỷ giá tính thuế
					if (this.chkXuatNhapKhau.Checked == true)
					{
						thueXuatNhap = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["THUEXUATNK"].Value.ToString()));
						thueTieuThuDacBiet = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["THUETTDB"].Value.ToString()));
                        // Both branches give the same NK amount, because thanhTien × tyGiaTinhThue
                        // equals the converted tien_Hang; only the write order differs.
                        if (this.chkNgoaiTe.Checked)
						{
							tien_thue = (thanhTien * tyGiaTinhThue * thueXuatNhap) / 100;
							selectedRow.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(tien_thue);
							tienThueTTDB = ((tien_Hang + (tien_Hang * thueXuatNhap) / 100) * thueTieuThuDacBiet) / 100;
							selectedRow.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(tienThueTTDB);
						}
						else
						{
							tien_thue = (thanhTien * thueXuatNhap) / 100;
							tienThueTTDB = ((tien_Hang + (tien_Hang * thueXuatNhap) / 100) * thueTieuThuDacBiet) / 100;
							selectedRow.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(tien_thue);
							selectedRow.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(tienThueTTDB);
						}
					}

					// tien_thue and tienThueTTDB stay 0 when the import box is unchecked, so only
					// discount and other costs adjust the final amount below.
					ty_le_ck = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["TYLE_CK"].Value.ToString()));

					if (this.chkNgoaiTe.Checked)
					{
						// On foreign-currency rows the percentage applies to the converted amount:
						// 1,000 × 23,000 × 2 / 100 = 460,000.
						tien_ck = (thanhTien * tyGiaTinhThue * ty_le_ck) / 100;// Công thức tính TIỀN CK: hàng ngoại tệ tính trên tỷ giá tính thuế
						selectedRow.Cells["TIEN_CK"].Value = tinhtongCellReadOnly((thanhTien * tyGiaTinhThue * ty_le_ck) / 100);
                    }
					else
					{
						tien_ck = (thanhTien * ty_le_ck) / 100;
						selectedRow.Cells["TIEN_CK"].Value = tinhtongCellReadOnly((thanhTien * ty_le_ck) / 100);
					}

					cp_Khac = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["CPHI_KHAC"].Value.ToString()));
					// TinhThue runs after TIENTHUENK, TIEN_TTTDB and TIEN_CK are written; the sums
					// below use the locals, not anything TinhThue sets.
					TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
					// Example: 1,000,000 + 100,000 NK + 220,000 TTDB + 50,000 CPHI_KHAC − 30,000
					// TIEN_CK = 1,340,000, written to TIEN_VON for 'N' and otherwise to TIEN_BAN.
					if (NHAP_XUAT == 'N')
					{
						tienTruocThue = tienTruocThue + tien_thue + tienThueTTDB + cp_Khac - tien_ck;
						selectedRow.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(tienTruocThue);
					}
					else
					{
						tongTien = tongTien + tien_thue + tienThueTTDB + cp_Khac - tien_ck;
						selectedRow.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(tongTien);
					}

					TinhTong();
					break;
			}
		}

		/// <summary>
		/// Loads the drop-down lists a cell needs before the user edits it, then puts the cell into
		/// edit mode.
		/// </summary>
		private void dgrChiTiet_CellEnter(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex == -1) return;
			string columnName = dgrChiTiet.Columns[e.ColumnIndex].Name;
			if (columnName == "MA_DVT")
			{
				object value_MA_VTU = dgrChiTiet.Rows[e.RowIndex].Cells["MA_VTU"].Value;
				// GetDVT_From_DM_HHOA is called twice: once for the null test and once to take the
				// table.
				if (getDataIFS.GetDVT_From_DM_HHOA(value_MA_VTU) == null)
				{
					_cboDVT.dataTable.Rows.Clear();
				}
				else
				{
					_cboDVT.dataTable = getDataIFS.GetDVT_From_DM_HHOA(value_MA_VTU);
				}

			}
			if (columnName == "DGIA_VON")
			{
				object value_MA_VTU = dgrChiTiet.Rows[e.RowIndex].Cells["MA_VTU"].Value;
				DataTable dtVatTu = getDataIFS.DM_HHOA_Get_By_MA_VTU(value_MA_VTU, "PPTINH_GIA");
				// pptinh stays −1 when the item has no row, and that value is still passed on to
				// GetGiaDichDanh.
				int pptinh = -1;
				if (dtVatTu.Rows.Count > 0)
				{
					pptinh = ConvertIFS.ToInt32(dtVatTu.Rows[0]["PPTINH_GIA"]);
				}
				// Cost-price choices are loaded only when NHAP_XUAT is not 'N' and the warehouse
				// box holds valid text; otherwise the list is emptied and DGIA_VON is set to 0.
				if (NHAP_XUAT != 'N')
				{
					if (cbbKho.Text.Length > 0 && cbbKho.IsValidate)
					{
						int nam = ConvertIFS.ToInt32(IFS2008_Controls.frmParent.m_strNamBC);
						object ma_kho = cbbKho.Text;
						DateTime ngay_ct = txtNgayNhapXuat.Date_DatabaseType;
						// The choices depend on report year, item, warehouse, pptinh and document
						// date, so changing any of these needs a new cell entry to refresh.
						DataTable dt = getDataIFS.GetGiaDichDanh(nam, value_MA_VTU, ma_kho, pptinh, ngay_ct);

						if (dt.Rows.Count == 0)
						{
							_cboGiaDichDanh.dataTable.Rows.Clear();
							// Writes to CurrentRow rather than e.RowIndex; these are the same row
							// while the cell is being entered.
							dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
						}
						else
						{
							_cboGiaDichDanh.dataTable = dt;
						}
					}
					else
					{
						// phần dành cho trường hợp để trống cbbKho
						// trước khi vào sự kiện này xóa hết dt của _cboGiaDichDanh
						_cboGiaDichDanh.dataTable.Rows.Clear();
						// set lại là 0
						dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
					}
				}
			}
			// Runs for every column after the column-specific loading above.
			dgrChiTiet_CellEnter_ColumnMA_DTTH(sender, e);
			try
			{
				if (dgrChiTiet.Columns.Contains("TEN_VTU")) // Kiểm tra column đánh dấu tránh lỗi rớt cột
				{
					dgrChiTiet.BeginEdit(false);// hỗ trợ copy và import nhiều hàng một lúc
				}
			}
			catch (Exception ex)
			{
				// thêm cơ chế xử lý exception tự động check và ghi log
				ExceptionHandler.Process(ex);
			}
		}

		/// <summary>
		/// Sets the same ReadOnly flag on each named column; a name missing from the grid makes
		/// Columns[s] null and the assignment throws.
		/// </summary>
		private void ReadOnlyColumns(IFS2008_DataGridView sender, bool b, params string[] colName)
		{
			foreach (string s in colName)
			{
				sender.Columns[s].ReadOnly = b;
			}
		}

		private void dgrChiTiet_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
		}

		/// <summary>
		/// Handles value changes in the current row by column, then always runs DinhKhoanTuDong and
		/// the TK_NO/CO handler for that cell, unless binding is in progress or the header row is
		/// involved.
		/// </summary>
		private void dgrChiTiet_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (_isBindingSource)
			{
				return;
			}
			if (e.RowIndex == -1) return;
			string columnName = dgrChiTiet.Columns[e.ColumnIndex].Name;
			DataGridViewRow selectedRow = dgrChiTiet.Rows[e.RowIndex];
			decimal soLuong1 = 0;
			decimal donGia = 0;
			decimal tien_Hang = 0;
			decimal tienThueNK = 0;
			decimal tienThueTTDB = 0;
			decimal tien_ck = 0;
			decimal thanhtien = 0;
			decimal tongTien = 0;
			decimal tyGiaTinhThue = 0;
			decimal cp_Khac = 0;// tich hop chi phi khac vao nhap kho

			object vMA_THUE = null;
			decimal THUE_XUAT = 0;
			bool VAT_TTIEP = false;
			DataRow[] arrRow_DM_THUE = null;

			switch (columnName)
			{
				case "MA_VTU":
					// A new item refreshes the unit list, fills MA_DVT, MA_DVT1 and TEN_VTU from
					// the item record, and reloads the cost-price choices as in CellEnter.
					object value_MA_VTU = selectedRow.Cells["MA_VTU"].Value;
					if (getDataIFS.GetDVT_From_DM_HHOA(value_MA_VTU) == null)
					{
						_cboDVT.dataTable.Rows.Clear();
					}
					else
					{
						this._cboDVT.dataTable = getDataIFS.GetDVT_From_DM_HHOA(value_MA_VTU);
					}
					DataTable dt = getDataIFS.DM_HHOA_Get_By_MA_VTU(value_MA_VTU, "MA_DVT", "TEN_VTU", "PPTINH_GIA");
					int pptinh = -1;
					if (dt.Rows.Count > 0)
					{
						// MA_DVT and MA_DVT1 both start as the item's unit, so the conversion
						// factor is 1 until the user picks another unit.
						selectedRow.Cells["MA_DVT"].Value = dt.Rows[0]["MA_DVT"];
						selectedRow.Cells["MA_DVT1"].Value = dt.Rows[0]["MA_DVT"];
						selectedRow.Cells["TEN_VTU"].Value = dt.Rows[0]["TEN_VTU"];
						pptinh = IFS.ConvertIFS.ToInt32(dt.Rows[0]["PPTINH_GIA"]);
					}

					if (NHAP_XUAT != 'N')
					{
						if (this.cbbKho.Text.Length > 0 && cbbKho.IsValidate)
						{
							int nam = IFS.ConvertIFS.ToInt32(IFS2008_Controls.frmParent.m_strNamBC);
							object ma_kho = cbbKho.Text;
							DateTime ngay_ct = txtNgayNhapXuat.Date_DatabaseType;
							DataTable dt2 = getDataIFS.GetGiaDichDanh(nam, value_MA_VTU, ma_kho, pptinh, ngay_ct);

							if (dt2.Rows.Count == 0)
							{
								_cboGiaDichDanh.dataTable.Rows.Clear();
								dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
							}
							else
							{
								_cboGiaDichDanh.dataTable = dt2;
							}
						}
						else
						{
							// phần dành cho trường hợp để trống cbbKho
							// trước khi vào sự kiện này xóa hết dt của _cboGiaDichDanh
							_cboGiaDichDanh.dataTable.Rows.Clear();
							// set lại là 0
							dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
						}
					}
					// update số lượng tồn mã tại 4000_01,02
					HienSoLuongTon(lblMaHang, lblTonSoLuong, selectedRow.Cells["MA_VTU"].Value, selectedRow.Cells["TEN_VTU"].Value.ToString(), selectedRow.Cells["MA_DVT1"].Value.ToString(), this.cbbKho.Text, IFS2008_Controls.frmParent.m_strNamBC);
					break;

				case "MA_DVT":
					object MA_DVT = selectedRow.Cells["MA_DVT"].Value;
					object MA_DVT1 = selectedRow.Cells["MA_DVT1"].Value;
					if (MA_DVT.ToString() == MA_DVT1.ToString())
					{
						soLuong1 = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["SO_LUONG"].Value.ToString()));
						selectedRow.Cells["SO_LUONG1"].Value = soLuong1;
					}
					else
					{
						if (_cboDVT.dataTable != null)
						{
							// arrRow_DM_THUE is reused here to hold unit rows; with no match,
							// break leaves only the switch, so DinhKhoanTuDong still runs.
							arrRow_DM_THUE = _cboDVT.dataTable.Select("MA_DVT = '" + MA_DVT.ToString() + "'");
							if (arrRow_DM_THUE.Length == 0)
							{
								break;
							}
							decimal QUYDOI = IFS.ConvertIFS.ToDecimal(arrRow_DM_THUE[0]["QUYDOI"].ToString());
							soLuong1 = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["SO_LUONG"].Value.ToString()));
							selectedRow.Cells["SO_LUONG1"].Value = soLuong1 * QUYDOI;
						}
					}

					break;
				// kích hoạt tính thuế
				case "MA_THUE":
					vMA_THUE = selectedRow.Cells["MA_THUE"].Value;
					THUE_XUAT = 0;
					VAT_TTIEP = false;
					arrRow_DM_THUE = _cboDM_THUE.dataTable.Select("MA_THUE = '" + vMA_THUE.ToString() + "'");
					if (arrRow_DM_THUE.Length != 0)
					{
						VAT_TTIEP = IFS.ConvertIFS.ToBoolean(arrRow_DM_THUE[0]["VAT_TTIEP"].ToString());
						THUE_XUAT = IFS.ConvertIFS.ToDecimal(arrRow_DM_THUE[0]["THUE_XUAT"]);
					}
					// THUE_XUAT is written as 0 when the tax code is not found.
					selectedRow.Cells["THUE_XUAT"].Value = THUE_XUAT;
					soLuong1 = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["SO_LUONG"].Value.ToString()));
					donGia = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["DON_GIA1"].Value.ToString()));
					thanhtien = soLuong1 * donGia;
					tien_Hang = thanhtien;
					tongTien = thanhtien;
					// Only tongTien is reduced by the included tax here; TIEN_HANG keeps the full
					// quantity × price, converted if chkNgoaiTe is checked.
					if (VAT_TTIEP)
					{
						tongTien = (thanhtien * 100) / (100 + THUE_XUAT);
					}
					else
					{
						tien_Hang = thanhtien;
						tongTien = thanhtien;
					}					

					tyGiaTinhThue = IFS.ConvertIFS.ToDecimal(this.txtTyGiaTT.TextBoxNumber.Value);
					if (this.chkNgoaiTe.Checked)
					{
						tien_Hang *= tyGiaTinhThue;
						tongTien *= tyGiaTinhThue;
					}
					
					selectedRow.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(tien_Hang);

					// These read the amount cells TIENTHUENK, TIEN_TTTDB and TIEN_CK, so the sum
					// below adds money, not rates.
					tienThueNK = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["TIENTHUENK"].Value.ToString()));
					tienThueTTDB = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["TIEN_TTTDB"].Value.ToString()));
					tien_ck = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["TIEN_CK"].Value.ToString()));
					cp_Khac = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["CPHI_KHAC"].Value.ToString()));
					// The amount cells are read before TinhThue runs and are not recomputed by
					// this case.
					TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);

					if (NHAP_XUAT == 'N')
					{
						tongTien = tongTien + tienThueNK + tienThueTTDB + cp_Khac - tien_ck;
						// Written as a raw decimal, unlike CellEndEdit, which formats through
						// tinhtongCellReadOnly.
						selectedRow.Cells["TIEN_VON"].Value = tongTien;
					}
					else
					{
						tongTien = tongTien + tienThueNK + tienThueTTDB + cp_Khac - tien_ck;
						selectedRow.Cells["TIEN_BAN"].Value = tongTien;
					}
						
					// Refreshes the header totals from the TIEN_THUE column and TinhTongCong
					// immediately after the tax code changes.
					txtTongThue.TextBoxNumber.Value = TinhTong(dgrChiTiet, "TIEN_THUE");
					txtTongCong.TextBoxNumber.Value = TinhTongCong();
					break;

				case "DGIA_VON":
					decimal soLuongQuyDoi = 0;
					decimal donGiaVon = 0;
					// Uses the converted quantity: SO_LUONG1 36 × DGIA_VON 50,000 gives GIA_VON
					// 1,800,000.
					soLuongQuyDoi = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["SO_LUONG1"].Value.ToString()));
					donGiaVon = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(selectedRow.Cells["DGIA_VON"].Value.ToString()));
					decimal tien_von = soLuongQuyDoi * donGiaVon;
					selectedRow.Cells["GIA_VON"].Value = tinhtongCellReadOnly(tien_von);
					break;
			}
			//DINH KHOAN TU DONG
			// không cho sự kiện viết ở hàng trước sửa đổi định khoản tại dòng hiện tại
			hande_CellValueChanged_CbbTK_NO_CO = true;

			// hande_CellValueChanged_CbbTK_NO_CO is true only for the duration of this call.
			DinhKhoanTuDong(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex, cbbPTNX.Text);
			hande_CellValueChanged_CbbTK_NO_CO = false;

			//END DINH KHOAN
			dgrChiTiet_CellValueChanged_CbbTK_NO_CO(sender, e);
		}

		/// <summary>
		/// Only the nutAnHien column reacts; focus returns to the grid afterwards.
		/// </summary>
		private void dgrChiTiet_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			// Them cot an hien dinh khoan
			if (dgrChiTiet.Columns[e.ColumnIndex].Name == "nutAnHien")
			{
				AnHienCotDinhKhoan();
				this.dgrChiTiet.Focus();
			}
		}

		/// <summary>
		/// Offers to save when the user leaves DON_GIA1 with both quantity and price at zero, but
		/// only while the grid is editable and the form is active.
		/// </summary>
		private void dgrChiTiet_CellLeave(object sender, DataGridViewCellEventArgs e)
		{
			if (dgrChiTiet.ReadOnly)
			{
				return;
			}

			decimal donGia = 0;

			if (dgrChiTiet.Columns[e.ColumnIndex].Name == "DON_GIA1")
			{
				if (!isActive)
				{
					return;
				}
				decimal so_luong = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgrChiTiet.Rows[e.RowIndex].Cells["SO_LUONG"].Value.ToString()));
				// The price is read from the cell's m_ctr control value, whereas the quantity is
				// read from the cell's Value.
				donGia = IFS.ConvertIFS.ToDecimal(((DataGridViewTextboxNumberCell)dgrChiTiet["DON_GIA1", e.RowIndex]).m_ctr.Value);
				if (so_luong == 0 && donGia == 0)
				{
					if (alert.showDialog("Bạn có muốn lưu không?", alertStyle.Confirm) == DialogResult.Yes)
					{
						// Both grid flags are raised only around the save call and are cleared on
						// return; a No answer changes nothing.
						dgrChiTiet.booHandeCellLeave = true;
						dgrChiTiet.booHandleOnCellEnter = true;
						this.toolbar_tbbtnSave_Click(null, null);
						dgrChiTiet.booHandeCellLeave = false;
						dgrChiTiet.booHandleOnCellEnter = false;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Returns a string from dgrChiTiet.setNumberValue using the decimal's current-culture
		/// ToString, so cells written through it hold text.
		/// </summary>
		string tinhtongCellReadOnly(decimal valueCell)
		{
			return dgrChiTiet.setNumberValue(valueCell.ToString());
		}

		#region edit
		/// <summary>
		/// Stores the MASO_VAT of the chosen entity in _MASO_VAT; an unknown text leaves the
		/// earlier value in place.
		/// </summary>
		private void cbbDTPhapNhan_selectedIndexChange(object sender, EventArgs e)
		{
			DataTable dt = getDataIFS.GetDTPhapNhan(this.cbbDTPhapNhan.Text);
			if (dt.Rows.Count == 0)
			{
				return;
			}
			this._MASO_VAT = dt.Rows[0]["MASO_VAT"].ToString();
		}
        #endregion edit
		/// <summary>
		/// Sets labels, the cost-column visibility and _NhapXuat from the document type; any type
		/// other than VT1–VT5 changes nothing.
		/// </summary>
		private void cbbLoaiCT_selectedIndexChange(object sender, EventArgs e)
		{
			string loaiCT = this.cbbLoaiCT.Text;
			switch (loaiCT)
			{
				case "VT1":
				case "VT2":
					this.lblKho.Text = "Kho nhập";
					this.lblNgayNhapXuat.Text = "Ngày nhập";
					this.lblSoPhieu.Text = "Số P.Nhập";
					this.dgrChiTiet.Columns["DGIA_VON"].Visible = false;
					this.dgrChiTiet.Columns["GIA_VON"].Visible = false;
					this._NhapXuat = 'N'; // thêm chống lỗi khi chọn thao tác trên cbb
					break;
				case "VT3":
				case "VT4":
				case "VT5":
					// them vao tinh trang xuat - nhập
					this.lblKho.Text = "Kho xuất";
					this.lblNgayNhapXuat.Text = "Ngày xuất";
					this.lblSoPhieu.Text = "Số P.Xuất";
					// With _ChungPPT set, the cost columns show only when _PPTinh equals
					// PPTINHGIA_DICH_DANH; without it they are always shown for these types.
					if (_ChungPPT == true)
					{
						if(_PPTinh == PPTINHGIA_DICH_DANH)
						{
							this.dgrChiTiet.Columns["DGIA_VON"].Visible = true;
							this.dgrChiTiet.Columns["GIA_VON"].Visible = true;
						}	
						else
						{
							this.dgrChiTiet.Columns["DGIA_VON"].Visible = false;
							this.dgrChiTiet.Columns["GIA_VON"].Visible = false;
						}						
					}
					else
					{
						this.dgrChiTiet.Columns["DGIA_VON"].Visible = true;
						this.dgrChiTiet.Columns["GIA_VON"].Visible = true;
					}
					
					this._NhapXuat = 'X'; // thêm chống lỗi khi chọn thao tác trên cbb
					break;
			}
		}
	}
}
