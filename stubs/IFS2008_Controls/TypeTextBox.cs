// Stand-in for the maker's IFS2008_Controls library (not available): the kinds of number box and
// the digit counts the forms set on them. The forms name one kind under several spellings.
namespace IFS2008_Controls
{
    /// <summary>Kinds of number box. Whole-number kinds come first; kinds from 100 on show decimals
    /// (2 unless set otherwise), kinds from 200 on show 4.</summary>
    public enum TypeTextBox
    {
        ALL, Amount, CHAR, CURRENCY, CURRENCY_DEFAULT, Comma, Currency, Money, NUMBER, NormalTextBox,
        Number, PHAN_NGUYEN, SO_NGUYEN, SoNguyen, SoTien, So_Lon, TIEN, TIEN_VIET, TMONEY,
        TONG_SO_TIEN_COMMA, TONG_SO_TIEN_COMMA_PARA, TONG_SO_TIEN_STAR_ORCOM, TextBoxNumber, ThanhTien,
        TienBao_ThangBao, Vnd, VndAll, _NONE_AMOUT_MASK_USER_FORMAT, _ONLY_NUM, _ThanhTien, _TinhTong,
        _VND_AMOUNT_MASK, ecSIMPLE,
        DECIMAL_18_2 = 100, Decimal, DecimalNo0, DecimalTextBox, DonGia, Double, NGOAI_TE, NgoaiTe,
        NgoaiTeTySo, Ngoaite, SoLuongQuyDoi, TEN_DECIMAL, THAP_PHAN, TIEN_2SO_LE, TIEN_THAPPHAN_2SOLE,
        TINH_TOAN, TienNgoaiTe, TienTe, TyGia, Usd, _NgoaiTe_CT, _ONLY_DECIMAL, _SoLuong1, _SoLuong2,
        _VND_AMOUNT_OR_FLOAT_MASK, decimalNo0_Positive,
        DECIMAL_18_4 = 200, TIEN_THAPPHAN_4SOLE
    }

    /// <summary>Digits after the decimal point.</summary>
    public enum ApterDecimal
    {
        HAI = 2, Hai = 2, SoLuong_GiaVon = 2, THANH_TIEN = 2, TWO_NUMBER_AFTER_DECIMAL = 2, TYGIA = 2, TY_LE = 2,
        Two = 2, TwoDigitPoint = 2, TwoNumAfter = 2, Two_Value = 2, UserConfig = 2, _2 = 2, _2_ = 2,
        _2_Chu_So_Thap_Phan = 2, _2_So_Sau_Dau_Phay = 2, _Standard2 = 2, ecNumDigitTwo = 2, number2 = 2
    }

    /// <summary>Most digits before the decimal point.</summary>
    public enum OverDecimal
    {
        _0 = 0, _2 = 2, _2_ = 2, _2_So_Lon_Nhat = 2, SO_2 = 2, TWO_NUMBER = 2, TwoDigit = 2, Two_Value = 2,
        CHIN = 9, Chin = 9, Decimal_9 = 9, NINE_NUMBER = 9, NineDigit = 9, Nine_Value = 9, SO_9 = 9, _9 = 9,
        _9_ = 9, _9_So_Lon_Nhat = 9, TY_LE = 9,
        MUOI_BA = 13, SO_13 = 13, THIRTEEN_CHARACTOR = 13, ThirteenDigit = 13, _13_So_Lon_Nhat = 13,
        MUOI_BAY = 17, SO_17 = 17, SEVENTEEN_CHARACTOR = 17, SeventeenDigit = 17, Seventeen_Value = 17,
        _17 = 17, _17_ = 17, _17_So_Lon_Nhat = 17, number17 = 17, THANH_TIEN = 17, SoLuong_GiaVon = 17,
        DonGia1 = 17, GIA = 17, Genaral = 17, Hundred = 17, Max = 17, _Standard = 17
    }
}
