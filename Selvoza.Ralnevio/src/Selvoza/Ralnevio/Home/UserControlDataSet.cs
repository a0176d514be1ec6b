/*
 * Holds the OLE DB adapters, commands and typed DataSetFpgl for the invoice tables of a Jet
 * database, and runs the operations that change an invoice book's state: enabling and disabling
 * it, writing its flow record, running transactional batches, and totalling a month's issued
 * invoices. The designer-built adapters fill the typed dataset. The hand-written methods either
 * open their own connection from database.ConnectionString or go through the shared Database
 * singleton. After each write, a KPLog entry goes to Database.WriteSqlLog, with NOW and parameter
 * placeholders replaced by literal values so the logged SQL needs no context. StartNewFPB and
 * StopFPB both finish by calling InsertFPBFlow, and callers usually reach the class through the
 * lazily created Instance.
 */
using System;
using System.Data;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Globalization;
using Selvoza.Ralnevio.Data;

namespace Selvoza.Ralnevio.Home
{
    /// <summary>
    /// 签发单数据操作类
    /// </summary>
    public class UserControlDataSet : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// UserControlDataSet 单例对象
        /// </summary>
        private static UserControlDataSet instance = null;

        /// <summary>
        /// Application 管理器对象
        /// </summary>

        private Selvoza.Data.ApplicationManager manager
        {
            // Reads the shared manager each time rather than caching it, so it always reflects
            // ApplicationManager.Instance.
            get { return Selvoza.Data.ApplicationManager.Instance; }
        }
        /// <summary>
        /// DataBase 数据库对象
        /// </summary>
        private Selvoza.Data.Database database
        {
            // Supplies the connection string for ExecuteScalar and ExecuteSql, and runs the
            // unparameterised statements of the other methods.
            get { return Selvoza.Data.Database.Instance; }
        }

        /// <summary>
        /// Adapters with Select, Insert, Update and Delete commands can write DataSet changes back;
        /// those with only a SelectCommand (GPJL, FPBLGXXB, FPBKCB, KPJL, TPJL) can only fill.
        /// </summary>
        public System.Data.OleDb.OleDbDataAdapter oleDbDataAdapterDM_KPZL;
        protected System.Data.OleDb.OleDbCommand oleDbDeleteCommandDM_KPZL;
        /// <summary>
        /// Designer connection shared by the DM_KPZL, FPB_TZ, FPB_LS, FP_TZ and GPJL commands; the
        /// hand-written methods below do not use it.
        /// </summary>
        private System.Data.OleDb.OleDbConnection oleDbConnectionFpgl;
        protected System.Data.OleDb.OleDbCommand oleDbInsertCommandDM_KPZL;
        protected System.Data.OleDb.OleDbCommand oleDbSelectCommandDM_KPZL;
        protected System.Data.OleDb.OleDbCommand oleDbUpdateCommandDM_KPZL;
        public System.Data.OleDb.OleDbDataAdapter oleDbDataAdapterFPB_LG;
        public DataSetFpgl dataSetFpgl1;
        public System.Data.OleDb.OleDbDataAdapter oleDbDataAdapterFPB_TZ;
        protected System.Data.OleDb.OleDbCommand oleDbDeleteCommandFPB_TZ;
        protected System.Data.OleDb.OleDbCommand oleDbInsertCommandFPB_TZ;
        protected System.Data.OleDb.OleDbCommand oleDbSelectCommandFPB_TZ;
        protected System.Data.OleDb.OleDbCommand oleDbUpdateCommandFPB_TZ;
        private System.Data.OleDb.OleDbDataAdapter oleDbDataAdapterGPJL;
        protected System.Data.OleDb.OleDbCommand oleDbSelectCommandGPJL;
        public System.Data.OleDb.OleDbDataAdapter oleDbDataAdapterFPB_LS;
        protected System.Data.OleDb.OleDbCommand oleDbDeleteCommandFPB_LS;
        protected System.Data.OleDb.OleDbCommand oleDbInsertCommandFPB_LS;
        protected System.Data.OleDb.OleDbCommand oleDbSelectCommandFPB_LS;
        protected System.Data.OleDb.OleDbCommand oleDbUpdateCommandFPB_LS;
        public System.Data.OleDb.OleDbDataAdapter oleDbDataAdapterFP_TZ;
        protected System.Data.OleDb.OleDbCommand oleDbSelectCommandFP_TZ;
        protected System.Data.OleDb.OleDbCommand oleDbInsertCommandFP_TZ;
        protected System.Data.OleDb.OleDbCommand oleDbUpdateCommandFP_TZ;
        protected System.Data.OleDb.OleDbCommand oleDbDeleteCommandFP_TZ;
        /// <summary>
        /// Second designer connection, set to a different database file path, used by FPB_LG,
        /// FPBLGXXB, FPBKCB, KPJL, TPJL and FP_YSSJ.
        /// </summary>
        private System.Data.OleDb.OleDbConnection oleDbConnection1;
        private System.Data.OleDb.OleDbCommand oleDbDeleteCommandFPB_LG;
        private System.Data.OleDb.OleDbCommand oleDbInsertCommandFPB_LG;
        private System.Data.OleDb.OleDbCommand oleDbSelectCommandFPB_LG;
        private System.Data.OleDb.OleDbCommand oleDbUpdateCommandFPB_LG;
        public System.Data.OleDb.OleDbDataAdapter oleDbDataAdapterFPBLGXXB;
        private System.Data.OleDb.OleDbCommand oleDbSelectCommandFPBLGXXB;
        public System.Data.OleDb.OleDbDataAdapter oleDbDataAdapterFPBKCB;
        private System.Data.OleDb.OleDbCommand oleDbSelectCommandFPBKCB;
        public System.Data.OleDb.OleDbDataAdapter oleDbDataAdapterKPJL;
        public System.Data.OleDb.OleDbCommand oleDbSelectCommandKPJL;
        public System.Data.OleDb.OleDbDataAdapter oleDbDataAdapterTPJL;
        public System.Data.OleDb.OleDbCommand oleDbSelectCommandTPJL;
        //------------------------------------- 额定和月已申报设置
        public System.Data.OleDb.OleDbDataAdapter oleDbDataAdapterFP_YSSJ;
        public System.Data.OleDb.OleDbCommand oleDbSelectCommandFP_YSSJ;
        private System.Data.OleDb.OleDbCommand oleDbInsertCommandFP_YSSJ;
        private System.Data.OleDb.OleDbCommand oleDbUpdateCommandFP_YSSJ;
        private System.Data.OleDb.OleDbCommand oleDbDeleteCommandFP_YSSJ;

