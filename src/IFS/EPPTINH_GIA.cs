namespace IFS
{
    /// <summary>Costing methods of an item (DM_HHOA.PPTINH_GIA, setting PPTINHGV_VTHH).</summary>
    public enum EPPTINH_GIA
    {
        Binh_quan_di_dong = 2,
        Nhap_truoc_xuat_truoc = 3,
        Nhap_sau_xuat_truoc = 4,
        Gia_dich_danh = 5
    }
}
