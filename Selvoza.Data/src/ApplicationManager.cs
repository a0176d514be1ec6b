/*
 * Holds process-wide state in a singleton that is created on first use. Its constructor adjusts
 * registry entries for the Access and Jet database engines, then reads an optional license file
 * into the static DZKPXE. LoadKPZH fills the taxpayer fields from the KPZH table and related code
 * tables. Once loaded, KPZLID picks the default paper size and paper name, and a change of KPZLID
 * clears any stored paper size. UpdateDatabase applies SQL scripts embedded in an installer
 * assembly after backing up the database. Settings come from appSettings through HashPara, from
 * SysConfig.xml and SysExcepConfig.xml under Config, and from an embedded WZXX.xml.
 */
using System;
using System.IO;
using System.Xml;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.InteropServices;
using System.Configuration;
using Microsoft.Win32;
using Selvoza.Lib;
using Selvoza.Lib.Zip;
using Selvoza.Data.Options;

namespace Selvoza.Data
{
    /// <summary>
    /// 应用程序管理类
    /// </summary>
    public class ApplicationManager
    {
        /// <summary>
        /// 发票大尺寸
        /// 241*177.8(高*宽)
        /// </summary>
        public const float FPSiL_HEIGHT = 177.8F;
        /// <summary>
        /// 发票大尺寸
        /// 241*177.8(高*宽)
        /// </summary>
        public const float FPSiL_WIDTH = 241F;

        /// <summary>
        /// 发票小尺寸
        /// (210*139.7)
        /// </summary>
        public const float FPSanL_HEIGHT = 139.7F;

        /// <summary>
        /// 发票小尺寸
        /// (210*139.7)
        /// </summary>
        public const float FPSanL_WIDTH = 210F;

        /// <summary>
        /// 发票尺寸
        /// 矢量电子发票五联
        /// (210*304.8)
        /// </summary>
        public const float FPWuL_HEIGHT = 304.8F;

        /// <summary>
        /// Pairs with FPWuL_HEIGHT; DefaultPaperSizeWidth returns it when KPZLID is 6 or 9.
        /// </summary>
        public const float FPWuL_WIDTH = 210F;
        
        /// <summary>
        /// 发票大尺寸 
        /// 177.8*150.6(高*宽)
        /// </summary>
        public const float FPErL_HEIGHT = 177.8F;

        /// <summary>
        /// 发票大尺寸 
        /// 177.8*150.6(高*宽)
        /// </summary>
        public const float FPErL_WIDTH = 150.6F;
        //发票类型
        public const int FPLX_ZP=0; //增值税专用
        public const int FPLX_FP=1; //增值税普通
        public const int FPLX_TP=2; //增值税通行
        public const int FPLX_TSTP=3; //增值税通行
        /// <summary>
        /// These codes are the string form of KPZLID. The paper-size and paper-name getters compare
        /// KPZLID.ToString() against the same literals, so "2", "4" and "8" select the small sheet.
        /// </summary>
        public const string KPZL_GSTYXPM = "1"; //国税统一小票面类型
        public const string KPZL_GSTYDPM = "2"; //国税统一大票面类型
        public const string KPZL_DSTYXPM = "3"; //地税统一小票面类型
        public const string KPZL_DSTYDPM = "4"; //地税统一大票面类型
        public const string KPZL_JTYSY = "5"; //交通运输类型
        public const string KPZL_CKZY = "6"; //二手车类型
        public const string KPZL_YTJY = "7"; //通行费二联票
        public const string KPZL_GSTYXPDL = "8"; //国税统一小票面普通发票卷式
        public const string KPZL_QNMY = "9"; // 企业非增专票票面

        /// <summary>
        /// Backing field for Instance. It is filled on first access, which is also when the
        /// constructor's registry and license-file work runs.
        /// </summary>
        private static ApplicationManager instance = null;
        //定额
        public static decimal DZKPXE = 100000.00M;
        //启用企事业单位的数量不限时，返回是否解析正确
        public bool BoolQNMYVer = false;
        //启用限量的发票管理时，返回是否解析正确
        public bool BoolSysLimitVer = false;
        //限量的发票管理时，一定需要报税钱的发票
        public bool NeedSBZSJ = true;
        //是否可以用已取消重打
        public bool IsCanYJChongD = false;
        //升级版本号
        public int DataBaseVersion = 1;

