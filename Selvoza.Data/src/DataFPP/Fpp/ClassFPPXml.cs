/*
 * Defines the object shapes that XmlSerializer maps to and from server XML replies. The top-level
 * types FP04, FP05, FP06 and FP03 are bound by XmlRoot to the element names FPSB, XFFJ, FJSB and
 * FP, and their public fields lead to section and row types. The types carry no methods, so their
 * layout only takes effect through an XmlSerializer built for one of those top-level types. Every
 * leaf value is a string. List sections share one layout: a DataRows element holding Row children,
 * with a RecNum attribute on most of them. Several section types are reached from more than one
 * top-level type, so editing one changes how each of those replies is read.
 */
using System.Data.SqlClient;
using System.Xml.Serialization;

namespace Selvoza.Data.DataFPP.Fpp
{
    #region 服务器XML返回数据
    #region 获取企业核心参数                      
    /// <summary>
    /// 发票申报结果 -> FPSB
    /// 发票申报结果解析                             FP04 -> FPSB
    /// </summary>
    [XmlRootAttribute("FPSB")]
    public class FP04
    {
        /// <summary>                  发票状态信息
        /// 纳税人识别号，长度为[15, 18, 20]
        /// </summary>
        public FPHead HEAD;
        /// <summary>                  发票参数
        /// </summary>
        public FPSY FPSY;
        /// <summary>                  发卡空白发票密钥流水
        /// </summary>
        public SK_FPBSY SK_FPBSY;
        /// <summary>                  发卡交易记录
        /// </summary>
        public SK_JYJL SK_JYJL;
        /// <summary>                  已售发票数据
        /// </summary>
        public YSSJ YSSJ;

    }

    /// <summary>
    /// Reached through the HEAD field of FP04, so the XML element is named HEAD, not FPHead. Each
    /// string field maps to a child element with exactly the same case-sensitive name, and an
    /// absent child leaves its field null.
    /// </summary>
    public class FPHead
    {
        /// <summary>
        /// No length or format check happens during deserialization; any text inside NSRSBH is
        /// stored as is, including an empty string.
        /// </summary>
        public string NSRSBH;
        public string NSRMC;
        public string SBNY;
        public string SSQS;
        public string SSQZ;
        public string SBRQ;
    }

    /// <summary>
    /// Every value is a string, so no numeric or date parsing happens while reading. A malformed
    /// value arrives unchanged and must be checked wherever it is later converted.
    /// </summary>
    public class FPSY
    {
        /// <summary>                  发票参数
        /// </summary>
        public string YD;
        public string KSSJ;
        public string JSSJ;
        public string JZSJ;
        public string QCJCFS;
        public string BQRKFS;
        public string QMJSFS;
        public string ZPFS;
        public string ZPJE;
        public string FPFS;
        public string TPFS;
        public string TPJE;
        public string YSFS;
        public string SJFS;
    }

    /// <summary>
    /// RecNum comes from an attribute on the container element, and DataRows comes from a nested
    /// element. For example, &lt;YSSJ
    /// RecNum="2"&gt;&lt;DataRows&gt;&lt;Row&gt;…&lt;/Row&gt;&lt;Row&gt;…&lt;/Row&gt;&lt;/DataRows&gt;&lt;/YSSJ&gt;
    /// gives RecNum "2" and two YSSJRow objects.
    /// </summary>
    public class YSSJ
    {
        /// <summary>
        /// 已售发票数据
        /// </summary>
        [XmlAttribute]
        public string RecNum;
        /// <summary>
        /// With only XmlArrayItem, the wrapper element takes the field name DataRows and each entry
        /// must be named Row. Row elements placed directly under YSSJ are not matched. A missing
        /// DataRows element leaves the array null, and RecNum is never compared with the array
        /// length.
        /// </summary>
        [XmlArrayItem("Row")]
        public YSSJRow[] DataRows;
    }

    public class YSSJRow
    {
        /// <summary>                  已售发票数据
        /// </summary>
        public string FPDM;
        public string FPHS;
        public string FPHZ;
        public string YSRQ;
        /// <summary>
        /// 已售发票记录中是否包含已失控发票0-需要重新取企业已售发票数据 1-已售发票记录中已包含所有失控发票
        /// </summary>
        public string YSBZ;
    }
    #endregion

