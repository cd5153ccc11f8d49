-- Database vthh of the goods-and-materials module.

-- System settings (frmParent.m_htBienht, GetGIA_TRI_BIEN_HT).
CREATE TABLE "BIEN_HT" (
    "MA_BIEN" varchar(50) PRIMARY KEY,
    "GIA_TRI" varchar(250)
);

-- Grid captions (frmParent.m_htHeaderDgr_vi).
CREATE TABLE "HEADER_DGR" (
    "FIELD_NAME" varchar(50) PRIMARY KEY,
    "HEADER_VI" varchar(250)
);

INSERT INTO "BIEN_HT" ("MA_BIEN", "GIA_TRI") VALUES
    ('DEFA_MACHUONG', ''),
    ('DEFA_MALOAIKHOAN', ''),
    ('DEFA_NGUONVON', ''),
    ('DEFA_THUE_GTGT', 'Phương pháp khấu trừ'),
    ('DEFA_TP_DGVND', '2'),
    ('DEFA_TP_SOLUONG', '2'),
    ('SUDUNG_CLK', 'False'),
    ('SUDUNG_DINHKHOAN_DONGTHOI', 'False'),
    ('SUDUNG_PHONGBAN', 'False'),
    ('APGIAPXTD', 'False'),
    ('DEFAULT_PPT', 'True'),
    ('DEFA_HINHTHUC_SOKT', 'Nhật ký chung'),
    ('PPTINHGV_VTHH', '2'),
    ('SUDUNG_DUYET_CTU', 'False');