        /// <summary>
        /// Cached root path. RootDirectory falls back to the startup path while this is null or
        /// empty, and every Data, Config and Backup path is built from it.
        /// </summary>
        private static string rootDirectory;
        public Mutex ClientMutex;
        private Icon logoIcon;
        #region 税控参数
        /// <summary>
        /// Cached result of IsShenjCustom. The getter only ever assigns true, so a true value stays
        /// until the setter clears it.
        /// </summary>
        private bool isShenjCustom = false;
        /// <summary>
        /// 纳税人识别码
        /// </summary>
        public string NSRSBM;
        /// <summary>
        /// 纳税人名称
        /// </summary>
        public string NSRMC;
        /// <summary>
        /// 行业分类ID:1 批发，2 零售，4 建筑业，5交通运输，6 服务业，7 生产，9 金融
        /// </summary>
        public int HYFLID;
        /// <summary>
        /// 行业分类名称
        /// </summary>
        public string HYFLMC;
        /// <summary>
        /// 行业分类代码
        /// </summary>
        public string HYFLDM;
        public DateTime KHRQ;
        /// <summary>
        /// 开户人指系统安装人员
        /// </summary>
        public string KHR;
        /// <summary>
        /// 征税标志  1 一般纳税人、2小规模纳税人 3 自产、4 商贸 5 小规模纳税人 6 增值税小规模纳税人 7 个体工商户
        /// </summary>
        public int ZJBZ;
        /// <summary>
        /// 开票机ID 国税手写版，国税小型机，国税大微机，地税，特色行业三期的是整数；其他是16进制的字符串 
        /// </summary>
        public int KPJID;
        /// <summary>
        /// 代开单位标志0：自开1：代开
        /// </summary>
        public int DKDWBZ;
        /// <summary>
        /// 开票机编号
        /// </summary>
        public string KPJBH;
        /// <summary>
        /// 开票机名称
        /// </summary>
        public string KPJMC;
        /// <summary>
        /// 多机开票标志：0：独立开票；1：联机开票
        /// </summary>
        public short DJKPBZ;
        /// <summary>
        /// 国税征管户号
        /// </summary>
        public string GSZCH;
        /// <summary>
        /// 开户银行中文
        /// </summary>
        public string KHYH_ZH;
        /// <summary>
        /// 开户银行英文
        /// </summary>
        public string KHYH_EN;
        /// <summary>
        /// 银行SWIFTCODE
        /// </summary>
        public string SWIFTCODE;
        /// <summary>
        /// 银行帐号
        /// </summary>
        public string YHZH;
        /// <summary>
        /// 注册地址中文
        /// </summary>
        public string ZCDZ_ZH;
        /// <summary>
        /// 注册地址英文
        /// </summary>
        public string ZCDZ_EN;
        /// <summary>
        /// 电话
        /// </summary>
        public string TEL;
        /// <summary>
        /// 传真
        /// </summary>
        public string FAX;
        /// <summary>
        /// 当前月度
        /// </summary>
        public string YD;
        /// <summary>
        /// 当前登录收款员名称
        /// </summary>
        public string LoginUserName;
        /// <summary>
        /// 当前登录收款员ID
        /// </summary>
        public string LoginUserId;
        /// <summary>
        /// 最近一次开票日期
        /// </summary>
        public DateTime ZXKPSJ;
        /// <summary>
        /// 发票种类ID
        /// 1国税统一小票
        /// 2国税统一大票
        /// 3地税统一小票
        /// 4地税统一大票
        /// 5交通运输
        /// 6二手车发票
        /// 7通行费二联票
        /// 8国税统一小票普通发票卷式
        /// 9企业非增专票票面
        /// </summary>
        public short KPZLID = 1;
        /// <summary>
        /// Filled by LoadKPZH from DM_KPZL for the current KPZLID; it stays empty while no matching
        /// row has been read.
        /// </summary>
        public string KPZLMC = string.Empty;
        #endregion
        #region 用户信息
        /// <summary>
        /// 当前登录用户的头像Image
        /// </summary>
        private byte[] loginHead = null;
        /// <summary>
        /// 当前登录用户的头像
        /// </summary>
        public Image LoginHeadImage = null;
        /// <summary>
        /// 当前登录用户的权限
        /// </summary>
        public int LoginKPRID = -1;
        /// <summary>
        /// 当前登录用户的角色
        /// </summary>
        public int LoginKPRJS = -1;
        /// <summary>
        /// 当前版本类型  1 通用版  2 餐饮版 3纺织 4 办公文具 5 科技信息 9 交通
        /// </summary>
        public string EditionType = "1";
        #endregion
        /// <summary>
        /// 当前年份的周数
        /// </summary>
        public int CurrWeekofYear;
        /// <summary>
        /// 未申报周数
        /// </summary>
        public int UnSBWeek;
        /// <summary>
        /// 月度分解时间
        /// </summary>
        public string YDFJSJ;
        /// <summary>
        /// 已加载的代码表
        /// </summary>
        public DataSet DMDataSet = new DataSet();

        #region Constructors and Destructors

