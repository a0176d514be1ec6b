/*
 * Lets an administrator pick a role in the left list and edit which functions that role is granted
 * in a checkbox tree, and also add, rename and delete roles. Load reads the role, function and
 * grant tables into dsQxjs, caches an all-granted default array under key 0, and LoadJs fills the
 * role list. Selecting a role builds TypeYMGrant objects, from the cache or from a JS_YM query,
 * and LoadYm turns them into tree nodes whose Tag is that same object. _operationYMNode keeps the
 * current nodes, and Save compares each node's Checked value with its Tag's Sqbz to write only the
 * grants that changed. The check handlers keep parent and child states in step, and they refuse
 * edits for locked roles and for the basic functions.
 */
namespace Selvoza.Ralnevio.Setup
{
    using System;
    using System.ComponentModel;
    using System.Collections;
    using System.Data.OleDb;
    using System.Data;
    using System.Windows.Forms;
    using System.Drawing;
    using Selvoza.Lib;

    using Selvoza.Data;
    /// <summary>
    /// Relies on the base class for paneltop, panelMain and the BT title field, which the designer
    /// code and the constructor set.
    /// </summary>
    public class UserControlQxjssz : UserControlSetupBase
    {
        private Panel panel1;

        private TreeView treeViewGn;
        private Panel panelJsList;
        private ListView listViewJs;
        private ImageList imageList1;
        private LinkLabel linkLabelDel;
        private LinkLabel linkLabelEdit;
        private LinkLabel linkLabelAdd;
        private Panel panel2;
        private Panel panelB;
        private Button buttonSave;
        /// <summary>
        /// Filled in the constructor; IsCanntModifiedNode looks for a function id in it by linear
        /// scan.
        /// </summary>
        private int[] _specialYmid;
        private IContainer components = null;
        /// <summary>
        /// Function ids listed here never appear in the tree. Hiding a catalogue node this way also
        /// breaks any visible children that still point to it.
        /// </summary>
        private Hashtable _unvisibleTreeNode = new Hashtable ();
        /// <summary>
        /// Holds the DM_KPRJS, DM_YM and JS_YM tables after Load; it is replaced by a new DataSet
        /// after a role is deleted.
        /// </summary>
        DataSet dsQxjs = new DataSet();
        Hashtable hashNode = new Hashtable();
        private ColumnHeader columnHeader1;
        private System.Windows.Forms.Label label1;
        ArrayList _specialTreeNode = new ArrayList();
        /// <summary>
        /// Every node of the current tree in build order: catalogue nodes first, then their
        /// children in array order. Save uses positions in this list, so it must be rebuilt
        /// whenever the tree is.
        /// </summary>
        ArrayList _operationYMNode = new ArrayList();
        public UserControlQxjssz()
        {
            this.InitializeComponent();
            BT = "角色权限设置";
            // These function ids are basic functions. They are always granted, drawn grey, and
            // cannot be checked or unchecked.
            _specialYmid = new int[] { 11, 73, 74, 70, 96, 95 };

            // Keys are boxed ints matched against Ymid in LoadYm. Hashtable.Add throws on a
            // duplicate key, so each id can be listed only once.
            _unvisibleTreeNode.Add(92, true);//基本开票功能下面的查询开票信息的功能 把这个去掉
            _unvisibleTreeNode.Add(3, true);//系统设置->简易系统设置\标准系统设置->缺省参数设置
            _unvisibleTreeNode.Add(23, true);//系统设置->简易系统设置\标准系统设置->现金收款
            _unvisibleTreeNode.Add(41, true);
            _unvisibleTreeNode.Add(42, true);
            _unvisibleTreeNode.Add(43, true);
            _unvisibleTreeNode.Add(44, true);
            _unvisibleTreeNode.Add(45, true);
            _unvisibleTreeNode.Add(46, true);
            _unvisibleTreeNode.Add(47, true);
            _unvisibleTreeNode.Add(48, true);
            _unvisibleTreeNode.Add(49, true);
            _unvisibleTreeNode.Add(52, true);//结算单
            _unvisibleTreeNode.Add(24, true);//统招收取罚金
            _unvisibleTreeNode.Add(27, true);

            #region  三省专用菜单去掉
            _unvisibleTreeNode.Add(66, true);
            _unvisibleTreeNode.Add(114, true);
            _unvisibleTreeNode.Add(116, true);
            // Ids 117 and 97 are hidden depending on application settings read once here; a later
            // change to those settings does not affect a control that is already built.
            if (!ApplicationManager.Instance.BoolQNMYVer)
                _unvisibleTreeNode.Add(117, true);
            if (ApplicationManager.Instance.DKDWBZ == 0) _unvisibleTreeNode.Add(97, true);
            _unvisibleTreeNode.Add(118, true);
            #endregion
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the role list and the add, edit and delete links docked on the left,
        /// and the checkbox tree with the Save button below it filling the rest. It also wires
        /// every event handler. The three list items created here are placeholders that LoadJs
        /// clears before adding the real roles.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("系统管理员");
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("开票人");
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("");
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panelJsList = new System.Windows.Forms.Panel();
            this.listViewJs = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.linkLabelDel = new System.Windows.Forms.LinkLabel();
            this.linkLabelEdit = new System.Windows.Forms.LinkLabel();
            this.linkLabelAdd = new System.Windows.Forms.LinkLabel();
            this.treeViewGn = new System.Windows.Forms.TreeView();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panelB = new System.Windows.Forms.Panel();
            this.buttonSave = new System.Windows.Forms.Button();
            this.panelMain.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelJsList.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelB.SuspendLayout();
            // 
            // paneltop
            // 
            this.paneltop.Name = "paneltop";
            this.paneltop.Size = new System.Drawing.Size(584, 48);
            // 
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.Color.White;
            this.panelMain.Controls.Add(this.panel2);
            this.panelMain.Controls.Add(this.panel1);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(584, 360);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.panelJsList);
            this.panel1.Controls.Add(this.linkLabelDel);
            this.panel1.Controls.Add(this.linkLabelEdit);
            this.panel1.Controls.Add(this.linkLabelAdd);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(128, 360);
            this.panel1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label1.Location = new System.Drawing.Point(0, 208);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 1);
            this.label1.TabIndex = 4;
            this.label1.Text = "label1";
            // 
            // panelJsList
            // 
            this.panelJsList.Controls.Add(this.listViewJs);
            this.panelJsList.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelJsList.Location = new System.Drawing.Point(0, 0);
            this.panelJsList.Name = "panelJsList";
            this.panelJsList.Size = new System.Drawing.Size(126, 208);
            this.panelJsList.TabIndex = 3;
            // 
            // listViewJs
            // 
            this.listViewJs.AutoArrange = false;
            this.listViewJs.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listViewJs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listViewJs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewJs.FullRowSelect = true;
            this.listViewJs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewJs.HideSelection = false;
            this.listViewJs.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3});
            this.listViewJs.LabelWrap = false;
            this.listViewJs.Location = new System.Drawing.Point(0, 0);
            this.listViewJs.MultiSelect = false;
            this.listViewJs.Name = "listViewJs";
            this.listViewJs.Size = new System.Drawing.Size(126, 208);
            this.listViewJs.SmallImageList = this.imageList1;
            this.listViewJs.TabIndex = 0;
            this.listViewJs.View = System.Windows.Forms.View.Details;
            this.listViewJs.SelectedIndexChanged += new System.EventHandler(this.listViewJs_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 102;
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // linkLabelDel
            // 
            this.linkLabelDel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkLabelDel.Location = new System.Drawing.Point(16, 294);
            this.linkLabelDel.Name = "linkLabelDel";
            this.linkLabelDel.Size = new System.Drawing.Size(72, 21);
            this.linkLabelDel.TabIndex = 2;
            this.linkLabelDel.TabStop = true;
            this.linkLabelDel.Text = "删除角色";
            this.linkLabelDel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.linkLabelDel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelDel_LinkClicked);
            // 
            // linkLabelEdit
            // 
            this.linkLabelEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkLabelEdit.Location = new System.Drawing.Point(16, 318);
            this.linkLabelEdit.Name = "linkLabelEdit";
            this.linkLabelEdit.Size = new System.Drawing.Size(72, 21);
            this.linkLabelEdit.TabIndex = 1;
            this.linkLabelEdit.TabStop = true;
            this.linkLabelEdit.Text = "编辑角色名";
            this.linkLabelEdit.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.linkLabelEdit.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelEdit_LinkClicked);
            // 
            // linkLabelAdd
            // 
            this.linkLabelAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkLabelAdd.Location = new System.Drawing.Point(16, 270);
            this.linkLabelAdd.Name = "linkLabelAdd";
            this.linkLabelAdd.Size = new System.Drawing.Size(72, 21);
            this.linkLabelAdd.TabIndex = 0;
            this.linkLabelAdd.TabStop = true;
            this.linkLabelAdd.Text = "增加角色";
            this.linkLabelAdd.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.linkLabelAdd.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelAdd_LinkClicked);
            // 
            // treeViewGn
            // 
            this.treeViewGn.BackColor = System.Drawing.Color.White;
            this.treeViewGn.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeViewGn.CheckBoxes = true;
            this.treeViewGn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewGn.ImageIndex = -1;
            this.treeViewGn.Location = new System.Drawing.Point(0, 0);
            this.treeViewGn.Name = "treeViewGn";
            this.treeViewGn.SelectedImageIndex = -1;
            this.treeViewGn.Size = new System.Drawing.Size(456, 320);
            this.treeViewGn.TabIndex = 1;
            this.treeViewGn.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewGn_AfterCheck);
            this.treeViewGn.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewGn_BeforeCheck);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.treeViewGn);
            this.panel2.Controls.Add(this.panelB);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(128, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(456, 360);
            this.panel2.TabIndex = 2;
            // 
            // panelB
            // 
            this.panelB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelB.Controls.Add(this.buttonSave);
            this.panelB.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelB.Location = new System.Drawing.Point(0, 320);
            this.panelB.Name = "panelB";
            this.panelB.Size = new System.Drawing.Size(456, 40);
            this.panelB.TabIndex = 2;
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(96, 8);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(72, 24);
            this.buttonSave.TabIndex = 0;
            this.buttonSave.Text = "保存";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // UserControlQxjssz
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Name = "UserControlQxjssz";
            this.Size = new System.Drawing.Size(584, 408);
            this.Load += new System.EventHandler(this.UserControlQxjssz_Load);
            this.panelMain.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panelJsList.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panelB.ResumeLayout(false);

        }

        /// <summary>
        /// Order matters: DM_YM and JS_YM are added to the DataSet that the first LoadTable
        /// returns, the default array is built from DM_YM, and only then does LoadJs trigger the
        /// first tree build.
        /// </summary>
        private void UserControlQxjssz_Load(object sender, EventArgs e)
        {
            dsQxjs = Database.Instance.LoadTable("DM_KPRJS");
            Database.Instance.LoadTable(dsQxjs, "DM_YM", "select * from DM_YM order by YMID asc", null); ;
            Database.Instance.LoadTable(dsQxjs, "JS_YM", "select * from JS_YM order by JSID asc", null); ;

            //特殊化的处理，存储缺省状态，当重新选择特殊的模块时，恢复到一开始的状态
            if (!ApplicationManager.Instance.HashtableJsYmgrant.Contains(0))
            {
                // The array covers every DM_YM row, hidden ones included, because filtering
                // happens only in LoadYm. It is stored once per ApplicationManager instance and
                // reused when this control is loaded again.
                TypeYMGrant[] ymArray = CreateTypeTypeYMGrantByDataRow(dsQxjs.Tables["DM_YM"].Rows, 0);
                ApplicationManager.Instance.HashtableJsYmgrant.Add(0, ymArray);
            }

            LoadJs();
        }

        //加载角色
        private void LoadJs()
        {
            // Rebuilds the list from the in-memory DM_KPRJS table. Each item's Tag is a TypeKPJS
            // that the other handlers read for the role id, name and DYXZ value.
            listViewJs.Items.Clear();
            for (int i = 0; i < dsQxjs.Tables["DM_KPRJS"].Rows.Count; i++)
            {
                TypeKPJS tkpjs = new TypeKPJS();
                // A DBNull JSID or DYXZ turns into an empty string and Parse throws, so every role
                // row needs both values.
                tkpjs.Kpjsid = int.Parse(dsQxjs.Tables["DM_KPRJS"].Rows[i]["JSID"].ToString());
                tkpjs.Jsmc = dsQxjs.Tables["DM_KPRJS"].Rows[i]["JSMC"].ToString();
                tkpjs.Dyxz = short.Parse(dsQxjs.Tables["DM_KPRJS"].Rows[i]["DYXZ"].ToString());
                ListViewItem item = new ListViewItem();
                item.Text = tkpjs.Jsmc;
                item.Tag = tkpjs;
                listViewJs.Items.Add(item);
            }

            Focus();
            listViewJs.Focus();
            // This requires at least one role. The Selected assignment raises
            // SelectedIndexChanged, which builds the function tree for the role.
            listViewJs.Items[0].Selected = true;
            listViewJs.Select();
        }

        /// <summary>
        /// Converts rows that carry YMID, YMMC, MLBZ, MLYMID and SQBZ into one TypeYMGrant per row,
        /// in row order, each tagged with the given role id. YMID and YMMC must be present. A
        /// DBNull in MLBZ, MLYMID or SQBZ leaves that field as the new object holds it.
        /// </summary>
        private TypeYMGrant[] CreateTypeTypeYMGrantByDataRow(DataRowCollection dataRows, int kprjsid)
        {
            TypeYMGrant[] ymArray = new TypeYMGrant[dataRows.Count];
            for (int i = 0; i < dataRows.Count; i++)
            {
                DataRow dr = dataRows[i];
                TypeYMGrant ym = new TypeYMGrant();
                ym.Ymid = int.Parse(dr["YMID"].ToString());
                ym.Ymmc = dr["YMMC"].ToString();
                if (dr["MLBZ"] != DBNull.Value) ym.Mlbz = short.Parse(dr["MLBZ"].ToString());
                if (dr["MLYMID"] != DBNull.Value) ym.Mlymid = int.Parse(dr["MLYMID"].ToString());
                // Role id 0 is the cached default set, so every function is granted there. The
                // fixed basic functions are always stored as granted whatever SQBZ holds, which
                // keeps them checked and never reported as changed on save.
                if (kprjsid == 0 || IsCanntModifiedNode(ym)) ym.Sqbz = 1;
                else if (dr["SQBZ"] != DBNull.Value) ym.Sqbz = short.Parse(dr["SQBZ"].ToString());
                ym.Kprjsid = kprjsid;
                ymArray[i] = ym;
            }
            return ymArray;
        }

        /// <summary>
        /// Returns true only when the function id is in _specialYmid: Ymid 73 gives true, 72 gives
        /// false.
        /// </summary>
        private bool IsCanntModifiedNode(TypeYMGrant ym)
        {
            bool isSpecial = false;
            foreach (int id in _specialYmid)
                if (id == ym.Ymid)
                {
                    isSpecial = true;
                    break;
                }
            return isSpecial;
        }

        /// <summary>
        /// Builds the tree in two passes. First, catalogue entries (Mlbz 1) become top-level nodes
        /// keyed by Ymid in hashMl; then every other entry is attached under the catalogue named by
        /// its Mlymid, so the tree has at most two levels. Each node's Tag is the array element
        /// itself, so Save's Sqbz updates land in the cached array too.
        /// </summary>
        private void LoadYm(TypeYMGrant[] arrayYM)
        {
            // Cleared first so Save never compares or writes nodes left over from the previous
            // role.
            _operationYMNode.Clear();
            _specialTreeNode.Clear();


            // Both check handlers are detached while the tree is rebuilt and the grants are
            // applied, so BeforeCheck does not refuse or prompt on programmatic checks for locked
            // roles, and AfterCheck is called by hand below instead.
            treeViewGn.AfterCheck -= treeViewGn_AfterCheck;
            treeViewGn.BeforeCheck -= treeViewGn_BeforeCheck;
            treeViewGn.BeginUpdate();
            treeViewGn.Nodes.Clear();
            Hashtable hashMl = new Hashtable();
            for (int i = 0; i < arrayYM.Length; i++)
            {
                // Hidden ids are skipped in both passes, so a hidden catalogue never enters
                // hashMl.
                if (_unvisibleTreeNode.Contains(arrayYM[i].Ymid))
                {
                    continue;
                }
                if (arrayYM[i].Mlbz == 1)
                {

                    TreeNode childNode = new TreeNode(arrayYM[i].Ymmc);
                    childNode.Tag = arrayYM[i];
                    // Throws if two catalogue rows share a YMID.
                    hashMl.Add(arrayYM[i].Ymid, childNode);
                    _operationYMNode.Add(childNode);
                    treeViewGn.Nodes.Add(childNode);
                }
            }
            for (int i = 0; i < arrayYM.Length; i++)
            {
                if (arrayYM[i].Mlbz == 1)
                {
                    continue;
                }
                if (_unvisibleTreeNode.ContainsKey(arrayYM[i].Ymid))
                {
                    continue;
                }
                // Only the displayed text is changed. Because the Tag is the same object, the new
                // name also ends up in the cached array.
                if (arrayYM[i].Ymmc == "核定信息") arrayYM[i].Ymmc = "开票限额设置";
                TreeNode node = new TreeNode(arrayYM[i].Ymmc);
                node.Tag = arrayYM[i];
                // Every visible child needs its MLYMID parent among the catalogue nodes added
                // above. A hidden or missing parent gives null here, and the Add call throws.
                TreeNode parentNode = (TreeNode)hashMl[arrayYM[i].Mlymid];

                parentNode.Nodes.Add(node);
                _operationYMNode.Add(node);
            }
            treeViewGn.EndUpdate();
            treeViewGn.ExpandAll();
            // Scrolls back to the first catalogue after ExpandAll.
            if (treeViewGn.Nodes.Count > 0) treeViewGn.Nodes[0].EnsureVisible();

            // Top-level nodes are skipped here; their state comes only from AfterCheck rolling up
            // from their children. A catalogue whose children are all granted ends up checked, one
            // with a mix stays unchecked.
            for (int i = 0; i < _operationYMNode.Count; i++)
            {
                TypeYMGrant ym = (TypeYMGrant)((TreeNode)_operationYMNode[i]).Tag;
                if (hashMl.ContainsKey(ym.Ymid))
                {
                    continue;
                }
                TreeNode node = (TreeNode)_operationYMNode[i];
                // A child node has no subnodes, so the AfterCheck call only runs its walk up to
                // the catalogue.
                node.Checked = ym.Sqbz == 1;
                treeViewGn_AfterCheck(treeViewGn, new TreeViewEventArgs(node));
            }
            // The tree is only locked by greying it out. Edits are actually blocked by
            // BeforeCheck, and Save is disabled for the enterprise administrator and for the role
            // of the logged-in user.
            TypeKPJS kpjs = (TypeKPJS)listViewJs.SelectedItems[0].Tag;
            if (kpjs.IsQygly || kpjs.Kpjsid == ApplicationManager.Instance.LoginKPRJS)
            {
                //当前角色无法修改权限
                linkLabelAdd.Enabled = true;
                linkLabelDel.Enabled = false;
                linkLabelEdit.Enabled = true;
                buttonSave.Enabled = false;
                //无法修改checked
                for (int i = 0; i < _operationYMNode.Count; i++)
                {

                    TreeNode node = (TreeNode)_operationYMNode[i];
                    node.ForeColor = Color.Gray;
                }

            }
            else if (kpjs.Dyxz == 0 || kpjs.Dyxz == 1)
            {
                linkLabelAdd.Enabled = true;
                linkLabelDel.Enabled = false;
                linkLabelEdit.Enabled = true;
                buttonSave.Enabled = true;
            }
            else
            {
                //info.Dyxz==2
                linkLabelAdd.Enabled = true;
                linkLabelDel.Enabled = true;
                linkLabelEdit.Enabled = true;
                buttonSave.Enabled = true;
            }
            // Basic functions are greyed in every role, not only in the locked ones handled above.
            for (int i = 0; i < _operationYMNode.Count; i++)
            {
                TypeYMGrant ym = (TypeYMGrant)((TreeNode)_operationYMNode[i]).Tag;
                if (IsCanntModifiedNode(ym))
                    ((TreeNode)_operationYMNode[i]).ForeColor = Color.Gray;
            }
            treeViewGn.BeforeCheck += treeViewGn_BeforeCheck;
            treeViewGn.AfterCheck += treeViewGn_AfterCheck;
        }

        //切换角色
        private void listViewJs_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (listViewJs.SelectedItems.Count == 0) return;
            // The role id picks the grant array; key 0 holds the all-granted default stored at
            // Load.
            TypeKPJS kpjs = (TypeKPJS)listViewJs.SelectedItems[0].Tag;
            // Cached arrays are used as they are. Only roles that are not cached are read from
            // JS_YM, and those are read again on every selection because the result is not added
            // to the cache.
            if (ApplicationManager.Instance.HashtableJsYmgrant.Contains(kpjs.Kpjsid))
            {
                TypeYMGrant[] arrayYM = (TypeYMGrant[])ApplicationManager.Instance.HashtableJsYmgrant[kpjs.Kpjsid];
                LoadYm(arrayYM);
            }
            else
            {
                // The two tables are joined, so a function with no JS_YM row for this role does
                // not show in the tree at all.
                string sql = "SELECT a.YMID, a.YMMC, a.MLBZ, a.MLYMID, b.SQBZ from DM_YM a, JS_YM b where b.JSID = " + kpjs.Kpjsid + " and a.YMID = b.YMID;";
                DataSet dsYmGrant = new DataSet();
                Database.Instance.LoadTable(dsYmGrant, "JS_YM_GRANT", sql, null);
                // The real role id is passed, so basic functions are forced to granted and other
                // rows take SQBZ from JS_YM.
                TypeYMGrant[] arrayYM = CreateTypeTypeYMGrantByDataRow(dsYmGrant.Tables["JS_YM_GRANT"].Rows, kpjs.Kpjsid);
                LoadYm(arrayYM);
            }

        }

        //增加角色
        private void linkLabelAdd_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {           
            // The dialog gets the live DM_KPRJS table, and the new row is added to that same
            // table, so LoadJs shows it without a reload.
            FormJs frmJs = new FormJs();
            frmJs.tabJs = dsQxjs.Tables["DM_KPRJS"];
            if (frmJs.ShowDialog(FindForm()) == DialogResult.OK)
            {
                DataRow newRow = frmJs.tabJs.NewRow();
                newRow["JSMC"] = frmJs.JSMC;
                newRow["DYXZ"] = 2;
                // The new JSID is the current maximum plus one; for roles 1, 2 and 5 it becomes 6.
                // This needs at least one role row in the table, or the Select returns nothing and
                // indexing it throws.
                int newjsid = int.Parse(frmJs.tabJs.Select("1=1", "JSID DESC")[0]["JSID"].ToString()) + 1;
                newRow["JSID"] = newjsid;
                frmJs.tabJs.Rows.Add(newRow);

                //新增角色的权限和开票员一致
                DataRow[] drs = dsQxjs.Tables["JS_YM"].Select("JSID=2");
                foreach (DataRow dr in drs)
                {
                    DataRow qxRow = dsQxjs.Tables["JS_YM"].NewRow();
                    qxRow["JSID"] = newjsid;
                    qxRow["YMID"] = dr["YMID"];
                    qxRow["SQBZ"] = dr["SQBZ"];
                    dsQxjs.Tables["JS_YM"].Rows.Add(qxRow);
                }

                try
                {
                    // The added role row and its copied grant rows from both tables are written by
                    // this one call.
                    Database.Instance.UpdateDataSet(dsQxjs, "DM_KPRJS", "JS_YM");
                }
                catch (Exception exp)
                {
                    // On failure the unsaved role row and its copied grant rows are removed from
                    // the tables, so AcceptChanges below does not commit them locally as if they
                    // had been saved.
                    frmJs.tabJs.Rows.Remove(frmJs.tabJs.Select("JSID = " + newjsid)[0]);
                    foreach (DataRow dr in dsQxjs.Tables["JS_YM"].Select("JSID=" + newjsid))
                        dsQxjs.Tables["JS_YM"].Rows.Remove(dr);
                    // Uses the configured message for this error key, or the exception text when
                    // the lookup returns an empty string.
                    string xkpInfos = ApplicationManager.Instance.FindExcepInfosByKey(ESysExcepInfos.ApplicationManager_增加角色出现异常.ToString("G"));
                    if (xkpInfos == string.Empty) xkpInfos = exp.Message;
                    StaticLib.PromptMsg(xkpInfos, FindForm());
                    StaticLib.WrtieErrorLog(exp.Message + @"
" + exp.StackTrace);
                }
                // This runs on success and on failure. Either way it clears the row states, so the
                // same rows are not sent again by a later UpdateDataSet.
                dsQxjs.AcceptChanges();
                // LoadJs selects the first role, not the one just added.
                LoadJs();
            }
        }

        //删除角色
        private void linkLabelDel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
           
            if (listViewJs.SelectedItems.Count == 0) return;
            // Nothing is deleted unless the user answers Yes.
            if (StaticLib.OptionMsg("请问是否删除该角色，删除后将不可恢复？") != DialogResult.Yes) return;
            TypeKPJS kpjs = (TypeKPJS)listViewJs.SelectedItems[0].Tag;
            ArrayList arrayList = new ArrayList();
            // Grant rows are deleted before the role row, and both run as one batch. The log entry
            // for DM_KPRJS is attached as a child of the JS_YM entry, so both are written with a
            // single WriteSqlLog call.
            string delSql = string.Format("delete from JS_YM where JSID = {0}", kpjs.Kpjsid);
            arrayList.Add(delSql);
            Selvoza.Data.DataKPLog.KPLog kpLog = new Selvoza.Data.DataKPLog.KPLog("JS_YM", delSql);
            delSql = string.Format("delete from DM_KPRJS where JSID = {0}", kpjs.Kpjsid);
            arrayList.Add(delSql);
            Selvoza.Data.DataKPLog.KPLog kpLog1 = new Selvoza.Data.DataKPLog.KPLog("DM_KPRJS", delSql);
            kpLog.ChildKpLogs.Add(kpLog1);
            try
            {
                // The log is written only after the batch succeeds; on failure the method returns
                // with the in-memory tables unchanged.
                Database.Instance.ExecuteNonQuery(arrayList);
            }
            catch (Exception exp)
            {
                string xkpInfos = ApplicationManager.Instance.FindExcepInfosByKey(ESysExcepInfos.ApplicationManager_删除角色出现异常.ToString("G"));
                if (xkpInfos == string.Empty) xkpInfos = exp.Message;
                StaticLib.PromptMsg(xkpInfos, FindForm());
                StaticLib.WrtieErrorLog(exp.Message + @"
" + exp.StackTrace);
                return;
            }
            Database.WriteSqlLog(kpLog);
            // The role and grant tables are dropped and reloaded from the database so the list
            // matches what is stored now. DM_YM is kept because LoadTable creates a new DataSet
            // here and only JS_YM is added to it.
            dsQxjs.Tables.Remove("JS_YM");
            dsQxjs.Tables.Remove("DM_KPRJS");
            dsQxjs = Database.Instance.LoadTable("DM_KPRJS");
            Database.Instance.LoadTable(dsQxjs, "JS_YM", "select * from JS_YM order by JSID asc", null); ;
            LoadJs();
        }

        //编辑角色
        private void linkLabelEdit_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (listViewJs.SelectedItems.Count == 0) return;
            TypeKPJS kpjs = (TypeKPJS)listViewJs.SelectedItems[0].Tag;
            // The current name and the id as text are handed to the dialog together with the live
            // role table.
            FormJs frmEdit = new FormJs();
            
            frmEdit.JSMC = kpjs.Jsmc;
            frmEdit.Kprjsid = kpjs.Kpjsid.ToString();
            frmEdit.tabJs = dsQxjs.Tables["DM_KPRJS"];
            int index = listViewJs.SelectedIndices[0];
            if (frmEdit.ShowDialog(FindForm()) == DialogResult.OK)
            {
                // Single quotes in the name are doubled so the name stays inside the SQL string
                // literal. A null name is saved as empty text.
                string sqlUpdate = string.Format("update DM_KPRJS set JSMC = '{0}' where JSID = {1}", (frmEdit.JSMC ?? string.Empty).Replace("'", "''"), kpjs.Kpjsid);
                try
                {
                    Database.Instance.ExecuteNonQuery(sqlUpdate);
                }
                catch (Exception exp)
                {
                    string xkpInfos = ApplicationManager.Instance.FindExcepInfosByKey(ESysExcepInfos.ApplicationManager_编辑角色出现异常.ToString("G"));
                    if (xkpInfos == string.Empty) xkpInfos = exp.Message;
                    StaticLib.PromptMsg(xkpInfos, FindForm());
                    StaticLib.WrtieErrorLog(exp.Message + @"
" + exp.StackTrace);
                    return;
                }
                Selvoza.Data.DataKPLog.KPLog kpLog = new Selvoza.Data.DataKPLog.KPLog("DM_KPRJS", sqlUpdate);
                Database.WriteSqlLog(kpLog);
                // Reloads DM_KPRJS into the existing DataSet so LoadJs shows the new name.
                Database.Instance.LoadTable(dsQxjs, "DM_KPRJS");
                LoadJs();
                // The row index is taken before the dialog opens and is used to select the same
                // row again after LoadJs, which always selects the first row. This relies on the
                // role order not changing while the dialog is open.
                listViewJs.Items[index].Selected = true;
                listViewJs.Focus();
                listViewJs.Select();

            }
        }

        /// <summary>
        /// Checking a node pushes its check state down to every child except the fixed basic
        /// functions, then walks up: a parent takes the new state only when all its other children
        /// already have it. The handler unhooks itself first so the Checked assignments below do
        /// not re-enter it for every node.
        /// </summary>
        private void treeViewGn_AfterCheck(object sender, TreeViewEventArgs e)
        {
            treeViewGn.AfterCheck -= treeViewGn_AfterCheck;
            // A role must be selected. The id is read but not used further in this method.
            int jsid = ((TypeKPJS)listViewJs.SelectedItems[0].Tag).Kpjsid;
            TreeNode node = e.Node;
            for (int i = 0; i < node.Nodes.Count; i++)
            {
                TypeYMGrant ym = (TypeYMGrant)node.Nodes[i].Tag;
                if (IsCanntModifiedNode(ym))
                {
                    continue;
                }
                // For example, checking a catalogue whose children have ids 11, 20 and 21 checks
                // 20 and 21; 11 is a basic function and keeps its state.
                node.Nodes[i].Checked = node.Checked;
          
            }
            TreeNode node1 = e.Node.Parent;
            bool chkStatus = e.Node.Checked;
            while (node1 != null)
            {
                // For example, unchecking child B of a catalogue whose children A and B are both
                // checked: A is still checked, which differs from false, so the catalogue stays
                // checked and the walk stops.
                bool allSelectOrNot = true;
                for (int i = 0; i < node1.Nodes.Count; i++)
                {
                    if (node1.Nodes[i] == e.Node)
                    {
                        continue;
                    }
                    if (node1.Nodes[i].Checked != chkStatus)
                    {
                        allSelectOrNot = false;
                        break;
                    }
                }
                if (allSelectOrNot)
                {
                    node1.Checked = chkStatus;
                    node1 = node1.Parent;
                }
                else node1 = null;
            }
            treeViewGn.AfterCheck += treeViewGn_AfterCheck;
        }



        //保存角色设置
        private void buttonSave_Click(object sender, EventArgs e)
        {
            // Only the tree of the selected role is compared, using the grant objects held in the
            // node Tags.
            if (listViewJs.SelectedItems.Count == 0) return;
            TypeKPJS kpjs = (TypeKPJS)listViewJs.SelectedItems[0].Tag;
            ArrayList arrayChangedIndex = new ArrayList();
            for (int i = 0; i < _operationYMNode.Count; i++)
            {
                TreeNode node = (TreeNode)_operationYMNode[i];
                TypeYMGrant ym = (TypeYMGrant)node.Tag;
                bool isChecked = ym.Sqbz == 1;
                // A catalogue with mixed children is skipped because its Checked value is only
                // rolled-up state. A catalogue is compared only when its children all agree or it
                // has none.
                if (ym.Mlbz == 1 && IsPartlyChecked(node)) continue;
                // The index into _operationYMNode is stored, not the node, and is read back below.
                if (isChecked != node.Checked) arrayChangedIndex.Add(i);
            }
            ArrayList arrayLog = new ArrayList();
            if (arrayChangedIndex.Count > 0)
            {
                ArrayList arraySql = new ArrayList();

                for (int i = 0; i < arrayChangedIndex.Count; i++)
                {
                    TreeNode node = (TreeNode)_operationYMNode[(int)arrayChangedIndex[i]];
                    TypeYMGrant ym = (TypeYMGrant)node.Tag;
                    // Writing the new Sqbz into the Tag means a second Save without further edits
                    // finds no changes.
                    ym.Sqbz = (short)(node.Checked ? 1 : 0);
                    // One UPDATE per changed node, keyed by the role id stored in the grant object
                    // and the function id.
                    string sql = @"update JS_YM set SQBZ = " + ym.Sqbz + " where JSID = " + ym.Kprjsid + " and YMID  = " + ym.Ymid;
                    arraySql.Add(sql);
                    Selvoza.Data.DataKPLog.KPLog kpLog = new Selvoza.Data.DataKPLog.KPLog("JS_YM", sql);
                    arrayLog.Add(kpLog);
                }

                try
                {
                    // All updates go as one batch; no log is written unless it succeeds.
                    Database.Instance.ExecuteNonQuery(arraySql);
                }
                catch (Exception exp)
                {
                    string xkpInfos = ApplicationManager.Instance.FindExcepInfosByKey(ESysExcepInfos.ApplicationManager_保存权限出现异常.ToString("G"));
                    if (xkpInfos == string.Empty) xkpInfos = exp.Message;
                    StaticLib.PromptMsg(xkpInfos, FindForm());
                    StaticLib.WrtieErrorLog(exp.Message + @"
" + exp.StackTrace);
                    return;
                }
                foreach (Selvoza.Data.DataKPLog.KPLog kplog in arrayLog)
                    Database.WriteSqlLog(kplog);
                // No message is shown when nothing changed.
                StaticLib.PromptMsg("角色权限设置保存成功。");
            }            
        }

        /// <summary>
        /// True only when there are both checked and unchecked children: children (checked,
        /// unchecked) give true, while (checked, checked) or no children give false.
        /// </summary>
        private bool IsPartlyChecked(TreeNode node)
        {
            bool anyChecked = false, anyUnchecked = false;
            foreach (TreeNode child in node.Nodes)
            {
                if (child.Checked) anyChecked = true;
                else anyUnchecked = true;
            }
            return anyChecked && anyUnchecked;
        }

        /// <summary>
        /// Changes are refused for the enterprise administrator, for the logged-in user's own role,
        /// and for the fixed basic functions. Each refusal shows a message.
        /// </summary>
        private void treeViewGn_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            // With no role selected there is nothing to edit, so the change is cancelled without a
            // message.
            if (listViewJs.SelectedItems.Count == 0)
            {
                e.Cancel = true;
                return;
            }
            TypeKPJS kpjs = (TypeKPJS)listViewJs.SelectedItems[0].Tag;
            // The administrator check comes before the own-role check, so a logged-in
            // administrator sees the administrator message.
            if (kpjs.IsQygly)
            {
                StaticLib.PromptMsg("不能修改企业管理员的权限！");
                e.Cancel = true;
            }
            else if (kpjs.Kpjsid == ApplicationManager.Instance.LoginKPRJS)
            {
                StaticLib.PromptMsg("不能修改本人权限！");
                e.Cancel = true;
            }
            else
            {
                // Only reached for editable roles. For example, clicking a node with Ymid 96 is
                // cancelled with a message, while any id outside _specialYmid is allowed.
                TypeYMGrant ym = (TypeYMGrant)e.Node.Tag;
                if (IsCanntModifiedNode(ym))
                {
                    string str = "\"" + e.Node.Text + "\" 属于基本开票操作，不能修改！";
                    StaticLib.PromptMsg(str);
                    e.Cancel = true;
                }
            }
        }

    }
}
