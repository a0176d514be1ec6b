/*
 * Holds a flat set of values in ClassPMXX plus an array of MXRow line objects, with no logic
 * beyond property get and set. Each property wraps a private field whose initial value acts as a
 * marker for "never assigned". Most ints start at -1, strings at string.Empty, decimals, float and
 * DateTime at their MinValue, and the two arrays at null. DYCS, TWBPBZ and DKBZ start at 0, and
 * PMXXBB starts at "0". Code reading these must compare against the markers, because 0 or an empty
 * array is not the default for most fields.
 */
namespace Selvoza.Data.DataFPP.Fpp
{
    public class ClassPMXX
    {

        /// <summary>
        /// -1 is the initial value for KPJID, KPZLID, HYFLDM, FKFSID, KPLXID and MYID, so 0 stays
        /// available as an ordinary assigned value. A test for a never-assigned id must compare
        /// with -1, not 0.
        /// </summary>
        private int kpjid = -1;
        public int KPJID
        {
            get { return kpjid; }
            set { kpjid = value; }
        }
        /// <summary>
        /// The XML row types carry KPZLID as a string, so filling this int needs int.Parse or
        /// int.TryParse; an empty string would throw under Parse.
        /// </summary>
        private int kpzlid = -1;
        public int KPZLID
        {
            get { return kpzlid; }
            set { kpzlid = value; }
        }
        private int hyfldm = -1;
        public int HYFLDM
        {
            get { return hyfldm; }
            set { hyfldm = value; }
        }
        /// <summary>
        /// String fields start as string.Empty rather than null, so reading .Length on a new object
        /// does not throw. The setters still accept null, after which that no longer holds.
        /// </summary>
        private string hyflmc = string.Empty;
        public string HYFLMC
        {
            get { return hyflmc; }
            set { hyflmc = value; }
        }
        /// <summary>
        /// FPDM has a same-named string field in most XML row types. FPHM has one only in
        /// SK_JYJLRow, while other rows give FPHS and FPHZ instead.
        /// </summary>
        private string fpdm = string.Empty;
        public string FPDM
        {
            get { return fpdm; }
            set { fpdm = value; }
        }
        private string fphm = string.Empty;
        public string FPHM
        {
            get { return fphm; }
            set { fphm = value; }
        }
        private string skrmc = string.Empty;
        public string SKRMC
        {
            get { return skrmc; }
            set { skrmc = value; }
        }
        private string skrsh = string.Empty;
        public string SKRSH
        {
            get { return skrsh; }
            set { skrsh = value; }
        }
        private string fkrmc = string.Empty;
        public string FKRMC
        {
            get { return fkrmc; }
            set { fkrmc = value; }
        }
        private string fkrsh = string.Empty;
        public string FKRSH
        {
            get { return fkrsh; }
            set { fkrsh = value; }
        }
        private string shrmc = string.Empty;
        public string SHRMC
        {
            get { return shrmc; }
            set { shrmc = value; }
        }
        private string shrsh = string.Empty;
        public string SHRSH
        {
            get { return shrsh; }
            set { shrsh = value; }
        }
        private string fhrmc = string.Empty;
        public string FHRMC
        {
            get { return fhrmc; }
            set { fhrmc = value; }
        }
        private string fhrsh = string.Empty;
        public string FHRSH
        {
            get { return fhrsh; }
            set { fhrsh = value; }
        }
        private string sprmc = string.Empty;
        public string SPRMC
        {
            get { return sprmc; }
            set { sprmc = value; }
        }
        private string sprsh = string.Empty;
        public string SPRSH
        {
            get { return sprsh; }
            set { sprsh = value; }
        }
        private string swjgdm = string.Empty;
        public string SWJGDM
        {
            get { return swjgdm; }
            set { swjgdm = value; }
        }
        private string swjgmc = string.Empty;
        public string SWJGMC
        {
            get { return swjgmc; }
            set { swjgmc = value; }
        }
        private string kprmc = string.Empty;
        public string KPRMC
        {
            get { return kprmc; }
            set { kprmc = value; }
        }
        private string kprsh = string.Empty;
        public string KPRSH
        {
            get { return kprsh; }
            set { kprsh = value; }
        }
        private string fkrlxdh = string.Empty;
        public string FKRLXDH
        {
            get { return fkrlxdh; }
            set { fkrlxdh = value; }
        }
        private string fkrkhyh = string.Empty;
        public string FKRKHYH
        {
            get { return fkrkhyh; }
            set { fkrkhyh = value; }
        }
        private string fkryhzh = string.Empty;
        public string FKRYHZH
        {
            get { return fkryhzh; }
            set { fkryhzh = value; }
        }
        private string skrkhyh = string.Empty;
        public string SKRKHYH
        {
            get { return skrkhyh; }
            set { skrkhyh = value; }
        }
        private string skryhzh = string.Empty;
        public string SKRYHZH
        {
            get { return skryhzh; }
            set { skryhzh = value; }
        }
        private string yslj = string.Empty;
        public string YSLJ
        {
            get { return yslj; }
            set { yslj = value; }
        }
        private string yshwxx = string.Empty;
        public string YSHWXX
        {
            get { return yshwxx; }
            set { yshwxx = value; }
        }
        /// <summary>
        /// decimal.MinValue is the initial value of every decimal here, and decimal arithmetic is
        /// checked. If JE and SE both still hold it, JE + SE exceeds the decimal range and throws
        /// OverflowException, so test each operand before combining them.
        /// </summary>
        private decimal je = decimal.MinValue;
        public decimal JE
        {
            get { return je; }
            set { je = value; }
        }
        private decimal se = decimal.MinValue;
        public decimal SE
        {
            get { return se; }
            set { se = value; }
        }
        /// <summary>
        /// float.MinValue behaves differently from the decimal markers because float arithmetic
        /// never throws. For example, SL * 2 on an untouched SL silently gives negative infinity.
        /// </summary>
        private float sl = float.MinValue;
        public float SL
        {
            get { return sl; }
            set { sl = value; }
        }
        private decimal jshj = decimal.MinValue;
        public decimal JSHJ
        {
            get { return jshj; }
            set { jshj = value; }
        }
        private string skm = string.Empty;
        public string SKM
        {
            get { return skm; }
            set { skm = value; }
        }
        private string kprxm = string.Empty;
        public string KPRXM
        {
            get { return kprxm; }
            set { kprxm = value; }
        }
        /// <summary>
        /// DateTime.MinValue is the earliest representable DateTime. Subtracting any positive
        /// TimeSpan from an untouched KPRQ, ZFRQ or JZRQ throws ArgumentOutOfRangeException.
        /// </summary>
        private System.DateTime kprq = System.DateTime.MinValue;
        public System.DateTime KPRQ
        {
            get { return kprq; }
            set { kprq = value; }
        }
        private string fhrxm = string.Empty;
        public string FHRXM
        {
            get { return fhrxm; }
            set { fhrxm = value; }
        }
        private decimal fpxe = decimal.MinValue;
        public decimal FPXE
        {
            get { return fpxe; }
            set { fpxe = value; }
        }
        private string htbh = string.Empty;
        public string HTBH
        {
            get { return htbh; }
            set { htbh = value; }
        }
        private string htdz = string.Empty;
        public string HTDZ
        {
            get { return htdz; }
            set { htdz = value; }
        }
        private string yysnr = string.Empty;
        public string YYSNR
        {
            get { return yysnr; }
            set { yysnr = value; }
        }
        private decimal yysje = decimal.MinValue;
        public decimal YYSJE
        {
            get { return yysje; }
            set { yysje = value; }
        }
        private int fkfsid = -1;
        public int FKFSID
        {
            get { return fkfsid; }
            set { fkfsid = value; }
        }
        private string fkfsmc = string.Empty;
        public string FKFSMC
        {
            get { return fkfsmc; }
            set { fkfsmc = value; }
        }
        private string bz1 = string.Empty;
        public string BZ1
        {
            get { return bz1; }
            set { bz1 = value; }
        }
        private string bz2 = string.Empty;
        public string BZ2
        {
            get { return bz2; }
            set { bz2 = value; }
        }
        private string bz3 = string.Empty;
        public string BZ3
        {
            get { return bz3; }
            set { bz3 = value; }
        }
        private string bz4 = string.Empty;
        public string BZ4
        {
            get { return bz4; }
            set { bz4 = value; }
        }
        private string bz5 = string.Empty;
        public string BZ5
        {
            get { return bz5; }
            set { bz5 = value; }
        }
        private string yfpdm = string.Empty;
        public string YFPDM
        {
            get { return yfpdm; }
            set { yfpdm = value; }
        }
        private string yfphm = string.Empty;
        public string YFPHM
        {
            get { return yfphm; }
            set { yfphm = value; }
        }
        private System.DateTime zfrq = System.DateTime.MinValue;
        public System.DateTime ZFRQ
        {
            get { return zfrq; }
            set { zfrq = value; }
        }
        private string zfrxm = string.Empty;
        public string ZFRXM
        {
            get { return zfrxm; }
            set { zfrxm = value; }
        }
        private string pmxx = string.Empty;
        public string PMXX
        {
            get { return pmxx; }
            set { pmxx = value; }
        }
        /// <summary>
        /// Starts null, unlike the string fields, so PMXXQM.Length on a new object throws
        /// NullReferenceException.
        /// </summary>
        private byte[] pmxxqm = null;
        public byte[] PMXXQM
        {
            get { return pmxxqm; }
            set { pmxxqm = value; }
        }
        /// <summary>
        /// Starts at 0 instead of a marker, as do TWBPBZ and DKBZ, so a new object cannot be told
        /// apart from one where 0 was assigned.
        /// </summary>
        private int dycs = 0;
        public int DYCS
        {
            get { return dycs; }
            set { dycs = value; }
        }
        private int kplxid = -1;
        public int KPLXID
        {
            get { return kplxid; }
            set { kplxid = value; }
        }
        private byte twbpbz = 0;
        public byte TWBPBZ
        {
            get { return twbpbz; }
            set { twbpbz = value; }
        }
        private byte dkbz = 0;
        public byte DKBZ
        {
            get { return dkbz; }
            set { dkbz = value; }
        }
        private int myid = -1;
        public int MYID
        {
            get { return myid; }
            set { myid = value; }
        }
        /// <summary>
        /// YD is a string here and in FPSY and FP06_YD, so it can be copied across without
        /// conversion.
        /// </summary>
        private string yd = string.Empty;
        public string YD
        {
            get { return yd; }
            set { yd = value; }
        }
        private System.DateTime jzrq = System.DateTime.MinValue;
        public System.DateTime JZRQ
        {
            get { return jzrq; }
            set { jzrq = value; }
        }
        /// <summary>
        /// The only string with a non-empty initial value; a PMXXBB that was never set reads "0",
        /// not empty.
        /// </summary>
        private string pmxxbb = "0";
        public string PMXXBB
        {
            get { return pmxxbb; }
            set { pmxxbb = value; }
        }
        private string fhtzsbh = string.Empty;
        public string FHTZSBH
        {
            get { return fhtzsbh; }
            set { fhtzsbh = value; }
        }
        private string cktzsbh = string.Empty;
        public string CKTZSBH
        {
            get { return cktzsbh; }
            set { cktzsbh = value; }
        }
        private string ckxh = string.Empty;
        public string CKXH
        {
            get { return ckxh; }
            set { ckxh = value; }
        }
        private string kjbh = string.Empty;
        public string KJBH
        {
            get { return kjbh; }
            set { kjbh = value; }
        }
        private string hxdh = string.Empty;
        public string HXDH
        {
            get { return hxdh; }
            set { hxdh = value; }
        }
        private decimal ytglf = decimal.MinValue;
        public decimal YTGLF
        {
            get { return ytglf; }
            set { ytglf = value; }
        }
        private decimal wtbglf = decimal.MinValue;
        public decimal WTBGLF
        {
            get { return wtbglf; }
            set { wtbglf = value; }
        }
        private decimal sxrbfff = decimal.MinValue;
        public decimal SXRBFFF
        {
            get { return sxrbfff; }
            set { sxrbfff = value; }
        }
        private string bizhong = string.Empty;
        public string BIZHONG
        {
            get { return bizhong; }
            set { bizhong = value; }
        }
        /// <summary>
        /// The property name differs from its field huil only in letter case, so case-sensitive
        /// name matching must use HuiL exactly.
        /// </summary>
        private decimal huil = decimal.MinValue;
        public decimal HuiL
        {
            get { return huil; }
            set { huil = value; }
        }
        private decimal wbje = decimal.MinValue;
        public decimal WBJE
        {
            get { return wbje; }
            set { wbje = value; }
        }
        /// <summary>
        /// Starts null, so any loop over MXRows needs a null check. ClassPMXX does not total its
        /// items or check them against JE, SE or JSHJ.
        /// </summary>
        private MXRow[] mxrows = null;
        public MXRow[] MXRows
        {
            get { return mxrows; }
            set { mxrows = value; }
        }
        /// <summary>
        /// Does nothing beyond the field initializers, which run for every new instance. A public
        /// parameterless constructor is what XmlSerializer needs to create an instance.
        /// </summary>
        public ClassPMXX()
        { }
    }
    /// <summary>
    /// Every item value is a string defaulting to string.Empty, including SL, DJ, JE and WBJE.
    /// ClassPMXX, by contrast, holds SL as float and JE and WBJE as decimal, so moving values
    /// between the two levels needs parsing.
    /// </summary>
    public class MXRow
    {
        public MXRow()
        { }
        private string xh = string.Empty;
        public string XH
        {
            get { return xh; }
            set { xh = value; }
        }
        private string hpmc = string.Empty;
        public string HPMC
        {
            get { return hpmc; }
            set { hpmc = value; }
        }
        private string jldw = string.Empty;
        public string JLDW
        {
            get { return jldw; }
            set { jldw = value; }
        }
        /// <summary>
        /// Unlike ClassPMXX.SL, this is text. decimal.Parse or float.Parse on the initial empty
        /// value throws FormatException, while TryParse returns false.
        /// </summary>
        private string sl = string.Empty;
        public string SL
        {
            get { return sl; }
            set { sl = value; }
        }
        private string dj = string.Empty;
        public string DJ
        {
            get { return dj; }
            set { dj = value; }
        }
        private string wbje = string.Empty;
        public string WBJE
        {
            get { return wbje; }
            set { wbje = value; }
        }
        /// <summary>
        /// JE here is text, while ClassPMXX.JE is a decimal that starts at decimal.MinValue. A sum
        /// built from parsed item JE values must start from 0, not from that marker.
        /// </summary>
        private string je = string.Empty;
        public string JE
        {
            get { return je; }
            set { je = value; }
        }
        private string bz = string.Empty;
        public string BZ
        {
            get { return bz; }
            set { bz = value; }
        }
    }
}