        /// <summary>
        /// Runs once, on the first Instance read. The registry changes come first, then the license
        /// files: Sys12.sxe is tried, and SysLimit.sxe is read only when Sys12.sxe is absent.
        /// </summary>
        private ApplicationManager()
        {
            // 增加 受信任位置
            RegistryKey accessTrustLocationKey =
                Registry.CurrentUser.OpenSubKey(
                    "Software\\Microsoft\\Office\\12.0\\Access\\Security\\Trusted Locations", true);
            // OpenSubKey returns null when the Access trusted-locations key does not exist, and
            // then no trusted location is registered.
            if (accessTrustLocationKey != null)
            {
                RegistryKey taxKey = accessTrustLocationKey.OpenSubKey("eTaxSHKP", true);
                // An existing eTaxSHKP entry is left unchanged, so its Path is not rewritten if
                // RootDirectory later points elsewhere.
                if (taxKey == null)
                {
                    taxKey = accessTrustLocationKey.CreateSubKey("eTaxSHKP");
                    // Reading DataDirectory also creates the Data folder when it is missing.
                    taxKey.SetValue("Path", DataDirectory);
                    taxKey.SetValue("Description", Application.ProductName + " 数据库");
                }

                // Both keys are closed whether or not the subkey had to be created.
                taxKey.Close();
                accessTrustLocationKey.Close();
            }

            // 增加 Jet 每个文件的最大锁数
            try
            {
                // Writing under LocalMachine can need elevated rights. The two catch clauses drop
                // permission failures, so startup continues without the raised lock limit.
                RegistryKey jetKey =
                    Registry.LocalMachine.OpenSubKey(
                        "Software\\Microsoft\\Jet\\4.0\\Engines\\Jet 4.0",
                        true);
                if (jetKey != null)
                {
                    jetKey.SetValue("MaxLocksPerFile", 99999999);
                    jetKey.Close();
                }
            }
            catch (System.Security.SecurityException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }

            // ReadVersionInfo returns true whenever Sys12.sxe exists, even if its content fails to
            // parse, so SysLimit.sxe is then never consulted.
            this.BoolQNMYVer = this.ReadVersionInfo();
            if(!BoolQNMYVer)
                ReadDZKPXE();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// 唯一实例
        /// </summary>
        public static ApplicationManager Instance
        {
            get
            {
                // Created on first read, so the constructor's registry and file work happens at
                // that moment for whichever caller gets here first.
                if (instance == null) instance = new ApplicationManager();
                return instance;
            }
        }

        /// <summary>
        /// 是否为外资代码04或指定区县的纳税人
        /// </summary>
        public bool IsShenjCustom
        {
            get
            {
                // A null NSRSBM, or one shorter than six characters, skips every check and returns
                // the cached flag unchanged.
                if (NSRSBM != null && NSRSBM.Length >= 6)
                {
                    // A SysConfig.xml entry for this NSRSBM decides alone; the region prefixes and
                    // WZXX.xml are checked only when no such entry exists. For example, a config
                    // entry with WZDM "01" leaves the flag as it was, even when NSRSBM starts with
                    // "310106".
                    string[] configWzxx = GetWzxxInfoByConfigFile();
                    if (configWzxx != null && configWzxx.Length > 0)
                    {
                        if (configWzxx[0] == "04") isShenjCustom = true;
                    }
                    else if (NSRSBM.Substring(0, 6).Equals("310106") || NSRSBM.Substring(0, 6).Equals("310112"))
                        isShenjCustom = true;
                    else
                    {
                        // GetWZXXByWZXXXmlFile maps the first six characters of NSRSBM to a WZDM.
                        // An unmatched prefix yields an empty code, which is not "04".
                        string[] fileWzxx = GetWZXXByWZXXXmlFile(NSRSBM);
                        if (fileWzxx != null && fileWzxx[0] == "04") isShenjCustom = true;
                    }
                }
                return isShenjCustom;
            }
            // Setting false resets the cache, but the next read re-runs the checks and can set it
            // back to true.
            set { isShenjCustom = value; }
        }

        /// <summary>
        /// 应用程序根目录
        /// </summary>
        public static string RootDirectory
        {
            get
            {
                // A null or empty value falls back to Application.StartupPath. The result is
                // cached, so later reads return the same folder until the setter is used.
                if (rootDirectory == null || rootDirectory == "")
                    rootDirectory = Application.StartupPath;
                return rootDirectory;
            }
            set { rootDirectory = value; }
        }

        /// <summary>
        /// 根目录下 的 Data文件夹路径
        /// </summary>
        public static string DataDirectory
        {
            get
            {
                string dir = Path.Combine(RootDirectory, "Data");
                // Creates the folder on demand, so callers can build file paths under it without
                // checking first.
                if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// 根目录下 的 Config文件夹路径
        /// </summary>
        public static string ConfigDirectory
        {
            get
            {
                string dir = Path.Combine(RootDirectory, "Config");
                if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string SysConfigFilePath
        {
            get
            {
                // Only builds the path; the file may not exist yet. The WZ config methods read and
                // write it through OptionXmlUtil.
                string filePath = Path.Combine(ConfigDirectory, "SysConfig.xml");
                return filePath;
            }
        }

        public static string SysExcepConfigFilePath
        {
            get
            {
                // HashtabkeSysExceps reads this file once. If the file is missing at that moment,
                // the error table stays empty for the rest of the process.
                string filePath = Path.Combine(ConfigDirectory, "SysExcepConfig.xml");
                return filePath;
            }
        }

        /// <summary>
        /// 返回应用程序备份目录,不能被更改
        /// </summary>
        public static string BackupDirectory
        {
            get
            {
                // Same create-on-demand rule as DataDirectory. UpdateDatabase does not use this
                // folder; its backup goes to a DBUpdate folder under the root.
                string dir = Path.Combine(RootDirectory, "Backup");
                if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// 返回数据库对象
        /// </summary>
        public Database Database
        {
            // Every access returns the shared Database.Instance; nothing is cached here.
            get { return Database.Instance; }
        }

        /// <summary>
        /// 应用程序图标
        /// </summary>
        public Icon LogoIcon
        {
            get
            {
                // Loaded once from the embedded App.ico resource and kept for later calls.
                if (logoIcon == null)
                    logoIcon =
                        new Icon(
                            typeof(ApplicationManager).Assembly.GetManifestResourceStream("Selvoza.Data.App.ico"));
                return logoIcon;
            }
        }

        public Hashtable HashPara
        {
            get
            {
                // Built once by copying every appSettings entry. Later edits change only this
                // table, and SaveConfigFile writes them back to disk. AllKeys holds distinct
                // names, so Add never meets a duplicate here.
                if (hashPara == null)
                {
                    hashPara = new Hashtable();
                    foreach (string str in ConfigurationSettings.AppSettings.AllKeys)
                        hashPara.Add(str, ConfigurationSettings.AppSettings[str]);
                }

                return hashPara;
            }
        }

        #endregion

        /// <summary>
        /// 读取系统授权的文件，对相应的授权参数进行修改，确定是否为授权版本，
        /// 读取相应的授权参数：定额，版本标志
        /// </summary>
        /// <returns>是否已经授权过，有授权文件返回true,否则返回false</returns>
        private bool ReadVersionInfo()
        {
            // Sys12.sxe sits in the root folder, not in Data or Config, and whether it exists
            // alone decides the return value.
            string authFile = Path.Combine(RootDirectory, "Sys12.sxe");
            if (File.Exists(authFile))
            {
                FileStream fs = null;
                try
                {
                    fs = new FileStream(authFile, FileMode.Open, FileAccess.Read);
                    // The whole file is read into one buffer and turned into text with the system
                    // default code page. StaticLib.Decrypt and decimal.Parse then produce the new
                    // DZKPXE.
                    byte[] bytes = new byte[fs.Length];
                    fs.Read(bytes, 0, (int)fs.Length);
                    string str = Encoding.Default.GetString(bytes);
                    DZKPXE = decimal.Parse(StaticLib.Decrypt(str));
                }
                catch
                {
                    // Any failure to read, decrypt or parse sets this fixed limit, and the method
                    // still returns true.
                    DZKPXE = 1000000.00M;
                }
                finally
                {
                    if (fs != null) fs.Close();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 从SysLimit.sxe中读取字符串，转换并显示到相应的业务界面上
        /// </summary>
        /// <returns></returns>
        private void ReadDZKPXE()
        {
            // Reached only from the constructor, and only when Sys12.sxe is absent.
            string authFile = Path.Combine(RootDirectory, "SysLimit.sxe");
            if (File.Exists(authFile))
            {
                FileStream fs = null;
                try
                {
                    fs = new FileStream(authFile, FileMode.Open, FileAccess.Read);
                    byte[] bytes = new byte[fs.Length];
                    fs.Read(bytes, 0, (int)fs.Length);
                    string str = Encoding.Default.GetString(bytes);
                    DZKPXE = decimal.Parse(StaticLib.Decrypt(str));
                }
                catch { }
                finally
                {
                    if (fs != null) fs.Close();
                }
                // Set whenever the file exists, even if reading or parsing failed; DZKPXE then
                // keeps its previous value. While this flag or BoolQNMYVer is true, LoadKPZH does
                // not replace DZKPXE with the SK_KPXE value.
                this.BoolSysLimitVer = true;
            }
        }

        /// <summary>
        /// 把<see cref="HashPara"/>中的配置项保存到相应的配置文件
        /// </summary>
        /// <param name="fileName">配置文件名</param>
        public void SaveConfigFile(string fileName)
        {
            // The file is opened with append set to false, so it is replaced by a configuration
            // holding only the appSettings section built from HashPara.
            StreamWriter writer = new StreamWriter(fileName, false, Encoding.UTF8);

            // XML文件头标记
            writer.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
            // 配置开始
            writer.WriteLine("<configuration>");
            writer.WriteLine("<appSettings>");

            // Keys and values go through SecurityElement.Escape, so characters such as & and
            // quotes become XML entities inside the attributes. Hashtable enumeration order is not
            // defined, so entry order can differ from the source file. Instance is this same
            // singleton.
            foreach (object key in Instance.HashPara.Keys)
                writer.WriteLine(
                    "<add key=\"" + System.Security.SecurityElement.Escape(Convert.ToString(key)) + "\" value=\"" + System.Security.SecurityElement.Escape(Convert.ToString(Instance.HashPara[key])) + "\" />");

            writer.WriteLine("</appSettings>");
            // 配置结束
            writer.WriteLine("</configuration>");
            writer.Close();
        }

        /// <summary>
        /// 按需加载代码表
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns></returns>
        public DataTable LoadTable(string tableName)
        {
            // A code table is fetched from the database only on the first request for its name;
            // later calls return the cached DataTable in DMDataSet. If Database.LoadTable adds no
            // table of that name, the name indexer returns null.
            if (!this.DMDataSet.Tables.Contains(tableName))
            {
                this.Database.LoadTable(DMDataSet, tableName);
            }
            return this.DMDataSet.Tables[tableName];
        }

        /// <summary>
        /// 　用户头像变化时触发
        /// </summary>
        public event EventHandler OnHeadChanged;
        /// <summary>
        /// 当前用户的头像
        /// </summary>
        public byte[] LoginHead
        {
            get { return loginHead; }
            set
            {
                // The raw bytes are stored even when they do not form a readable image.
                loginHead = value;
                try
                {
                    // A null or undecodable byte array throws inside this block. LoginHeadImage
                    // then becomes null, and the event still fires.
                    LoginHeadImage = Image.FromStream(new MemoryStream(value));
                }
                catch
                {
                    LoginHeadImage = null;
                }
                // Subscribers receive the decoded image, or null, as the sender argument, with
                // null event data.
                if (OnHeadChanged != null) OnHeadChanged(LoginHeadImage, null);
            }
        }

        /// <summary>
        /// 当前正在使用的开票机纳税人信息
        /// 信息来自
        /// 一、开票主体 KPZH
        /// 二、行业分类 DM_FPHYFL
        /// 四、当前用户 MCYH-B
        /// 来源文件：0导入纳税人数据_MC-Y/CO-DATA.00A 0MCYH-B0.DBF 0REG.INI 02000jH.Y_0
        /// </summary>
        public void LoadKPZH()
        {
            // Only the first KPZH row is used. If the table is empty, every field keeps its
            // previous value, and the lookups below run with the existing KPZLID and HYFLID.
            string strSql =
                "SELECT * FROM KPZH";
            OleDbDataReader reader = Database.ExecuteReader(strSql);
            if (reader.Read())
            {   
                // 纳税人识别码
                NSRSBM = reader["NSRSBM"] as string;
                // 纳税人名称
                NSRMC = reader["NSRMC"] as string;
                // 开票机编号
                KPJBH = reader["KPJBH"] as string;
                // KPJID must be present and numeric; DBNull turns into an empty string here, which
                // int.Parse rejects with an exception.
                KPJID = int.Parse(reader["KPJID"].ToString());
                // 开户人
                KHR = reader["KHR"] as string;
                // 多机开票标志：0：独立开票；1：联机开票
                DJKPBZ = (reader["DJKPBZ"] == DBNull.Value)? (short)0 : short.Parse(reader["DJKPBZ"].ToString());
                // The direct short casts require these columns to hold 16-bit integers; DBNull
                // maps to 0.
                ZJBZ = reader["ZJBZ"] != DBNull.Value ? (short)reader["ZJBZ"] : 0;
                DKDWBZ = reader["DKDWBZ"] != DBNull.Value ? (short)reader["DKDWBZ"] : (short)0;
                short kpzlid = (reader["KPZLID"] == DBNull.Value) ? (short)0 : (short)reader["KPZLID"];
                //开票种类变了，发票纸尺寸随新的开票种类
                if (kpzlid != KPZLID)
                    this.fpSizeHeight = this.fpSizeWidth = 0;
                // Zero marks the stored sizes as unset, so the next CurrentFPSizeHeight or
                // CurrentFPSizeWidth read returns the default for this KPZLID. A size set by hand
                // survives reloads as long as KPZLID stays the same.
                KPZLID = kpzlid;
                // 最新开票时间
                ZXKPSJ = (reader["ZXKPSJ"] == DBNull.Value) ? DateTime.Now : (DateTime)reader["ZXKPSJ"];
                
                YDFJSJ = reader["YDFJSJ"] as string;
                // HYFLID has to be loaded here because the DM_FPHYFL lookup further down filters
                // on it.
                HYFLID = reader["HYFLID"] == System.DBNull.Value? 0 : int.Parse(reader["HYFLID"].ToString());

                HYFLMC = reader["HYFLMC"] as string;

                GSZCH = reader["GSZCH"] as string;
                KHYH_ZH = reader["KHYH_ZH"] as string;
                KHYH_EN = reader["KHYH_EN"] as string;
                SWIFTCODE = reader["SWIFTCODE"] as string;
                YHZH = reader["YHZH"] as string;
                ZCDZ_ZH = reader["ZCDZ_ZH"] as string;
                ZCDZ_EN = reader["ZCDZ_EN"] as string;
                TEL = reader["TEL"] as string;
                FAX = reader["FAX"] as string;
            }
            reader.Close();

            // Runs after KPZLID is assigned; a GSDS value of "2" sets BDiShui. If no DM_KPZL row
            // matches, KPZLMC and BDiShui keep their earlier values.
            reader = Database.ExecuteReader(@"SELECT KPZLMC, GSDS FROM DM_KPZL WHERE KPZLID=" + KPZLID);
            if (reader.Read())
            {
                KPZLMC = reader[0] as string;
                this.bDiShui = reader[1].ToString() == "2";
            }
            reader.Close();

            // The limit comes from SK_KPXE only when neither license file was read; otherwise the
            // value from Sys12.sxe or SysLimit.sxe is kept.
            if (!BoolQNMYVer && !this.BoolSysLimitVer)
                DZKPXE = decimal.Parse(Database.ExecuteScalar2("select KPXE from SK_KPXE where KPZLID = " + KPZLID, null).ToString());


            HYFLDM = Database.ExecuteScalar2(@"SELECT HYFLDM FROM DM_FPHYFL WHERE HYFLID = " + HYFLID, null) as string;

            // A missing EditionType key sets EditionType to null, replacing the default "1".
            EditionType = HashPara["EditionType"] as string;
            if (HashPara["SelfMakeOutInvoice"] != null)
            {
                string selfMO = HashPara["SelfMakeOutInvoice"].ToString();
                // The appSettings value overrides the database DKDWBZ: "true" gives 0 and "false"
                // gives 1, and any other text makes bool.Parse throw.
                this.DKDWBZ = bool.Parse(selfMO) ? 0 : 1;
            }

            // Takes YD from the row whose JZSJ is null.
            YD = Database.ExecuteScalar2("SELECT YD FROM YD WHERE JZSJ IS NULL", null) as string;
            #region 数据库版本号
            strSql = "select SJKBBH from XT_RJXX";
            // DataBaseVersion mirrors SJKBBH, the same column that UpdateDatabase advances.
            this.DataBaseVersion = int.Parse(Selvoza.Data.Database.Instance.ExecuteScalar2(strSql, null).ToString());
            #endregion 数据库版本号
        }

        //判断是否是新纳税人
        //如果为新纳税人就进行初始化操作
        public bool NeedInitialization()
        {
            //判断数据库是否存在，如果不存在拷贝一份空数据库
            string dbPath = Path.Combine(ApplicationManager.DataDirectory, @"DB_KP.mdb");
            // DB_KP0.mdb serves as the empty template. Copying it when DB_KP.mdb is missing means
            // a first run always reports that initialization is needed.
            string dbPathCopy = Path.Combine(ApplicationManager.DataDirectory, @"DB_KP0.mdb");
            if (!File.Exists(dbPath))
            {
                File.Copy(dbPathCopy, dbPath, true);
                return true;
            }


            // Both counts come from Database.ExecuteScalar called with a table name. The database
            // counts as new only when both parse to 0.
            int kpzhCnt = int.Parse(Database.ExecuteScalar("KPZH").ToString());
            int kprCnt = int.Parse(Database.ExecuteScalar("KPR").ToString());
            if (kpzhCnt == 0 && kprCnt == 0)
            {
                return true;
            }

            string strSql = "select NSRSBM from KPZH";
            object objNSRSBM = Database.Instance.ExecuteScalar2(strSql, null);
            // Preloads NSRSBM from KPZH, so IsShenjCustom and the SysConfig.xml lookups can use it
            // before LoadKPZH runs.
            if (objNSRSBM != null && objNSRSBM != System.DBNull.Value)
                NSRSBM = objNSRSBM.ToString();

            return false;
        }

        /// <summary>
        /// 　开票月变化时触发
        /// </summary>
        public event EventHandler OnYM;
        /// <summary>
        /// 触发开票月变化事件
        /// </summary>
        public void TrigYMEvent(string ymdm)
        {
            // The month code is passed as the sender argument, with null event data.
            if (this.OnYM != null) OnYM(ymdm, null);
        }


        /// <summary>
        /// 　带有Exception参数的系统异常变化时触发
        /// </summary>
        public event EventHandler OnSysOccurError;
        /// <summary>
        /// 触发系统异常信息
        /// </summary>
        public void TrigSysOccurErrorEvent(TypeSystemError sysError)
        {
            // Same pattern: the TypeSystemError value travels as the sender.
            if (this.OnSysOccurError != null) OnSysOccurError(sysError, null);
        }

        /// <summary>
        /// Created empty here and exposed only through HashtableJsYmgrant; nothing in this class
        /// adds entries.
        /// </summary>
        private Hashtable hashtableJsYmgrant = new Hashtable();
        /// <summary>
        /// Stays null until HashtabkeSysExceps first runs, which separates "not loaded yet" from
        /// "loaded but empty".
        /// </summary>
        private Hashtable hashtabkeSysExcepInfos;

        public Hashtable HashtableJsYmgrant
        {
            get { return this.hashtableJsYmgrant; }
        }

        /// <summary>
        /// 税控异常信息
        /// </summary>
        public Hashtable HashtabkeSysExceps
        {
            get
            {
                if (this.hashtabkeSysExcepInfos == null)
                {
                    this.hashtabkeSysExcepInfos = new Hashtable();
                    if (File.Exists(ApplicationManager.SysExcepConfigFilePath))
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        // With XmlResolver set to null, external DTDs and entities named in the
                        // file are not fetched.
                        xmlDoc.XmlResolver = null;
                        xmlDoc.Load(ApplicationManager.SysExcepConfigFilePath);
                        XmlNode root = xmlDoc.DocumentElement;
                        // Each first-level element is a group, and LoadExcepInfos turns its
                        // children into keys. Example: <Root><Card><E01>text</E01></Card></Root>
                        // gives key "Card_E01" with value "text".
                        XmlNodeList fts = root.ChildNodes;   //一级子标签
                        if (fts != null && fts.Count > 0)
                        {
                            foreach (XmlNode ft in fts)
                            {
                                LoadExcepInfos(ft);
                            }
                        }
                    }
                }
                return this.hashtabkeSysExcepInfos;
            }
        }

        /// <summary>
        /// 根据配置文件加载异常信息
        /// </summary>
        /// <param name="childNode">节点</param>
        private void LoadExcepInfos(XmlNode childNode)
        {
            string pNodeName = childNode.Name;

            XmlNodeList cNodes = childNode.ChildNodes;
            if (cNodes != null && cNodes.Count > 0)
            {
                string key, val;
                foreach (XmlNode node in cNodes)
                {
                    key = string.Format("{0}_{1}", pNodeName, node.Name);
                    // For duplicate keys the first occurrence wins; later ones are ignored without
                    // error.
                    if (!this.hashtabkeSysExcepInfos.ContainsKey(key))
                    {
                        // InnerText also includes the text of any nested elements.
                        val = node.InnerText;
                        this.hashtabkeSysExcepInfos.Add(key, val);
                    }
                }
            }
        }

        /// <summary>
        /// 通过键获取相应信息
        /// </summary>
        /// <param name="key">键</param>
        /// <returns>异常信息</returns>
        public string FindExcepInfosByKey(string key)
        {
            // Unknown keys return an empty string instead of throwing, so callers cannot tell a
            // missing entry from an empty one.
            if (this.HashtabkeSysExceps.ContainsKey(key))
                return this.HashtabkeSysExceps[key].ToString();
            return string.Empty;
        }

        /// <summary>
        /// 检测软件类型对应的数据库并升级
        /// </summary>
        public void UpdateDatabase()
        {
            // Without the installer DLL in the root folder, no upgrade is attempted.
            string dllPath = Path.Combine(RootDirectory, "Selvoza.Ralnevio.Installer.dll");
            if (!File.Exists(dllPath)) return;
            // -1 means no version is known. It stays -1 when XT_RJXX has no row or the query
            // throws, so every listed script counts as newer and is applied. A row whose SJKBBH is
            // null counts as version 0.
            int srcSJKBBH = -1;
            string strSql;
            bool hasVersion = false;
            strSql = "SELECT SJKBBH FROM XT_RJXX";
            try
            {
                OleDbDataReader reader = Database.ExecuteReader(strSql);
                if (reader.Read())
                {
                    hasVersion = true;
                    object objSjkbbh = reader["SJKBBH"];
                    if (objSjkbbh != DBNull.Value)
                        srcSJKBBH = StaticLib.ToInt("" + objSjkbbh);
                    else
                        srcSJKBBH = 0;
                }
                reader.Close();
            }
            catch (Exception)
            {
            }

            // Only the assembly's embedded resources are used: SQLFileList.xml lists Row elements
            // with XH and FILENAME attributes, and each FILENAME names a script resource.
            Assembly asmUpdate = Assembly.LoadFile(dllPath);
            XmlDocument doc = new XmlDocument();
            doc.Load(asmUpdate.GetManifestResourceStream(
                      "Selvoza.Ralnevio.Installer.Update.SQLFileList.xml"));

            XmlNodeList rows = doc.DocumentElement.SelectNodes("/SQLFileList/Row");
            bool bNeedUpdate = false;
            // Rows are handled in document order, and srcSJKBBH moves up to each applied XH, so a
            // row whose XH is not above the last applied one is skipped. Example: a database at 3
            // with rows XH 1 to 5 runs scripts 4 and then 5.
            foreach (XmlNode row in rows)
            {
                int currSJKBBH = StaticLib.ToInt(row.Attributes["XH"].Value);
                if (currSJKBBH > srcSJKBBH)
                {
                    ArrayList sqlList = new ArrayList();
                    Stream stream = asmUpdate.GetManifestResourceStream(
                        "Selvoza.Ralnevio.Installer.Update.Files." + row.Attributes["FILENAME"].Value);
                    StreamReader sr = new StreamReader(stream, Encoding.Default);
                    // Splits the script text into separate statements; GetAccessSQLS describes the
                    // split rules.
                    GetAccessSQLS(sr.ReadToEnd(),sqlList);

                    #region 数据库备份
                    // The backup is taken once per call, just before the first script runs.
                    // DB_KP.mdb is copied into DBUpdate, zipped to DB_KP.zip, and the unzipped
                    // copy is then deleted.
                    if (!bNeedUpdate)               //首次升级前备份
                    {
                        ArrayList fileList = new ArrayList();
                        string strBackupPath = Path.Combine(RootDirectory, "DBUpdate");
                        if (!Directory.Exists(strBackupPath))
                            Directory.CreateDirectory(strBackupPath);
                        string strBackup = Path.Combine(strBackupPath, "DB_KP.mdb");
                        File.Copy(Path.Combine(DataDirectory, "DB_KP.mdb"), strBackup, true);
                        fileList.Add(strBackup);

                        string zipPath = Path.Combine(strBackupPath, "DB_KP.zip");
                        ZipUtility.ZipFiles(fileList, zipPath);
                        File.Delete(strBackup);
                    }
                    #endregion

                    // The version statement is appended to the script's own list, so it runs in
                    // the same ExecuteNonQuery call as that script's statements.
                    srcSJKBBH = currSJKBBH;
                    // An UPDATE is used when a version row exists and an INSERT with ID 0
                    // otherwise; only version 7 also stamps GXRQ with NOW().
                    if (hasVersion)
                        if (srcSJKBBH == 7)
                            strSql = "UPDATE XT_RJXX SET SJKBBH=" + srcSJKBBH.ToString() + ", GXRQ = NOW()";
                        else
                            strSql = "UPDATE XT_RJXX SET SJKBBH=" + srcSJKBBH.ToString();
                    else
                        if (srcSJKBBH == 7)
                            strSql = "INSERT INTO XT_RJXX(ID, SJKBBH, GXRQ) VALUES(0, " + srcSJKBBH + ", NOW())";
                        else
                            strSql = "INSERT INTO XT_RJXX(ID, SJKBBH) VALUES(0, " + srcSJKBBH + ")";
                    sqlList.Add(strSql);
                    Database.Instance.ExecuteNonQuery(sqlList);
                    // After the first INSERT a version row exists, so later rows in this loop use
                    // UPDATE.
                    hasVersion = true;
                    bNeedUpdate = true;
                }
            }
        }
        //取得数据库脚本中的SQL语句集合
        //sqlString 脚本文件的内容
        //sqlList SQL语句集合
        private void GetAccessSQLS(string sqlString, ArrayList sqlList)
        {
            // A statement ends at a line equal to GO in any case, or at a line ending in a
            // semicolon. Example: the lines "CREATE TABLE T (" and "ID INT);" give one entry
            // holding both lines. Text after the last terminator is not added.
            StringReader sr = new StringReader(sqlString);
            StringWriter sw = new StringWriter();
            while (sr.Peek() > -1)
            {
                // Each line is trimmed on both sides, so indentation is lost, but WriteLine keeps
                // the line breaks between lines.
                string line = sr.ReadLine().TrimEnd().TrimStart();
                if (line.Length == 0)   // 空行跳过
                    continue;

                //如果是提示行，则跳过
                if (line.Length > 1)
                    if (line.Substring(0, 2) == "/*")
                        continue;

                if (line.ToLower() != "go")
                    sw.WriteLine(line);

                //遇到GO结束符，则创建执行脚本，并清空
                if (line.ToLower() == "go" || line[line.Length - 1] == ';')
                {
                    // Hands over the gathered text and starts a fresh writer for the next
                    // statement.
                    sqlList.Add(sw.ToString());
                    sw.Close();
                    sw = new StringWriter();
                }
            }
            sw.Close();
            sr.Close();
        }

        /// <summary>
        /// 是否为地税发票种类
        /// </summary>
        public bool BDiShui
        {
            // Set by LoadKPZH from DM_KPZL.GSDS for the current KPZLID.
            get { return this.bDiShui; }
            set { this.bDiShui = value; }
        }

        #region 发票纸尺寸
        public float DefaultPaperSizeHeight
        {
            get 
            {
                //1国税统一小票
                //2国税统一大票
                //3地税统一小票
                //4地税统一大票
                //5交通运输
                //6二手车发票
                //7通行费二联票
                //8国税统一小票普通发票卷式
                string mid = KPZLID.ToString();
                // KPZLID 2, 4 and 8 give 139.7, and 6 and 9 give 304.8. 7 and every unlisted id
                // give 177.8, so KPZLID 7 ends up at 177.8 by 150.6 together with the width
                // getter.
                if (mid == "4" || mid == "2" || mid == "8")
                    return FPSanL_HEIGHT;
                else if (mid == "6"||mid=="9")
                    return FPWuL_HEIGHT;
                else if (mid == "7")
                    return FPSiL_HEIGHT;
                else
                    return FPSiL_HEIGHT;
            }
        }

        public float DefaultPaperSizeWidth
        {
            get
            {
                
                //1国税统一小票
                //2国税统一大票
                //3地税统一小票
                //4地税统一大票
                //5交通运输
                //6二手车发票
                //7通行费二联票
                //8国税统一小票普通发票卷式
                string mid = KPZLID.ToString();
                // Same grouping as the height, except that 7 takes FPErL_WIDTH (150.6) while
                // unlisted ids such as 1, 3 or 5 take 241.
                if (mid == "4" || mid == "2" || mid == "8")
                    return FPSanL_WIDTH;
                else if (mid == "6" || mid == "9")
                    return FPWuL_WIDTH;
                else if (mid == "7")
                    return FPErL_WIDTH;
                else
                    return FPSiL_WIDTH;
            }
        }
        /// <summary>
        /// 页面左边距
        /// </summary>
        public float PrinterLeftMargin
        {
            // Plain stored values; this class only sets them and reads them back through these
            // accessors.
            get { return this.printLeftMargin; }
            set { this.printLeftMargin = value; }
        }
        /// <summary>
        /// 页面上边距
        /// </summary>
        public float PrinterTopMargin
        {
            get { return this.printTopMargin; }
            set { this.printTopMargin = value; }
        }

        /// <summary>
        /// 打印机名
        /// </summary>
        public string PrinterName
        {
            get { return this.printName; }
            set { this.printName = value; }
        }
        /// <summary>
        /// 当前纸张名称（根据KPZLID确定）
        /// </summary>
        public string PaperName
        {
            get
            {
                //1国税统一小票
                //2国税统一大票
                //3地税统一小票
                //4地税统一大票
                //5交通运输
                //6二手车发票
                //7通行费二联票
                //8国税统一小票普通发票卷式
                string mid = KPZLID.ToString();
                // Uses the same grouping as the size getters, so the name matches the default
                // size.
                if (mid == "4" || mid == "2" || mid == "8")
                    return "发票小";
                else if (mid == "6" || mid == "9")
                    return "发票五联";
                else if (mid == "7")
                    return "发票二联";
                else
                    return "发票大";
            }
        }
        /// <summary>
        /// 发票高度
        /// </summary>
        public float CurrentFPSizeHeight
        {
            get
            {
                // Zero marks the size as unset: the default for the current KPZLID is copied in on
                // first read and then kept, so a later KPZLID change takes effect only through
                // LoadKPZH's reset. Setting 0 makes the next read return the default again.
                if (this.fpSizeHeight == 0)
                {
                    this.fpSizeHeight = this.DefaultPaperSizeHeight;
                }
                return this.fpSizeHeight;
            }
            set { this.fpSizeHeight = value; }
        }
        /// <summary>
        /// 发票宽度
        /// </summary>
        public float CurrentFPSizeWidth
        {
            get
            {
                if (this.fpSizeWidth == 0)
                {
                    this.fpSizeWidth = this.DefaultPaperSizeWidth;
                }
                return this.fpSizeWidth;
            }
            set { this.fpSizeWidth = value; }
        }
        #endregion
        /// <summary>
        /// 计算月度开票起始时间和月度开票截至时间
        /// </summary>
        /// <param name="yd">yyyyMM</param>
        /// <param name="ydfjsj">日期</param>
        /// <returns></returns>
        public DateTime[] CountYDKSSJAndYDJSSJ(string yd, string ydfjsj)
        {
            // yd must begin with four year digits and two month digits. ydfjsj must be "day
            // HH:mm:ss" with one space before the time. Element 0 of the result is the start and
            // element 1 the end.
            DateTime ydKSSJ;
            DateTime ydJSSJ;
            int yyyy = int.Parse(yd.Substring(0, 4));
            int MM = int.Parse(yd.Substring(4, 2));
            int dd;
            int HH;
            int mm;
            int ss;
            string timeYdfjsj = ydfjsj;
            string[] timeTemp;
            string[] timeTemp2;
            timeTemp = timeYdfjsj.Split(' ');
            dd = int.Parse(timeTemp[0]);
            string time = timeTemp[1];
            timeTemp2 = time.Split(':');
            HH = int.Parse(timeTemp2[0]);
            mm = int.Parse(timeTemp2[1]);
            ss = int.Parse(timeTemp2[2]);

            // Days 1 to 15: the period starts on that day of month yd and ends at the same day and
            // time one month later. Example: month 03 with ydfjsj "10 08:30:00" runs from day 10
            // of month 03 to day 10 of month 04, both at 08:30:00.
            if (dd <= 15 && dd != 0)
            {
                ydKSSJ = new DateTime(yyyy, MM, dd, HH, mm, ss);
                ydJSSJ = ydKSSJ.AddMonths(1);
            }
            else
            {
                // Day 0, or any day above 15: the period ends in month yd and starts about a month
                // earlier. For the end date, day 0 or a day past the end of the month is clamped
                // to the month's last day.
                int ddTemp = dd;
                if (dd == 0 || dd > DateTime.DaysInMonth(yyyy, MM))
                    ddTemp = DateTime.DaysInMonth(yyyy, MM);
                ydJSSJ = new DateTime(yyyy, MM, ddTemp, HH, mm, ss);
                // For day 0 in month 04, which has 30 days, the end is day 30, and the start is
                // day 1 minus one day, that is day 31 of month 03. Day 31 in month 04 also ends on
                // day 30, but starts on day 31 of month 03, clamped if that month is shorter. Day
                // 20 starts on day 20 of the previous month through AddMonths(-1).
                if (dd == 0)
                    ydKSSJ = ydJSSJ.AddDays(1 - ydJSSJ.Day).AddDays(-1);
                else if (dd > DateTime.DaysInMonth(yyyy, MM))
                    if (dd > DateTime.DaysInMonth(yyyy, MM - 1))
                        ydKSSJ = new DateTime(yyyy, MM - 1, DateTime.DaysInMonth(yyyy, MM - 1), HH, mm, ss);
                    else
                        ydKSSJ = new DateTime(yyyy, MM - 1, dd, HH, mm, ss);
                else
                    ydKSSJ = ydJSSJ.AddMonths(-1);
            }
            DateTime[] ksAndjs = new DateTime[2];
            ksAndjs[0] = ydKSSJ;
            ksAndjs[1] = ydJSSJ;
            return ksAndjs;
        }

        /// <summary>
        /// 获取地税的外资信息
        /// </summary>
        /// <param name="nsrsbm"></param>
        /// <returns></returns>
        public static string[] GetWZXXByDZBS(string nsrsbm)
        {
            string defaultGroup = string.Empty;
            // The Path value under this LocalMachine key is the base folder; an empty default here
            // means no file is read and null is returned.
            RegistryKey hklm = Registry.LocalMachine.OpenSubKey(@"Software\eTax@SH");
            if (hklm != null)
            {
                object result = hklm.GetValue("Path");
                if (result != null)
                {
                    defaultGroup = result.ToString();
                }
            }

            string configFilePath = string.Empty;
            if (defaultGroup != string.Empty)
            {
                // The file read is <Path>\DefaultGroup\<nsrsbm>\<nsrsbm>_Config.xml; if the folder
                // or file is missing, the method returns null.
                string nsrConfigDir = Path.Combine(defaultGroup, "DefaultGroup\\" + nsrsbm);
                if (Directory.Exists(nsrConfigDir))
                {
                    string file = Path.Combine(nsrConfigDir, nsrsbm + "_Config.xml");
                    if (File.Exists(file))
                    {
                        configFilePath = file;
                    }
                }
            }

            if (configFilePath != string.Empty)
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(configFilePath);

                XmlElement xmlRoot = xmlDoc.DocumentElement;
                XmlNode nodeWZDM = xmlRoot.SelectSingleNode("Wz/WZDM");
                XmlNode nodeWZMC = xmlRoot.SelectSingleNode("Wz/WZMC");

                // Returns data only when both Wz/WZDM and Wz/WZMC exist under the root; otherwise
                // the result is null.
                if (nodeWZDM != null && nodeWZMC != null)
                {
                    string[] wzxx = new string[2];
                    wzxx[0] = nodeWZDM.InnerText;
                    wzxx[1] = nodeWZMC.InnerText;
                    return wzxx;
                }
            }
            return null;
        }

        /// <summary>
        /// 通过XML文件获取外资信息
        /// </summary>
        /// <param name="nsrsbm">纳税人识别码</param>
        /// <returns>string[]为所获取的结果,0位是外资代码1位是外资名称</returns>
        public static string[] GetWZXXByWZXXXmlFile(string nsrsbm)
        {
            // The same six-character guard as IsShenjCustom; shorter or null input returns null
            // without opening the resource.
            if (nsrsbm == null || nsrsbm.Length < 6) return null;

            Stream stream = typeof(ApplicationManager).Assembly.GetManifestResourceStream("Selvoza.Data.WZXX.xml");
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(stream);

                XmlElement root = doc.DocumentElement;

                // First pass: the six-character NSRSBM prefix is matched against each FJ/Fjdm
                // entry's FJDM, and the first match supplies the WZDM.
                XmlNodeList FJs = root.SelectNodes("FJ/Fjdm");
                string nsrQH = nsrsbm.Substring(0, 6);
                string wzdm = string.Empty;
                foreach (XmlNode fj in FJs)
                {
                    if (fj.SelectSingleNode("FJDM").InnerText.Equals(nsrQH))
                    {
                        wzdm = fj.SelectSingleNode("WZDM").InnerText;
                        break;
                    }
                }

                // Second pass: the name for that WZDM is looked up under WZH/Wz. With an unmatched
                // prefix both passes use an empty code, so the result is an empty code, and its
                // name is empty unless some Wz entry has an empty WZDM.
                XmlNodeList WZs = root.SelectNodes("WZH/Wz");

                string wzmc = string.Empty;
                foreach (XmlNode wz in WZs)
                {
                    if (wz.SelectSingleNode("WZDM").InnerText.Equals(wzdm))
                    {
                        wzmc = wz.SelectSingleNode("WZMC").InnerText;
                        break;
                    }
                }

                return new string[] { wzdm, wzmc };
            }
            finally
            {
                // The resource stream is disposed even when an entry lacks an FJDM, WZDM or WZMC
                // child and the InnerText access throws.
                if (stream != null) stream.Dispose();
            }
        }

        /// <summary>
        /// 获取所有的外资信息
        /// </summary>
        /// <returns>string[]为所获取的结果,0位是外资代码1位是外资名称</returns>
        public static ArrayList GetAllWzxx()
        {
            using (Stream stream = typeof(ApplicationManager).Assembly.GetManifestResourceStream("Selvoza.Data.WZXX.xml"))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(stream);

                XmlElement root = doc.DocumentElement;

                // Every WZH/Wz entry becomes a two-element array {WZDM, WZMC}, kept in document
                // order.
                XmlNodeList WZs = root.SelectNodes("WZH/Wz");

                ArrayList result = new ArrayList(WZs.Count);
                string wzdm, wzmc;
                string[] wzxx;
                foreach (XmlNode wz in WZs)
                {
                    wzdm = wz.SelectSingleNode("WZDM").InnerText;
                    wzmc = wz.SelectSingleNode("WZMC").InnerText;
                    wzxx = new string[] { wzdm, wzmc };
                    result.Add(wzxx);
                }
                return result;
            }
        }

        /// <summary>
        /// 从配置文件中读取外资信息
        /// </summary>
        /// <returns>string[]为所获取的结果,0位是外资代码1位是外资名称</returns>
        public string[] GetWzxxInfoByConfigFile()
        {
            // The path embeds NSRSBM, so NSRSBM should be loaded first; a null NSRSBM gives the
            // path "Wz/NSRSBM_/WZDM".
            string wzdm = OptionXmlUtil.GetNodeValue(SysConfigFilePath, "Wz/NSRSBM_" + this.NSRSBM + "/WZDM");
            string wzmc = OptionXmlUtil.GetNodeValue(SysConfigFilePath, "Wz/NSRSBM_" + this.NSRSBM + "/WZMC");
            // Both halves must be present; if either comes back null the result is null, which
            // IsShenjCustom treats as having no config entry.
            if (wzdm != null && wzmc != null)
            {
                return new string[] { wzdm, wzmc };
            }
            else
                return null;
        }

        /// <summary>
        /// 外资信息保存到配置文件
        /// </summary>
        /// <param name="wzxx">string[]为所获取的结果,0位是外资代码1位是外资名称；null表示不是外资企业，删除外资信息</param>
        public void SaveWzxxInfoToConfigFile(string[] wzxx)
        {
            // Null removes the whole per-NSRSBM node. An array shorter than two changes nothing,
            // and elements past the second are ignored.
            if (wzxx == null)
            {
                OptionXmlUtil.RemoveNode(SysConfigFilePath, "Wz/NSRSBM_" + this.NSRSBM);
                return;
            }
            if (wzxx.Length < 2) return;

            string wzdm = wzxx[0];
            OptionXmlUtil.SetNodeValue(SysConfigFilePath, "Wz/NSRSBM_" + this.NSRSBM + "/WZDM", wzdm);
            string wzmc = wzxx[1];
            OptionXmlUtil.SetNodeValue(SysConfigFilePath, "Wz/NSRSBM_" + this.NSRSBM + "/WZMC", wzmc);
        }

        #region 私有字段

        /// <summary>
        /// Set from GSDS in LoadKPZH and exposed as BDiShui.
        /// </summary>
        private bool bDiShui = false;

        private float printLeftMargin;    //纸张左边距
        private float printTopMargin;     //纸张上边距
        private string printName;         //打印机名称
        /// <summary>
        /// Zero means the DefaultPaperSize getters are used; LoadKPZH resets both sizes to zero
        /// when KPZLID changes.
        /// </summary>
        private float fpSizeHeight = 0;
        private float fpSizeWidth = 0;
        #endregion
        #region 发票状态
        public readonly string FAPZT_SHUR = "1";
        public readonly string FAPZT_SAVED = "2";
        public readonly string FAPZT_PRINTED = "3";
        #endregion
        #region 限额管理
        /// <summary>
        /// Null until HashPara is first read, which then fills it from appSettings.
        /// </summary>
        private Hashtable hashPara = null;
        #endregion
    }
}
