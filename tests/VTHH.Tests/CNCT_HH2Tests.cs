/*
 * Tests for the goods voucher form, driving it through the main window as a user would. Each test
 * opens the form with Mo, which prepares the database first. It then presses toolbar buttons,
 * types into header boxes and grid cells, and checks two things: what the form shows, and what it
 * wrote to CTU_NXHH (voucher header), HDON_NX (lines), SLGOC (journal entries) and DM_CTUKT (last
 * numbers). Prompts are answered through alert.Answer, and the text of the last prompt is read
 * from alert.LastMessage. Every test ends in Dong, so tests do not depend on each other's rows or
 * numbers.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IFS2008_Controls;
using Xunit;
using static VTHH.Tests.TestData;

namespace VTHH.Tests
{
    /// <summary>The goods voucher form (any of VT1-VT5, chosen in cbbLoaiCT): each job through the
    /// form opened from the main window.</summary>
    public class CNCT_HH2Tests
    {
        /// <summary>
        /// The two TestData calls run before the form opens, so the form loads from that prepared
        /// state.
        /// </summary>
        private static Form Mo()
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            return TestData.Mo("frmCNCT_HH2");
        }

        /// <summary>Closes the form and clears what it wrote, with the type's last numbers this form
        /// keeps in DM_CTUKT.</summary>
        private static void Dong(Form frm)
        {
            // The form may ask whether to save a voucher still being entered. Answering No closes
            // it without writing, and OK is restored afterwards for later prompts.
            alert.Answer = DialogResult.No;
            if (frm != null) frm.Close();
            alert.Answer = DialogResult.OK;
            TestData.XoaChungTu();
            // Resets every type's last number to its 0000 value, so a later test's first voucher
            // gets number 0001.
            TestData.Exec("UPDATE \"DM_CTUKT\" SET \"LAST_CTU\" = v.l FROM (VALUES ('VT1','NK0000'),('VT2','NM0000'),('VT3','XB0000'),('VT4','XC0000'),('VT5','XK0000')) v(m, l) WHERE \"MA_CTU\" = v.m");
        }


        private static string Chu(Form frm, string ten) { return Tim<Control>(frm, ten).Text; }

        private static IFS2008_DataGridView Luoi(Form frm) { return Tim<IFS2008_DataGridView>(frm, "dgrChiTiet"); }

        private static DataGridView Trai(Form frm) { return Tim<DataGridView>(frm, "dgrLeft"); }

        private static decimal O(Form frm, int row, string col) { return Luoi(frm).Rows[row].Cells[col].Value.ToDecimal(); }

        private static decimal Tong(Form frm, string ten) { return Tim<TextBox>(frm, ten).Text.ToDecimal(); }

        private static object Sql(string sql, params object[] args) { return TestData.Scalar(sql, args); }

        /// <summary>Types into a cell as a user does: a number or text cell through its editor (the form
        /// opens it on entering the cell), a code cell through its lookup box.</summary>
        private static void Nhap(Form frm, int row, string col, string text)
        {
            // Making the cell current comes first, because it decides which editor or lookup box
            // the form shows.
            IFS2008_DataGridView dgr = Luoi(frm);
            dgr.CurrentCell = dgr.Rows[row].Cells[col];
            // BeginEdit is called only when the cell is not already being edited; a cell without
            // an editing control falls through to the lookup box.
            if ((dgr.IsCurrentCellInEditMode || dgr.BeginEdit(true)) && dgr.EditingControl != null)
            {
                dgr.EditingControl.Text = text;
                dgr.EndEdit();
                return;
            }
            // The lookup box used is the first visible IFS2008_cbbListview inside the grid, that
            // is, the one shown for the current code cell.
            dgr.Controls.OfType<IFS2008_cbbListview>().First(c => c.Visible).Text = text;
        }

        /// <summary>Add, the header (type, its number, warehouse K01, partner KH01, movement type) and
        /// lines "item qty price [tax]".</summary>
        private static void ThemPhieu(Form frm, string loai, string so, string ptnx, params string[] dong)
        {
            TestData.Nhan(frm, "tbbtnAdd");
            Tim<Control>(frm, "cbbLoaiCT").Text = loai;
            Tim<Control>(frm, "txtSoPhieuXuat").Text = so;
            Tim<Control>(frm, "cbbKho").Text = "K01";
            Tim<Control>(frm, "cbbDTPhapNhan").Text = "KH01";
            Tim<Control>(frm, "cbbPTNX").Text = ptnx;
            for (int i = 0; i < dong.Length; i++)
            {
                // Fields are separated by single spaces, so "VT01 2 1000 T10" gives item,
                // quantity, price and tax code. A fourth field is optional.
                string[] v = dong[i].Split(' ');
                // Each btnAdd press is expected to add the line at index i, because the following
                // calls type into row i.
                TestData.Nhan(frm, "btnAdd");
                Nhap(frm, i, "MA_VTU", v[0]);
                Nhap(frm, i, "SO_LUONG", v[1]);
                Nhap(frm, i, "DON_GIA1", v[2]);
                if (v.Length > 3) Nhap(frm, i, "MA_THUE", v[3]);
            }
        }

        private static void LapPhieu(Form frm, string loai, string so, string ptnx, params string[] dong)
        {
            ThemPhieu(frm, loai, so, ptnx, dong);
            TestData.Nhan(frm, "tbbtnSave");
        }


        private static void ChonDong(DataGridView dgr, string cot, string ma)
        {
            // First throws when no row has the code. Setting CurrentCell moves the selection to
            // that row, as a user's click would.
            dgr.CurrentCell = dgr.Rows.Cast<DataGridViewRow>().First(r => Convert.ToString(r.Cells[cot].Value) == ma).Cells[cot];
        }

        private static string ButToan()
        {
            // Lists every journal entry as "debit/credit=amount", ordered by item, line and
            // accounts, so the expected string does not depend on insert order. An empty SLGOC
            // gives "", because Convert.ToString turns the DBNull into an empty string.
            return Convert.ToString(Sql("SELECT string_agg(\"TK_NO\" || '/' || \"TK_CO\" || '=' || \"SO_TIEN\"::numeric(18,0), ' ' ORDER BY \"MA_VTU\", \"HDNX_ID\", \"TK_NO\", \"TK_CO\") FROM \"SLGOC\""));
        }

        private static string SoCuoi(string loai)
        {
            return Convert.ToString(Sql("SELECT \"LAST_CTU\" FROM \"DM_CTUKT\" WHERE \"MA_CTU\" = @p0", loai));
        }

        [Fact]
        public void Mo_DanhSachRong_ChiDoc()
        {
            Form frm = Mo();
            try
            {
                // Before Add, the lists are empty and the header and grid are locked.
                Assert.Equal("Cập nhật chứng từ hàng hóa", frm.Text);
                Assert.Equal(0, Trai(frm).Rows.Count);
                Assert.Equal(0, Luoi(frm).Rows.Count);
                Assert.True(Luoi(frm).ReadOnly);
                Assert.False(Tim<Control>(frm, "cbbLoaiCT").Enabled);
                Assert.False(Tim<Control>(frm, "cbbKho").Enabled);
                Assert.True(Tim<TextBox>(frm, "txtSoPhieuXuat").ReadOnly);
                Assert.Equal("admin", Chu(frm, "txtUSERS__USER_NAME"));
                Assert.Equal("", Chu(frm, "txtLAST_CTU"));
                Assert.False(Tim<IFS2008_ToolStrip_Standard>(frm, "toolbar").tbbtnRefresh.Visible);
            }
            finally { Dong(frm); }
        }

        [Fact]
        public void LoaiChungTu_NhapHayXuat_CotGiaVon()
        {
            Form frm = Mo();
            try
            {
                TestData.Nhan(frm, "tbbtnAdd");
                Control loai = Tim<Control>(frm, "cbbLoaiCT");
                loai.Text = "VT1";
                // VT1 switches the labels to their import wording and hides DGIA_VON. VT5 switches
                // them to export wording and hides GIA_VON instead.
                Assert.Equal("Kho nhập|Ngày nhập|Số P.Nhập|Nhập khẩu", Chu(frm, "lblKho") + "|" + Chu(frm, "lblNgayNhapXuat") + "|" + Chu(frm, "lblSoPhieu") + "|" + Chu(frm, "chkXuatNhapKhau"));
                Assert.False(Luoi(frm).Columns["DGIA_VON"].Visible);
                loai.Text = "VT5";
                Assert.Equal("Kho xuất|Ngày xuất|Số P.Xuất|Xuất khẩu", Chu(frm, "lblKho") + "|" + Chu(frm, "lblNgayNhapXuat") + "|" + Chu(frm, "lblSoPhieu") + "|" + Chu(frm, "chkXuatNhapKhau"));
                Assert.False(Luoi(frm).Columns["GIA_VON"].Visible);
                // Cancel drops the unsaved voucher, so Dong closes a form that has nothing
                // pending.
                TestData.Nhan(frm, "tbbtnCancel");
            }
            finally { Dong(frm); }
        }

        [Fact]
        public void ThemMoi_HaiDong_Luu()
        {
            Form frm = Mo();
            try
            {
                ThemPhieu(frm, "VT1", "NK0001", "NK01", "VT01 2 1000 T10", "VT02 3 500");
                // VT01 gives 2 × 1000 = 2000 cost and 200 tax under code T10. VT02 gives 3 × 500 =
                // 1500 with no tax. Goods total 2000 + 1500 = 3500; with tax, 3700.
                Assert.Equal(200m, O(frm, 0, "TIEN_THUE"));
                Assert.Equal(2000m, O(frm, 0, "TIEN_VON"));
                Assert.Equal(3500m, Tong(frm, "txtTongTienHang"));
                Assert.Equal(3700m, Tong(frm, "txtTongCong"));
                TestData.Nhan(frm, "tbbtnSave");

                Assert.Equal("Thêm mới thành công.", alert.LastMessage);
                // The header keeps warehouse, partner and movement type, and N marks the VT1
                // voucher as an import.
                Assert.Equal("K01|KH01|NK01|N", Sql("SELECT \"MA_KHO\"||'|'||\"MA_DTPN\"||'|'||\"MA_PTNX\"||'|'||\"NHAP_XUAT\" FROM \"CTU_NXHH\" WHERE \"SO_CTU\" = 'NK0001' AND \"MA_CTU\" = 'VT1'"));
                Assert.Equal("VT01 2 2000 200;VT02 3 1500 0", Sql("SELECT string_agg(\"MA_VTU\"||' '||\"SO_LUONG1\"::int||' '||\"TIEN_VON\"::int||' '||\"TIEN_THUE\"::int, ';' ORDER BY \"MA_VTU\") FROM \"HDON_NX\""));
                // One tax entry 1331/331 of 200 and one stock entry 1561/331 per line, with the
                // amounts traced above.
                Assert.Equal("1331/331=200 1561/331=2000 1561/331=1500", ButToan());
                Assert.Equal("NK0001", SoCuoi("VT1"));
                Assert.Equal("NK0001", Chu(frm, "txtLAST_CTU"));
                Assert.Equal("NK0001", Trai(frm).CurrentRow.Cells["SO_CTU"].Value);
                Assert.Equal(2, Luoi(frm).Rows.Count);
                // Moving off VT01 and back onto it makes a row change that lands on VT01. The
                // stock label then shows the 2 units just received.
                Luoi(frm).CurrentCell = Luoi(frm).Rows[Hang(Luoi(frm), "VT02")].Cells["MA_VTU"];
                Luoi(frm).CurrentCell = Luoi(frm).Rows[Hang(Luoi(frm), "VT01")].Cells["MA_VTU"];
                Assert.Equal("Mã hàng: VT01 tồn số lượng: 2.0000", Chu(frm, "lblSoLuongTon"));

                ThemPhieu(frm, "VT3", "XB0001", "XB01", "VT01 1 3000 T10");
                // A VT3 line of 1 × 3000 is a sale. The header gets X, TIEN_BAN is 3000, and no
                // cost is stored.
                Assert.Equal(3000m, O(frm, 0, "TIEN_BAN"));
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("X|3000|0", Sql("SELECT c.\"NHAP_XUAT\"||'|'||h.\"TIEN_BAN\"::int||'|'||COALESCE(h.\"TIEN_VON\", 0)::int FROM \"CTU_NXHH\" c JOIN \"HDON_NX\" h ON h.\"FR_KEY\" = c.\"PR_KEY\" WHERE c.\"MA_CTU\" = 'VT3'"));
                // The sale posts revenue 131/5111 of 3000 and tax 131/33311 of 300.
                Assert.Equal("131/5111=3000 131/33311=300", Convert.ToString(Sql("SELECT string_agg(\"TK_NO\" || '/' || \"TK_CO\" || '=' || \"SO_TIEN\"::numeric(18,0), ' ' ORDER BY \"PR_KEY\") FROM \"SLGOC\" WHERE \"MA_CTU\" = 'VT3'")));
                Assert.Equal("XB0001", SoCuoi("VT3"));
                // Both saved vouchers, of different types, stay in the same left list.
                Assert.Equal(2, Trai(frm).Rows.Count);
            }
            finally { Dong(frm); }
        }

        [Fact]
        public void TimKiem_NapLaiDanhSach_PhieuMoTrongFormCuaLoai()
        {
            Form frm = Mo();
            Form xb = null, loc = null;
            try
            {
                LapPhieu(frm, "VT1", "NK0001", "NK01", "VT01 1 1000");
                LapPhieu(frm, "VT3", "XB0001", "XB01", "VT01 2 3000");
                // Reopening starts with an empty list: the saved vouchers appear only after
                // tbbtnSearch.
                frm.Close();
                frm = TestData.Mo("frmCNCT_HH2");
                Assert.Equal(0, Trai(frm).Rows.Count);
                TestData.Nhan(frm, "tbbtnSearch");
                Assert.Equal(new object[] { "NK0001", "XB0001" }, Trai(frm).Rows.Cast<DataGridViewRow>().Select(r => r.Cells["SO_CTU"].Value).OrderBy(v => v).ToArray());
                // Choosing the VT3 voucher switches the type box and the labels to match it, and
                // the grid loads its line of 2.
                ChonDong(Trai(frm), "SO_CTU", "XB0001");
                Assert.Equal("VT3|XB0001|Kho xuất", Chu(frm, "cbbLoaiCT") + "|" + Chu(frm, "txtSoPhieuXuat") + "|" + Chu(frm, "lblKho"));
                Assert.Equal(2m, O(frm, 0, "SO_LUONG"));

                // frmXuatBan opens frmLocCTU as an MDI child when searching. Its list holds only
                // XB0001, not the VT1 voucher.
                xb = TestData.Mo("frmXuatBan");
                TestData.Nhan(xb, "tbbtnSearch");
                loc = TestSession.Main.MdiChildren.First(f => f.Name == "frmLocCTU");
                DataGridView left = Trai(xb);
                Assert.Equal(new object[] { "XB0001" }, left.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["SO_CTU"].Value).ToArray());
                left.CurrentCell = left.Rows[0].Cells["SO_CTU"];
                Assert.Equal("XB0001|K01|KH01", Chu(xb, "txtSoPhieuXuat") + "|" + Tim<Control>(xb, "cbbKho").Text + "|" + Chu(xb, "cbbDTPhapNhan"));
                Assert.Equal(2m, Luoi(xb).Rows[0].Cells["SO_LUONG"].Value.ToDecimal());
            }
            finally
            {
                if (loc != null) loc.Close();
                // No is answered so that closing frmXuatBan writes nothing.
                if (xb != null) { alert.Answer = DialogResult.No; xb.Close(); }
                Dong(frm);
            }
        }

        [Fact]
        public void Sua_Luu_ButToanLapLai()
        {
            Form frm = Mo();
            try
            {
                LapPhieu(frm, "VT1", "NK0001", "NK01", "VT01 2 1000 T10", "VT02 3 500");
                TestData.Nhan(frm, "tbbtnEdit");
                // Changing VT01 to 4 units gives 4000 goods and 400 tax. The total is 4000 + 1500
                // + 400 = 5900.
                Nhap(frm, Hang(Luoi(frm), "VT01"), "SO_LUONG", "4");
                Assert.Equal(5900m, Tong(frm, "txtTongCong"));
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Cập nhật thành công.", alert.LastMessage);
                Assert.Equal(4000m, Sql("SELECT \"TIEN_HANG\" FROM \"HDON_NX\" WHERE \"MA_VTU\" = 'VT01'"));
                // The journal is rebuilt for the edited voucher: the old 200 and 2000 entries are
                // gone.
                Assert.Equal("1331/331=400 1561/331=4000 1561/331=1500", ButToan());
                // Editing keeps one header row rather than adding another.
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                Assert.Equal(4m, O(frm, Hang(Luoi(frm), "VT01"), "SO_LUONG"));
            }
            finally { Dong(frm); }
        }

        [Fact]
        public void SaoChep_Luu_PhieuMoiSoTiepTheo()
        {
            Form frm = Mo();
            try
            {
                LapPhieu(frm, "VT3", "XB0001", "XB01", "VT01 2 1000 T10", "VT02 3 500");
                TestData.Nhan(frm, "tbbtnCopy");
                // The copy gets the number after XB0001.
                Assert.Equal("XB0002", Chu(frm, "txtSoPhieuXuat"));
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Thêm mới thành công.", alert.LastMessage);
                Assert.Equal("XB0001:VT01,VT02 XB0002:VT01,VT02", Sql("SELECT string_agg(x, ' ' ORDER BY x) FROM (SELECT c.\"SO_CTU\"||':'||string_agg(h.\"MA_VTU\", ',' ORDER BY h.\"MA_VTU\") x " +
                    "FROM \"CTU_NXHH\" c JOIN \"HDON_NX\" h ON h.\"FR_KEY\" = c.\"PR_KEY\" WHERE c.\"MA_CTU\" = 'VT3' GROUP BY c.\"SO_CTU\") t"));
                // Each VT3 voucher posts 3 entries (a sale line for VT01, one for VT02, and tax
                // for VT01), so the two vouchers give 6.
                Assert.Equal(6L, Sql("SELECT COUNT(*) FROM \"SLGOC\""));
                Assert.Equal("XB0002", SoCuoi("VT3"));
                Assert.Equal(2, Trai(frm).Rows.Count);
            }
            finally { Dong(frm); }
        }

        [Fact]
        public void Xoa_HoiTruoc_LuiSoCuoi()
        {
            Form frm = Mo();
            try
            {
                LapPhieu(frm, "VT3", "XB0001", "XB01", "VT01 2 1000 T10", "VT02 3 500");
                // Answering No to the delete prompt leaves the voucher in place.
                alert.Answer = DialogResult.No;
                TestData.Nhan(frm, "tbbtnDel");
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                alert.Answer = DialogResult.Yes;
                TestData.Nhan(frm, "tbbtnDel");
                Assert.Equal("Bạn có muốn xóa chứng từ này không?", alert.LastMessage);
                Assert.Equal("0|0|0", Sql("SELECT (SELECT COUNT(*) FROM \"CTU_NXHH\")||'|'||(SELECT COUNT(*) FROM \"HDON_NX\")||'|'||(SELECT COUNT(*) FROM \"SLGOC\")"));
                // Deleting the only voucher moves the type's last number back from XB0001 to
                // XB0000, in the database and in the box.
                Assert.Equal("XB0000", SoCuoi("VT3"));
                Assert.Equal("XB0000", Chu(frm, "txtLAST_CTU"));
                Assert.Equal(0, Trai(frm).Rows.Count);
                Assert.Equal("", Chu(frm, "txtSoPhieuXuat"));
            }
            finally { Dong(frm); }
        }

        [Fact]
        public void KhoiPhuc_KhiThemHoacSua_KhongGhiGi()
        {
            Form frm = Mo();
            try
            {
                LapPhieu(frm, "VT1", "NK0001", "NK01", "VT01 2 1000 T10");
                TestData.Nhan(frm, "tbbtnEdit");
                Nhap(frm, 0, "SO_LUONG", "5");
                // Cancel during edit restores the saved quantity of 2 and locks the grid again.
                TestData.Nhan(frm, "tbbtnCancel");
                Assert.Equal(2m, O(frm, 0, "SO_LUONG"));
                Assert.True(Luoi(frm).ReadOnly);
                ThemPhieu(frm, "VT3", "XB0001", "XB01", "VT02 3 500");
                // Cancel during add returns to the voucher shown before it, NK0001 with its single
                // line, and nothing is written.
                TestData.Nhan(frm, "tbbtnCancel");
                Assert.Equal("NK0001|VT1", Chu(frm, "txtSoPhieuXuat") + "|" + Chu(frm, "cbbLoaiCT"));
                Assert.Equal(1, Luoi(frm).Rows.Count);
                Assert.Equal("1|2", Sql("SELECT COUNT(DISTINCT c.\"PR_KEY\")||'|'||MAX(h.\"SO_LUONG\")::int FROM \"CTU_NXHH\" c JOIN \"HDON_NX\" h ON h.\"FR_KEY\" = c.\"PR_KEY\""));
            }
            finally { Dong(frm); }
        }

        [Fact]
        public void DongChiTiet_Them_XoaChiKhiLuu()
        {
            Form frm = Mo();
            try
            {
                LapPhieu(frm, "VT1", "NK0001", "NK01", "VT01 2 1000 T10", "VT02 3 500");
                TestData.Nhan(frm, "tbbtnEdit");
                TestData.Nhan(frm, "btnAdd");
                Assert.Equal(3, Luoi(frm).Rows.Count);
                // The new line opens on the item code column.
                Assert.Equal("MA_VTU", Luoi(frm).CurrentCell.OwningColumn.Name);
                Luoi(frm).CurrentCell = Luoi(frm).Rows[Hang(Luoi(frm), "VT02")].Cells["MA_VTU"];
                TestData.Nhan(frm, "btnDelete");
                Assert.Equal(2, Luoi(frm).Rows.Count);
                Assert.Equal(2200m, Tong(frm, "txtTongCong"));
                // The removed line is still in HDON_NX until Save.
                Assert.Equal(2L, Sql("SELECT COUNT(*) FROM \"HDON_NX\""));
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Cập nhật thành công.", alert.LastMessage);
                // After saving, only VT01 remains: the empty added line is not kept, and VT02 is
                // deleted with its journal entries.
                Assert.Equal(1, Luoi(frm).Rows.Count);
                Assert.Equal("VT01", Sql("SELECT string_agg(\"MA_VTU\", ',') FROM \"HDON_NX\""));
                Assert.Equal("1331/331=200 1561/331=2000", ButToan());
            }
            finally { Dong(frm); }
        }

        [Fact]
        public void TraCuu_F3_F9_SoCuoiCungNhapTay()
        {
            TestData.Catalog();
            // This system variable value makes txtSoCTGS visible, and GS01 gives its catalog a row
            // to choose.
            TestData.Exec("UPDATE \"BIEN_HT\" SET \"GIA_TRI\" = 'Chứng từ ghi sổ' WHERE \"MA_BIEN\" = 'DEFA_HINHTHUC_SOKT';" +
                "INSERT INTO \"DM_CTGS\" VALUES ('GS01', '2026-01-05', 'Chứng từ ghi sổ một')");
            Form frm = Mo();
            try
            {
                LapPhieu(frm, "VT3", "XB0001", "XB01", "VT01 1 1000");
                TestData.Nhan(frm, "tbbtnAdd");
                IFS2008_cbbListview kho = Tim<IFS2008_cbbListview>(frm, "cbbKho");
                // The handler is set up before kpFunc, which opens the search window. It picks K02
                // there and presses btnChon.
                KhiMo("frmSearch2", f => { ChonDong(Tim<DataGridView>(f, "dgrSearch"), "MA_KHO", "K02"); TestData.Nhan(f, "btnChon"); });
                kho.kpFunc(kho);
                Assert.Equal("K02", kho.Text);

                IFS2008_cbbListview_Label dtpn = Tim<IFS2008_cbbListview_Label>(frm, "cbbDTPhapNhan");
                // openForm opens the partner catalog frmDM_DTPN, whose btnChon fills the box with
                // the chosen code.
                dtpn.openForm(dtpn, dtpn.FormName);
                Form dm = Application.OpenForms.Cast<Form>().First(f => f.Name == "frmDM_DTPN");
                ChonDong(Tim<DataGridView>(dm, "dgrDanhMuc"), "MA_DTPN", "KH01");
                TestData.Nhan(dm, "btnChon");
                Assert.Equal("KH01", dtpn.Text);

                Control ctgs = Tim<Control>(frm, "txtSoCTGS");
                Assert.True(ctgs.Visible);
                // OnMouseDoubleClick is protected on Control, so reflection raises the
                // double-click that opens the frmDM_CTGS catalog.
                typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(ctgs, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0) });
                dm = Application.OpenForms.Cast<Form>().First(f => f.Name == "frmDM_CTGS");
                ChonDong(Tim<DataGridView>(dm, "dgrDanhMuc"), "SO_CTGS", "GS01");
                TestData.Nhan(dm, "btnChon");
                // The catalog's date is shown in the date box as dd/MM/yyyy.
                Assert.Equal("GS01|05/01/2026", ctgs.Text + "|" + Chu(frm, "txtNgayCTGS"));
                TestData.Nhan(frm, "tbbtnCancel");

                // The last-number window sets VT3 to XB0007 and saves. Double-clicking txtLAST_CTU
                // opens it and then shows the stored value.
                KhiMo("frmCNCT_VTHH_SCTC", f =>
                {
                    DataGridView dgr = Tim<DataGridView>(f, "dgrDM_CTUKT");
                    ChonDong(dgr, "MA_CTU", "VT3");
                    dgr.CurrentRow.Cells["LAST_CTU"].Value = "XB0007";
                    TestData.Nhan(f, "btnSave");
                    f.Close();
                });
                Control last = Tim<Control>(frm, "txtLAST_CTU");
                typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(last, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0) });
                Assert.Equal("XB0007", last.Text);
                // Add numbers the new voucher after the stored XB0007.
                TestData.Nhan(frm, "tbbtnAdd");
                Assert.Equal("XB0008", Chu(frm, "txtSoPhieuXuat"));
            }
            finally
            {
                Dong(frm);
                // Restores the variable value and removes GS01, so other tests see the form
                // without txtSoCTGS and with an unchanged catalog.
                TestData.Exec("UPDATE \"BIEN_HT\" SET \"GIA_TRI\" = 'Nhật ký chung' WHERE \"MA_BIEN\" = 'DEFA_HINHTHUC_SOKT'; DELETE FROM \"DM_CTGS\" WHERE \"SO_CTGS\" = 'GS01'");
            }
        }

        [Fact]
        public void TraCuu_F3_CotKhoanMucChiPhi()
        {
            TestData.Catalog();
            // DM_KMCP is replaced with exactly two codes, so the search lists known rows.
            TestData.Exec("DELETE FROM \"DM_KMCP\"; INSERT INTO \"DM_KMCP\" VALUES ('CP01','Chi phí một'),('CP02','Chi phí hai')");
            Form frm = Mo();
            try
            {
                ThemPhieu(frm, "VT1", "NK0001", "NK01", "VT01 1 1000");
                IFS2008_DataGridView dgr = Luoi(frm);
                dgr.CurrentCell = dgr.Rows[0].Cells["MA_KMCP"];
                IFS2008_cbbListview cbo = dgr.Controls.OfType<IFS2008_cbbListview>().First(c => c.Visible);
                KhiMo("frmSearch2", f => { ChonDong(Tim<DataGridView>(f, "dgrSearch"), "MA_KMCP", "CP02"); TestData.Nhan(f, "btnChon"); });
                // kpFunc on the grid's lookup box opens the search, and the chosen code is written
                // into the cell.
                cbo.kpFunc(cbo);
                Assert.Equal("CP02", dgr.Rows[0].Cells["MA_KMCP"].Value);
            }
            finally { Dong(frm); }
        }

        [Fact]
        public void In_PhieuNhapKho_PhieuXuatKho()
        {
            Form frm = Mo();
            try
            {
                string nhap = null, xuat = null;
                LapPhieu(frm, "VT1", "NK0001", "NK01", "VT01 2 1000", "VT02 3 500");
                // A VT1 voucher prints through frmInBS_NHH and a VT5 voucher through frmInBS_XHH.
                // Each report carries only the lines of the voucher shown.
                KhiMo("frmInBS_NHH", f => { nhap = In(f, ((frmInBS_NHH)f)._dataRPT); f.Close(); });
                TestData.Nhan(frm, "tbbtnPrint");
                Assert.Equal("PhieuNhapKho.rpt|K01|VT01,VT02", nhap);
                LapPhieu(frm, "VT5", "XK0001", "XK01", "VT02 1 700");
                KhiMo("frmInBS_XHH", f => { xuat = In(f, ((frmInBS_XHH)f)._dataRPT); f.Close(); });
                TestData.Nhan(frm, "tbbtnPrint");
                Assert.Equal("PhieuXuatKho.rpt|K01|VT02", xuat);
            }
            finally { Dong(frm); }
        }

        private static string In(Form f, IFS.Data.Report.DataRPTIFS rpt)
        {
            // Backslashes become slashes, so GetFileName splits a Windows-style path on any
            // platform. Item codes are sorted, giving a fixed string.
            return System.IO.Path.GetFileName(rpt.FileNameRPT.Replace('\\', '/')) + "|" + Chu(f, "txtMaKho") + "|"
                + string.Join(",", rpt.DataTableDetail.Rows.Cast<System.Data.DataRow>().Select(r => r["MA_VTU"]).OrderBy(v => v));
        }

        [Fact]
        public void HoaDon_HienAnTuMenu_LuuSoHoaDon()
        {
            Form frm = Mo();
            try
            {
                // The first item of tbDDbtn1 toggles the invoice panel, and its text changes to
                // the opposite action.
                ToolStripItem mi = Tim<IFS2008_ToolStrip_Standard>(frm, "toolbar").tbDDbtn1.DropDownItems[0];
                Control pnl = Tim<Control>(frm, "pnlTTHoaDon");
                Assert.False(pnl.Visible);
                mi.PerformClick();
                Assert.True(pnl.Visible);
                Assert.Equal("Ẩn thông tin hóa đơn", mi.Text);
                ThemPhieu(frm, "VT2", "NM0001", "NM01", "VT01 1 1000");
                Tim<Control>(frm, "txtSoHoaDon").Text = "HD01";
                Tim<Control>(frm, "txtSoSerieVAT").Text = "AA/26";
                TestData.Nhan(frm, "tbbtnSave");
                // The invoice number and series typed in the panel are saved into the header.
                Assert.Equal("HD01|AA/26", Sql("SELECT \"SOHD_KH\"||'|'||\"SERIE_VAT\" FROM \"CTU_NXHH\""));
                mi.PerformClick();
                Assert.False(pnl.Visible);
                Assert.Equal("Hiện thông tin hóa đơn", mi.Text);
            }
            finally { Dong(frm); }
        }

        [Fact]
        public void Dong_HoiLuuKhiThem_KhongHoiKhiXem()
        {
            Form frm = Mo();
            try
            {
                ThemPhieu(frm, "VT1", "NK0001", "NK01", "VT01 2 1000");
                // Answering Yes to the save prompt on close saves the voucher being added, and the
                // form is disposed.
                alert.Answer = DialogResult.Yes;
                frm.Close();
                Assert.Equal("Bạn có lưu không?", alert.LastMessage);
                Assert.True(frm.IsDisposed);
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"HDON_NX\""));
                frm = TestData.Mo("frmCNCT_HH2");
                // LastMessage is cleared first, so the null shows that closing in view mode asks
                // nothing.
                alert.LastMessage = null;
                frm.Close();
                Assert.Null(alert.LastMessage);
            }
            finally { Dong(frm); }
        }

        [Fact]
        public void Luu_TuChoiThieuMaSaiSoQuaLon_HoiSoTrung()
        {
            Form frm = Mo();
            try
            {
                LapPhieu(frm, "VT1", "NK0001", "NK01", "VT01 2 1000");
                ThemPhieu(frm, "VT1", "NK0002", "NK01", "VT01 1 1000");
                // Checks run one at a time: a missing warehouse, then an unknown partner KH99,
                // each stops the save with its own message.
                Tim<Control>(frm, "cbbKho").Text = "";
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Bạn hãy chọn kho.", alert.LastMessage);
                Tim<Control>(frm, "cbbKho").Text = "K01";
                Tim<Control>(frm, "cbbDTPhapNhan").Text = "KH99";
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Bạn hãy chọn Đối tượng pháp nhân.", alert.LastMessage);
                Tim<Control>(frm, "cbbDTPhapNhan").Text = "KH01";
                // 999999999 × 9999999999999 is about 1e22, rejected with the quantity-or-price
                // message. 0.5 × 100000000000000 is 5e13, rejected with the other message.
                Nhap(frm, 0, "SO_LUONG", "999999999");
                Nhap(frm, 0, "DON_GIA1", "9999999999999");
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Số lượng hoặc đơn giá nhập quá lớn. Làm ơn nhập lại.", alert.LastMessage);
                Nhap(frm, 0, "SO_LUONG", "0.5");
                Nhap(frm, 0, "DON_GIA1", "100000000000000");
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Số quá lớn. Làm ơn nhập lại.", alert.LastMessage);
                Nhap(frm, 0, "SO_LUONG", "1");
                Nhap(frm, 0, "DON_GIA1", "1000");
                Tim<Control>(frm, "txtSoPhieuXuat").Text = "NK0001";
                // Reusing NK0001 asks first. No saves nothing; Yes saves a second voucher with the
                // same number.
                alert.Answer = DialogResult.No;
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Số phiếu này có rồi. Bạn có muốn lưu tiếp không?", alert.LastMessage);
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                alert.Answer = DialogResult.Yes;
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal(2L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\" WHERE \"SO_CTU\" = 'NK0001'"));
            }
            finally { Dong(frm); }
        }
    }
}