INSERT INTO "HEADER_DGR" ("FIELD_NAME", "HEADER_VI") VALUES
    ('MA_CTU', 'Loại chứng từ'),
    ('SO_CTU', 'Số chứng từ'),
    ('NGAY_CTU', 'Ngày chứng từ'),
    ('NGAY_HT', 'Ngày hạch toán'),
    ('MA_KHO', 'Mã kho'),
    ('MA_KHO2', 'Kho nhập'),
    ('TONG_TIEN', 'Tổng tiền'),
    ('DIEN_GIAI', 'Diễn giải'),
    ('MA_DTPN', 'Mã đối tượng'),
    ('TEN_DTPN', 'Tên đối tượng'),
    ('TRANGTHAIDUYET', 'Đã duyệt'),
    ('USER_NAME', 'Người lập'),
    ('SOHD_KH', 'Số hóa đơn'),
    ('NGAYHD_KH', 'Ngày hóa đơn'),
    ('TK_NO', 'Tài khoản nợ'),
    ('TK_CO', 'Tài khoản có'),
    ('SO_TIEN', 'Số tiền'),
    ('MA_VTU', 'Mã hàng'),
    ('TEN_VTU', 'Tên hàng'),
    ('MA_LOHANG', 'Số lô'),
    ('MA_DVT', 'Đơn vị tính'),
    ('SO_LUONG', 'Số lượng'),
    ('DON_GIA1', 'Đơn giá'),
    ('THANH_TIEN', 'Thành tiền'),
    ('TIEN_HANG', 'Tiền hàng'),
    ('TIEN_VON', 'Tiền vốn'),
    ('TIEN_BAN', 'Tiền bán'),
    ('DGIA_VON', 'Đơn giá vốn'),
    ('GIA_VON', 'Giá vốn'),
    ('THUEXUATNK', 'Thuế suất NK (%)'),
    ('TIENTHUENK', 'Thuế nhập khẩu'),
    ('THUETTDB', 'Thuế suất TTĐB (%)'),
    ('TIEN_TTTDB', 'Thuế TTĐB'),
    ('TYLE_CK', 'Tỷ lệ chiết khấu (%)'),
    ('TIEN_CK', 'Chiết khấu'),
    ('TIEN_GGIA', 'Giảm giá'),
    ('TIEN_LPHI', 'Lệ phí'),
    ('CPHI_KHAC', 'Chi phí khác'),
    ('MA_THUE', 'Mã thuế'),
    ('THUE_XUAT', 'Thuế suất (%)'),
    ('DSOCHUAVAT', 'Doanh số chưa thuế'),
    ('TIEN_THUE', 'Tiền thuế GTGT'),
    ('MA_LHHDV', 'Loại hàng hóa dịch vụ'),
    ('MA_PBAN', 'Phòng ban'),
    ('MA_NVON', 'Nguồn vốn'),
    ('MA_CHUONG', 'Chương'),
    ('MA_LOAIKHOAN', 'Loại khoản'),
    ('MA_KMCP', 'Khoản mục chi phí'),
    ('MA_DTTH', 'Đối tượng tập hợp'),
    ('MA_CPXD', 'Chi phí xây dựng'),
    ('MA_NVU', 'Nghiệp vụ'),
    ('TKNO_TVON', 'TK nợ giá vốn'),
    ('TKCO_TVON', 'TK có giá vốn'),
    ('TKNO_TBAN', 'TK nợ doanh thu'),
    ('TKCO_TBAN', 'TK có doanh thu'),
    ('TKNO_TNK', 'TK nợ thuế NK'),
    ('TKCO_TNK', 'TK có thuế NK'),
    ('TKNO_VAT', 'TK nợ thuế GTGT'),
    ('TKCO_VAT', 'TK có thuế GTGT'),
    ('TKNO_TTTDB', 'TK nợ thuế TTĐB'),
    ('TKCO_TTTDB', 'TK có thuế TTĐB'),
    ('TKNO_CK', 'TK nợ chiết khấu'),
    ('TKCO_CK', 'TK có chiết khấu'),
    ('TKNO_GGIA', 'TK nợ giảm giá'),
    ('TKCO_GGIA', 'TK có giảm giá'),
    ('TKNO_LPHI', 'TK nợ lệ phí'),
    ('TKCO_LPHI', 'TK có lệ phí'),
    ('TKNO_CPHI', 'TK nợ chi phí khác'),
    ('TKCO_CPHI', 'TK có chi phí khác'),
    ('TEN_KHO', 'Tên kho'),
    ('TEN_DVT', 'Tên đơn vị tính'),
    ('MA_TK', 'Tài khoản'),
    ('TEN_TK', 'Tên tài khoản'),
    ('TEN_THUE', 'Tên thuế'),
    ('MA_PTNX', 'Phương thức nhập xuất'),
    ('TEN_PTNX', 'Tên phương thức'),
    ('MA_NTE', 'Ngoại tệ'),
    ('TEN_NTE', 'Tên ngoại tệ'),
    ('TEN_LHHDV', 'Tên loại hàng hóa dịch vụ'),
    ('TEN_PBAN', 'Tên phòng ban'),
    ('TEN_NVON', 'Tên nguồn vốn'),
    ('TEN_CHUONG', 'Tên chương'),
    ('TEN_LOAIKHOAN', 'Tên loại khoản'),
    ('TEN_KMCP', 'Tên khoản mục chi phí'),
    ('TEN_DTTH', 'Tên đối tượng tập hợp'),
    ('TEN_CPXD', 'Tên chi phí xây dựng'),
    ('TEN_NVU', 'Tên nghiệp vụ'),
    ('TEN_CTU', 'Tên chứng từ'),
    ('LAST_CTU', 'Số cuối'),
    ('SO_CTGS', 'Số CTGS'),
    ('NGAY_CTGS', 'Ngày CTGS'),
    ('MA_MAUHDON', 'Mẫu hóa đơn'),
    ('TEN_MAUHDON', 'Tên mẫu hóa đơn');

-- Units (DONVI is read through frmParent.m_strConDBSYS for report headers) and users.
CREATE TABLE "DONVI" (
    "MA_DONVI" varchar PRIMARY KEY,
    "TEN_DONVI" varchar(250),
    "MASO_DV_SDNS" varchar,
    "DIACHI" varchar(250),
    "TEN_GIAMDOC_TTDV" varchar(250),
    "KETOAN_TRUONG" varchar(250),
    "TEN_NLB" varchar(250),
    "TEN_THUKHO" varchar(250)
);

CREATE TABLE "USERS" (
    "USER_ID" varchar PRIMARY KEY,
    "USER_NAME" varchar NOT NULL,
    "FULL_NAME" varchar(250)
);

INSERT INTO "DONVI" ("MA_DONVI", "TEN_DONVI") VALUES ('1', 'Đơn vị 1');
INSERT INTO "USERS" ("USER_ID", "USER_NAME", "FULL_NAME") VALUES ('1', 'admin', 'Quản trị hệ thống');