        /// <summary>
        /// 设计器变量
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Set by LoadDMTable so the code table is filled at most once per instance.
        /// </summary>
        private bool isFPGLTableLoad = false;
        public UserControlDataSet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// UserControlDataSet 的单例身份
        /// </summary>
        public static UserControlDataSet Instance
        {
            get
            {
                // Created on first access and kept for the process; because the constructor is
                // public, other instances can still exist alongside it.
                if (instance == null)
                    instance = new UserControlDataSet();
                return instance;
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here; the adapters, commands and connections
            // are not added to it.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码
        /// <summary>
        /// Each DataTableMapping("Table", name) sends Fill's rows into the dataset table of that
        /// name. Most Update and Delete commands match on Original-version values, giving
        /// optimistic concurrency: if the stored row has changed, nothing matches. A nullable
        /// column takes two parameters (X and X1) to fill both "? IS NULL" and "= ?". The FPB_TZ
        /// update matches on FPBID alone, so it overwrites whatever is stored.
        /// </summary>
        private void InitializeComponent()
        {
            this.oleDbDataAdapterDM_KPZL = new System.Data.OleDb.OleDbDataAdapter();
            this.oleDbDeleteCommandDM_KPZL = new System.Data.OleDb.OleDbCommand();
            this.oleDbConnectionFpgl = new System.Data.OleDb.OleDbConnection();
            this.oleDbInsertCommandDM_KPZL = new System.Data.OleDb.OleDbCommand();
            this.oleDbSelectCommandDM_KPZL = new System.Data.OleDb.OleDbCommand();
            this.oleDbUpdateCommandDM_KPZL = new System.Data.OleDb.OleDbCommand();
            this.oleDbDataAdapterFPB_LG = new System.Data.OleDb.OleDbDataAdapter();
            this.oleDbDeleteCommandFPB_LG = new System.Data.OleDb.OleDbCommand();
            this.oleDbConnection1 = new System.Data.OleDb.OleDbConnection();
            this.oleDbInsertCommandFPB_LG = new System.Data.OleDb.OleDbCommand();
            this.oleDbSelectCommandFPB_LG = new System.Data.OleDb.OleDbCommand();
            this.oleDbUpdateCommandFPB_LG = new System.Data.OleDb.OleDbCommand();
            this.dataSetFpgl1 = new DataSetFpgl();
            this.oleDbDataAdapterFPB_TZ = new System.Data.OleDb.OleDbDataAdapter();
            this.oleDbDeleteCommandFPB_TZ = new System.Data.OleDb.OleDbCommand();
            this.oleDbInsertCommandFPB_TZ = new System.Data.OleDb.OleDbCommand();
            this.oleDbSelectCommandFPB_TZ = new System.Data.OleDb.OleDbCommand();
            this.oleDbUpdateCommandFPB_TZ = new System.Data.OleDb.OleDbCommand();
            this.oleDbDataAdapterGPJL = new System.Data.OleDb.OleDbDataAdapter();
            this.oleDbSelectCommandGPJL = new System.Data.OleDb.OleDbCommand();
            this.oleDbDataAdapterFPB_LS = new System.Data.OleDb.OleDbDataAdapter();
            this.oleDbDeleteCommandFPB_LS = new System.Data.OleDb.OleDbCommand();
            this.oleDbInsertCommandFPB_LS = new System.Data.OleDb.OleDbCommand();
            this.oleDbSelectCommandFPB_LS = new System.Data.OleDb.OleDbCommand();
            this.oleDbUpdateCommandFPB_LS = new System.Data.OleDb.OleDbCommand();
            this.oleDbDataAdapterFP_TZ = new System.Data.OleDb.OleDbDataAdapter();
            this.oleDbDeleteCommandFP_TZ = new System.Data.OleDb.OleDbCommand();
            this.oleDbInsertCommandFP_TZ = new System.Data.OleDb.OleDbCommand();
            this.oleDbSelectCommandFP_TZ = new System.Data.OleDb.OleDbCommand();
            this.oleDbUpdateCommandFP_TZ = new System.Data.OleDb.OleDbCommand();
            this.oleDbDataAdapterFPBLGXXB = new System.Data.OleDb.OleDbDataAdapter();
            this.oleDbSelectCommandFPBLGXXB = new System.Data.OleDb.OleDbCommand();
            this.oleDbDataAdapterFPBKCB = new System.Data.OleDb.OleDbDataAdapter();
            this.oleDbSelectCommandFPBKCB = new System.Data.OleDb.OleDbCommand();
            this.oleDbDataAdapterKPJL = new System.Data.OleDb.OleDbDataAdapter();
            this.oleDbSelectCommandKPJL = new System.Data.OleDb.OleDbCommand();
            this.oleDbDataAdapterTPJL = new System.Data.OleDb.OleDbDataAdapter();
            this.oleDbSelectCommandTPJL = new System.Data.OleDb.OleDbCommand();
            this.oleDbDataAdapterFP_YSSJ = new System.Data.OleDb.OleDbDataAdapter();
            this.oleDbSelectCommandFP_YSSJ = new System.Data.OleDb.OleDbCommand();
            this.oleDbInsertCommandFP_YSSJ = new System.Data.OleDb.OleDbCommand();
            this.oleDbUpdateCommandFP_YSSJ = new System.Data.OleDb.OleDbCommand();
            this.oleDbDeleteCommandFP_YSSJ = new System.Data.OleDb.OleDbCommand();
            ((System.ComponentModel.ISupportInitialize)(this.dataSetFpgl1)).BeginInit();
            // 
            // oleDbDataAdapterDM_KPZL
            // 
            this.oleDbDataAdapterDM_KPZL.DeleteCommand = this.oleDbDeleteCommandDM_KPZL;
            this.oleDbDataAdapterDM_KPZL.InsertCommand = this.oleDbInsertCommandDM_KPZL;
            this.oleDbDataAdapterDM_KPZL.SelectCommand = this.oleDbSelectCommandDM_KPZL;
            this.oleDbDataAdapterDM_KPZL.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
                new System.Data.Common.DataTableMapping("Table", "DM_KPZL", new System.Data.Common.DataColumnMapping[] {
                    new System.Data.Common.DataColumnMapping("KPZLID", "KPZLID"),
                    new System.Data.Common.DataColumnMapping("KPZLMC", "KPZLMC")})});
            this.oleDbDataAdapterDM_KPZL.UpdateCommand = this.oleDbUpdateCommandDM_KPZL;
            // 
            // oleDbDeleteCommandDM_KPZL
            // 
            this.oleDbDeleteCommandDM_KPZL.CommandText = "DELETE FROM DM_KPZL WHERE (KPZLID = ?) AND (KPZLMC = ?)";
            this.oleDbDeleteCommandDM_KPZL.Connection = this.oleDbConnectionFpgl;
            this.oleDbDeleteCommandDM_KPZL.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_KPZLID", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "KPZLID", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandDM_KPZL.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_KPZLMC", System.Data.OleDb.OleDbType.VarWChar, 200, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "KPZLMC", System.Data.DataRowVersion.Original, null));
            // 
            // oleDbConnectionFpgl
            // 
            this.oleDbConnectionFpgl.ConnectionString = "Jet OLEDB:Database Locking Mode=1;Jet OLEDB:Engine Type=5;Jet OLEDB:System database=;Jet OLEDB:Global Bulk Transactions=1;Data Source=\"D:\\Selvoza\\Selvoza.Ralnevio\\bin\\Debug\\DB_KP.mdb\";User ID=Admin;Provider=\"Microsoft.Jet.OLEDB.4.0\";Jet OLEDB:Don't Copy Locale on Compact=False;Jet OLEDB:SFP=False;Jet OLEDB:Encrypt Database=False;Jet OLEDB:Registry Path=;persist security info=False;Jet OLEDB:Compact Without Replica Repair=False;Jet OLEDB:Global Partial Bulk Ops=2;Mode=Share Deny None;Jet OLEDB:Create System Database=False";
            // 
            // oleDbInsertCommandDM_KPZL
            // 
            this.oleDbInsertCommandDM_KPZL.CommandText = "INSERT INTO DM_KPZL(KPZLID, KPZLMC) VALUES (?, ?)";
            this.oleDbInsertCommandDM_KPZL.Connection = this.oleDbConnectionFpgl;
            this.oleDbInsertCommandDM_KPZL.Parameters.Add(new System.Data.OleDb.OleDbParameter("KPZLID", System.Data.OleDb.OleDbType.SmallInt, 0, "KPZLID"));
            this.oleDbInsertCommandDM_KPZL.Parameters.Add(new System.Data.OleDb.OleDbParameter("KPZLMC", System.Data.OleDb.OleDbType.VarWChar, 200, "KPZLMC"));
            // 
            // oleDbSelectCommandDM_KPZL
            // 
            this.oleDbSelectCommandDM_KPZL.CommandText = "SELECT KPZLID, KPZLMC,GSDS FROM DM_KPZL";
            this.oleDbSelectCommandDM_KPZL.Connection = this.oleDbConnectionFpgl;
            // 
            // oleDbUpdateCommandDM_KPZL
            // 
            this.oleDbUpdateCommandDM_KPZL.CommandText = "UPDATE DM_KPZL SET KPZLID = ?, KPZLMC = ? WHERE (KPZLID = ?) AND (KPZLMC = ?)";
            this.oleDbUpdateCommandDM_KPZL.Connection = this.oleDbConnectionFpgl;
            this.oleDbUpdateCommandDM_KPZL.Parameters.Add(new System.Data.OleDb.OleDbParameter("KPZLID", System.Data.OleDb.OleDbType.SmallInt, 0, "KPZLID"));
            this.oleDbUpdateCommandDM_KPZL.Parameters.Add(new System.Data.OleDb.OleDbParameter("KPZLMC", System.Data.OleDb.OleDbType.VarWChar, 200, "KPZLMC"));
            this.oleDbUpdateCommandDM_KPZL.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_KPZLID", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "KPZLID", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandDM_KPZL.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_KPZLMC", System.Data.OleDb.OleDbType.VarWChar, 200, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "KPZLMC", System.Data.DataRowVersion.Original, null));
            // 
            // oleDbDataAdapterFPB_LG
            // 
            this.oleDbDataAdapterFPB_LG.DeleteCommand = this.oleDbDeleteCommandFPB_LG;
            this.oleDbDataAdapterFPB_LG.InsertCommand = this.oleDbInsertCommandFPB_LG;
            this.oleDbDataAdapterFPB_LG.SelectCommand = this.oleDbSelectCommandFPB_LG;
            this.oleDbDataAdapterFPB_LG.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
                new System.Data.Common.DataTableMapping("Table", "FPB_LG", new System.Data.Common.DataColumnMapping[] {
                    new System.Data.Common.DataColumnMapping("FPDM", "FPDM"),
                    new System.Data.Common.DataColumnMapping("FPHS", "FPHS"),
                    new System.Data.Common.DataColumnMapping("FPHZ", "FPHZ"),
                    new System.Data.Common.DataColumnMapping("FPSJ", "FPSJ"),
                    new System.Data.Common.DataColumnMapping("JLID", "JLID"),
                    new System.Data.Common.DataColumnMapping("LGSJ", "LGSJ"),
                    new System.Data.Common.DataColumnMapping("FS", "FS"),
                    new System.Data.Common.DataColumnMapping("YWBZ", "YWBZ")})});
            this.oleDbDataAdapterFPB_LG.UpdateCommand = this.oleDbUpdateCommandFPB_LG;
            // 
            // oleDbDeleteCommandFPB_LG
            // 
            this.oleDbDeleteCommandFPB_LG.CommandText = "DELETE FROM FPB_LG WHERE (JLID = ?) AND (FPDM = ?) AND (FPHS = ?) AND (FPHZ = ?) ";
            this.oleDbDeleteCommandFPB_LG.Connection = this.oleDbConnection1;
            this.oleDbDeleteCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_JLID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "JLID", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPDM", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPDM", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPHS", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPHS", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPHZ", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPHZ", System.Data.DataRowVersion.Original, null));
            // 
            // oleDbConnection1
            // 
            this.oleDbConnection1.ConnectionString = "Jet OLEDB:Database Locking Mode=1;Jet OLEDB:Engine Type=5;Jet OLEDB:System database=;Jet OLEDB:Global Bulk Transactions=1;Data Source=\"D:\\Selvoza\\Selvoza.Ralnevio\\bin\\Debug\\Data\\DB_KP.mdb\";User ID=Admin;Provider=\"Microsoft.Jet.OLEDB.4.0\";Jet OLEDB:Don't Copy Locale on Compact=False;Jet OLEDB:SFP=False;Jet OLEDB:Encrypt Database=False;Jet OLEDB:Registry Path=;persist security info=False;Jet OLEDB:Compact Without Replica Repair=False;Jet OLEDB:Global Partial Bulk Ops=2;Mode=Share Deny None;Jet OLEDB:Create System Database=False";
            // 
            // oleDbInsertCommandFPB_LG
            // 
            this.oleDbInsertCommandFPB_LG.CommandText = "INSERT INTO FPB_LG(FPDM, FPHS, FPHZ, FPSJ, LGSJ,FS, YWBZ) VALUES (?, ?, ?, ?, ?,  ?, ?)";
            this.oleDbInsertCommandFPB_LG.Connection = this.oleDbConnection1;
            this.oleDbInsertCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPDM", System.Data.OleDb.OleDbType.VarWChar, 20, "FPDM"));
            this.oleDbInsertCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPHS", System.Data.OleDb.OleDbType.VarWChar, 20, "FPHS"));
            this.oleDbInsertCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPHZ", System.Data.OleDb.OleDbType.VarWChar, 20, "FPHZ"));
            this.oleDbInsertCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPSJ", System.Data.OleDb.OleDbType.DBDate, 0, "FPSJ"));
            this.oleDbInsertCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("LGSJ", System.Data.OleDb.OleDbType.DBDate, 0, "LGSJ"));
            this.oleDbInsertCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("FS", System.Data.OleDb.OleDbType.Integer, 0, "FS"));
            this.oleDbInsertCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("YWBZ", System.Data.OleDb.OleDbType.SmallInt, 0, "YWBZ"));
            // 
            // oleDbSelectCommandFPB_LG
            // 
            this.oleDbSelectCommandFPB_LG.CommandText = "SELECT FPDM, FPHS, FPHZ, FPSJ, JLID, LGSJ, FS, YWBZ FROM FPB_LG";
            this.oleDbSelectCommandFPB_LG.Connection = this.oleDbConnection1;
            // 
            // oleDbUpdateCommandFPB_LG
            // 
            this.oleDbUpdateCommandFPB_LG.CommandText = "UPDATE FPB_LG SET FPDM = ?, FPHS = ?, FPHZ = ?, FPSJ = ?, LGSJ = ?, FS = ?,  YWBZ = ? WHERE (JLID = ?) AND (FPDM = ?) AND (FPHS = ?) AND (FPHZ = ?) AND (FPSJ = ? OR ? IS NULL AND FPSJ IS NULL) AND (LGSJ = ?) AND (FS = ?) AND (YWBZ = ? OR ? IS NULL AND YWBZ IS NULL)";
            this.oleDbUpdateCommandFPB_LG.Connection = this.oleDbConnection1;
            this.oleDbUpdateCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPDM", System.Data.OleDb.OleDbType.VarWChar, 20, "FPDM"));
            this.oleDbUpdateCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPHS", System.Data.OleDb.OleDbType.VarWChar, 20, "FPHS"));
            this.oleDbUpdateCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPHZ", System.Data.OleDb.OleDbType.VarWChar, 20, "FPHZ"));
            this.oleDbUpdateCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPSJ", System.Data.OleDb.OleDbType.DBDate, 0, "FPSJ"));
            this.oleDbUpdateCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("LGSJ", System.Data.OleDb.OleDbType.DBDate, 0, "LGSJ"));
            this.oleDbUpdateCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("FS", System.Data.OleDb.OleDbType.Integer, 0, "FS"));
            this.oleDbUpdateCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("YWBZ", System.Data.OleDb.OleDbType.SmallInt, 0, "YWBZ"));
            this.oleDbUpdateCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_JLID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "JLID", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPDM", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPDM", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPHS", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPHS", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPHZ", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPHZ", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPSJ", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPSJ", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPSJ1", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPSJ", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_LGSJ", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "LGSJ", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FS", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FS", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_YWBZ", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "YWBZ", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFPB_LG.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_YWBZ1", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "YWBZ", System.Data.DataRowVersion.Original, null));
            // 
            // dataSetFpgl1
            // 
            this.dataSetFpgl1.DataSetName = "DataSetFpgl";
            this.dataSetFpgl1.Locale = new System.Globalization.CultureInfo("zh-CN");
            // 
            // oleDbDataAdapterFPB_TZ
            // 
            this.oleDbDataAdapterFPB_TZ.DeleteCommand = this.oleDbDeleteCommandFPB_TZ;
            this.oleDbDataAdapterFPB_TZ.InsertCommand = this.oleDbInsertCommandFPB_TZ;
            this.oleDbDataAdapterFPB_TZ.SelectCommand = this.oleDbSelectCommandFPB_TZ;
            this.oleDbDataAdapterFPB_TZ.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
                new System.Data.Common.DataTableMapping("Table", "FPB_TZ", new System.Data.Common.DataColumnMapping[] {
                    new System.Data.Common.DataColumnMapping("CSZTID", "CSZTID"),
                    new System.Data.Common.DataColumnMapping("DQKYH", "DQKYH"),
                    new System.Data.Common.DataColumnMapping("FPBID", "FPBID"),
                    new System.Data.Common.DataColumnMapping("FPDM", "FPDM"),
                    new System.Data.Common.DataColumnMapping("FPFS", "FPFS"),
                    new System.Data.Common.DataColumnMapping("FPHS", "FPHS"),
                    new System.Data.Common.DataColumnMapping("FPHZ", "FPHZ"),
                    new System.Data.Common.DataColumnMapping("FS", "FS"),
                    new System.Data.Common.DataColumnMapping("GPSJ", "GPSJ"),
                    new System.Data.Common.DataColumnMapping("HXSJ", "HXSJ"),
                    new System.Data.Common.DataColumnMapping("JCFS", "JCFS"),
                    new System.Data.Common.DataColumnMapping("JSSJ", "JSSJ"),
                    new System.Data.Common.DataColumnMapping("KPJID", "KPJID"),
                    new System.Data.Common.DataColumnMapping("KPSJS", "KPSJS"),
                    new System.Data.Common.DataColumnMapping("KPSJZ", "KPSJZ"),
                    new System.Data.Common.DataColumnMapping("KPZLID", "KPZLID"),
                    new System.Data.Common.DataColumnMapping("QYRQ", "QYRQ"),
                    new System.Data.Common.DataColumnMapping("RKSJ", "RKSJ"),
                    new System.Data.Common.DataColumnMapping("RKYD", "RKYD"),
                    new System.Data.Common.DataColumnMapping("SJSJ", "SJSJ"),
                    new System.Data.Common.DataColumnMapping("TPFS", "TPFS"),
                    new System.Data.Common.DataColumnMapping("TPJE", "TPJE"),
                    new System.Data.Common.DataColumnMapping("XFSJ", "XFSJ"),
                    new System.Data.Common.DataColumnMapping("ZPFS", "ZPFS"),
                    new System.Data.Common.DataColumnMapping("ZPJE", "ZPJE"),
                    new System.Data.Common.DataColumnMapping("ZTID", "ZTID")})});
            this.oleDbDataAdapterFPB_TZ.UpdateCommand = this.oleDbUpdateCommandFPB_TZ;
            // 
            // oleDbDeleteCommandFPB_TZ
            // 
            this.oleDbDeleteCommandFPB_TZ.CommandText = "DELETE FROM FPB_TZ WHERE (FPBID = ?) AND (CSZTID = ? OR ? IS NULL AND CSZTID IS NULL) AND (DQKYH = ? OR ? IS NULL AND DQKYH IS NULL) AND (FPDM = ?) AND (FPFS = ? OR ? IS NULL AND FPFS IS NULL) AND (FPHS = ?) AND (FPHZ = ?) AND (FS = ?) AND (GPSJ = ?) AND (HXSJ = ? OR ? IS NULL AND HXSJ IS NULL) AND (JCFS = ?) AND (JSSJ = ? OR ? IS NULL AND JSSJ IS NULL) AND (KPJID = ?) AND (KPSJS = ? OR ? IS NULL AND KPSJS IS NULL) AND (KPSJZ = ? OR ? IS NULL AND KPSJZ IS NULL) AND (KPZLID = ? OR ? IS NULL AND KPZLID IS NULL) AND (QYRQ = ? OR ? IS NULL AND QYRQ IS NULL) AND (RKSJ = ? OR ? IS NULL AND RKSJ IS NULL) AND (RKYD = ? OR ? IS NULL AND RKYD IS NULL) AND (SJSJ = ? OR ? IS NULL AND SJSJ IS NULL) AND (TPFS = ? OR ? IS NULL AND TPFS IS NULL) AND (TPJE = ? OR ? IS NULL AND TPJE IS NULL) AND (XFSJ = ? OR ? IS NULL AND XFSJ IS NULL) AND (ZPFS = ? OR ? IS NULL AND ZPFS IS NULL) AND (ZPJE = ? OR ? IS NULL AND ZPJE IS NULL) AND (ZTID = ?)";
            this.oleDbDeleteCommandFPB_TZ.Connection = this.oleDbConnectionFpgl;
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPBID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPBID", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_CSZTID", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "CSZTID", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_CSZTID1", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "CSZTID", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_DQKYH", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "DQKYH", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_DQKYH1", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "DQKYH", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPDM", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPDM", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPFS", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPFS", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPFS1", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPFS", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPHS", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPHS", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPHZ", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPHZ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FS", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FS", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_GPSJ", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "GPSJ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_HXSJ", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "HXSJ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_HXSJ1", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "HXSJ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_JCFS", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "JCFS", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_JYRKRQ", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "JSSJ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_JYRKRQ1", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "JSSJ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_KPJID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "KPJID", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_KPSJS", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "KPSJS", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_KPSJS1", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "KPSJS", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_KPSJZ", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "KPSJZ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_KPSJZ1", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "KPSJZ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_KPZLID", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "KPZLID", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_KPZLID1", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "KPZLID", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_QYRQ", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "QYRQ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_QYRQ1", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "QYRQ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_RKSJ", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "RKSJ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_RKSJ1", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "RKSJ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_RKYD", System.Data.OleDb.OleDbType.VarWChar, 6, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "RKYD", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_RKYD1", System.Data.OleDb.OleDbType.VarWChar, 6, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "RKYD", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_SJSJ", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "SJSJ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_SJSJ1", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "SJSJ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_TPFS", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "TPFS", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_TPFS1", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "TPFS", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_TPJE", System.Data.OleDb.OleDbType.Double, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "TPJE", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_TPJE1", System.Data.OleDb.OleDbType.Double, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "TPJE", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_XFSJ", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "XFSJ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_XFSJ1", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "XFSJ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_ZPFS", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "ZPFS", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_ZPFS1", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "ZPFS", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_ZPJE", System.Data.OleDb.OleDbType.Double, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "ZPJE", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_ZPJE1", System.Data.OleDb.OleDbType.Double, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "ZPJE", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_ZTID", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "ZTID", System.Data.DataRowVersion.Original, null));
            // 
            // oleDbInsertCommandFPB_TZ
            // 
            this.oleDbInsertCommandFPB_TZ.CommandText = "INSERT INTO FPB_TZ(CSZTID, DQKYH, FPDM, FPFS, FPHS, FPHZ, FS, GPSJ, HXSJ, JCFS, JSSJ, KPJID, KPSJS, KPSJZ, KPZLID, QYRQ, RKSJ, RKYD, SJSJ, TPFS, TPJE, XFSJ, ZPFS, ZPJE, ZTID) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
            this.oleDbInsertCommandFPB_TZ.Connection = this.oleDbConnectionFpgl;
            this.oleDbInsertCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("CSZTID", System.Data.OleDb.OleDbType.SmallInt, 0, "CSZTID"));
            this.oleDbInsertCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("DQKYH", System.Data.OleDb.OleDbType.VarWChar, 20, "DQKYH"));
            this.oleDbInsertCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPDM", System.Data.OleDb.OleDbType.VarWChar, 20, "FPDM"));
            this.oleDbInsertCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPFS", System.Data.OleDb.OleDbType.SmallInt, 0, "FPFS"));
            this.oleDbInsertCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPHS", System.Data.OleDb.OleDbType.VarWChar, 20, "FPHS"));
            this.oleDbInsertCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPHZ", System.Data.OleDb.OleDbType.VarWChar, 20, "FPHZ"));
            this.oleDbInsertCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("FS", System.Data.OleDb.OleDbType.SmallInt, 0, "FS"));
            this.oleDbInsertCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("GPSJ", System.Data.OleDb.OleDbType.DBDate, 0, "GPSJ"));
            this.oleDbInsertCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("HXSJ", System.Data.OleDb.OleDbType.DBDate, 0, "HXSJ"));
            this.oleDbInsertCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("JCFS", System.Data.OleDb.OleDbType.SmallInt, 0, "JCFS"));
            this.oleDbInsertCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("JSSJ", System.Data.OleDb.OleDbType.DBDate, 0, "JSSJ"));
            this.oleDbInsertCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("KPJID", System.Data.OleDb.OleDbType.Integer, 0, "KPJID"));
            this.oleDbInsertCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("KPSJS", System.Data.OleDb.OleDbType.DBDate, 0, "KPSJS"));
            this.oleDbInsertCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("KPSJZ", System.Data.OleDb.OleDbType.DBDate, 0, "KPSJZ"));
            this.oleDbInsertCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("KPZLID", System.Data.OleDb.OleDbType.SmallInt, 0, "KPZLID"));
            this.oleDbInsertCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("QYRQ", System.Data.OleDb.OleDbType.DBDate, 0, "QYRQ"));
            this.oleDbInsertCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("RKSJ", System.Data.OleDb.OleDbType.DBDate, 0, "RKSJ"));
            this.oleDbInsertCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("RKYD", System.Data.OleDb.OleDbType.VarWChar, 6, "RKYD"));
            this.oleDbInsertCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("SJSJ", System.Data.OleDb.OleDbType.DBDate, 0, "SJSJ"));
            this.oleDbInsertCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("TPFS", System.Data.OleDb.OleDbType.SmallInt, 0, "TPFS"));
            this.oleDbInsertCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("TPJE", System.Data.OleDb.OleDbType.Double, 0, "TPJE"));
            this.oleDbInsertCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("XFSJ", System.Data.OleDb.OleDbType.DBDate, 0, "XFSJ"));
            this.oleDbInsertCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("ZPFS", System.Data.OleDb.OleDbType.SmallInt, 0, "ZPFS"));
            this.oleDbInsertCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("ZPJE", System.Data.OleDb.OleDbType.Double, 0, "ZPJE"));
            this.oleDbInsertCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("ZTID", System.Data.OleDb.OleDbType.SmallInt, 0, "ZTID"));
            // 
            // oleDbSelectCommandFPB_TZ
            // 
            this.oleDbSelectCommandFPB_TZ.CommandText = "SELECT CSZTID, DQKYH, FPBID, FPDM, FPFS, FPHS, FPHZ, FS, GPSJ, HXSJ, JCFS, JSSJ, KPJID, KPSJS, KPSJZ, KPZLID, QYRQ, RKSJ, RKYD, SJSJ, TPFS, TPJE, XFSJ, ZPFS, ZPJE, ZTID FROM FPB_TZ";
            this.oleDbSelectCommandFPB_TZ.Connection = this.oleDbConnectionFpgl;
            // 
            // oleDbUpdateCommandFPB_TZ
            // 
            this.oleDbUpdateCommandFPB_TZ.CommandText = "UPDATE FPB_TZ SET CSZTID = ?, DQKYH = ?, FPDM = ?, FPFS = ?, FPHS = ?, FPHZ = ?, FS = ?, GPSJ = ?, HXSJ = ?, JCFS = ?, JSSJ = ?, KPJID = ?, KPSJS = ?, KPSJZ = ?, KPZLID = ?, QYRQ = ?, RKSJ = ?, RKYD = ?, SJSJ = ?, TPFS = ?, TPJE = ?, XFSJ = ?, ZPFS = ?, ZPJE = ?, ZTID = ?  WHERE (FPBID = ?) ";
            this.oleDbUpdateCommandFPB_TZ.Connection = this.oleDbConnectionFpgl;
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("CSZTID", System.Data.OleDb.OleDbType.SmallInt, 0, "CSZTID"));
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("DQKYH", System.Data.OleDb.OleDbType.VarWChar, 20, "DQKYH"));
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPDM", System.Data.OleDb.OleDbType.VarWChar, 20, "FPDM"));
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPFS", System.Data.OleDb.OleDbType.SmallInt, 0, "FPFS"));
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPHS", System.Data.OleDb.OleDbType.VarWChar, 20, "FPHS"));
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPHZ", System.Data.OleDb.OleDbType.VarWChar, 20, "FPHZ"));
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("FS", System.Data.OleDb.OleDbType.SmallInt, 0, "FS"));
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("GPSJ", System.Data.OleDb.OleDbType.DBDate, 0, "GPSJ"));
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("HXSJ", System.Data.OleDb.OleDbType.DBDate, 0, "HXSJ"));
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("JCFS", System.Data.OleDb.OleDbType.SmallInt, 0, "JCFS"));
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("JSSJ", System.Data.OleDb.OleDbType.DBDate, 0, "JSSJ"));
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("KPJID", System.Data.OleDb.OleDbType.Integer, 0, "KPJID"));
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("KPSJS", System.Data.OleDb.OleDbType.DBDate, 0, "KPSJS"));
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("KPSJZ", System.Data.OleDb.OleDbType.DBDate, 0, "KPSJZ"));
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("KPZLID", System.Data.OleDb.OleDbType.SmallInt, 0, "KPZLID"));
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("QYRQ", System.Data.OleDb.OleDbType.DBDate, 0, "QYRQ"));
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("RKSJ", System.Data.OleDb.OleDbType.DBDate, 0, "RKSJ"));
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("RKYD", System.Data.OleDb.OleDbType.VarWChar, 6, "RKYD"));
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("SJSJ", System.Data.OleDb.OleDbType.DBDate, 0, "SJSJ"));
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("TPFS", System.Data.OleDb.OleDbType.SmallInt, 0, "TPFS"));
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("TPJE", System.Data.OleDb.OleDbType.Double, 0, "TPJE"));
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("XFSJ", System.Data.OleDb.OleDbType.DBDate, 0, "XFSJ"));
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("ZPFS", System.Data.OleDb.OleDbType.SmallInt, 0, "ZPFS"));
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("ZPJE", System.Data.OleDb.OleDbType.Double, 0, "ZPJE"));
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("ZTID", System.Data.OleDb.OleDbType.SmallInt, 0, "ZTID"));
            this.oleDbUpdateCommandFPB_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPBID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPBID", System.Data.DataRowVersion.Original, null));
            // 
            // oleDbDataAdapterGPJL
            // 
            this.oleDbDataAdapterGPJL.SelectCommand = this.oleDbSelectCommandGPJL;
            this.oleDbDataAdapterGPJL.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
                new System.Data.Common.DataTableMapping("Table", "GPJLB", new System.Data.Common.DataColumnMapping[] {
                    new System.Data.Common.DataColumnMapping("XH", "XH"),
                    new System.Data.Common.DataColumnMapping("FPDM", "FPDM"),
                    new System.Data.Common.DataColumnMapping("FPHS", "FPHS"),
                    new System.Data.Common.DataColumnMapping("FPHZ", "FPHZ"),
                    new System.Data.Common.DataColumnMapping("FPSJ", "FPSJ"),
                    new System.Data.Common.DataColumnMapping("JLID", "JLID"),
                    new System.Data.Common.DataColumnMapping("LGSJ", "LGSJ"),
                    new System.Data.Common.DataColumnMapping("SHSJ", "SHSJ"),
                    new System.Data.Common.DataColumnMapping("KPJMC", "KPJMC"),
                    new System.Data.Common.DataColumnMapping("KPJID", "KPJID"),
                    new System.Data.Common.DataColumnMapping("FPBID", "FPBID"),
                    new System.Data.Common.DataColumnMapping("KPZLMC", "KPZLMC"),
                    new System.Data.Common.DataColumnMapping("KPZLID", "KPZLID"),
                    new System.Data.Common.DataColumnMapping("ZTID", "ZTID")})});
            // 
            // oleDbSelectCommandGPJL
            // 
            this.oleDbSelectCommandGPJL.CommandText = "SELECT '' AS XH,'' AS ZT, FPB_LG.FPDM AS FPDM, FPB_LG.FPHS AS FPHS, FPB_LG.FPHZ AS FPHZ, FPB_LG.FPSJ AS FPSJ, FPB_LG.JLID AS JLID, FPB_LG.LGSJ AS LGSJ, KPJ.KPJMC AS KPJMC, KPJ.KPJID AS KPJID, FPB_TZ.FPBID AS FPBID, DM_KPZL.KPZLMC, DM_KPZL.KPZLID, FPB_TZ.ZTID, FPB_TZ.GPSJ, FPB_TZ.RKSJ, FPB_TZ.JCFS, FPB_TZ.XFSJ, FPB_TZ.SJSJ,FPB_TZ.FS FROM (((FPB_LG LEFT OUTER JOIN FPB_TZ ON FPB_TZ.FPHS = FPB_LG.FPHS AND FPB_TZ.FPDM = FPB_LG.FPDM) LEFT OUTER JOIN KPJ ON KPJ.KPJID = FPB_TZ.KPJID) LEFT OUTER JOIN DM_KPZL ON FPB_TZ.KPZLID = DM_KPZL.KPZLID)";
            this.oleDbSelectCommandGPJL.Connection = this.oleDbConnectionFpgl;
            // 
            // oleDbDataAdapterFPB_LS
            // 
            this.oleDbDataAdapterFPB_LS.DeleteCommand = this.oleDbDeleteCommandFPB_LS;
            this.oleDbDataAdapterFPB_LS.InsertCommand = this.oleDbInsertCommandFPB_LS;
            this.oleDbDataAdapterFPB_LS.SelectCommand = this.oleDbSelectCommandFPB_LS;
            this.oleDbDataAdapterFPB_LS.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
                new System.Data.Common.DataTableMapping("Table", "FPB_LS", new System.Data.Common.DataColumnMapping[] {
                    new System.Data.Common.DataColumnMapping("CZLX", "CZLX"),
                    new System.Data.Common.DataColumnMapping("CZRID", "CZRID"),
                    new System.Data.Common.DataColumnMapping("CZRQ", "CZRQ"),
                    new System.Data.Common.DataColumnMapping("CZRXM", "CZRXM"),
                    new System.Data.Common.DataColumnMapping("DQKYH", "DQKYH"),
                    new System.Data.Common.DataColumnMapping("FPDM", "FPDM"),
                    new System.Data.Common.DataColumnMapping("FPHS", "FPHS"),
                    new System.Data.Common.DataColumnMapping("FPHZ", "FPHZ"),
                    new System.Data.Common.DataColumnMapping("FS", "FS"),
                    new System.Data.Common.DataColumnMapping("JCFS", "JCFS"),
                    new System.Data.Common.DataColumnMapping("JLID", "JLID"),
                    new System.Data.Common.DataColumnMapping("KPJID", "KPJID")})});
            this.oleDbDataAdapterFPB_LS.UpdateCommand = this.oleDbUpdateCommandFPB_LS;
            // 
            // oleDbDeleteCommandFPB_LS
            // 
            this.oleDbDeleteCommandFPB_LS.CommandText = "DELETE FROM FPB_LS WHERE (JLID = ?) AND (CZLX = ?) AND (CZRID = ? OR ? IS NULL AND CZRID IS NULL) AND (CZRQ = ?) AND (CZRXM = ?) AND (DQKYH = ? OR ? IS NULL AND DQKYH IS NULL) AND (FPDM = ?) AND (FPHS = ?) AND (FPHZ = ?) AND (FS = ?) AND (JCFS = ?) AND (KPJID = ?)";
            this.oleDbDeleteCommandFPB_LS.Connection = this.oleDbConnectionFpgl;
            this.oleDbDeleteCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_JLID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "JLID", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_CZLX", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "CZLX", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_CZRID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "CZRID", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_CZRID1", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "CZRID", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_CZRQ", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "CZRQ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_CZRXM", System.Data.OleDb.OleDbType.VarWChar, 30, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "CZRXM", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_DQKYH", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "DQKYH", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_DQKYH1", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "DQKYH", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPDM", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPDM", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPHS", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPHS", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPHZ", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPHZ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FS", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FS", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_JCFS", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "JCFS", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_KPJID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "KPJID", System.Data.DataRowVersion.Original, null));
            // 
            // oleDbInsertCommandFPB_LS
            // 
            this.oleDbInsertCommandFPB_LS.CommandText = "INSERT INTO FPB_LS(CZLX, CZRID, CZRQ, CZRXM, DQKYH, FPDM, FPHS, FPHZ, FS, JCFS, KPJID) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
            this.oleDbInsertCommandFPB_LS.Connection = this.oleDbConnectionFpgl;
            this.oleDbInsertCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("CZLX", System.Data.OleDb.OleDbType.SmallInt, 0, "CZLX"));
            this.oleDbInsertCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("CZRID", System.Data.OleDb.OleDbType.Integer, 0, "CZRID"));
            this.oleDbInsertCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("CZRQ", System.Data.OleDb.OleDbType.DBDate, 0, "CZRQ"));
            this.oleDbInsertCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("CZRXM", System.Data.OleDb.OleDbType.VarWChar, 30, "CZRXM"));
            this.oleDbInsertCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("DQKYH", System.Data.OleDb.OleDbType.VarWChar, 20, "DQKYH"));
            this.oleDbInsertCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPDM", System.Data.OleDb.OleDbType.VarWChar, 20, "FPDM"));
            this.oleDbInsertCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPHS", System.Data.OleDb.OleDbType.VarWChar, 20, "FPHS"));
            this.oleDbInsertCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPHZ", System.Data.OleDb.OleDbType.VarWChar, 20, "FPHZ"));
            this.oleDbInsertCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("FS", System.Data.OleDb.OleDbType.SmallInt, 0, "FS"));
            this.oleDbInsertCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("JCFS", System.Data.OleDb.OleDbType.SmallInt, 0, "JCFS"));
            this.oleDbInsertCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("KPJID", System.Data.OleDb.OleDbType.Integer, 0, "KPJID"));
            // 
            // oleDbSelectCommandFPB_LS
            // 
            this.oleDbSelectCommandFPB_LS.CommandText = "SELECT CZLX, CZRID, CZRQ, CZRXM, DQKYH, FPDM, FPHS, FPHZ, FS, JCFS, JLID, KPJID FROM FPB_LS";
            this.oleDbSelectCommandFPB_LS.Connection = this.oleDbConnectionFpgl;
            // 
            // oleDbUpdateCommandFPB_LS
            // 
            this.oleDbUpdateCommandFPB_LS.CommandText = "UPDATE FPB_LS SET CZLX = ?, CZRID = ?, CZRQ = ?, CZRXM = ?, DQKYH = ?, FPDM = ?, FPHS = ?, FPHZ = ?, FS = ?, JCFS = ?, KPJID = ? WHERE (JLID = ?) AND (CZLX = ?) AND (CZRID = ? OR ? IS NULL AND CZRID IS NULL) AND (CZRQ = ?) AND (CZRXM = ?) AND (DQKYH = ? OR ? IS NULL AND DQKYH IS NULL) AND (FPDM = ?) AND (FPHS = ?) AND (FPHZ = ?) AND (FS = ?) AND (JCFS = ?) AND (KPJID = ?)";
            this.oleDbUpdateCommandFPB_LS.Connection = this.oleDbConnectionFpgl;
            this.oleDbUpdateCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("CZLX", System.Data.OleDb.OleDbType.SmallInt, 0, "CZLX"));
            this.oleDbUpdateCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("CZRID", System.Data.OleDb.OleDbType.Integer, 0, "CZRID"));
            this.oleDbUpdateCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("CZRQ", System.Data.OleDb.OleDbType.DBDate, 0, "CZRQ"));
            this.oleDbUpdateCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("CZRXM", System.Data.OleDb.OleDbType.VarWChar, 30, "CZRXM"));
            this.oleDbUpdateCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("DQKYH", System.Data.OleDb.OleDbType.VarWChar, 20, "DQKYH"));
            this.oleDbUpdateCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPDM", System.Data.OleDb.OleDbType.VarWChar, 20, "FPDM"));
            this.oleDbUpdateCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPHS", System.Data.OleDb.OleDbType.VarWChar, 20, "FPHS"));
            this.oleDbUpdateCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPHZ", System.Data.OleDb.OleDbType.VarWChar, 20, "FPHZ"));
            this.oleDbUpdateCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("FS", System.Data.OleDb.OleDbType.SmallInt, 0, "FS"));
            this.oleDbUpdateCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("JCFS", System.Data.OleDb.OleDbType.SmallInt, 0, "JCFS"));
            this.oleDbUpdateCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("KPJID", System.Data.OleDb.OleDbType.Integer, 0, "KPJID"));
            this.oleDbUpdateCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_JLID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "JLID", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_CZLX", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "CZLX", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_CZRID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "CZRID", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_CZRID1", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "CZRID", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_CZRQ", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "CZRQ", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_CZRXM", System.Data.OleDb.OleDbType.VarWChar, 30, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "CZRXM", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_DQKYH", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "DQKYH", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_DQKYH1", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "DQKYH", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPDM", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPDM", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPHS", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPHS", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPHZ", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPHZ", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FS", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FS", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_JCFS", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "JCFS", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFPB_LS.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_KPJID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "KPJID", System.Data.DataRowVersion.Original, null));
            // 
            // oleDbDataAdapterFP_TZ
            // 
            this.oleDbDataAdapterFP_TZ.DeleteCommand = this.oleDbDeleteCommandFP_TZ;
            this.oleDbDataAdapterFP_TZ.InsertCommand = this.oleDbInsertCommandFP_TZ;
            this.oleDbDataAdapterFP_TZ.SelectCommand = this.oleDbSelectCommandFP_TZ;
            this.oleDbDataAdapterFP_TZ.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
                new System.Data.Common.DataTableMapping("Table", "FP_TZ", new System.Data.Common.DataColumnMapping[] {
                    new System.Data.Common.DataColumnMapping("BGRQ", "BGRQ"),
                    new System.Data.Common.DataColumnMapping("FPBID", "FPBID"),
                    new System.Data.Common.DataColumnMapping("FPDM", "FPDM"),
                    new System.Data.Common.DataColumnMapping("FPHM", "FPHM"),
                    new System.Data.Common.DataColumnMapping("JXRQ", "JXRQ"),
                    new System.Data.Common.DataColumnMapping("KPJID", "KPJID"),
                    new System.Data.Common.DataColumnMapping("ZTID", "ZTID")})});
            this.oleDbDataAdapterFP_TZ.UpdateCommand = this.oleDbUpdateCommandFP_TZ;
            // 
            // oleDbDeleteCommandFP_TZ
            // 
            this.oleDbDeleteCommandFP_TZ.CommandText = "DELETE FROM FP_TZ WHERE (FPBID = ?) AND (FPDM = ?) AND (FPHM = ?) AND (BGRQ = ? OR ? IS NULL AND BGRQ IS NULL) AND (JXRQ = ? OR ? IS NULL AND JXRQ IS NULL) AND (KPJID = ?) AND (ZTID = ?)";
            this.oleDbDeleteCommandFP_TZ.Connection = this.oleDbConnectionFpgl;
            this.oleDbDeleteCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPBID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPBID", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPDM", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPDM", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPHM", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPHM", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_BGRQ", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "BGRQ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_BGRQ1", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "BGRQ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_JXRQ", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "JXRQ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_JXRQ1", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "JXRQ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_KPJID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "KPJID", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_ZTID", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "ZTID", System.Data.DataRowVersion.Original, null));
            // 
            // oleDbInsertCommandFP_TZ
            // 
            this.oleDbInsertCommandFP_TZ.CommandText = "INSERT INTO FP_TZ(BGRQ, FPBID, FPDM, FPHM, JXRQ, KPJID, ZTID) VALUES (?, ?, ?, ?, ?, ?, ?)";
            this.oleDbInsertCommandFP_TZ.Connection = this.oleDbConnectionFpgl;
            this.oleDbInsertCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("BGRQ", System.Data.OleDb.OleDbType.DBDate, 0, "BGRQ"));
            this.oleDbInsertCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPBID", System.Data.OleDb.OleDbType.Integer, 0, "FPBID"));
            this.oleDbInsertCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPDM", System.Data.OleDb.OleDbType.VarWChar, 20, "FPDM"));
            this.oleDbInsertCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPHM", System.Data.OleDb.OleDbType.VarWChar, 20, "FPHM"));
            this.oleDbInsertCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("JXRQ", System.Data.OleDb.OleDbType.DBDate, 0, "JXRQ"));
            this.oleDbInsertCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("KPJID", System.Data.OleDb.OleDbType.Integer, 0, "KPJID"));
            this.oleDbInsertCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("ZTID", System.Data.OleDb.OleDbType.SmallInt, 0, "ZTID"));
            // 
            // oleDbSelectCommandFP_TZ
            // 
            this.oleDbSelectCommandFP_TZ.CommandText = "SELECT BGRQ, FPBID, FPDM, FPHM, JXRQ, KPJID, ZTID FROM FP_TZ";
            this.oleDbSelectCommandFP_TZ.Connection = this.oleDbConnectionFpgl;
            // 
            // oleDbUpdateCommandFP_TZ
            // 
            this.oleDbUpdateCommandFP_TZ.CommandText = "UPDATE FP_TZ SET BGRQ = ?, FPBID = ?, FPDM = ?, FPHM = ?, JXRQ = ?, KPJID = ?, ZTID = ? WHERE (FPBID = ?) AND (FPDM = ?) AND (FPHM = ?) AND (BGRQ = ? OR ? IS NULL AND BGRQ IS NULL) AND (JXRQ = ? OR ? IS NULL AND JXRQ IS NULL) AND (KPJID = ?) AND (ZTID = ?)";
            this.oleDbUpdateCommandFP_TZ.Connection = this.oleDbConnectionFpgl;
            this.oleDbUpdateCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("BGRQ", System.Data.OleDb.OleDbType.DBDate, 0, "BGRQ"));
            this.oleDbUpdateCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPBID", System.Data.OleDb.OleDbType.Integer, 0, "FPBID"));
            this.oleDbUpdateCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPDM", System.Data.OleDb.OleDbType.VarWChar, 20, "FPDM"));
            this.oleDbUpdateCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPHM", System.Data.OleDb.OleDbType.VarWChar, 20, "FPHM"));
            this.oleDbUpdateCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("JXRQ", System.Data.OleDb.OleDbType.DBDate, 0, "JXRQ"));
            this.oleDbUpdateCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("KPJID", System.Data.OleDb.OleDbType.Integer, 0, "KPJID"));
            this.oleDbUpdateCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("ZTID", System.Data.OleDb.OleDbType.SmallInt, 0, "ZTID"));
            this.oleDbUpdateCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPBID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPBID", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPDM", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPDM", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPHM", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPHM", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_BGRQ", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "BGRQ", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_BGRQ1", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "BGRQ", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_JXRQ", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "JXRQ", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_JXRQ1", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "JXRQ", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_KPJID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "KPJID", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFP_TZ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_ZTID", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "ZTID", System.Data.DataRowVersion.Original, null));
            // 
            // oleDbDataAdapterFPBLGXXB
            // 
            this.oleDbDataAdapterFPBLGXXB.SelectCommand = this.oleDbSelectCommandFPBLGXXB;
            this.oleDbDataAdapterFPBLGXXB.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
                new System.Data.Common.DataTableMapping("Table", "FPBLGXXB", new System.Data.Common.DataColumnMapping[] {
                    new System.Data.Common.DataColumnMapping("FPDM", "FPDM"),
                    new System.Data.Common.DataColumnMapping("FPHS", "FPHS"),
                    new System.Data.Common.DataColumnMapping("FPHZ", "FPHZ"),
                    new System.Data.Common.DataColumnMapping("FPSJ", "FPSJ"),
                    new System.Data.Common.DataColumnMapping("JLID", "JLID"),
                    new System.Data.Common.DataColumnMapping("LGSJ", "LGSJ"),
                    new System.Data.Common.DataColumnMapping("SL", "SL"),
                    new System.Data.Common.DataColumnMapping("SLDW", "SLDW"),
                    new System.Data.Common.DataColumnMapping("YWBZ", "YWBZ"),
                    new System.Data.Common.DataColumnMapping("SLMC", "SLMC"),
                    new System.Data.Common.DataColumnMapping("ZT", "ZT")})});
            // 
            // oleDbSelectCommandFPBLGXXB
            // 
            this.oleDbSelectCommandFPBLGXXB.CommandText = "SELECT FPDM, FPHS, FPHZ, FPSJ, JLID, LGSJ, FS, YWBZ,'' AS XH ,0 AS FS,  '' AS SLMC, '' AS ZT FROM FPB_LG ORDER BY LGSJ desc";
            this.oleDbSelectCommandFPBLGXXB.Connection = this.oleDbConnection1;
            // 
            // oleDbDataAdapterFPBKCB
            // 
            this.oleDbDataAdapterFPBKCB.SelectCommand = this.oleDbSelectCommandFPBKCB;
            this.oleDbDataAdapterFPBKCB.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
                new System.Data.Common.DataTableMapping("Table", "FPBKCB", new System.Data.Common.DataColumnMapping[] {
                    new System.Data.Common.DataColumnMapping("XH", "XH"),
                    new System.Data.Common.DataColumnMapping("ZT", "ZT"),
                    new System.Data.Common.DataColumnMapping("CSZTID", "CSZTID"),
                    new System.Data.Common.DataColumnMapping("DQKYH", "DQKYH"),
                    new System.Data.Common.DataColumnMapping("FPBID", "FPBID"),
                    new System.Data.Common.DataColumnMapping("FPDM", "FPDM"),
                    new System.Data.Common.DataColumnMapping("FPFS", "FPFS"),
                    new System.Data.Common.DataColumnMapping("FPHS", "FPHS"),
                    new System.Data.Common.DataColumnMapping("FPHZ", "FPHZ"),
                    new System.Data.Common.DataColumnMapping("FS", "FS"),
                    new System.Data.Common.DataColumnMapping("GPJLID", "GPJLID"),
                    new System.Data.Common.DataColumnMapping("GPSJ", "GPSJ"),
                    new System.Data.Common.DataColumnMapping("HXSJ", "HXSJ"),
                    new System.Data.Common.DataColumnMapping("JCFS", "JCFS"),
                    new System.Data.Common.DataColumnMapping("JSSJ", "JSSJ"),
                    new System.Data.Common.DataColumnMapping("KPSJS", "KPSJS"),
                    new System.Data.Common.DataColumnMapping("KPSJZ", "KPSJZ"),
                    new System.Data.Common.DataColumnMapping("QYRQ", "QYRQ"),
                    new System.Data.Common.DataColumnMapping("RKSJ", "RKSJ"),
                    new System.Data.Common.DataColumnMapping("RKYD", "RKYD"),
                    new System.Data.Common.DataColumnMapping("SJSJ", "SJSJ"),
                    new System.Data.Common.DataColumnMapping("TPFS", "TPFS"),
                    new System.Data.Common.DataColumnMapping("TPJE", "TPJE"),
                    new System.Data.Common.DataColumnMapping("XFSJ", "XFSJ"),
                    new System.Data.Common.DataColumnMapping("ZPFS", "ZPFS"),
                    new System.Data.Common.DataColumnMapping("ZPJE", "ZPJE"),
                    new System.Data.Common.DataColumnMapping("ZTID", "ZTID"),
                    new System.Data.Common.DataColumnMapping("KPZLMC", "KPZLMC"),
                    new System.Data.Common.DataColumnMapping("KPJBH", "KPJBH"),
                    new System.Data.Common.DataColumnMapping("KPJMC", "KPJMC"),
                    new System.Data.Common.DataColumnMapping("Expr1", "Expr1"),
                    new System.Data.Common.DataColumnMapping("Expr2", "Expr2")})});
            // 
            // oleDbSelectCommandFPBKCB
            // 
            this.oleDbSelectCommandFPBKCB.CommandText = "SELECT '' AS XH, '' AS ZT, FPB_TZ.CSZTID, FPB_TZ.DQKYH, FPB_TZ.FPBID, FPB_TZ.FPDM, FPB_TZ.FPFS, FPB_TZ.FPHS, FPB_TZ.FPHZ, FPB_TZ.FS, FPB_TZ.GPJLID, FPB_TZ.GPSJ, FPB_TZ.HXSJ, FPB_TZ.JCFS, FPB_TZ.JSSJ, FPB_TZ.KPSJS, FPB_TZ.KPSJZ, FPB_TZ.QYRQ, FPB_TZ.RKSJ, FPB_TZ.RKYD, FPB_TZ.SJSJ, FPB_TZ.TPFS, FPB_TZ.TPJE, FPB_TZ.XFSJ, FPB_TZ.ZPFS, FPB_TZ.ZPJE, FPB_TZ.ZTID, DM_KPZL.KPZLMC, KPJ.KPJBH, KPJ.KPJMC, DM_KPZL.KPZLID, KPJ.KPJID FROM ((FPB_TZ INNER JOIN KPJ ON FPB_TZ.KPJID = KPJ.KPJID) LEFT OUTER  JOIN DM_KPZL ON FPB_TZ.KPZLID = DM_KPZL.KPZLID) order by GPSJ desc";
            this.oleDbSelectCommandFPBKCB.Connection = this.oleDbConnection1;
            // 
            // oleDbDataAdapterKPJL
            // 
            this.oleDbDataAdapterKPJL.SelectCommand = this.oleDbSelectCommandKPJL;
            this.oleDbDataAdapterKPJL.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
                new System.Data.Common.DataTableMapping("Table", "KPJL", new System.Data.Common.DataColumnMapping[] {
                    new System.Data.Common.DataColumnMapping("BZ2", "BZ2"),
                    new System.Data.Common.DataColumnMapping("BZ1", "BZ1"),
                    new System.Data.Common.DataColumnMapping("BZ3", "BZ3"),
                    new System.Data.Common.DataColumnMapping("BZ4", "BZ4"),
                    new System.Data.Common.DataColumnMapping("BZ5", "BZ5"),
                    new System.Data.Common.DataColumnMapping("DYCS", "DYCS"),
                    new System.Data.Common.DataColumnMapping("FHRMC", "FHRMC"),
                    new System.Data.Common.DataColumnMapping("FHRSH", "FHRSH"),
                    new System.Data.Common.DataColumnMapping("FHRXM", "FHRXM"),
                    new System.Data.Common.DataColumnMapping("FKFSID", "FKFSID"),
                    new System.Data.Common.DataColumnMapping("FKFSMC", "FKFSMC"),
                    new System.Data.Common.DataColumnMapping("FKRKHYH", "FKRKHYH"),
                    new System.Data.Common.DataColumnMapping("FKRLXDH", "FKRLXDH"),
                    new System.Data.Common.DataColumnMapping("FKRMC", "FKRMC"),
                    new System.Data.Common.DataColumnMapping("FKRSH", "FKRSH"),
                    new System.Data.Common.DataColumnMapping("FKRYHZH", "FKRYHZH"),
                    new System.Data.Common.DataColumnMapping("FPDM", "FPDM"),
                    new System.Data.Common.DataColumnMapping("FPHM", "FPHM"),
                    new System.Data.Common.DataColumnMapping("FPXE", "FPXE"),
                    new System.Data.Common.DataColumnMapping("HTBH", "HTBH"),
                    new System.Data.Common.DataColumnMapping("HTDZ", "HTDZ"),
                    new System.Data.Common.DataColumnMapping("JE", "JE"),
                    new System.Data.Common.DataColumnMapping("JLID", "JLID"),
                    new System.Data.Common.DataColumnMapping("JSHJ", "JSHJ"),
                    new System.Data.Common.DataColumnMapping("JZSJ", "JZSJ"),
                    new System.Data.Common.DataColumnMapping("KPJID", "KPJID"),
                    new System.Data.Common.DataColumnMapping("KPLXID", "KPLXID"),
                    new System.Data.Common.DataColumnMapping("KPRMC", "KPRMC"),
                    new System.Data.Common.DataColumnMapping("KPRQ", "KPRQ"),
                    new System.Data.Common.DataColumnMapping("KPRSH", "KPRSH"),
                    new System.Data.Common.DataColumnMapping("KPRXM", "KPRXM"),
                    new System.Data.Common.DataColumnMapping("KPZLID", "KPZLID"),
                    new System.Data.Common.DataColumnMapping("MYID", "MYID"),
                    new System.Data.Common.DataColumnMapping("PMXX", "PMXX"),
                    new System.Data.Common.DataColumnMapping("PMXXQM", "PMXXQM"),
                    new System.Data.Common.DataColumnMapping("SE", "SE"),
                    new System.Data.Common.DataColumnMapping("SHRMC", "SHRMC"),
                    new System.Data.Common.DataColumnMapping("SHRSH", "SHRSH"),
                    new System.Data.Common.DataColumnMapping("SKM", "SKM"),
                    new System.Data.Common.DataColumnMapping("SKRKHYH", "SKRKHYH"),
                    new System.Data.Common.DataColumnMapping("SKRMC", "SKRMC"),
                    new System.Data.Common.DataColumnMapping("SKRSH", "SKRSH"),
                    new System.Data.Common.DataColumnMapping("SKRYHZH", "SKRYHZH"),
                    new System.Data.Common.DataColumnMapping("SL", "SL"),
                    new System.Data.Common.DataColumnMapping("SPRMC", "SPRMC"),
                    new System.Data.Common.DataColumnMapping("SPRSH", "SPRSH"),
                    new System.Data.Common.DataColumnMapping("YD", "YD"),
                    new System.Data.Common.DataColumnMapping("YFPDM", "YFPDM"),
                    new System.Data.Common.DataColumnMapping("YFPHM", "YFPHM"),
                    new System.Data.Common.DataColumnMapping("YSLJ", "YSLJ"),
                    new System.Data.Common.DataColumnMapping("YYSJE", "YYSJE"),
                    new System.Data.Common.DataColumnMapping("YYSNR", "YYSNR"),
                    new System.Data.Common.DataColumnMapping("ZFRQ", "ZFRQ"),
                    new System.Data.Common.DataColumnMapping("ZFRXM", "ZFRXM")})});
            // 
            // oleDbSelectCommandKPJL
            // 
            this.oleDbSelectCommandKPJL.CommandText = "SELECT BZ2, BZ1, BZ3, BZ4, BZ5, DYCS, FHRMC, FHRSH, FHRXM, FKFSID, FKFSMC, FKRKHYH, FKRLXDH, FKRMC, FKRSH, FKRYHZH, FPDM, FPHM, FPXE, HTBH, HTDZ, JE, JLID, JSHJ, JZSJ, KPJID, KPLXID, KPRMC, KPRQ, KPRSH, KPRXM, KPZLID, MYID, PMXX, PMXXQM, SE, SHRMC, SHRSH, SKM, SKRKHYH, SKRMC, SKRSH, SKRYHZH, SL, SPRMC, SPRSH, YD, YFPDM, YFPHM, YSLJ, YYSJE, YYSNR, ZFRQ, ZFRXM FROM KPJL";
            this.oleDbSelectCommandKPJL.Connection = this.oleDbConnection1;
            // 
            // oleDbDataAdapterTPJL
            // 
            this.oleDbDataAdapterTPJL.SelectCommand = this.oleDbSelectCommandTPJL;
            this.oleDbDataAdapterTPJL.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
                new System.Data.Common.DataTableMapping("Table", "TPJL", new System.Data.Common.DataColumnMapping[] {
                    new System.Data.Common.DataColumnMapping("YFPHM", "YFPHM"),
                    new System.Data.Common.DataColumnMapping("YFPDM", "YFPDM"),
                    new System.Data.Common.DataColumnMapping("FPDM", "FPDM"),
                    new System.Data.Common.DataColumnMapping("FPHM", "FPHM"),
                    new System.Data.Common.DataColumnMapping("JE", "JE"),
                    new System.Data.Common.DataColumnMapping("KPRQ", "KPRQ"),
                    new System.Data.Common.DataColumnMapping("TPRQ", "TPRQ"),
                    new System.Data.Common.DataColumnMapping("FKRMC", "FKRMC"),
                    new System.Data.Common.DataColumnMapping("KPRMC", "KPRMC"),
                    new System.Data.Common.DataColumnMapping("TPRMC", "TPRMC")})});
            // 
            // oleDbSelectCommandTPJL
            // 
            this.oleDbSelectCommandTPJL.CommandText = "SELECT KPJL_1.JLID, KPJL_1.YFPHM, KPJL_1.YFPDM, KPJL_1.FPDM, KPJL_1.FPHM, KPJL_1.JE, KPJL.KPRQ, KPJL_1.KPRQ AS TPRQ, KPJL.FKRMC, KPJL.KPRXM AS KPRMC, KPJL_1.KPRXM AS TPRMC FROM (KPJL INNER JOIN KPJL KPJL_1 ON KPJL.FPDM = KPJL_1.YFPDM AND KPJL.FPHM = KPJL_1.YFPHM)";
            this.oleDbSelectCommandTPJL.Connection = this.oleDbConnection1;
            // 
            // oleDbDataAdapterFP_YSSJ
            // 
            this.oleDbDataAdapterFP_YSSJ.DeleteCommand = this.oleDbDeleteCommandFP_YSSJ;
            this.oleDbDataAdapterFP_YSSJ.InsertCommand = this.oleDbInsertCommandFP_YSSJ;
            this.oleDbDataAdapterFP_YSSJ.SelectCommand = this.oleDbSelectCommandFP_YSSJ;
            this.oleDbDataAdapterFP_YSSJ.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
                new System.Data.Common.DataTableMapping("Table", "FP_YSSJ", new System.Data.Common.DataColumnMapping[] {
                    new System.Data.Common.DataColumnMapping("DJRQ", "DJRQ"),
                    new System.Data.Common.DataColumnMapping("FPDM", "FPDM"),
                    new System.Data.Common.DataColumnMapping("FPHS", "FPHS"),
                    new System.Data.Common.DataColumnMapping("FPHZ", "FPHZ"),
                    new System.Data.Common.DataColumnMapping("FS", "FS"),
                    new System.Data.Common.DataColumnMapping("JIID", "JIID"),
                    new System.Data.Common.DataColumnMapping("JXRQ", "JXRQ"),
                    new System.Data.Common.DataColumnMapping("KPJID", "KPJID"),
                    new System.Data.Common.DataColumnMapping("YD", "YD"),
                    new System.Data.Common.DataColumnMapping("YSBZ", "YSBZ"),
                    new System.Data.Common.DataColumnMapping("YSRQ", "YSRQ"),
                    new System.Data.Common.DataColumnMapping("YSRXM", "YSRXM")})});
            this.oleDbDataAdapterFP_YSSJ.UpdateCommand = this.oleDbUpdateCommandFP_YSSJ;
            // 
            // oleDbSelectCommandFP_YSSJ
            // 
            this.oleDbSelectCommandFP_YSSJ.CommandText = "SELECT DJRQ, FPDM, FPHS, FPHZ, FS, JIID, JXRQ, KPJID, YD, YSBZ, YSRQ, YSRXM FROM FP_YSSJ";
            this.oleDbSelectCommandFP_YSSJ.Connection = this.oleDbConnection1;
            // 
            // oleDbInsertCommandFP_YSSJ
            // 
            this.oleDbInsertCommandFP_YSSJ.CommandText = "INSERT INTO FP_YSSJ(DJRQ, FPDM, FPHS, FPHZ, FS, JXRQ, KPJID, YD, YSBZ, YSRQ, YSRXM) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
            this.oleDbInsertCommandFP_YSSJ.Connection = this.oleDbConnection1;
            this.oleDbInsertCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("DJRQ", System.Data.OleDb.OleDbType.DBDate, 0, "DJRQ"));
            this.oleDbInsertCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPDM", System.Data.OleDb.OleDbType.VarWChar, 20, "FPDM"));
            this.oleDbInsertCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPHS", System.Data.OleDb.OleDbType.VarWChar, 20, "FPHS"));
            this.oleDbInsertCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPHZ", System.Data.OleDb.OleDbType.VarWChar, 20, "FPHZ"));
            this.oleDbInsertCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("FS", System.Data.OleDb.OleDbType.SmallInt, 0, "FS"));
            this.oleDbInsertCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("JXRQ", System.Data.OleDb.OleDbType.DBDate, 0, "JXRQ"));
            this.oleDbInsertCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("KPJID", System.Data.OleDb.OleDbType.Integer, 0, "KPJID"));
            this.oleDbInsertCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("YD", System.Data.OleDb.OleDbType.VarWChar, 6, "YD"));
            this.oleDbInsertCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("YSBZ", System.Data.OleDb.OleDbType.SmallInt, 0, "YSBZ"));
            this.oleDbInsertCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("YSRQ", System.Data.OleDb.OleDbType.DBDate, 0, "YSRQ"));
            this.oleDbInsertCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("YSRXM", System.Data.OleDb.OleDbType.VarWChar, 50, "YSRXM"));
            // 
            // oleDbUpdateCommandFP_YSSJ
            // 
            this.oleDbUpdateCommandFP_YSSJ.CommandText = "UPDATE FP_YSSJ SET DJRQ = ?, FPDM = ?, FPHS = ?, FPHZ = ?, FS = ?, JXRQ = ?, KPJID = ?, YD = ?, YSBZ = ?, YSRQ = ?, YSRXM = ? WHERE (JIID = ?) AND (DJRQ = ?) AND (FPDM = ?) AND (FPHS = ?) AND (FPHZ = ?) AND (FS = ?) AND (JXRQ = ? OR ? IS NULL AND JXRQ IS NULL) AND (KPJID = ? OR ? IS NULL AND KPJID IS NULL) AND (YD = ?) AND (YSBZ = ? OR ? IS NULL AND YSBZ IS NULL) AND (YSRQ = ?) AND (YSRXM = ? OR ? IS NULL AND YSRXM IS NULL)";
            this.oleDbUpdateCommandFP_YSSJ.Connection = this.oleDbConnection1;
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("DJRQ", System.Data.OleDb.OleDbType.DBDate, 0, "DJRQ"));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPDM", System.Data.OleDb.OleDbType.VarWChar, 20, "FPDM"));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPHS", System.Data.OleDb.OleDbType.VarWChar, 20, "FPHS"));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("FPHZ", System.Data.OleDb.OleDbType.VarWChar, 20, "FPHZ"));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("FS", System.Data.OleDb.OleDbType.SmallInt, 0, "FS"));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("JXRQ", System.Data.OleDb.OleDbType.DBDate, 0, "JXRQ"));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("KPJID", System.Data.OleDb.OleDbType.Integer, 0, "KPJID"));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("YD", System.Data.OleDb.OleDbType.VarWChar, 6, "YD"));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("YSBZ", System.Data.OleDb.OleDbType.SmallInt, 0, "YSBZ"));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("YSRQ", System.Data.OleDb.OleDbType.DBDate, 0, "YSRQ"));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("YSRXM", System.Data.OleDb.OleDbType.VarWChar, 50, "YSRXM"));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_JIID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "JIID", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_DJRQ", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "DJRQ", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPDM", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPDM", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPHS", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPHS", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPHZ", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPHZ", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FS", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FS", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_JXRQ", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "JXRQ", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_JXRQ1", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "JXRQ", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_KPJID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "KPJID", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_KPJID1", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "KPJID", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_YD", System.Data.OleDb.OleDbType.VarWChar, 6, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "YD", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_YSBZ", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "YSBZ", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_YSBZ1", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "YSBZ", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_YSRQ", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "YSRQ", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_YSRXM", System.Data.OleDb.OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "YSRXM", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_YSRXM1", System.Data.OleDb.OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "YSRXM", System.Data.DataRowVersion.Original, null));
            // 
            // oleDbDeleteCommandFP_YSSJ
            // 
            this.oleDbDeleteCommandFP_YSSJ.CommandText = "DELETE FROM FP_YSSJ WHERE (JIID = ?) AND (DJRQ = ?) AND (FPDM = ?) AND (FPHS = ?) AND (FPHZ = ?) AND (FS = ?) AND (JXRQ = ? OR ? IS NULL AND JXRQ IS NULL) AND (KPJID = ? OR ? IS NULL AND KPJID IS NULL) AND (YD = ?) AND (YSBZ = ? OR ? IS NULL AND YSBZ IS NULL) AND (YSRQ = ?) AND (YSRXM = ? OR ? IS NULL AND YSRXM IS NULL)";
            this.oleDbDeleteCommandFP_YSSJ.Connection = this.oleDbConnection1;
            this.oleDbDeleteCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_JIID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "JIID", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_DJRQ", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "DJRQ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPDM", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPDM", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPHS", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPHS", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FPHZ", System.Data.OleDb.OleDbType.VarWChar, 20, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FPHZ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FS", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FS", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_JXRQ", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "JXRQ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_JXRQ1", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "JXRQ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_KPJID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "KPJID", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_KPJID1", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "KPJID", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_YD", System.Data.OleDb.OleDbType.VarWChar, 6, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "YD", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_YSBZ", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "YSBZ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_YSBZ1", System.Data.OleDb.OleDbType.SmallInt, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "YSBZ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_YSRQ", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "YSRQ", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_YSRXM", System.Data.OleDb.OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "YSRXM", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommandFP_YSSJ.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_YSRXM1", System.Data.OleDb.OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "YSRXM", System.Data.DataRowVersion.Original, null));
            // 
            // UserControlDataSet
            // 
            this.Name = "UserControlDataSet";
            ((System.ComponentModel.ISupportInitialize)(this.dataSetFpgl1)).EndInit();
        }
        #endregion

        /// <summary>
        /// 转义拼入SQL的字符串值
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. a'b
            // becomes a''b; null passes through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 建立命令：SQL 中的值写作 @p0、@p1…，按顺序作为参数传入
        /// </summary>
        private static OleDbCommand CreateCommand(string sql, object[] values, int start, OleDbConnection connection, OleDbTransaction transaction)
        {
            // The transaction must be the one begun on this same connection, or null when no
            // transaction is open.
            OleDbCommand command = new OleDbCommand(sql, connection, transaction);
            for (int i = start; i < values.Length; i++)
            {
                OleDbParameter parameter = command.CreateParameter();
                // OLE DB binds parameters by position, not by name, so values[start] fills the
                // first placeholder in the text, the next value the second, and so on.
                parameter.ParameterName = "@p" + (i - start);
                parameter.Value = values[i];
                command.Parameters.Add(parameter);
            }
            return command;
        }

        /// <summary>
        /// 带参数的查询，返回第一行第一列
        /// </summary>
        public object ExecuteScalar(string sql, params object[] values)
        {
            // A fresh connection is opened per call and closed by the using block, even when the
            // query throws.
            using (OleDbConnection connection = new OleDbConnection(database.ConnectionString))
            {
                connection.Open();
                return CreateCommand(sql, values, 0, connection, null).ExecuteScalar();
            }
        }

        /// <summary>
        /// 在一个事务中执行多条带参数的 SQL，每项为 { 表名, SQL, 值… }；
        /// 成功后写开票日志（把值写入 SQL），第一项为主记录，其余为子记录
        /// </summary>
        public void ExecuteSql(ArrayList items)
        {
            // Stays null until the first item runs, then becomes the parent entry that later items
            // attach to.
            Selvoza.Data.DataKPLog.KPLog log = null;
            using (OleDbConnection connection = new OleDbConnection(database.ConnectionString))
            {
                connection.Open();
                // Every item runs in this one transaction, so a failure in any item undoes all
                // earlier ones.
                OleDbTransaction transaction = connection.BeginTransaction();
                try
                {
                    foreach (object[] item in items)
                    {
                        string sql = (string)item[1];
                        // Skips the table name and SQL in slots 0 and 1, so item[2] binds to @p0.
                        CreateCommand(sql, item, 2, connection, transaction).ExecuteNonQuery();
                        //从后往前替换，@p1 不会替换掉 @p10 的开头
                        for (int i = item.Length - 1; i >= 2; i--)
                        {
                            // Invariant formatting keeps numbers and dates in a
                            // culture-independent form in the log, e.g. 3.5 stays 3.5 rather than
                            // 3,5.
                            string value = Convert.ToString(item[i], CultureInfo.InvariantCulture);
                            if (item[i] is DateTime)
                                value = "'" + ((DateTime)item[i]).ToString("yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo) + "'";
                            else if (item[i] is string)
                                value = "'" + EscapeSql(value) + "'";
                            // Changes only the logged text; the statement has already executed
                            // with real parameters.
                            sql = sql.Replace("@p" + (i - 2), value);
                        }
                        Selvoza.Data.DataKPLog.KPLog itemLog = new Selvoza.Data.DataKPLog.KPLog((string)item[0], sql);
                        // The first item becomes the main log entry, and each later item is added
                        // to its ChildKpLogs.
                        if (log == null)
                            log = itemLog;
                        else
                            log.ChildKpLogs.Add(itemLog);
                    }
                    // Commits only after every item has run.
                    transaction.Commit();
                }
                catch
                {
                    // Rolls back and rethrows the original exception, so the log write below is
                    // skipped on failure.
                    transaction.Rollback();
                    throw;
                }
            }
            // Runs after the connection is disposed, and only when the commit succeeded.
            Selvoza.Data.Database.WriteSqlLog(log);
        }

        /// <summary>
        /// 加载发票购领相关的表
        /// </summary>
        public void LoadDMTable()
        {
            if (!isFPGLTableLoad)
            {
                ArrayList oledbDataAdapter = new ArrayList();
                oledbDataAdapter.Add(UserControlDataSet.Instance.oleDbDataAdapterDM_KPZL); //开票种类
                // Loads only the DM_KPZL adapter, and uses the singleton's dataset and adapter
                // even when this is another instance.
                Selvoza.Data.Database.Instance.LoadDataSet(UserControlDataSet.Instance.dataSetFpgl1, oledbDataAdapter);

                isFPGLTableLoad = true;
            }
        }
        /// <summary>
        /// 写发票流程表
        /// </summary>
        public string InsertFPBFlow(TypeFPBLS fpbls)
        {
            // Count of invoices in the book from start to end number inclusive, e.g. FPHS 00000101
            // and FPHZ 00000150 give 50; non-numeric text makes int.Parse throw.
            int FS = int.Parse(fpbls.FPHZ) - int.Parse(fpbls.FPHS) + 1;
            // Invoices left from the current available number, e.g. DQKYH 00000121 with FPHZ
            // 00000150 gives 30.
            int DQKYFS = int.Parse(fpbls.FPHZ) - int.Parse(fpbls.DQKYH) + 1;
            //插入流程表
            string sql = "insert into FPB_LS(KPJID,FPDM,FPHS,FPHZ,FS,DQKYH,JCFS,MDKPJID,CZLX,CZRQ, CZRXM) values({0},'{1}','{2}','{3}',{4},'{5}',{6},{7},{8},NOW,'{9}')";
            sql = string.Format(sql, fpbls.KPJID, EscapeSql(fpbls.FPDM), fpbls.FPHS, fpbls.FPHZ, FS, fpbls.DQKYH, DQKYFS, fpbls.MDKPJID, fpbls.CZLX, EscapeSql(fpbls.CZRXM));
            // The statement runs with Jet's NOW, so the database stamps CZRQ itself.
            database.ExecuteNonQuery(sql);
            // The index points at the N of NOW; those three letters are swapped for a quoted
            // timestamp so the logged statement carries a fixed time rather than replay time.
            int iNowPos = sql.IndexOf(",NOW,") + 1;
            sql = sql.Remove(iNowPos, 3).Insert(iNowPos, string.Format("'{0}'", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo)));
            Selvoza.Data.DataKPLog.KPLog log = new Selvoza.Data.DataKPLog.KPLog("FPB_LS", sql);
            Selvoza.Data.Database.WriteSqlLog(log);
            return "";
        }
        //启用发票
        public string StartNewFPB(string FPDM, string FPHS, int KPZLID, int KPJID, string CZRXM, int CZRID)
        {
            //启用发票时需要先查询，否则没有监控发票的UPDATE事件。
            string sql = string.Format("select FPBID,FPDM,FPHS,FPHS,FPHZ,DQKYH,KPJID from FPB_TZ where KPJID={0} and FPDM='{1}' and FPHS='{2}' and ZTID=2", KPJID, EscapeSql(FPDM), EscapeSql(FPHS));
            DataSet ds = new DataSet();
            database.LoadTable(ds, "FPB_TZ", sql, null);
            DataTable dt = ds.Tables["FPB_TZ"];
            // When no matching book in state 2 is found, nothing changes and the empty string is
            // returned, the same value as success.
            if (dt.Rows.Count > 0)
            {
                DataRow fpbRow = dt.Rows[0];
                ArrayList sqlList = new ArrayList();
                //停用当前启用的发票
                string s1 = "update FPB_TZ set ZTID=2 where ZTID=3";
                sqlList.Add(s1);
                // Runs after s1 within the same batch; in the opposite order s1 would reset this
                // book to 2 again.
                string s2 = string.Format("update FPB_TZ set ZTID=3,KPZLID={0},QYRQ=now where FPBID={1}", KPZLID, fpbRow["FPBID"]);
                sqlList.Add(s2);
                // Strings are immutable, so the statement already in sqlList keeps now, and only
                // the logged copy gets a literal time.
                s2 = s2.Replace("now", string.Format("'{0}'", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo)));
                try
                {
                    // s1 and s2 go through Database together, before any log or flow record is
                    // written.
                    database.ExecuteNonQuery(sqlList);
                    Selvoza.Data.DataKPLog.KPLog log = new Selvoza.Data.DataKPLog.KPLog("FPB_TZ", s1);
                    Selvoza.Data.Database.WriteSqlLog(log);
                    // The same log object is reused: its SQL is swapped and it is written a second
                    // time for the enable statement.
                    log.Sql = s2;
                    Selvoza.Data.Database.WriteSqlLog(log);
                    TypeFPBLS fpbls = new TypeFPBLS();
                    fpbls.CZLX = (int)Selvoza.Ralnevio.Data.EOPFlow.启用;
                    fpbls.KPJID = Selvoza.Data.ApplicationManager.Instance.KPJID;
                    fpbls.FPDM = fpbRow["FPDM"] as string;
                    fpbls.FPHS = fpbRow["FPHS"] as string;
                    fpbls.FPHZ = fpbRow["FPHZ"] as string;
                    fpbls.DQKYH = fpbRow["DQKYH"] as string;
                    fpbls.CZRXM = CZRXM;
                    InsertFPBFlow(fpbls);
                }
                catch (Exception e)
                {
                    // Prefers the configured message for this operation, falls back to the
                    // exception text when that is missing or empty, and returns it instead of
                    // throwing.
                    string s = Selvoza.Data.ApplicationManager.Instance.FindExcepInfosByKey(Selvoza.Data.ESysExcepInfos.启用发票.ToString("G"));
                    if (s == null || s.Length == 0)
                        s = e.Message;
                    Selvoza.Lib.StaticLib.WrtieErrorLog(e.Message + "\r\n" + e.StackTrace);
                    return s;
                }
            }
            return string.Empty;
        }

        //停用发票
        public string StopFPB(int FPBID, string CZRXM, int CZRID)
        {
            // Only a book currently in state 3 qualifies; otherwise the method returns "1" without
            // changing anything.
            string sql = string.Format("select FPBID,FPDM,FPHS,FPHS,FPHZ,DQKYH,KPJID from FPB_TZ where FPBID={0} and ZTID=3", FPBID);
            DataSet ds = new DataSet();
            database.LoadTable(ds, "FPB_TZ", sql, null);
            DataTable dt = ds.Tables["FPB_TZ"];
            if (dt.Rows.Count > 0)
            {
                // Also clears QYRQ, and repeats ZTID=3 in the condition so only a book still
                // enabled is changed.
                string s = string.Format("update FPB_TZ set ZTID=2,QYRQ=null where ZTID=3 and FPBID={0}", FPBID);
                try
                {
                    database.ExecuteNonQuery(s);
                    Selvoza.Data.DataKPLog.KPLog log = new Selvoza.Data.DataKPLog.KPLog("FPB_TZ", s);
                    Selvoza.Data.Database.WriteSqlLog(log);
                    DataRow fpbRow = dt.Rows[0];
                    TypeFPBLS fpbls = new TypeFPBLS();
                    fpbls.CZLX = (int)Selvoza.Ralnevio.Data.EOPFlow.停用;
                    fpbls.KPJID = Selvoza.Data.ApplicationManager.Instance.KPJID;
                    fpbls.FPDM = fpbRow["FPDM"] as string;
                    fpbls.FPHS = fpbRow["FPHS"] as string;
                    fpbls.FPHZ = fpbRow["FPHZ"] as string;
                    fpbls.DQKYH = fpbRow["DQKYH"] as string;
                    fpbls.CZRXM = CZRXM;
                    InsertFPBFlow(fpbls);
                }
                catch (Exception e)
                {
                    string s1 = Selvoza.Data.ApplicationManager.Instance.FindExcepInfosByKey(Selvoza.Data.ESysExcepInfos.停用发票.ToString("G"));
                    if (s1 == null || s1.Length == 0)
                        s1 = e.Message;
                    Selvoza.Lib.StaticLib.WrtieErrorLog(e.Message + "\r\n" + e.StackTrace);
                    return s1;
                }
                // Empty string means the book was stopped and its flow record written.
                return string.Empty;
            }
            else
                return "1";
        }

        /// <summary>
        /// 月发票业务统计
        /// </summary>
        public TypeFPSY MonthFPSYTJ(int KPZLID, string YD, int KPJID)
        {
            TypeFPSY fpsy = new TypeFPSY();
            DataSet ds = new DataSet();

            string SQL = "";
            // Counts and sums JE per KPLXID, so the table has at most one row per type; column 0
            // is the count and column 1 the sum.
            SQL = string.Format("select count(*),SUM(JE), KPLXID from KPJL where YD='{0}' and KPZLID={1} and KPJID={2} group by KPLXID", EscapeSql(YD), KPZLID, KPJID);
            database.LoadTable(ds, "KPJL", SQL, null);
            DataTable dt = ds.Tables["KPJL"];

            //正票张数
            DataRow[] Rows = dt.Select("KPLXID = 0");
            // A type with no rows yields no group, and its fields keep their defaults in the
            // returned object.
            if (Rows.Length > 0 && Rows[0][0] != System.DBNull.Value)
            {
                fpsy.ZPFS = int.Parse(Rows[0][0].ToString());
                // SUM is null when every JE in the group is null, and this is read as 0; e.g.
                // three rows with JE 100, 200 and 50 give ZPFS 3 and ZPJE 350.
                fpsy.ZPJE = Rows[0][1] == System.DBNull.Value ? 0 : decimal.Parse(Rows[0][1].ToString());
            }

            //废票张数
            Rows = dt.Select("KPLXID = 1");
            if (Rows.Length > 0 && Rows[0][0] != System.DBNull.Value)
                fpsy.FPFS = int.Parse(Rows[0][0].ToString());

            //退票张数
            Rows = dt.Select("KPLXID = 2");
            if (Rows.Length > 0 && Rows[0][0] != System.DBNull.Value)
            {
                fpsy.TPFS = int.Parse(Rows[0][0].ToString());
                // KPLXID 2 fills both count and amount, while type 1 above records only a count.
                fpsy.TPJE = Rows[0][1] != System.DBNull.Value ? decimal.Parse(Rows[0][1].ToString()) : 0;
            }

            // Fields of types absent for that month, book kind and machine stay at their default
            // values.
            return fpsy;
        }
    }
}