    #region 发票监控解析
    /// <summary>
    /// 发票申报结果解析                             FP05 -> XFFJ
    /// </summary>
    [XmlRootAttribute("XFFJ")]
    public class FP05
    {
        /// <summary>                  离线发票数据补录
        /// 开票机信息
        /// </summary>
        public FP05_KPJ KPJ;
        /// <summary>                  离线发票数据补录
        /// 增值税发票企业基础数据信息
        /// </summary>
        public FP05_NSRXX NSRXX;
        /// <summary>
        /// 开票机发票号段回滚信息
        /// </summary>
        public FPHD FPHD;
        /// <summary>
        /// 补发发票资料
        /// </summary>
        public FPBFP FPBFP;
        /// <summary>
        /// 离线发票资料
        /// </summary>
        public FP05_YJFP YJFP;
        /// <summary>
        /// 已经解锁的发票资料
        /// </summary>
        public JXFP JXFP;
        /// <summary>
        /// 客户信息
        /// </summary>
        public KH KH;
        /// <summary>
        /// 货品信息
        /// </summary>
        public HP HP;

    }

    /// <summary>
    /// XmlRoot here only names the element when FP05_KPJ is itself the serializer's root type. As
    /// the KPJ field of FP05, the element name comes from the field. Both values are attributes, as
    /// in &lt;KPJ KPJBH="…" KPJMC="…"/&gt;.
    /// </summary>
    [XmlRootAttribute("KPJ")]
    public class FP05_KPJ
    {
        [XmlAttribute]
        public string KPJBH;
        [XmlAttribute]
        public string KPJMC;

    }

    /// <summary>
    /// Uses the same element name NSRXX as the NSRXX class read by FP03, but with a different field
    /// set. Child elements not listed here are skipped as unknown when reading FP05 input.
    /// </summary>
    [XmlRootAttribute("NSRXX")]
    public class FP05_NSRXX
    {
        public string NSRSBM;
        public string NSRMC;
        public string DQYD;
        public string YDFJSJ;

    }

    /// <summary>
    /// Same RecNum plus DataRows layout as YSSJ, holding FPBFPRow entries.
    /// </summary>
    public class FPBFP
    {
        /// <summary>
        /// 补发发票资料
        /// </summary>
        [XmlAttribute]
        public string RecNum;
        [XmlArrayItem("Row")]
        public FPBFPRow[] DataRows;
    }

    /// <summary>
    /// KPZLID is text here, while ClassPMXX keeps a KPZLID as int. Copying across needs a parse,
    /// and int.Parse throws FormatException on empty or non-numeric text.
    /// </summary>
    public class FPBFPRow
    {
        /// <summary>
        /// 补发发票资料
        /// </summary>
        public string KPZLID;
        public string FPDM;
        public string FPHS;
        public string FPHZ;
        public string FS;
        public string DQKYH;
        public string JCFS;
        public string LGSJ;
        /// <summary>
        /// 取出发票入库（监控）时间
        /// </summary>
        public string RKSJ;
        public string RKYD;
    }

    /// <summary>
    /// Shares the root name YJFP with FP03_YJFP. The two are separate because their rows differ in
    /// the last field (TGBZ here, WGBZ there). FP05 and FP03 each pick theirs through the field
    /// type, not the element name.
    /// </summary>
    [XmlRootAttribute("YJFP")]
    public class FP05_YJFP
    {
        [XmlAttribute]
        public string RecNum;
        [XmlArrayItem("Row")]
        public FP05_YJFPRow[] DataRows;
    }

    public class FP05_YJFPRow
    {
        public string FPDM;
        public string FPHS;
        public string FPHZ;
        public string YJSJ;
        public string TGBZ;
    }
    #endregion

    #region 基础参数及发票统一管理解析
    /// <summary>
    /// 发票申报结果解析                             FP06 -> FJSB
    /// </summary>
    [XmlRootAttribute("FJSB")]
    public class FP06
    {
        /// <summary>                  开票机错误信息
        /// 开票机信息
        /// </summary>
        public FP06_KPJ KPJ;
        /// <summary>                  基础参数参数
        /// 核心参数
        /// </summary>
        public FP06_YD YD;
        /// <summary>                  发卡空白发票密钥流水
        /// 核心参数
        /// </summary>
        public SK_FPBSY SK_FPBSY;
        /// <summary>                  发卡交易信息
        /// 核心参数
        /// </summary>
        public SK_JYJL SK_JYJL;
        /// <summary>                  已售发票信息
        /// 发票监控[FB]
        /// </summary>
        public FPB_TZ FPB_TZ;
        /// <summary>                  已售发票压缩数据
        /// 发票监控[FB]
        /// </summary>
        public KPJL KPJL;
        /// <summary>
        /// 失控发票信息
        /// 失控发票
        /// </summary>
        public SJFP SJFP;
        /// <summary>                  已锁信息
        /// 已锁
        /// </summary>
        public YSFP YSFP;
        /// <summary>
        /// 开票数据
        /// 基础配置数据
        /// </summary>
        public KH KH;
        /// <summary>
        /// 开票数据
        /// 基础配置数据
        /// </summary>
        public HP HP;
    }