-- Event log (CSupportMethod.insertToLOG).
CREATE TABLE "LOG_HT" (
    "PR_KEY" serial PRIMARY KEY,
    "FORM_NAME" varchar,
    "SU_KIEN" varchar,
    "MA_CTU" varchar,
    "SO_CTU" varchar,
    "NGAY_CTU" timestamptz,
    "SO_TIEN" numeric(18,2),
    "USER_NAME" varchar,
    "NGAY_GIO" timestamptz
);

-- Voucher types, their counters (DM_SOCTU per unit and year, edited by frmCNCT_VTHH_SCTC) and
-- locked periods (a KHOASO row locks a type for a month).
CREATE TABLE "DM_CTUKT" (
    "MA_CTU" varchar PRIMARY KEY,
    "TEN_CTU" varchar(250),
    "NAME" varchar(250),
    "LAST_CTU" varchar,
    "ENABLED" boolean DEFAULT true,
    "GHICHU" varchar,
    "NO_CO" varchar,
    "TK_LQUAN" varchar,
    "TK_TRUNG" varchar
);

INSERT INTO "DM_CTUKT" ("MA_CTU", "TEN_CTU", "NAME", "LAST_CTU", "ENABLED", "GHICHU", "NO_CO") VALUES
    ('VT1', 'Phiếu nhập khác', 'Other receipt', 'NK0000', true, 'VTHH', 'N'),
    ('VT2', 'Phiếu nhập mua', 'Purchase receipt', 'NM0000', true, 'VTHH', 'N'),
    ('VT3', 'Phiếu xuất bán', 'Sales issue', 'XB0000', true, 'VTHH', 'N'),
    ('VT4', 'Phiếu xuất chuyển kho', 'Transfer issue', 'XC0000', true, 'VTHH', 'N'),
    ('VT5', 'Phiếu xuất khác', 'Other issue', 'XK0000', true, 'VTHH', 'N'),
    ('VT6', 'Phiếu xuất sử dụng', 'Issue for use', 'XS0000', true, 'VTHH', 'N'),
    ('VT7', 'Ghi tăng công cụ dụng cụ', 'Tools increase', 'GT0000', true, 'VTHH', 'N'),
    ('VT8', 'Ghi giảm công cụ dụng cụ', 'Tools decrease', 'GG0000', true, 'VTHH', 'N');

CREATE TABLE "DM_SOCTU" (
    "MA_CTU" varchar,
    "NAM" integer,
    "MA_DONVI" varchar,
    "LAST_CTU" varchar,
    PRIMARY KEY ("MA_CTU", "NAM", "MA_DONVI")
);

CREATE TABLE "DONVI_LAST_CTU" (
    "MA_CTU" varchar,
    "MA_DONVI" varchar,
    "LAST_CTU" varchar,
    PRIMARY KEY ("MA_CTU", "MA_DONVI")
);

CREATE TABLE "KHOASO" (
    "NAM" integer,
    "THANG" integer,
    "MA_CTU" varchar,
    "MA_DONVI" varchar,
    PRIMARY KEY ("NAM", "THANG", "MA_CTU", "MA_DONVI")
);

-- Last keys handed out (the forms write LASTID after assigning keys themselves).
CREATE TABLE "LIST_ID" (
    "TABLES" varchar,
    "FIELD_NAME" varchar,
    "LASTID" integer,
    PRIMARY KEY ("TABLES", "FIELD_NAME")
);

INSERT INTO "LIST_ID" ("TABLES", "FIELD_NAME", "LASTID") VALUES
    ('SLGOC', 'PR_KEY', 0),
    ('CTKT', 'PR_KEY', 0),
    ('CTKT_CT', 'PR_KEY', 0);

-- Catalogs (user data).
CREATE TABLE "DM_HHOA" (
    "MA_VTU" varchar PRIMARY KEY,
    "TEN_VTU" varchar(250),
    "MA_DVT" varchar,
    "PPTINH_GIA" integer,            -- 2 moving average, 3 FIFO, 4 LIFO, 5 specific identification
    "TONTHEOLO" boolean DEFAULT false,
    "TKGIAVON" varchar,
    "TKDTHU" varchar
);

