using IFS2008_Controls;

namespace IFS.DataAccess
{
    /// <summary>Number box kinds the forms share.</summary>
    public static class Constant
    {
        public const TypeTextBox MONEY = TypeTextBox.Money;
        public const TypeTextBox DECIMAL_TYPE_1 = TypeTextBox.TyGia;
    }
}
