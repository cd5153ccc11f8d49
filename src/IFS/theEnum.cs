namespace IFS
{
    /// <summary>Codes the voucher forms compare with.</summary>
    public static class theEnum
    {
        /// <summary>Direction of a voucher (CTU_NXHH.NHAP_XUAT).</summary>
        public enum LoaiCT_NhapXuat
        {
            NHAP = 'N'
        }
    }
}