-- Other units of an item and how many base units (DM_HHOA.MA_DVT) each holds.
CREATE TABLE "DM_HHOA_DVT" (
    "MA_VTU" varchar,
    "MA_DVT" varchar,
    "QUYDOI" numeric(18,4),
    PRIMARY KEY ("MA_VTU", "MA_DVT")
);

CREATE TABLE "DM_DVT" ("MA_DVT" varchar PRIMARY KEY, "TEN_DVT" varchar(250));
CREATE TABLE "DM_KHO" ("MA_KHO" varchar PRIMARY KEY, "TEN_KHO" varchar(250), "DIA_CHI" varchar(250));
CREATE TABLE "DM_DTPN" (
    "MA_DTPN" varchar PRIMARY KEY,
    "TEN_DTPN" varchar(250),
    "DIA_CHI" varchar(250),
    "DIEN_THOAI" varchar,
    "MASO_VAT" varchar,
    "PARENT" varchar
);

-- Movement types: group MA_NPTNX (NM NK XB XK XC XS GT GG), direction 'N'/'X', and up to six
-- postings, each an amount column name (CONGTHUCn) with its debit and credit accounts.
CREATE TABLE "DM_PTNX" (
    "MA_PTNX" varchar PRIMARY KEY,
    "TEN_PTNX" varchar(250),
    "MA_NPTNX" varchar,
    "NHAP_XUAT" char(1),
    "CONGTHUC1" varchar, "TK_NO1" varchar, "TK_CO1" varchar,
    "CONGTHUC2" varchar, "TK_NO2" varchar, "TK_CO2" varchar,
    "CONGTHUC3" varchar, "TK_NO3" varchar, "TK_CO3" varchar,
    "CONGTHUC4" varchar, "TK_NO4" varchar, "TK_CO4" varchar,
    "CONGTHUC5" varchar, "TK_NO5" varchar, "TK_CO5" varchar,
    "CONGTHUC6" varchar, "TK_NO6" varchar, "TK_CO6" varchar
);

-- CONGTHUC: the tax as a formula over TIEN_HANG, TIEN_CK, TIEN_GGIA, TIENTHUENK, TIEN_TTTDB.
CREATE TABLE "DM_THUE" (
    "MA_THUE" varchar PRIMARY KEY,
    "TEN_THUE" varchar(250),
    "THUE_XUAT" numeric(18,4),
    "VAT_TTIEP" boolean DEFAULT false,
    "CONGTHUC" varchar
);

CREATE TABLE "DM_TTE" ("MA_NTE" varchar PRIMARY KEY, "TEN_NTE" varchar(250), "TYGIA_HT" numeric(18,4));
CREATE TABLE "DM_TK" ("MA_TK" varchar PRIMARY KEY, "TEN_TK" varchar(250));
CREATE TABLE "DM_NVON" ("MA_NVON" varchar PRIMARY KEY, "TEN_NVON" varchar(250));
CREATE TABLE "DM_CHUONG" ("MA_CHUONG" varchar PRIMARY KEY, "TEN_CHUONG" varchar(250));
CREATE TABLE "DM_KMCP" ("MA_KMCP" varchar PRIMARY KEY, "TEN_KMCP" varchar(250));
CREATE TABLE "DM_CPXD" ("MA_CPXD" varchar PRIMARY KEY, "TEN_CPXD" varchar(250));
CREATE TABLE "DM_PBAN" ("MA_PBAN" varchar PRIMARY KEY, "TEN_PBAN" varchar(250));
CREATE TABLE "DM_NVU" ("MA_NVU" varchar PRIMARY KEY, "TEN_NVU" varchar(250));
CREATE TABLE "DM_LHHDV" ("MA_LHHDV" varchar PRIMARY KEY, "TEN_LHHDV" varchar(250));
CREATE TABLE "DM_MAUHDON" ("MA_MAUHDON" varchar PRIMARY KEY, "TEN_MAUHDON" varchar(250));
CREATE TABLE "DM_LOAIKHOAN" ("MA_LOAIKHOAN" varchar PRIMARY KEY, "TEN_LOAIKHOAN" varchar(250), "MA_LOAI" varchar);
CREATE TABLE "DM_DTTH" ("MA_DTTH" varchar PRIMARY KEY, "TEN_DTTH" varchar(250), "MATK_LQ" varchar, "PARENT" varchar);
CREATE TABLE "DM_CTGS" ("SO_CTGS" varchar PRIMARY KEY, "NGAY_CTGS" timestamptz, "TEN_CTGS" varchar(250));

