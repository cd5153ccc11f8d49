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