    /// <summary>
    /// Unlike FP05_KPJ, these four values are child elements of KPJ rather than attributes. A KPJ
    /// element written in one form therefore leaves the fields of the other form null.
    /// </summary>
    [XmlRootAttribute("KPJ")]
    public class FP06_KPJ
    {
        public string KPJBH;
        public string KPJMC;
        public string NSRSBM;
        public string NSRMC;
    }

    /// <summary>
    /// The YD element contains a child that is also named YD, which is read into the YD field. This
    /// is legal because the class itself is named FP06_YD. Compared with FPSY, it adds KPJID and
    /// SBRQ.
    /// </summary>
    [XmlRootAttribute("YD")]
    public class FP06_YD
    {
        /// <summary>                  核心参数
        /// </summary>
        public string YD;
        public string KPJID;
        public string KSSJ;
        public string JSSJ;
        public string JZSJ;
        public string QCJCFS;
        public string BQRKFS;
        public string QMJSFS;
        public string ZPFS;
        public string ZPJE;
        public string FPFS;
        public string TPFS;
        public string TPJE;
        public string YSFS;
        public string SJFS;
        public string SBRQ;
    }

    /// <summary>
    /// Has no RecNum attribute. The only count available is DataRows.Length, after a null check for
    /// a missing DataRows element. KPJL, HP and KH follow the same layout.
    /// </summary>
    public class FPB_TZ
    {
        /// <summary>                  发票信息
        /// </summary>
        [XmlArrayItem("Row")]
        public FPB_TZRow[] DataRows;
    }

    public class FPB_TZRow
    {
        /// <summary>                  发票信息
        /// </summary>
        public string KPZLID;
        public string FPDM;
        public string FPHS;
        public string FPHZ;
        public string FS;
        public string DQKYH;
        /// <summary>
        /// 抄报标志 0-已抄      1-抄报异常      2-未抄
        /// </summary>
        public string JCFS;
        public string ZTID;
        public string JSSJ;
        public string QYRQ;
        public string KPSJS;
        public string KPSJZ;
        public string ZPFS;
        public string ZPJE;
        public string FPFS;
        public string TPFS;
        public string TPJE;
    }

    public class KPJL
    {
        [XmlArrayItem("Row")]
        public KPJLRow[] DataRows;
    }

    /// <summary>
    /// PMXX and PMXXQM match ClassPMXX property names, but PMXXQM is a string here and a byte[]
    /// there. Moving a row into ClassPMXX therefore needs an explicit conversion.
    /// </summary>
    public class KPJLRow
    {
        public string PMXX;
        public string PMXXQM;
    }

    public class SJFP
    {
        [XmlAttribute]
        public string RecNum;
        [XmlArrayItem("Row")]
        public SJFPRow[] DataRows;
    }

    public class SJFPRow
    {
        public string FPDM;
        public string FPHS;
        public string FPHZ;
        public string FS;
        /// <summary>
        /// 抄报标志：
        /// 0—已抄， 1—抄报异常，2—未抄 
        /// －1—待下载
        /// </summary>
        public string DQKYH;
        public string JCFS;
        /// <summary>
        /// 锁机时间
        /// </summary>
        public string SJSJ;
    }

    public class YSFP
    {
        /// <summary>
        /// 已锁发票
        /// </summary>
        [XmlAttribute]
        public string RecNum;
        [XmlArrayItem("Row")]
        public YSFPRow[] DataRows;
    }

    public class YSFPRow
    {
        public string FPDM;
        public string FPHS;
        public string FPHZ;
        /// <summary>
        /// 预锁日期
        /// </summary>
        public string YSRQ;
    }

    /// <summary>
    /// Referenced by both FP05 and FP03, so changing FPHD or FPHDRow alters how both replies are
    /// read.
    /// </summary>
    public class FPHD
    {
        /// <summary>
        /// 开票机发票号段回滚[HD]
        /// </summary>
        [XmlAttribute]
        public string RecNum;
        [XmlArrayItem("Row")]
        public FPHDRow[] DataRows;
    }

    public class FPHDRow
    {
        public string FPDM;
        public string KPJZBZ;
        public string KPJZRQ;
        public string XE_DZKPJE;
        public string XE_ZPLJJE;
        public string XE_TPLJJE;
        public string HDRQ;
        public string HDQYRQ;
    }

    /// <summary>
    /// Referenced by both FP05 and FP06, as is KH. Both top-level types therefore read identical HP
    /// and KH sections.
    /// </summary>
    public class HP
    {
        [XmlArrayItem("Row")]
        public HPRow[] DataRows;
    }

    public class HPRow
    {
        public string HPBM;
        public string HPMC;
        public string KPZLID;
        public string FJBH;
        public string GGXH;
        public string DW;
        public string DJ;
        public string SL;
        public string LRKPJBH;
        public string LRRQ;
    }