-- Vouchers: header CTU_NXHH, lines HDON_NX (FR_KEY -> CTU_NXHH), source entries SLGOC. Keys are
-- assigned by the program (highest key + 1). A transfer issues from MA_KHO into MA_KHO2.
CREATE TABLE "CTU_NXHH" (
    "PR_KEY" integer PRIMARY KEY,
    "MA_CTU" varchar,
    "SO_CTU" varchar,
    "NGAY_CTU" timestamptz,
    "NGAY_VAOSO" timestamptz,
    "NHAP_XUAT" char(1),
    "MA_KHO" varchar,
    "MA_KHO2" varchar,
    "DIEN_GIAI" varchar,
    "MA_DTPN" varchar,
    "MASO_VAT" varchar,
    "MA_PTNX" varchar,
    "SO_CTGS" varchar,
    "NGAY_CTGS" timestamptz,
    "MA_NTE" varchar,
    "TYGIA_TTE" numeric(18,4),
    "SOHD_KH" varchar,
    "NGAYHD_KH" timestamptz,
    "SERIE_VAT" varchar,
    "MA_MAUHDON" varchar,
    "XNK" boolean DEFAULT false,
    "SUAGIAVON" boolean DEFAULT false,
    "TRANGTHAIDUYET" boolean DEFAULT false,
    "TK_NO" varchar,
    "TK_CO" varchar,
    "USER_NAME" varchar,
    "MA_DONVI" varchar
);

CREATE TABLE "HDON_NX" (
    "PR_KEY" integer PRIMARY KEY,
    "FR_KEY" integer,
    "MA_VTU" varchar,
    "TEN_VTU" varchar(250),
    "MA_LOHANG" varchar,
    "MA_DVT" varchar,
    "MA_DVT1" varchar,
    "MA_DVT2" varchar,
    "SO_LUONG" numeric(18,4),
    "SO_LUONG1" numeric(18,4),       -- in base units
    "SO_LUONG2" numeric(18,4),
    "DON_GIA1" numeric(18,4),
    "THANH_TIEN" numeric(18,2),
    "TIEN_HANG" numeric(18,2),
    "TIEN_VON" numeric(18,2),
    "TIEN_BAN" numeric(18,2),
    "DGIA_VON" numeric(18,4),        -- cost per base unit
    "GIA_VON" numeric(18,2),
    "THUEXUATNK" numeric(18,4),
    "TIENTHUENK" numeric(18,2),
    "THUETTDB" numeric(18,4),
    "TIEN_TTTDB" numeric(18,2),
    "TYLE_CK" numeric(18,4),
    "TIEN_CK" numeric(18,2),
    "TIEN_GGIA" numeric(18,2),
    "TIEN_LPHI" numeric(18,2),
    "CPHI_KHAC" numeric(18,2),
    "MA_THUE" varchar,
    "THUE_XUAT" numeric(18,4),
    "DSOCHUAVAT" numeric(18,2),
    "TIEN_THUE" numeric(18,2),
    "MA_LHHDV" varchar,
    "MA_PBAN" varchar,
    "MA_NVON" varchar,
    "MA_CHUONG" varchar,
    "MA_LOAIKHOAN" varchar,
    "MA_KMCP" varchar,
    "MA_DTTH" varchar,
    "MA_CPXD" varchar,
    "MA_NVU" varchar,
    "TKNO_TVON" varchar, "TKCO_TVON" varchar,
    "TKNO_TBAN" varchar, "TKCO_TBAN" varchar,
    "TKNO_TNK" varchar, "TKCO_TNK" varchar,
    "TKNO_VAT" varchar, "TKCO_VAT" varchar,
    "TKNO_TTTDB" varchar, "TKCO_TTTDB" varchar,
    "TKNO_CK" varchar, "TKCO_CK" varchar,
    "TKNO_GGIA" varchar, "TKCO_GGIA" varchar,
    "TKNO_LPHI" varchar, "TKCO_LPHI" varchar,
    "TKNO_CPHI" varchar, "TKCO_CPHI" varchar
);

