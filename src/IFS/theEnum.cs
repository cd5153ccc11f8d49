namespace IFS
{
    /// <summary>Codes the voucher forms compare with.</summary>
    public static class theEnum
    {
        /// <summary>Costing methods (setting PPTINHGV_VTHH, DM_HHOA.PPTINH_GIA).</summary>
        public enum PPTinh
        {
            BQ_LienHoan_HetKy = 2
        }

        /// <summary>Direction of a voucher (CTU_NXHH.NHAP_XUAT).</summary>
        public enum LoaiCT_NhapXuat
        {
            NHAP = 'N'
        }
    }
}