    /// <summary>
    /// Referenced by both FP05 and FP03.
    /// </summary>
    public class JXFP
    {
        /// <summary>                  已解锁发票
        /// </summary>
        [XmlAttribute]
        public string RecNum;
        [XmlArrayItem("Row")]
        public JXFPRow[] DataRows;
    }

    public class JXFPRow
    {
        /// <summary>                  已解锁发票
        /// </summary>
        public string FPDM;
        public string FPHS;
        public string FPHZ;
        public string JXSJ;
    }

    public class KH
    {
        [XmlArrayItem("Row")]
        public KHRow[] DataRows;
    }

    public class KHRow
    {
        public string KHMC;
        public string NSRSBM;
        public string LXDZ;
        public string LXDH;
        public string LXR;
        public string KHYH;
        public string YHZH;
        public string GSDJH;
        public string LRKPJBH;
        public string LRRQ;
    }

    /// <summary>
    /// Referenced by both FP04 and FP06, as is SK_JYJL.
    /// </summary>
    public class SK_FPBSY
    {
        /// <summary>
        /// ca流水[CAKL]
        /// </summary>
        [XmlAttribute]
        public string RecNum;
        [XmlArrayItem("Row")]
        public SK_FPBSYRow[] DataRows;
    }

    /// <summary>
    /// Identifies a row by FPDM together with FPHS and FPHZ, whereas SK_JYJLRow carries a single
    /// FPHM in their place.
    /// </summary>
    public class SK_FPBSYRow
    {
        public string FPDM;
        public string FPHS;
        public string FPHZ;
        public string CAXH;
        public string KEY;
        public string DATA;
        public string SJ;
    }

    public class SK_JYJL
    {
        /// <summary>
        /// ca流水[CAKL]
        /// </summary>
        [XmlAttribute]
        public string RecNum;
        [XmlArrayItem("Row")]
        public SK_JYJLRow[] DataRows;
    }

    public class SK_JYJLRow
    {
        public string FPDM;
        public string FPHM;
        public string CAXH;
        public string KEY;
        public string DATA;
        public string SJ;
    }

    #endregion

    #region 发票补录Xml解析
    /// <summary>
    /// 开票数据补录
    /// 发票补录解析                             FP03 -> FP
    /// </summary>
    [XmlRootAttribute("FP")]
    public class FP03
    {
        /// <summary>                  开票机发票资料
        /// </summary>
        public NSRXX NSRXX;

        /// <summary>                  开票机发票资料
        /// 增值税专用发票号段回滚信息
        /// </summary>
        public FPHD FPHD;

        /// <summary>                  补发发票信息
        /// 增值税专用发票信息
        /// </summary>
        public FPBLG FPBLG;

        /// <summary>                  离线发票信息
        /// 增值税专用发票信息
        /// </summary>
        public FP03_YJFP YJFP;

        /// <summary>                  解锁发票
        /// </summary>
        public JXFP JXFP;
    }

    /// <summary>                  开票机发票资料
    /// 纳税人识别号，长度为[15, 18, 20]
    /// </summary>
    public class NSRXX
    {
        public string NSRNM;
        public string NSRSBM;
        public string NSRMC;
        public string HYDM;
        public string HYDM_MC;
        public string SWJGBZDM;
        public string SWJGBZDM_MC;
        public string SWSDM;
        public string SWSMC;
        public string ZGYDM;
        public string ZGYMC;
    }

    /// <summary>                  补发发票信息
    /// </summary>
    public class FPBLG
    {
        /// <summary>
        /// Same RecNum plus DataRows layout as YSSJ, holding FPBLGRow entries; it appears only
        /// under FP03.
        /// </summary>
        [XmlAttribute]
        public string RecNum;
        [XmlArrayItem("Row")]
        public FPBLGRow[] DataRows;
    }

    public class FPBLGRow
    {
        /// <summary>                  补发发票信息
        /// </summary>
        public string FPDM;
        public string FPHS;
        public string FPHZ;
        public string FS;
        public string LGSJ;
    }

    /// <summary>                  离线发票信息
    /// </summary>
    [XmlRootAttribute("YJFP")]
    public class FP03_YJFP
    {
        [XmlAttribute]
        public string RecNum;
        [XmlArrayItem("Row")]
        public FP03_YJFPRow[] DataRows;
    }

    /// <summary>
    /// Differs from FP05_YJFPRow only in its last field, WGBZ instead of TGBZ. A TGBZ element in
    /// FP03 input is skipped as unknown.
    /// </summary>
    public class FP03_YJFPRow
    {
        /// <summary>                  离线发票信息
        /// </summary>
        public string FPDM;
        public string FPHS;
        public string FPHZ;
        public string YJSJ;
        public string WGBZ;
    }
    #endregion

    #endregion
}