CREATE TABLE "SLGOC" (
    "PR_KEY" integer PRIMARY KEY,
    "CTNX_ID" integer,
    "HDNX_ID" integer,
    "CTKT_ID" integer,
    "CTKT_CT_ID" integer,
    "MA_CTU" varchar,
    "SO_CTU" varchar,
    "NGAY_CTU" timestamptz,
    "NGAY_HT" timestamptz,
    "SO_CTGS" varchar,
    "NGAY_CTGS" timestamptz,
    "SERIE_VAT" varchar,
    "MA_MAUHDON" varchar,
    "SO_HDON" varchar,
    "NGAY_HDON" timestamptz,
    "SOHD_KH" varchar,
    "NGAYHD_KH" timestamptz,
    "DIEN_GIAI" varchar,
    "NO_CO" varchar,
    "SO_TIEN" numeric(18,2),
    "TK_NO" varchar,
    "TK_CO" varchar,
    "TKNB_CO" varchar,
    "DTPN_NO" varchar, "DTPN_CO" varchar,
    "KMCP_NO" varchar, "KMCP_CO" varchar,
    "DTTH_NO" varchar, "DTTH_CO" varchar,
    "NVON_NO" varchar, "NVON_CO" varchar,
    "CHUONG_NO" varchar, "CHUONG_CO" varchar,
    "PBAN_NO" varchar, "PBAN_CO" varchar,
    "LOAIKHOAN_NO" varchar, "LOAIKHOAN_CO" varchar,
    "CPXD_NO" varchar, "CPXD_CO" varchar,
    "MA_NVU" varchar,
    "MA_NTE" varchar,
    "TYGIA_TTE" numeric(18,4),
    "NHAP_XUAT" char(1),
    "MA_PTNX" varchar,
    "MA_KHO" varchar,
    "MA_VTU" varchar,
    "MA_DVT" varchar,
    "MA_LOHANG" varchar,
    "SO_LUONG" numeric(18,4),
    "TIEN_HANG" numeric(18,2),
    "MA_THUE" varchar,
    "THUE_XUAT" numeric(18,4),
    "DSOCHUAVAT" numeric(18,2),
    "TIEN_THUE" numeric(18,2),
    "MA_LHHDV" varchar,
    "MASO_VAT" varchar,
    "TEN_DTPN" varchar(250),
    "DIA_CHI" varchar(250),
    "MAKH_VAT" varchar,
    "TRUNG_DK" boolean DEFAULT false,
    "DA_DUYET" boolean DEFAULT false,
    "USER_NAME" varchar,
    "MA_DONVI" varchar
);

-- Accounting vouchers made from source entries (frmChuyenCTU).
CREATE TABLE "CTKT" (
    "PR_KEY" integer PRIMARY KEY,
    "MA_CTU" varchar,
    "SO_CTU" varchar,
    "NGAY_CTU" timestamptz,
    "NGAY_HT" timestamptz,
    "NO_CO" char(1),
    "TYGIA_TTE" numeric(18,4),
    "MA_TK" varchar,
    "USER_NAME" varchar,
    "DIEN_GIAI" varchar,
    "SO_TIEN" numeric(18,2),
    "GHI_CHU" varchar
);

CREATE TABLE "CTKT_CT" (
    "PR_KEY" integer PRIMARY KEY,
    "FR_KEY" integer,
    "DIEN_GIAI" varchar,
    "SO_TIEN" numeric(18,2),
    "MA_TK" varchar,
    "MA_KMCP" varchar,
    "MA_DTTH" varchar,
    "MA_NVON" varchar,
    "MA_CHUONG" varchar,
    "MA_LOAIKHOAN" varchar,
    "MA_CPXD" varchar,
    "MA_NVU" varchar
);

-- Stock: opening balances per year, unit, warehouse and item (quantities in base units).
CREATE TABLE "TON_HHOA" (
    "NAM" integer,
    "MA_DONVI" varchar,
    "MA_KHO" varchar,
    "MA_VTU" varchar,
    "SO_LUONG" numeric(18,4),
    "SO_TIEN" numeric(18,2)
);

-- Items ticked for the LIFO costing run (frmTINHGVNSXT).
CREATE TABLE "DMVT1" (
    "CHON_VTU" boolean,
    "MA_VTU" varchar,
    "TEN_VTU" varchar(250),
    "TEN_DVT" varchar(250)
);

