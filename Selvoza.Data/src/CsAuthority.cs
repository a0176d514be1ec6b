using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;

namespace Selvoza.Data
{
    /// <summary>
    /// 模块权限设置
    /// </summary>
    public class TypeUserGrant
    {
        /// <summary>
        /// Module ids that are always granted to every role, whatever SQBZ holds in JS_YM, so these
        /// modules cannot be switched off per role.
        /// </summary>
        private int[] _specialYmid = { 11, 73, 74, 70, 96, 95 };
        private static TypeUserGrant _instance = null;
        private TypeUserGrant()
        {
        }
        /// <summary>
        /// Lazily created with no locking, so first access from two threads at once can build two
        /// instances.
        /// </summary>
        public static TypeUserGrant Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new TypeUserGrant();
                return _instance;
            }
        }

        private ApplicationManager Manager
        {
            get
            {
                return ApplicationManager.Instance;
            }
        }

        private System.Collections.Hashtable HashtableUserGrant = null;
        private object _userGrantJsid = null;

        /// <summary>
        /// 是否需要包含特殊模块确权
        /// </summary>
        /// <param name="ym"></param>
        /// <returns></returns>
        private bool IsMustIncludeGrant(TypeYMGrant ym)
        {
            bool isYes = false;

            foreach (int item in _specialYmid)
                if (item == ym.Ymid)
                {
                    isYes = true;
                    break;
                }

            return isYes;
        }

        /// <summary>
        /// Builds one TypeYMGrant per JS_YM row of the login role and stores the array in the
        /// shared cache. An empty result caches an empty array, so every module except none is then
        /// denied.
        /// </summary>
        private void LoadLoginUserGrants()
        {
            string strSql = "SELECT a.YMID, a.YMMC, a.MLBZ, a.MLYMID, b.SQBZ from DM_YM a, JS_YM b where a.YMID = b.YMID  and ";
            // Role 0 reads its module list from role 1's rows; its grants are then forced on
            // below, so it sees every module that role 1 lists, all enabled.
            if (Manager.LoginKPRJS == 0)
                strSql += "b.JSID = 1";
            else
                strSql += "b.JSID = " + Manager.LoginKPRJS;
            System.Data.DataSet dataSet = new DataSet();

            Database.Instance.LoadTable(dataSet, "JS_YM_GRANT", strSql, null);

            TypeYMGrant[] grants = new TypeYMGrant[(dataSet.Tables["JS_YM_GRANT"].Rows).Count];
            for (int n = 0; n < (dataSet.Tables["JS_YM_GRANT"].Rows).Count; n++)
            {
                System.Data.DataRow dataRow = dataSet.Tables["JS_YM_GRANT"].Rows[n];
                TypeYMGrant authority = new TypeYMGrant();
                // int.Parse throws on a null or non-numeric YMID, which aborts loading and leaves
                // nothing cached for the role.
                authority.Ymid = int.Parse(dataRow["YMID"].ToString());
                authority.Ymmc = dataRow["YMMC"].ToString();
                if (dataRow["MLBZ"] != System.DBNull.Value)
                    authority.Mlbz = short.Parse(dataRow["MLBZ"].ToString());
                if (dataRow["MLYMID"] != System.DBNull.Value)
                    authority.Mlymid = int.Parse(dataRow["MLYMID"].ToString());

                // Role 0 and the special modules are granted regardless of the stored SQBZ. When
                // SQBZ is null for any other role, Sqbz keeps its default 0 and the module is
                // denied.
                if (Manager.LoginKPRJS == 0 || IsMustIncludeGrant(authority))
                    authority.Sqbz = 1;
                else
                    if (dataRow["SQBZ"] != System.DBNull.Value)
                        authority.Sqbz = short.Parse(dataRow["SQBZ"].ToString());

                // Stores the actual login role, 0 included, not the role 1 used in the query.
                authority.Kprjsid = Manager.LoginKPRJS;

                // The QNMY edition leaves grants untouched. Otherwise a restricted edition always
                // denies the software update module, even for role 0 and even when the database
                // grants it.
                if (ApplicationManager.Instance.BoolQNMYVer)
                {
                }
                else
                    if (ApplicationManager.Instance.BoolSysLimitVer && authority.Ymid == (int)EAuthority.ruan_jian_geng_xin)
                        authority.Sqbz = 0;

                grants[n] = authority;
            }

            // Hashtable.Add throws if this role id is already cached, so this method must only run
            // when the cache lacks the key, as the indexer checks.
            Manager.HashtableJsYmgrant.Add(Manager.LoginKPRJS, grants);
        }
        /// <summary>
        /// Returns whether the logged-in role may use the module. Loads and caches the role's
        /// grants on first use; an id absent from the grants, or not granted, yields false.
        /// </summary>
        public bool this[EAuthority index]
        {
            get
            {
                // Grants are cached per role id in ApplicationManager, so the database is read at
                // most once for each role across all callers.
                if (!Manager.HashtableJsYmgrant.Contains(Manager.LoginKPRJS))
                    LoadLoginUserGrants();

                // This lookup is keyed only by module id and built for the current login role;
                // it is rebuilt from the HashtableJsYmgrant entry whenever the login role changes.
                if (HashtableUserGrant == null || !object.Equals(_userGrantJsid, Manager.LoginKPRJS))
                {
                    HashtableUserGrant = new System.Collections.Hashtable();
                    _userGrantJsid = Manager.LoginKPRJS;
                    TypeYMGrant[] ymGrants = (TypeYMGrant[])Manager.HashtableJsYmgrant[Manager.LoginKPRJS];
                    foreach (TypeYMGrant item in ymGrants)
                    {
                        // Only rows with Sqbz exactly 1 are granted; 0 or any other value counts
                        // as denied. A duplicate module id keeps its first entry.
                        if (item.Sqbz == 1)
                            if (!HashtableUserGrant.Contains(item.Ymid))
                                HashtableUserGrant.Add(item.Ymid, true);
                    }
                }

                bool isAuth = false;
                int ymid = (int)index;

                if (HashtableUserGrant.Contains(ymid))
                    isAuth = (bool)HashtableUserGrant[ymid];

                return isAuth;
            }
        }

        public bool this[int index]
        {
            get
            {
                return this[(EAuthority)index];
            }
        }
    }

    /// <summary>
    /// 模块权限数据结构
    /// </summary>
    public class TypeYMGrant
    {
        private int _ymid;
        private short _sqbz;
        private string _ymmc;
        private short _mlbz;
        private int _mlymid;
        private int _kprjsid;

        public TypeYMGrant()
        {
        }

        public int Ymid
        {
            get
            {
                return _ymid;
            }

            set
            {
                _ymid = value;
            }
        }

        public short Sqbz
        {
            get
            {
                return _sqbz;
            }

            set
            {
                _sqbz = value;
            }
        }

        public string Ymmc
        {
            get
            {
                return _ymmc;
            }

            set
            {
                _ymmc = value;
            }
        }

        public short Mlbz
        {
            get
            {
                return _mlbz;
            }

            set
            {
                _mlbz = value;
            }
        }

        public int Mlymid
        {
            get
            {
                return _mlymid;
            }

            set
            {
                _mlymid = value;
            }
        }

        public int Kprjsid
        {
            get
            {
                return _kprjsid;
            }

            set
            {
                _kprjsid = value;
            }
        }
    }

    /// <summary>
    /// Values are module ids matching DM_YM.YMID; explicit values start each group and the rest
    /// count up by one, e.g. ruan_jian_geng_xin is 110 + 1 = 111. Inserting a member in the middle
    /// shifts every later id in that group.
    /// </summary>
    public enum EAuthority
    {
        /// <summary>
        /// 查看本人开发票金额信息
        /// </summary>
        cha_san_shu_ju = 1,
        /// <summary>
        /// 查看本人开票记录
        /// </summary>
        kan_ben_ren_kai_piao_ji_lu,
        /// <summary>
        /// 查看本级及下级开票记录
        /// </summary>
        cha_kan_ben_ji_kai_piao_ji_lu,
        /// <summary>
        /// 查看所有开票记录
        /// </summary>
        cha_kan_suo_you_kai_piao_ji_lu,
        /// <summary>
        /// 开票
        /// </summary>
        kai_piao = 10,
        /// <summary>
        /// 正常开票
        /// </summary>
        zheng_chang_kai_piao,
        /// <summary>
        /// 发票重打
        /// </summary>
        fa_piao_chong_da,
        /// <summary>
        /// 发票作废
        /// </summary>
        fa_piao_zuo_fei,
        /// <summary>
        /// 开退票
        /// </summary>
        kai_tui_piao,
        /// <summary>
        /// 启用发票部
        /// </summary>
        qi_yong_fa_piao_bu,
        /// <summary>
        /// 发票管理
        /// </summary>
        fa_piao_guan_li = 20,
        /// <summary>
        /// 发票购票录入
        /// </summary>
        fa_piao_gou_piao_lu_ru,
        /// <summary>
        /// 购票记录修改
        /// </summary>
        gou_piao_ji_lu_xiu_gai,
        /// <summary>
        /// 购票分配
        /// </summary>
        gou_piao_fen_pei,
        /// <summary>
        /// 分级发票入库录入
        /// </summary>
        fen_ji_fa_piao_ru_ku_lu_ru,
        /// <summary>
        /// 发票部校验加锁
        /// </summary>
        fa_piao_bu_jiao_yan_jia_suo,
        /// <summary>
        /// 发票部解锁
        /// </summary>
        fa_piao_bu_jie_suo,
        /// <summary>
        /// 分级发票商交
        /// </summary>
        fen_ji_fa_piao_shang_jiao,
        /// <summary>
        /// 异市发票登记
        /// </summary>
        yi_shi_fa_piao_deng_ji,
        /// <summary>
        /// 胶小发票登记
        /// </summary>
        jiao_xiao_fa_piao_deng_ji,
        /// <summary>
        /// 月结转
        /// </summary>
        yue_jie_zhuan,
        /// <summary>
        /// 数据收发
        /// </summary>
        shu_ju_shou_fa = 40,
        /// <summary>
        /// 接收税务机关数据
        /// </summary>
        jie_shou_shui_wu_ji_guan_shu_ju,
        /// <summary>
        /// 发送数据给税务机关
        /// </summary>
        fa_shu_ju_gei_shui_wu_ji_guan,
        /// <summary>
        /// 收取和订核购票数据
        /// </summary>
        shou_qu_he_ding_he_gou_piao_shu_ju,
        /// <summary>
        /// 发送申报数据
        /// </summary>
        fa_song_shen_bao_shu_ju,
        /// <summary>
        /// 收取申报回执
        /// </summary>
        shou_qu_shen_bao_hui_zhi,
        /// <summary>
        /// 发送数据给分级
        /// </summary>
        fa_shu_ju_gei_fen_ji,
        /// <summary>
        /// 接收主级数据
        /// </summary>
        jie_shou_zhu_ji_shu_ju,
        /// <summary>
        /// 发送数据给主级
        /// </summary>
        fa_shu_ju_gei_zhu_ji,
        /// <summary>
        /// 接收分级数据
        /// </summary>
        jie_shou_fen_ji_shu_ju,
        /// <summary>
        /// 收发记录
        /// </summary>
        shou_fa_ji_lu,
        /// <summary>
        /// 发送数据给etax税盘
        /// </summary>
        fa_shu_ju_gei_etax_sh,
        /// <summary>
        /// 发申报给etax税盘
        /// </summary>
        fa_shen_bao_gei_etax_sh,
        /// <summary>
        /// 发票信息
        /// </summary>
        fa_piao_xin_xi = 60,
        /// <summary>
        /// 当日开票
        /// </summary>
        dang_ri_kai_piao,
        /// <summary>
        /// 本月开票
        /// </summary>
        ben_yue_kai_piao,
        /// <summary>
        /// 上月开票
        /// </summary>
        shang_yue_kai_piao,
        /// <summary>
        /// 三个月内开票
        /// </summary>
        san_ge_yue_nei_kai_piao,
        /// <summary>
        /// 开票查询
        /// </summary>
        kai_piao_cha_xun,
        /// <summary>
        /// 开票统计
        /// </summary>
        kai_piao_tong_ji,
        /// <summary>
        /// 退票记录
        /// </summary>
        tui_piao_ji_lu,
        /// <summary>
        /// 废票记录
        /// </summary>
        fei_piao_ji_lu,
        /// <summary>
        /// 购票记录
        /// </summary>
        gou_piao_ji_lu,
        /// <summary>
        /// 发票库存
        /// </summary>
        fa_piao_ku_cun,
        /// <summary>
        /// 异市发票
        /// </summary>
        yi_shi_fa_piao,
        /// <summary>
        /// 商交发票
        /// </summary>
        shang_jiao_fa_piao,
        /// <summary>
        /// 货品货项目
        /// </summary>
        huo_pin_huo_xiang_mu,
        /// <summary>
        /// 客户
        /// </summary>
        ke_hu,
        /// <summary>
        /// 设置
        /// </summary>
        she_zhi = 90,
        /// <summary>
        /// 基本设置
        /// </summary>
        ji_ben_she_zhi,
        /// <summary>
        /// 增设开票机
        /// </summary>
        zeng_she_kai_piao_ji,
        /// <summary>
        /// 开票人设置
        /// </summary>
        kai_piao_ren_she_zhi,
        /// <summary>
        /// 角色权限设置
        /// </summary>
        jiao_se_quan_xian_she_zhi,
        /// <summary>
        /// 货品设置
        /// </summary>
        huo_pin_she_zhi,
        /// <summary>
        /// 客户信息设置
        /// </summary>
        ke_hu_xin_xi_she_zhi,
        /// <summary>
        /// 商户信息设置
        /// </summary>
        shang_hu_xin_xi_she_zhi,
        /// <summary>
        /// 合订信息
        /// </summary>
        he_ding_xin_xi,
        /// <summary>
        /// 更换开票种类
        /// </summary>
        geng_huan_kai_piao_zhong_lei,
        /// <summary>
        /// 工具
        /// </summary>
        gong_ju = 110,
        /// <summary>
        /// 软件更新
        /// </summary>
        ruan_jian_geng_xin,
        /// <summary>
        /// 数据备份
        /// </summary>
        shu_ju_bei_fen,
        /// <summary>
        /// 数据恢复
        /// </summary>
        shu_ju_hui_fu,
        /// <summary>
        /// 查看业务日期
        /// </summary>
        cha_kan_ye_wu_ri_qi,
        /// <summary>
        /// 特殊退票
        /// </summary>
        te_shu_tui_piao,

        /// <summary>
        /// 导入数据
        /// </summary>
        dao_ru_pi_da_shu_ju,
        /// <summary>
        /// 批量对账
        /// </summary>
        pi_liang_da_piao,
        /// <summary>
        /// 发票库流水
        /// </summary>
        fa_piao_ku_liu_shui,
        /// <summary>
        /// 数据导出
        /// </summary>
        shu_ju_dao_chu,
        /// <summary>
        /// 批量删除
        /// </summary>
        pi_liang_shan_chu,

        //设置窗口各页面（依次为基本设置……更换开票种类）
        QX001 = ji_ben_she_zhi,
        QX002 = zeng_she_kai_piao_ji,
        QX003 = kai_piao_ren_she_zhi,
        QX004 = jiao_se_quan_xian_she_zhi,
        QX005 = huo_pin_she_zhi,
        QX006 = ke_hu_xin_xi_she_zhi,
        QX007 = shang_hu_xin_xi_she_zhi,
        QX008 = he_ding_xin_xi,
        QX009 = geng_huan_kai_piao_zhong_lei,
        //主页各模块的操作
        领用发票操作 = fa_piao_gou_piao_lu_ru,
        修改删除领用发票 = gou_piao_ji_lu_xiu_gai,
        主页_发票库存_发票簿加锁 = fa_piao_bu_jiao_yan_jia_suo,
        主页_发票库存_发票簿解锁 = fa_piao_bu_jie_suo,
        EAuthPZGL = yi_shi_fa_piao_deng_ji,
        USER_FPJX = jiao_xiao_fa_piao_deng_ji,
    }
}
