using System;
using System.Xml;
using System.Xml.Serialization;

namespace Selvoza.Data.DataFPP
{
	/// <summary>
	///光盘接口文件类
	///  ENet_PELSADEX         通用发票  PELSADEX         FPSY ,Head,KP,YSFP,JXFP
	/// </summary>
	[System.Xml.Serialization.XmlRootAttribute("PELSADEX")]
	[Serializable()]
	public class FPTYFP
	{
		/// <summary>
		/// 版本号
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Ver;

		/// <summary>
		///文件头
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute()]
		public PELSADEXHead Head;

		/// <summary>
		///发票使用情况
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute()]
		public TYFPFPSY FPSY;

		/// <summary>
		///开票数据
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute()]
		public TYFPKP KP;

		/// <summary>
		///废票情况
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute()]
		public TYFPYSFP YSFP;

		/// <summary>
		///交销发票记录
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute()]
		public TYFPJXFP JXFP;

	}

	/// <summary>
	///光盘接口文件--通用发票类型
	///文件头
	/// </summary>
	[Serializable()]
	public class PELSADEXHead
	{
		/// <summary>
		///纳税人识别码
		/// </summary>
		public string NSRSBH;

		/// <summary>
		///纳税人名称
		/// </summary>
		public string NSRMC;


		/// <summary>
		///制作人纳税人识别码
		/// </summary>
		public string ZYRJZCH;

		/// <summary>
		///接口文件生成时间
		/// </summary>
		public string SCSJ;

		/// <summary>
		///接口文件制作方式
		///"0."出厂经服务器(默认市局服务器)盖章；
		///"1"自动出厂（默认市局服务器）；
		///"2"经所在区局服务器盖章出厂；
		///"3"用户自行导出
		/// </summary>
		public string SCFS;
	}

	/// <summary>
	///光盘接口文件--通用发票类型
	///发票使用情况,版本ver="1.0.0.20090115
	///Element:FPSY
	/// </summary>
	public class TYFPFPSY
	{
		/// <summary>
		///数据开始时间（与行政区域设置中的起始时间关联）
		/// </summary>
		public string KSSJ;


		/// <summary>
		///数据结束时间
		/// </summary>
		public string JSSJ;

		/// <summary>
		///导出记录数
		/// </summary>
		public string JLS;
		/// <summary>
		///作废总份数
		/// </summary>
		public string ZPFS;

		/// <summary>
		///作废金额
		/// </summary>
		public string ZPJE;
		/// <summary>
		///销售份数
		/// </summary>
		public string FPFS;
		/// <summary>
		///退票总份数
		/// </summary>
		public string TPFS;
		/// <summary>
		///退票金额
		/// </summary>
		public string TPJE;
		/// <summary>
		///验收方式
		/// </summary>
		public string YSFS;

		/// <summary>
		///交销方式
		/// </summary>
		public string JXFS;
	}

	/// <summary>
	///开票数据
	/// </summary>
	[Serializable()]
	public class TYFPKP
	{
		/// <summary>
		///行数
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string RecNum;

		/// <summary>
		///DataRows
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("KPZL")]
		public TYFPKPZL[] KPZL;
	}

	/// <summary>
	///开票种类
	/// </summary>
	[System.Xml.Serialization.XmlRootAttribute("KPZL")]
	[Serializable()]
	public class TYFPKPZL
	{
		/// <summary>
		///开票种类代码 
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string KPZLDM;
		/// <summary>
		///打款标志
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string DKBZ;

		/// <summary>
		///行数
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string RecNum;

		/// <summary>
		///DataRows
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("KPJL")]
		public TYFPKPJL[] DataRows;
	}

	/// <summary>
	///开票信息
	/// </summary>
	[System.Xml.Serialization.XmlRootAttribute("KPJL")]
	[Serializable()]
	public class TYFPKPJL
	{
		/// <summary>
		///发票代码 
		/// </summary>
		public string FPDM;

		/// <summary>
		///发票号码 
		/// </summary>
		public string FPHM;

		/// <summary>
		///开票类型
		/// </summary>
		public string KPLX;

		/// <summary>
		///开票日期 
		/// </summary>
		public string KPRQ;

		/// <summary>
		///行业分类代码
		/// </summary>
		public string HYFLDM;

		/// <summary>
		///小计 
		/// </summary>
		public string JE;

		/// <summary>
		///收款人名称
		/// </summary>
		public string SKRMC;
		/// <summary>
		///收款人纳税人识别号或身份证号
		/// </summary>
		public string SKRSH;

		/// <summary>
		///付款人名称
		/// </summary>
		public string FKRMC;

		/// <summary>
		///付款人纳税人识别号或身份证号
		/// </summary>
		public string FKRSH;

		/// <summary>
		///购货方企业类型 
		/// </summary>
		public string GHFQYLX;

		/// <summary>
		///开票方地址和电话 
		/// </summary>
		public string KPFDZJDH;

		/// <summary>
		///开票方银行和账号 
		/// </summary>
		public string KPFYHJZH;

		/// <summary>
		///收票方地址和电话 
		/// </summary>
		public string SPFDZJDH;

		/// <summary>
		///收票方银行和帐号 
		/// </summary>
		public string SPFYHJZH;

		/// <summary>
		///增值税额
		///税金 
		/// </summary>
		public string SE;

		/// <summary>
		///增值税税率或征收率
		/// </summary>
		public string SL;

		/// <summary>
		///备注1
		/// </summary>
		public string BZ1;

		/// <summary>
		///备注
		/// </summary>
		public string BZ2;

		/// <summary>
		///备注
		/// </summary>
		public string BZ3;

		/// <summary>
		///备注
		/// </summary>
		public string BZ4;

		/// <summary>
		///备注5 
		/// </summary>
		public string BZ5;

		/// <summary>
		///开票人
		/// </summary>
		public string KPRXM;
		/// <summary>
		///复核人 
		/// </summary>
		public string FHRXM;

		/// <summary>
		///原发票代码 
		/// </summary>
		public string YFPDM;

		/// <summary>
		///原发票号码 
		/// </summary>
		public string YFPHM;

		/// <summary>
		///调票类型 
		/// </summary>
		public string TPLX;

		/// <summary>
		///作废日期 
		/// </summary>
		public string ZFRQ;

		/// <summary>
		///作废人
		/// </summary>
		public string ZFRXM;
		/// <summary>
		///税号版本名称
		/// </summary>
		public string SHBHMC;

		/// <summary>
		///完税证号 
		/// </summary>
		public string WSZH;

		/// <summary>
		///完税金额 
		/// </summary>
		public string WSJE;

		/// <summary>
		///代扣款授权书编号 
		/// </summary>
		public string DKSQBH;
		/// <summary>
		///收货人名称 
		/// </summary>
		public string SHRMC;
		/// <summary>
		///收货人纳税人识别号 
		/// </summary>
		public string SHRSH;
		/// <summary>
		///发货人名称 
		/// </summary>
		public string FHRMC;
		/// <summary>
		/// 发货人纳税人识别号
		/// </summary>
		public string FHRSH;
		/// <summary>
		///承运人名称 
		/// </summary>
		public string SPRMC;
		/// <summary>
		///承运人纳税人识别号 
		/// </summary>
		public string SPRSH;
		/// <summary>
		///主管税务机关代码 
		/// </summary>
		public string SWJGDM;

		/// <summary>
		///主管税务机关名称 
		/// </summary>
		public string SWJGMC;

		/// <summary>
		///运输路
		/// </summary>
		public string YSLJ;

		/// <summary>
		///运输货物 
		/// </summary>
		public string YSHWXX;

		/// <summary>
		///几票提货通知书编号 
		/// </summary>
		public string FHTZSBH;

		/// <summary>
		///出口提货通知书编号 
		/// </summary>
		public string CKTZSBH;

		/// <summary>
		///出口外汇额度  
		/// </summary>
		public string CKXH;

		/// <summary>
		///出口解汇证号
		/// </summary>
		public string KJBH;

		/// <summary>
		///关联电话 
		/// </summary>
		public string HXDH;

		/// <summary>
		///国税机关注册码 
		/// </summary>
		public string GSZCH;

		/// <summary>
		///开户银行（中文） 
		/// </summary>
		public string KHYH_ZH;

		/// <summary>
		///开户银行（英文） 
		/// </summary>
		public string KHYH_EN;
		/// <summary>
		///SWIFTCODE 
		/// </summary>
		public string SWIFTCODE;

		/// <summary>
		///银行帐号 
		/// </summary>
		public string YHZH;

		/// <summary>
		///注册地址（中文）
		/// </summary>
		public string ZCDZ_ZH;

		/// <summary>
		///注册地址（英文）
		/// </summary>
		public string ZCDZ_EN;

		/// <summary>
		///注册电话
		/// </summary>
		public string TEL;
		/// <summary>
		///注册传真号码
		/// </summary>
		public string FAX;
		/// <summary>
		///软件合同号码 
		/// </summary>
		public string HTHM;
		/// <summary>
		///销项帐号 
		/// </summary>
		public string XYZHS;
		/// <summary>
		///金关退库 
		/// </summary>
		public string JGTK;
		/// <summary>
		///币种
		/// </summary>
		public string BIZHONG;
		/// <summary>
		///汇率 
		/// </summary>
		public string HL;
		/// <summary>
		///离岸价格
		/// </summary>
		public string LAJE;
		/// <summary>
		///外币价格
		/// </summary>
		public string WBJE;
		/// <summary>
		///比价
		/// </summary>
		public string BJ;

		/// <summary>
		///运输保险费 
		/// </summary>
		public string YTGLF;
		/// <summary>
		///委托保管费
		/// </summary>
		public string WTBGLF;

		/// <summary>
		///查询方式
		/// </summary>
		public string SXRBFFF;

		/// <summary>
		///DataRows
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("FPMX")]
		public TYFPMX FPMX;

	}

	/// <summary>
	///发票明细
	/// </summary>
	[System.Xml.Serialization.XmlRootAttribute("FPMX")]
	[Serializable()]
	public class TYFPMX
	{
		/// <summary>
		///行数
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string RowNum;

		/// <summary>
		///本页合计金额
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string HJJE;

		/// <summary>
		///DataRows
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("Row")]
		public TYFPMXRow[] DataRows;
	}

	/// <summary>
	///发票明细
	/// </summary>
	[System.Xml.Serialization.XmlRootAttribute("Row")]
	[Serializable()]
	public class TYFPMXRow
	{
		/// <summary>
		/// 行号
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string XH;

		/// <summary>
		/// 货品名称
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string HPMC;

		/// <summary>
		/// 度量单位
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string JLDW;

		/// <summary>
		/// 数量
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string SL;

		/// <summary>
		/// 单价
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string DJ;

		/// <summary>
		/// 金额
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string JE;
		/// <summary>
		/// 备注 
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string BZ;
		/// <summary>
		/// 登记
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string DENGJ;
		/// <summary>
		/// 外币
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string WBJE;

	}

	/// <summary>
	///作废的通用发票文件
	/// </summary>
	[Serializable()]
	public class TYFPYSFP
	{
		/// <summary>
		///行数
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string RecNum;

		/// <summary>
		///DataRows
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("Row")]
		public YSFPRow[] DataRows;
	}

	/// <summary>
	///作废的发票信息
	/// </summary>
	[System.Xml.Serialization.XmlRootAttribute("Row")]
	public class YSFPRow
	{
		/// <summary>
		///发票代码 
		/// </summary>
		public string FPDM;

		/// <summary>
		///发票号码 
		/// </summary>
		public string FPHS;
		/// <summary>
		///发票号码终止 
		/// </summary>
		public string FPHZ;
		/// <summary>
		///验收的发票领用日期 
		/// </summary>
		public string YSRQ;

		/// <summary>
		///作废发票的登记日期
		/// </summary>
		public string DJRQ;
	}

	/// <summary>
	///交销发票
	///发票的状态不为：已领用，已开具，已退票，已作废的发票。
	/// </summary>
	[Serializable()]
	public class TYFPJXFP
	{
		/// <summary>
		///行数
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string RecNum;

		/// <summary>
		///DataRows
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("Row")]
		public JXFPRow[] DataRows;
	}

	/// <summary>
	/// 交销发票信息
	/// </summary>
	[System.Xml.Serialization.XmlRootAttribute("Row")]
	public class JXFPRow
	{
		/// <summary>
		///发票代码 
		/// </summary>
		public string FPDM;

		/// <summary>
		///发票号码 
		/// </summary>
		public string FPHS;
		/// <summary>
		///发票号码终止 
		/// </summary>
		public string FPHZ;

		/// <summary>
		///作废发票的登记日期
		/// </summary>
		public string DJRQ;
	}
}