-- The program calls both functions with named arguments "$1", "$2", "$3", hence the parameter names.
-- Closing stock of year $1 (opening balances + receipts - issues, per warehouse and item; a transfer
-- issues from MA_KHO and receives into MA_KHO2), written as the opening balances of year $1 + 1.
CREATE FUNCTION f_chuyentonkhosangnamsau_chitiet("$1" numeric, "$2" varchar, "$3" varchar) RETURNS integer AS $$
    DELETE FROM "TON_HHOA" WHERE "NAM" = $1 + 1 AND "MA_DONVI" = $2;
    INSERT INTO "TON_HHOA" ("NAM", "MA_DONVI", "MA_KHO", "MA_VTU", "SO_LUONG", "SO_TIEN")
    SELECT $1 + 1, $2, t."MA_KHO", t."MA_VTU", SUM(t."SO_LUONG"), SUM(t."SO_TIEN")
    FROM (
        SELECT "MA_KHO", "MA_VTU", "SO_LUONG", "SO_TIEN" FROM "TON_HHOA" WHERE "NAM" = $1 AND "MA_DONVI" = $2
        UNION ALL
        SELECT c."MA_KHO", h."MA_VTU",
               CASE WHEN c."NHAP_XUAT" = 'N' THEN h."SO_LUONG1" ELSE -h."SO_LUONG1" END,
               CASE WHEN c."NHAP_XUAT" = 'N' THEN h."TIEN_VON" ELSE -h."GIA_VON" END
        FROM "HDON_NX" h JOIN "CTU_NXHH" c ON h."FR_KEY" = c."PR_KEY"
        WHERE EXTRACT(YEAR FROM c."NGAY_CTU") = $1 AND c."MA_DONVI" = $2
        UNION ALL
        SELECT c."MA_KHO2", h."MA_VTU", h."SO_LUONG1", h."GIA_VON"
        FROM "HDON_NX" h JOIN "CTU_NXHH" c ON h."FR_KEY" = c."PR_KEY"
        WHERE EXTRACT(YEAR FROM c."NGAY_CTU") = $1 AND c."MA_DONVI" = $2
          AND c."NHAP_XUAT" = 'X' AND COALESCE(c."MA_KHO2", '') <> ''
    ) t
    GROUP BY t."MA_KHO", t."MA_VTU"
    HAVING SUM(t."SO_LUONG") <> 0 OR SUM(t."SO_TIEN") <> 0;
    SELECT 1;
$$ LANGUAGE sql;

-- Cost of the issue lines of month $1 of year $2 for the items ticked in DMVT1 whose costing method
-- is $3: 3 first in first out, 4 last in first out. Receipts and issues are taken in date order from
-- the opening balance of the year; each issue takes its quantity from the oldest (3) or the newest
-- (4) receipt still in stock of its warehouse.
CREATE FUNCTION f_gvonvthh_tinhgia(numeric, numeric, numeric) RETURNS integer AS $$
DECLARE
    r record;
    v_key text := '';
    v_sl numeric[];
    v_gia numeric[];
    v_can numeric;
    v_lay numeric;
    v_tien numeric;
    i int;
    v_doi boolean := true;
    v_lan int := 0;
