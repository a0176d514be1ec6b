/*
 * Answers whether the current login role holds a given authority. The indexer first makes sure the
 * role's page grants are loaded from the database into the manager's per-role cache, keyed by
 * role. It then builds a lookup of granted page ids for that role, and rebuilds it when the login
 * role changes. Callers reach it through a single shared instance that is created on first use.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using Selvoza.Data;

namespace Selvoza.Ralnevio.Data
{
    /// <summary>
    /// 用户权限。
    /// </summary>
    public class TypeUserGrant
    {
        private int[] _specialYmid;
        
        private TypeUserGrant()
        {
            // Page ids that are granted to every role, whatever SQBZ value is stored for them.
            _specialYmid = new int[6] { 11, 73, 74, 70, 96, 95 };
        }

        #region 权限成员。

        private static TypeUserGrant _instance = null;
        public static TypeUserGrant Instance
        {
            get
            {
                // Created on first access, with no locking around the check.
                if (_instance == null)
                    _instance = new TypeUserGrant();
                return _instance;
            }
        }

		#endregion
        
        private ApplicationManager Manager
        {
            get { return ApplicationManager.Instance; }
        }

	#region 
        private Hashtable HashtableUserGrant = null;
        private object _userGrantJsid = null;
        
	/// <summary>
        /// 必须授权的功能
        /// </summary>
        private bool IsMustIncludeGrant(TypeYMGrant ym) {
	        bool rtn = false;
	        foreach(int id in _specialYmid)
		        if (id == ym.Ymid) {
			        rtn = true;
			        break;
		        }
	        return rtn;
        }
        private void LoadLoginUserGrants()
        {
            // Joins page definitions with their role-page rows. A role of 0 reads the rows stored
            // for role 1 instead.
            string sql = "SELECT a.YMID, a.YMMC, a.MLBZ, a.MLYMID, b.SQBZ from DM_YM a, JS_YM b where a.YMID = b.YMID  and ";
            if(Manager.LoginKPRJS==0)
                sql += "b.JSID = 1";
            else
                sql += "b.JSID = " + Manager.LoginKPRJS;
            DataSet ds = new DataSet();
            Database.Instance.LoadTable(ds, "JS_YM_GRANT", sql, null);
            TypeYMGrant[] grants = new TypeYMGrant[ds.Tables["JS_YM_GRANT"].Rows.Count];
            for (int i = 0; i < ds.Tables["JS_YM_GRANT"].Rows.Count; ++i)
            {
                DataRow row = ds.Tables["JS_YM_GRANT"].Rows[i];
                TypeYMGrant grant = new TypeYMGrant();
                grant.Ymid = int.Parse(row["YMID"].ToString());
                grant.Ymmc = row["YMMC"].ToString();
                if(row["MLBZ"]!=System.DBNull.Value)
                    grant.Mlbz = short.Parse(row["MLBZ"].ToString());
                if(row["MLYMID"]!=System.DBNull.Value)
                    grant.Mlymid = int.Parse(row["MLYMID"].ToString());
                // Role 0, or one of the special ids, gets Sqbz 1. Otherwise the stored SQBZ is
                // used, and a null value leaves Sqbz at the TypeYMGrant default.
                if (Manager.LoginKPRJS == 0 || IsMustIncludeGrant(grant))
                    grant.Sqbz = 1;
                else if(row["SQBZ"]!=System.DBNull.Value)
                    grant.Sqbz = short.Parse(row["SQBZ"].ToString());
                grant.Kprjsid = Manager.LoginKPRJS;

                // This runs after the forcing step above, so it overrides it. For example, under
                // BoolQNMYVer a role-0 login still ends with Sqbz 0 for page 40.
                if (ApplicationManager.Instance.BoolQNMYVer)
                {
                    if (grant.Ymid == 40 || grant.Ymid == 50 || grant.Ymid == 51 || grant.Ymid == 111 || grant.Ymid == 119)
                        grant.Sqbz = 0;
                }
                grants[i] = grant;
            }
            // Hashtable.Add throws if the role already has an entry. The indexer calls this only
            // after Contains returns false.
            Manager.HashtableJsYmgrant.Add(Manager.LoginKPRJS, grants);
        }

        public bool this[EAuthority index]
        {
            get
            {
                if (!Manager.HashtableJsYmgrant.Contains(Manager.LoginKPRJS))
                    LoadLoginUserGrants();
                // _userGrantJsid holds a boxed int, so object.Equals compares the values rather
                // than the references.
                if (HashtableUserGrant == null || !object.Equals(_userGrantJsid, Manager.LoginKPRJS))
                {
					HashtableUserGrant = new Hashtable();
                    _userGrantJsid = Manager.LoginKPRJS;
                    // Built from the login role's cached grants, and rebuilt whenever the login
                    // role changes.
                    foreach (TypeYMGrant grant in (TypeYMGrant[]) Manager.HashtableJsYmgrant[Manager.LoginKPRJS])
                        if (grant.Sqbz == 1)
                            HashtableUserGrant.Add(grant.Ymid, true);
                }
                bool rtn = false;
                // The enum value is used as the page id. An id that is not in the lookup returns
                // false, and this includes any grant whose Sqbz is not 1.
                int key = (int)index;
                if (HashtableUserGrant.Contains(key))
                    rtn = (bool) HashtableUserGrant[key];
                return rtn;
            }
        }
        #endregion
    }
}
