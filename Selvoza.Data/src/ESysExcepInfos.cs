/*
 * Lists the system's exception kinds, grouped by screen or module. No member has an explicit
 * value, so the first is 0 and each later one is one more than the member before it.
 */
namespace Selvoza.Data
{
    /// <summary>
    /// 系统异常枚举
    /// </summary>
    public enum ESysExcepInfos
    {
        //主界面——初始化
        CSH_SetDqsj_Excep, //设置当前时间异常
        CSH_AddNewKpr_Excep,//新增开票人异常
        CSH_AddNewFpb_Excep,//新增新发票部异常
        CSH_Commit_Excep,//提交事务异常
        CSH_UnKnown_Excep,//其他异常
        //税证参数设置
        SZ_SetNSRMCAndSBM_Excep,
        /// <summary>
        /// The five CSH members above take 0 to 4, so this second SZ member is 6.
        /// </summary>
        SZ_SetHYFLAndKPZL_Excep,
        SZ_SetQyxx_Excep,
        SZ_AddKpr_Excep,//新增开票人
        SZ_DeleteKpr_Excep,//删除开票人
        SZ_ModifyKpr_Excep,//修改开票人
        SZ_SetMMBH_Excep,//设置密码保护
        SZ_AddJs_Excep,
        SZ_DeleteJs_Excep,
        SZ_ModifyJsmc_Excep,
        SZ_SaveJsqx_Excep,
        SZ_AddHpxm_Excep,
        SZ_ModifyHpxm_Excep,
        SZ_DeleteHpxm_Excep,
        SZ_AddKh_Excep,
        SZ_ModifyKh_Excep,
        SZ_DeleteKh_Excep,
        SZ_UpdateDqkpzl_Excep,
        SZ_SetDyj_Excep,
        SZ_UpdatePass_Excep,
        //发票录入
        FPLG_LGNewFpb_Excep,
        FPLG_SCFpb_Excep,
        FPLG_XGFpb_Excep,

        //发票库存
        PFKC_FPBJS_Excep,
        FPKC_FPBJieS_Excep,
        FPKC_FPBQY_Excep,
        FPKC_FPBTingY_Excep,
        FPKC_FPBSC_Excep,

        //异商交
        YSJX_YSFP_Excep,
        YSJX_JXFP_Excep,
        YSJX_SCYSFP_Excep,
        YSJX_SCJXFP_Excep,

        //月结转
        YJZ_YDJZ_Excep,

        //与税务交互之一：一户通
        YHT_YDHT_Excep,

        //数据收取
        SJQL_SJQL_Excep,

        //各模块按名称查找的异常信息
        ADD_FAIL,
        /// <summary>
        /// ADD_FAIL is 40, following the 40 grouped members above; adding or moving any member
        /// before it shifts this value and every later one.
        /// </summary>
        AddRow,
        ApplicationManager_保存权限出现异常,
        ApplicationManager_删除角色出现异常,
        ApplicationManager_增加角色出现异常,
        ApplicationManager_编辑角色出现异常,
        Begin_DataHandlerExcep,
        DEL_FAIL,
        EConnDBErr,
        /// <summary>
        /// Under this implicit numbering its value is 49, not the number in its name.
        /// </summary>
        ESysExcepInfos36,
        Exep_DeleteError,
        Exep_InsertError,
        Exep_UpdateError,
        KPRWTSZERR,
        SAVE_FAIL,
        Unknown,
        UploadException,
        修改开票人失败,
        停用发票,
        删除开票人失败,
        卡口日志写表出错,
        启用发票,
        数据入库异常,
        数据库异常,
        新增开票人失败,
        月度回退失败,
        /// <summary>
        /// The last member, with value 66, giving 67 members in all.
        /// </summary>
        月结转失败,
    }
}