BEGIN
    -- A transfer's receipt row takes the cost the transfer line held when the pass began, so the
    -- passes repeat until no line of the month changes (at most one more than there are transfers).
    WHILE v_doi AND v_lan <= (SELECT COUNT(*) FROM "CTU_NXHH" WHERE COALESCE("MA_KHO2", '') <> '') LOOP
    v_doi := false;
    v_lan := v_lan + 1;
    v_key := '';
    FOR r IN
        SELECT m.* FROM (
            SELECT t."MA_KHO", t."MA_VTU", NULL::timestamptz AS "NGAY", 0 AS "THU_TU", 0 AS "CT_KEY", 0 AS "HD_KEY",
                   'N' AS "NHAP_XUAT", t."SO_LUONG", t."SO_TIEN"
            FROM "TON_HHOA" t WHERE t."NAM" = $2
            UNION ALL
            SELECT c."MA_KHO", h."MA_VTU", c."NGAY_CTU", CASE WHEN c."NHAP_XUAT" = 'N' THEN 1 ELSE 2 END, c."PR_KEY", h."PR_KEY",
                   c."NHAP_XUAT", h."SO_LUONG1", h."TIEN_VON"
            FROM "HDON_NX" h JOIN "CTU_NXHH" c ON h."FR_KEY" = c."PR_KEY"
            WHERE EXTRACT(YEAR FROM c."NGAY_CTU") = $2 AND EXTRACT(MONTH FROM c."NGAY_CTU") <= $1
            UNION ALL
            SELECT c."MA_KHO2", h."MA_VTU", c."NGAY_CTU", 1, c."PR_KEY", h."PR_KEY", 'N', h."SO_LUONG1", h."GIA_VON"
            FROM "HDON_NX" h JOIN "CTU_NXHH" c ON h."FR_KEY" = c."PR_KEY"
            WHERE EXTRACT(YEAR FROM c."NGAY_CTU") = $2 AND EXTRACT(MONTH FROM c."NGAY_CTU") <= $1
              AND c."NHAP_XUAT" = 'X' AND COALESCE(c."MA_KHO2", '') <> ''
        ) m
        JOIN "DMVT1" d ON d."MA_VTU" = m."MA_VTU" AND d."CHON_VTU"
        JOIN "DM_HHOA" v ON v."MA_VTU" = m."MA_VTU" AND v."PPTINH_GIA" = $3
        ORDER BY m."MA_KHO", m."MA_VTU", m."NGAY" NULLS FIRST, m."THU_TU", m."CT_KEY", m."HD_KEY"
    LOOP
        IF v_key <> r."MA_KHO" || '|' || r."MA_VTU" THEN
            v_key := r."MA_KHO" || '|' || r."MA_VTU";
            v_sl := '{}';
            v_gia := '{}';
        END IF;
        IF r."NHAP_XUAT" = 'N' THEN
            IF COALESCE(r."SO_LUONG", 0) > 0 THEN
                v_sl := v_sl || r."SO_LUONG";
                v_gia := v_gia || (COALESCE(r."SO_TIEN", 0) / r."SO_LUONG");
            END IF;
        ELSE
            v_can := COALESCE(r."SO_LUONG", 0);
            v_tien := 0;
            WHILE v_can > 0 AND COALESCE(array_length(v_sl, 1), 0) > 0 LOOP
                i := CASE WHEN $3 = 3 THEN 1 ELSE array_length(v_sl, 1) END;
                v_lay := LEAST(v_can, v_sl[i]);
                v_tien := v_tien + v_lay * v_gia[i];
                v_can := v_can - v_lay;
                IF v_lay = v_sl[i] THEN
                    v_sl := v_sl[1:i - 1] || v_sl[i + 1:array_length(v_sl, 1)];
                    v_gia := v_gia[1:i - 1] || v_gia[i + 1:array_length(v_gia, 1)];
                ELSE
                    v_sl[i] := v_sl[i] - v_lay;
                END IF;
            END LOOP;
            IF EXTRACT(MONTH FROM r."NGAY") = $1 AND r."SO_LUONG" <> 0 THEN
                v_doi := v_doi OR r."SO_TIEN" IS DISTINCT FROM ROUND(v_tien, 2);
                UPDATE "HDON_NX" SET "DGIA_VON" = ROUND(v_tien / r."SO_LUONG", 4), "GIA_VON" = ROUND(v_tien, 2),
                    "TIEN_VON" = ROUND(v_tien, 2) WHERE "PR_KEY" = r."HD_KEY";
                UPDATE "SLGOC" s SET "SO_TIEN" = ROUND(v_tien, 2) FROM "HDON_NX" h WHERE h."PR_KEY" = r."HD_KEY"
                    AND s."HDNX_ID" = h."PR_KEY" AND s."TK_NO" = h."TKNO_TVON" AND s."TK_CO" = h."TKCO_TVON";
            END IF;
        END IF;
    END LOOP;
    END LOOP;
    RETURN 1;
END;
$$ LANGUAGE plpgsql;

CREATE FUNCTION f_gvonvthhntxt_nsxtchobanghdon_nx("$1" numeric, "$2" numeric, "$3" numeric) RETURNS integer AS $$
    SELECT f_gvonvthh_tinhgia($1, $2, $3);
$$ LANGUAGE sql;
