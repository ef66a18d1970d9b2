/*
 * Shows an API document as a searchable tree: each class with its properties, methods and events,
 * then one "Enumeration" group that holds the enums. Typing in the keyword box rebuilds the tree
 * through updateTree, either at once on Return or after a timer pause, and the timer stops itself
 * before rebuilding from whatever text is in the box at that moment. Clicking a node writes a
 * formatted description of the object in its Tag into the detail pane. Double-clicking a node that
 * carries an object raises OnAPINodeDoubleClicked. Until SetAPIDocument is called, updateTree
 * reads a null document, and the exception this raises is swallowed, so the tree stays empty.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MatrixReportEditor
{
    public partial class APIViewer : UserControl
    {
        /// <summary>
        /// These are indexes into imageList1, whose images the designer keys as class, method,
        /// property, event and enum in positions 0 to 4. Reordering those images changes which icon
        /// each kind of node gets.
        /// </summary>
        private const int IMG_CLASS = 0;
        private const int IMG_METHOD = 1;
        private const int IMG_PROPERTY = 2;
        private const int IMG_EVENT = 3;
        private const int IMG_ENUM = 4;

        public APIViewer()
        {
            InitializeComponent();
            // While the timer is running, every key is ignored, including Return. The pending tick
            // will rebuild with the text as it is then. Return rebuilds at once at any length, so
            // Return in an empty box brings back the full tree. Other keys start the 300 ms timer
            // only when the box holds at least 2 characters. Deleting down to one character
            // therefore leaves the previous filtered tree in place until Return is pressed.
            FKeyWord.KeyUp += (sender, e) =>
                {
                    if (timer1.Enabled) return;
                    if (e.KeyCode == Keys.Return)
                    {
                        updateTree(FKeyWord.Text);
                    }
                    else
                    {
                        if (FKeyWord.Text.Length < 2) return;
                        timer1.Start();
                    }
                };
            // Stopping first makes the timer fire only once per start. Otherwise it would rebuild
            // the tree every 300 ms.
            timer1.Tick += (sender,e)=>
                {
                    timer1.Stop();
                    updateTree(FKeyWord.Text);
                };

            this.Load += (o, e) =>
            {
                // SplitterDistance is the height of the top pane (search box and tree). Panel2 is
                // the fixed panel, so this leaves the detail pane 100 pixels high at load. At
                // 100 or below the assignment is skipped, because the distance would come out zero or
                // negative.
                if (this.Height > 100) splitContainer2.SplitterDistance = this.Height - 100;
            };
            FTreeObjectView.NodeMouseClick+=new TreeNodeMouseClickEventHandler(FTreeObjectView_NodeMouseClick);
            FTreeObjectView.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(FTreeObjectView_NodeMouseDoubleClick);
        }
        /// <summary>
        /// Holds the document that every tree rebuild reads. It stays null until SetAPIDocument is
        /// called.
        /// </summary>
        private APIDocument mAPIDocument;
        /// <summary>
        /// Storing the document and then rebuilding with an empty keyword shows every class and
        /// enum, with all class nodes collapsed.
        /// </summary>
        public void SetAPIDocument(APIDocument doc)
        {
            mAPIDocument = doc;
            updateTree(string.Empty);
        }

        /// <summary>
        /// Clears the tree and rebuilds it completely from mAPIDocument. The keyword is trimmed and
        /// lower-cased, and it matches as a substring of fields joined with "/". For example, "Row
        /// " becomes "row". A class whose name, caption or description contains "row" keeps all its
        /// members. Any other class keeps only the members whose "Name/Description" contains "row".
        /// Because fields are joined, a keyword such as "x/y" can match a name ending in x followed
        /// by a description starting with y.
        /// </summary>
        private void updateTree(string keyword)
        {
            try
            {
                // BeginUpdate holds back repainting during the rebuild. The matching EndUpdate
                // sits in finally, so painting resumes even when the rebuild throws.
                FTreeObjectView.BeginUpdate();
                FTreeObjectView.Nodes.Clear();
                if (keyword == null) keyword = "";
                keyword = keyword.Trim().ToLower();
                bool hasKeyword = keyword.Length > 0;
                // The group node is created lazily, so the "Enumeration" group appears only when
                // at least one enum is listed.
                TreeNode enumNode = null;
                foreach (Class cls in mAPIDocument.Classes)
                {
                    // The class node is added before filtering and removed afterwards if it ends
                    // up with no children.
                    var clsnode = FTreeObjectView.Nodes.Add(cls.getCaption());

                    clsnode.SelectedImageIndex = IMG_CLASS;
                    clsnode.ImageIndex = IMG_CLASS;
                    clsnode.Tag = cls;
                    
                    // With no keyword, every class counts as matched, so all of its members are
                    // listed.
                    var hasCls = true;
                    if (hasKeyword) //如果有关键词，要检索类名称、看是否能找到这个类
                    {
                        // The class-level match uses Name, Caption and Description, while members
                        // match on Name and Description only.
                        hasCls = string.Format("{0}/{1}/{2}", cls.Name, cls.Caption, cls.Description).ToLower().Contains(keyword);
                    }

                    // A null member collection is skipped, so that kind simply adds no child
                    // nodes.
                    if (cls.Properties != null)
                    {
                        foreach (Propertie p in cls.Properties)
                        {
                            if (!hasCls)//类中不含有关键词，则只列出含关键词的成员
                            {
                                if (string.Format("{0}/{1}", p.Name, p.Description).ToLower().Contains(keyword))
                                {
                                    TreeNode node = clsnode.Nodes.Add(p.Name);
                                    node.SelectedImageIndex = IMG_PROPERTY;
                                    node.ImageIndex = IMG_PROPERTY;
                                    node.Tag = p;
                                }
                            }
                            else
                            {
                                TreeNode node = clsnode.Nodes.Add(p.Name);
                                node.SelectedImageIndex = IMG_PROPERTY;
                                node.ImageIndex = IMG_PROPERTY;
                                node.Tag = p;
                            }
                        }
                    }

                    if (cls.Methods != null)
                    {
                        foreach (Method me in cls.Methods)
                        {
                            if (!hasCls)
                            {
                                if (string.Format("{0}/{1}", me.Name, me.Description).ToLower().Contains(keyword))
                                {
                                    TreeNode node = clsnode.Nodes.Add(me.Name);
                                    node.SelectedImageIndex = IMG_METHOD;
                                    node.ImageIndex = IMG_METHOD;
                                    node.Tag = me;
                                }
                            }
                            else
                            {
                                TreeNode node = clsnode.Nodes.Add(me.Name);
                                node.SelectedImageIndex = IMG_METHOD;
                                node.ImageIndex = IMG_METHOD;
                                node.Tag = me;
                            }
                        }
                    }

                    if (cls.Events != null)
                    {
                        foreach (Event ev in cls.Events)
                        {
                            if (!hasCls)
                            {
                                if (string.Format("{0}/{1}", ev.Name, ev.Description).ToLower().Contains(keyword))
                                {
                                    TreeNode node = clsnode.Nodes.Add(ev.Name);
                                    node.SelectedImageIndex = IMG_EVENT;
                                    node.ImageIndex = IMG_EVENT;
                                    node.Tag = ev;
                                }
                            }
                            else
                            {
                                TreeNode node = clsnode.Nodes.Add(ev.Name);
                                node.SelectedImageIndex = IMG_EVENT;
                                node.ImageIndex = IMG_EVENT;
                                node.Tag = ev;
                            }
                        }
                    }
                    // A class with no listed members is removed even when its own text matched the
                    // keyword. A matched class that declares no members is therefore not shown.
                    if (clsnode.Nodes.Count == 0) //如果类中一个都没有，则不添加
                    {
                        FTreeObjectView.Nodes.Remove(clsnode);
                    }
                    else
                    {
                        // Classes are expanded only while filtering, so matches are visible at
                        // once. With no keyword, they stay collapsed.
                        if (hasKeyword) //如果有关键词，则自动打开目录，否则默认关闭目录
                        {
                            clsnode.Expand();
                        }
                    }
                }
                // Enums are filtered only on Name and Description and placed under the single
                // shared group node.
                foreach (Enumeration em in mAPIDocument.Enums)
                {
                    if (hasKeyword) //过滤关键词
                    {
                        if (string.Format("{0}/{1}", em.Name, em.Description).ToLower().Contains(keyword))
                        {
                            if (enumNode == null)
                            {
                                // The group node's Tag is null. Clicking it shows an empty detail
                                // pane, and double-clicking it raises no event.
                                enumNode = FTreeObjectView.Nodes.Add("Enumeration"); 
                                enumNode.SelectedImageIndex = IMG_ENUM;
                                enumNode.ImageIndex = IMG_ENUM;
                                enumNode.Tag = null;
                            }
                            TreeNode node = enumNode.Nodes.Add(em.Name);
                            node.SelectedImageIndex = IMG_ENUM;
                            node.ImageIndex = IMG_ENUM;
                            node.Tag = em;
                        }
                    }
                    else
                    {
                        if (enumNode == null)
                        {
                            enumNode = FTreeObjectView.Nodes.Add("Enumeration"); 
                            enumNode.SelectedImageIndex = IMG_ENUM;
                            enumNode.ImageIndex = IMG_ENUM;
                            enumNode.Tag = null;
                        }
                        TreeNode node = enumNode.Nodes.Add(em.Name);
                        node.SelectedImageIndex = IMG_ENUM;
                        node.ImageIndex = IMG_ENUM;
                        node.Tag = em;
                    }
             
                }
            }
            catch
            { }
            finally
            {
                
                // Runs on success or failure, pairing the BeginUpdate above.
                FTreeObjectView.EndUpdate();
            }
        }

        /// <summary>
        /// Clears the pane, then builds text by the type of the clicked node's Tag. A null Tag
        /// gives empty text. If building throws, the pane stays cleared because the final
        /// assignment is never reached.
        /// </summary>
        private void FTreeObjectView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                FDetailView.Text = "";
                System.Text.StringBuilder sb = new System.Text.StringBuilder();               

                if (e.Node != null)
                {
                    if (e.Node.Tag != null)
                    {
                        if (e.Node.Tag is Class)
                        {//类
                            Class cls = (e.Node.Tag as Class);
                            sb.AppendFormat("[{0}]\n", cls.Name);
                            sb.AppendFormat("  {0}", cls.Description);
                            if (!string.IsNullOrEmpty(cls.Version))
                            {
                                sb.AppendFormat("\n Support version : {0}", cls.Version);
                            }

                        }
                        else if (e.Node.Tag is Method)
                        {//方法
                            Class cls = e.Node.Parent.Tag as Class;
                            Method m = e.Node.Tag as Method;
                            // For a method Foo returning Int with parameters a ("first") and b
                            // ("second"), the output is "[Int]Foo", then the description, then
                            // "Foo([String] a ,[Int] b)", then "a=first" and "b=second" on
                            // separate lines.
                            sb.AppendFormat("[{0}]{1}\n", m.DataType, m.Name);
                            sb.AppendFormat("{0}\n", m.Description);
                            sb.AppendFormat("{0}(", m.Name);

                            // Parameter descriptions are gathered apart from the signature, one
                            // line per parameter, and appended after the closing parenthesis.
                            System.Text.StringBuilder sbparamdesc = new System.Text.StringBuilder();
                            if (m.Params != null && m.Params.Count > 0)
                            {
                                for (int i = 0; i < m.Params.Count; i++)
                                {
                                    Param p = m.Params[i];
                                    if (i > 0)
                                    {
                                        sb.Append(" ,");
                                        sbparamdesc.Append( "\n");
                                    }
                                    sb.AppendFormat("[{0}] {1}", p.DataType, p.Name);
                                    sbparamdesc.AppendFormat("{0}={1}", p.Name, p.Description);
                                }
                            }
                            sb.Append(")");
                            sb.Append( "\n"+sbparamdesc.ToString());
                            if (!string.IsNullOrEmpty(m.Version))
                            {
                                sb.AppendFormat("\n Support version : {0}", m.Version);
                            }
                        }
                        else if (e.Node.Tag is Propertie)
                        {//属性
                            Propertie m = e.Node.Tag as Propertie;
                            sb.AppendFormat("[{0}] {1}\n{2}", m.DataType, m.Name, m.Description);

                            if (!string.IsNullOrEmpty(m.Version))
                            {
                                sb.AppendFormat("\n Support version : {0}", m.Version);
                            }
                        }
                        else if (e.Node.Tag is Enumeration)
                        {//枚举
                            Enumeration ev = e.Node.Tag as Enumeration;
                            // The name and description are joined with no separator, giving
                            // "[Name]Description".
                            sb.AppendFormat("[{0}]", ev.Name);
                            sb.Append(ev.Description);
                            // Each entry goes on its own line with a trailing comma, and its value
                            // comes from getValue.
                            foreach (EnumEntry en in ev.Entries)
                            {
                                sb.AppendFormat("\n  {0} = {1},", en.Name, en.getValue());
                            }
                            if (!string.IsNullOrEmpty(ev.Version))
                            {
                                sb.AppendFormat("\n Support version : {0}", ev.Version);
                            }
                        }
                        else if (e.Node.Tag is Event)
                        {//事件
                            Event ev = e.Node.Tag as Event;
                            // The event name is shown with a fixed "(sender, args)" signature. One
                            // signature follows for each method in ev.Methods, and then one
                            // "args." line for each event parameter.
                            sb.AppendFormat("[{0}(sender, args)]\n{1}\n\n", ev.Name, ev.Description);
                            System.Text.StringBuilder sbparamdesc = new System.Text.StringBuilder();
                            foreach (Method me in ev.Methods)
                            {
                               sb.AppendFormat("{0} {1}(", me.DataType, me.Name);
                                // Clears the parameter descriptions before each method, so each
                                // method lists only its own parameters.
                                sbparamdesc.Remove(0, sbparamdesc.Length);
                                if (me.Params != null && me.Params.Count > 0)
                                {
                                    for (int i = 0; i < me.Params.Count; i++)
                                    {
                                        Param p = me.Params[i];
                                        if (i > 0)
                                        {
                                            sb.Append(" ,");
                                            sbparamdesc.Append( "\n");
                                        }
                                        sb.AppendFormat("[{0}] {1}", p.DataType, p.Name);
                                        // Parameters are numbered from 1, for example " param1.
                                        // a=first".
                                        sbparamdesc.AppendFormat(" param{0}. {1}={2}",(i+1), p.Name, p.Description);
                                    }
                                }
                                sb.Append(")");
                                sb.Append("\n" + sbparamdesc.ToString());
                                // The event's version is checked inside the method loop, so its
                                // line is printed once after each method's signature.
                                if (!string.IsNullOrEmpty(ev.Version))
                                {
                                    sb.AppendFormat("\n Support version : {0}", ev.Version);
                                }
                            }
                            for (int i = 0; i < ev.Params.Count; i++)
                            {
                                Param p = ev.Params[i];
                                if (i > 0)
                                {
                                    sb.Append("\n");
                                }
                                sb.AppendFormat( "args.{0}:[{1}] {2}", p.Name, p.DataType, p.Description);
                            }
                        }
                    }

                }

                FDetailView.Text = sb.ToString();
            }
            catch { }
        }

        /// <summary>
        /// This is the backing delegate for OnAPINodeDoubleClicked. The explicit add and remove
        /// accessors forward subscriptions to it.
        /// </summary>
        event EventHandler<TreeNodeMouseClickEventArgs> fe;
        public event EventHandler<TreeNodeMouseClickEventArgs> OnAPINodeDoubleClicked
        {
            add { fe += value; }
            remove { fe -= value; }
        }

        /// <summary>
        /// Only nodes with a Tag raise the event, so the "Enumeration" group node is excluded.
        /// Handlers receive this control as sender and the original args, which lets them read
        /// e.Node.Tag.
        /// </summary>
        void FTreeObjectView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node.Tag != null)
            {//节点关联了API对象时，触发事件OnAPINodeDoubleClicked
                if (fe != null) fe(this, e);
            }
        }
        /// <summary>
        /// Returns the tree's current selection, which is null when no node is selected.
        /// </summary>
        public TreeNode getSelectedNode()
        {
            return FTreeObjectView.SelectedNode;
        }
    }
}
