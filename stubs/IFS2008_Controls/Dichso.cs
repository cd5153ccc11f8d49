// Stand-in for the maker's IFS2008_Controls library (not available): writes an amount of money
// out in Vietnamese words.
using System;
using System.Collections.Generic;
using System.Text;

namespace IFS2008_Controls
{
    public static class Dichso
    {
        /// <summary>Name of the home currency.</summary>
        public static string m_tenvnd = "đồng";

        /// <summary>1: northern reading ("nghìn", "linh"); otherwise southern ("ngàn", "lẻ").</summary>
        public static int m_blSDungNgonNhuMB = 1;

        private static readonly string[] chuSo = { "không", "một", "hai", "ba", "bốn", "năm", "sáu", "bảy", "tám", "chín" };

        /// <summary>
        /// The amount, rounded to whole units, in words followed by the currency, with a capital first
        /// letter, e.g. 1250000 gives "Một triệu hai trăm năm mươi nghìn đồng". Also put in s.
        /// </summary>
        public static string dichso(ref string s, decimal so)
        {
            decimal n = decimal.Round(so, 0, MidpointRounding.AwayFromZero);
            List<string> chu = new List<string>();
            if (n < 0) chu.Add("âm");
            if (n == 0) chu.Add(chuSo[0]);
            DocSo(Math.Abs(n), false, chu);
            chu.Add(m_tenvnd);
            s = string.Join(" ", chu);
            s = char.ToUpper(s[0]) + s.Substring(1);
            return s;
        }

        /// <summary>Reads n: the billions (read the same way) then "tỷ", then millions, thousands, units.</summary>
        private static bool DocSo(decimal n, bool doDu, List<string> chu)
        {
            bool mienBac = m_blSDungNgonNhuMB == 1;
            decimal ty = decimal.Truncate(n / 1000000000m);
            if (ty > 0)
            {
                doDu = DocSo(ty, doDu, chu);
                chu.Add("tỷ");
            }
            decimal[] nhom = { decimal.Truncate(n / 1000000m) % 1000, decimal.Truncate(n / 1000m) % 1000, n % 1000 };
            string[] ten = { "triệu", mienBac ? "nghìn" : "ngàn", "" };
            for (int i = 0; i < 3; i++)
            {
                if (nhom[i] == 0) continue;
                chu.Add(DocNhom((int)nhom[i], doDu, mienBac));
                if (ten[i] != "") chu.Add(ten[i]);
                doDu = true;
            }
            return doDu;
        }

        /// <summary>Reads 0..999; with a higher group before it the hundreds are always read.</summary>
        private static string DocNhom(int nhom, bool doDu, bool mienBac)
        {
            int tram = nhom / 100, chuc = nhom / 10 % 10, dv = nhom % 10;
            StringBuilder sb = new StringBuilder();
            if (doDu || tram > 0) sb.Append(chuSo[tram]).Append(" trăm ");
            if (chuc > 1) sb.Append(chuSo[chuc]).Append(" mươi ");
            else if (chuc == 1) sb.Append("mười ");
            else if (dv > 0 && sb.Length > 0) sb.Append(mienBac ? "linh " : "lẻ ");
            if (dv == 1 && chuc > 1) sb.Append("mốt");
            else if (dv == 5 && chuc > 0) sb.Append("lăm");
            else if (dv > 0) sb.Append(chuSo[dv]);
            return sb.ToString().Trim();
        }
    }
}
