/*
 * Represents one entry of a tree whose children are kept in a list and whose display values are
 * computed for data binding. At construction a node copies the image names, the refresh flag and
 * the image root from its TreeModel. Children are attached through Add, which sets their depth,
 * parent and starting visibility. Expand and collapse calls set the flag, notify the model and
 * toggle Visible on children. FindVisibleNodes then walks the expanded, visible branches to build
 * a flat list of rows, while indent, expander and check icons are derived from Depth, the model's
 * settings and Checked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;

namespace iCANVAS.Dialog.Controls.TreeControl
{
    public class Node : INotifyPropertyChanged
    {
        /// <summary>
        /// The model must not be null, because it is read at once. Its image names and flags are
        /// copied as they are now, so changing them on the model later does not reach nodes that
        /// already exist.
        /// </summary>
        public Node(TreeModel model)
        {
            TreeVew = model;
            Nodes = new List<Node>();
            this.ExpandImage = model.ExpandImage;
            this.CollapsedImage = model.CollapsedImage;
            this.UseRefresh = model.UseRefresh;
            this.image_path_root = model.ImagePathRoot;
        }
      
        public string Id { get; set; }
       

        private string mText;
        /// <summary>
        /// The setter raises the change event and then calls the OnUpdateText hook, even when the
        /// new value equals the old one.
        /// </summary>
        public string Text
        {
            get { return mText; }
            set
            {
                mText = value;
                NotifyPropertyChangedEvent("Text");
                OnUpdateText();
            }
        }

        public virtual void OnUpdateText()
        {

        }

        public bool ChildLoaded { get; set; }

        public int Depth
        {
            get;
            set;
        }

        public bool IsExpanded
        {
            get;
            set;
        }

        public TreeModel TreeVew
        {
            get;
            set;
        }
        private Node mParent = null;
        /// <summary>
        /// Depth is derived from the new parent as its depth plus one. Setting null leaves Depth as
        /// it was.
        /// </summary>
        public Node Parent
        {
            get { return mParent; }
            set
            {
                mParent = value;

                if( mParent != null)
                {
                    Depth = mParent.Depth + 1;
                }
            }
        }

        public List<Node> Nodes
        {
            get;
            set;
        }

        public enNodeType NodeType
        {
            get;
            set;
        }
        
        public bool IsLoading
        {
            get;
            set;
        }

        public object Tag
        {
            get;
            set;
        }

        /// <summary>
        /// Null means no filter has been applied, and true keeps the stored visibility. Only an
        /// explicit false hides the node.
        /// </summary>
        public bool? Filtered
        {
            get;
            set;
        }

        private bool mVisible;
        /// <summary>
        /// A filter result of false overrides the stored flag. For example, mVisible true with
        /// Filtered false reads as false.
        /// </summary>
        public bool Visible {
            get {
                if (Filtered != null && Filtered == false) return false;
                return mVisible;
            }
            set { mVisible = value; }
        }
        

        /// <summary>
        /// Appends descendants depth first, in list order, without adding this node itself. A
        /// hidden child's whole subtree is skipped. For example, for an expanded root with children
        /// A (expanded, holding A1) and B, the list becomes A, A1, B.
        /// </summary>
        public void FindVisibleNodes(List<Node> nodes)
        {
          
            if (Visible && IsExpanded)
            {
                foreach (var child in this.Nodes)
                {
                    if (child.Visible)
                    {
                        nodes.Add(child);
                        child.FindVisibleNodes(nodes);
                    }
                }
            }
        }

        /// <summary>
        /// The early return keeps the model from being notified twice. Only direct children are
        /// made visible, and grandchildren keep their own flags.
        /// </summary>
        public void Expand()
        {
            if (IsExpanded) return;
            IsExpanded = true;
         
            TreeVew.NotifyOnExpanded(this);

            foreach (var child in this.Nodes)
            {
                child.Visible = true;
            }
        }

        /// <summary>
        /// Only direct children are hidden. Deeper nodes keep their flags, but FindVisibleNodes
        /// never reaches them because the walk stops at a hidden child.
        /// </summary>
        public void Collapsed()
        {
            if (!IsExpanded) return;

            IsExpanded = false;
           
            TreeVew.NotifyOnCollapsed(this);

            foreach (var child in this.Nodes)
            {
                child.Visible = false;
            }
           
        }

      

        /// <summary>
        /// There is no early return, so the model is notified for every node in the subtree,
        /// including leaves and nodes that were already expanded.
        /// </summary>
        public void ExpandAll()
        {
            IsExpanded = true;
            TreeVew.NotifyOnExpanded(this);

            foreach (var child in this.Nodes)
            {
                child.Visible = true;
                child.ExpandAll();
            }
           
        }

        /// <summary>
        /// Like ExpandAll, this notifies the model for every node in the subtree, whatever state
        /// each node was in.
        /// </summary>
        public void CollapsedAll()
        {
            IsExpanded = false;
            TreeVew.NotifyOnCollapsed(this);

            foreach (var child in this.Nodes)
            {
                child.Visible = false;
                child.CollapsedAll();
            }
           
        }

        /// <summary>
        /// Each child is disposed, which clears its references and recurses into its own children.
        /// The list is then replaced, so a null Nodes also ends up as an empty list.
        /// </summary>
        public void Clear()
        {
            if (this.Nodes != null)
            {
                foreach (var node in Nodes)
                {
                    node.Dispose();
                }
                Nodes.Clear();
            }
            Nodes = new List<Node>();
        }

        /// <summary>
        /// Depth is set directly and again through the Parent setter, giving the same value. The
        /// child starts visible only when this node is both expanded and visible, so a child added
        /// under a collapsed node stays hidden until Expand.
        /// </summary>
        public Node Add(Node child)
        {
            child.Depth = this.Depth + 1;

            child.Parent = this;
            child.Visible = (IsExpanded && Visible);

            Nodes.Add(child);
            return child;
        }

        /// <summary>
        /// The new node shares this node's model. Its Text change event fires before it has a
        /// parent.
        /// </summary>
        public Node Add( string id, string text)
        {
            Node child = new Node(this.TreeVew);
            child.Id = id;
            child.Text = text;

            child.Depth = this.Depth + 1;

            child.Parent = this;
            child.Visible = (IsExpanded && Visible);

            Nodes.Add(child);
            return child;
        }

        /// <summary>
        /// The node is taken out of the list, its descendants are disposed through Clear, and then
        /// the node itself loses its model, parent and tag.
        /// </summary>
        public void Remove(Node node)
        {
            this.Nodes.Remove(node);
            node.Clear();
            node.Dispose();
        }
        
        public string ToolTipString
        {
            get;
            set;
        }

        public bool HasChildrens
        {
            get
            {
                return Nodes != null && Nodes.Count > 0;
            }
        }

        public GridLength IndentWidth
        {
            get
            {
                // Indentation grows by 15 pixels per level, so a node at depth 2 is indented 30
                // pixels.
                return new GridLength( Depth * 15, GridUnitType.Pixel );
            }
        }

        public GridLength ExpanderWidth
        {
            get
            {
                if( TreeVew.ShowExpander)
                {
                    return new GridLength(13, GridUnitType.Pixel);
                }
                else
                {
                    return new GridLength(0, GridUnitType.Pixel);
                }
            }
        }

        public GridLength CheckBoxWidth
        {
            get
            {
                if (TreeVew.UseCheckBox)
                {
                    return new GridLength(20, GridUnitType.Pixel);
                }
                else
                {
                    return new GridLength(0, GridUnitType.Pixel);
                }
            }
        }

        /// <summary>
        /// Leaves hide the expander even when the model shows expanders.
        /// </summary>
        public Visibility ExpanderVisible
        {
            get
            {
                if (TreeVew.ShowExpander)
                {
                    if (!HasChildrens) return Visibility.Collapsed;

                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }
       
        /// <summary>
        /// The root is joined to file names by plain string concatenation, so it must already end
        /// with a separator, as in "Images/" + "plus.png".
        /// </summary>
        private readonly string image_path_root;

        /// <summary>
        /// Sets the same image for the expanded and collapsed states.
        /// </summary>
        public void setNodeImageName(string name)
        {
            this.ExpandImage = name;
            this.CollapsedImage = name;
        }

       

        public virtual string ExpandImage
        {
            get;
            set;
        }

        public virtual string CollapsedImage
        {
            get;
            set;
        }
        
        /// <summary>
        /// A new BitmapImage is built on every read from the root plus the image for the current
        /// state.
        /// </summary>
        public BitmapImage ExpanderICon
        {
            get
            {
                string img_path = image_path_root + (IsExpanded ? ExpandImage : CollapsedImage);

                return new BitmapImage(new Uri(img_path, UriKind.RelativeOrAbsolute));
            }
        }
      
        public BitmapImage ExpandStateImage
        {
            get
            {
                string img_path = image_path_root + (IsExpanded ? "minus.png" : "plus.png");

                return new BitmapImage(new Uri(img_path, UriKind.RelativeOrAbsolute));
            }
        }
        
        /// <summary>
        /// Checked is tri-state, and null selects the mixed image.
        /// </summary>
        public BitmapImage CheckICon
        {
            get
            {
                string img_path = image_path_root;
                if (Checked.HasValue)
                {
                    if (Checked.Value) img_path += "CHECKED.png";

                    else
                        img_path += "UNCHECKED.png";
                }
                else
                {
                    img_path += "CHECK_MIX.png";
                }

                return new BitmapImage(new Uri(img_path, UriKind.RelativeOrAbsolute));
            }
        }

        private bool? mChecked = null;
        /// <summary>
        /// Events are raised only on an actual change. CheckICon is announced too, so the bound
        /// icon re-evaluates along with the value.
        /// </summary>
        public bool? Checked
        {
            get { return mChecked; }
            set {
                if (mChecked != value)
                {
                    mChecked = value;
                    NotifyPropertyChangedEvent("Checked");
                    NotifyPropertyChangedEvent("CheckICon");
                }
                
            }
        }


        public Visibility EditorVisible
        {
            get
            {
                if(mIsEditMode)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        private bool mIsEditMode = false;
        /// <summary>
        /// Flips the edit flag and raises change events so that bindings re-read EditorVisible.
        /// </summary>
        public void BeginEdit()
        {
            mIsEditMode = true;
            NotifyPropertyChangedEvent("EditorVisible");
            NotifyPropertyChangedEvent("Editor");
        }

        public void EndEdit()
        {
            mIsEditMode = false;
            NotifyPropertyChangedEvent("EditorVisible");
            NotifyPropertyChangedEvent("Editor");
        }

        public virtual bool Editable { get; set; }

        /// <summary>
        /// Folder data the file dialog keeps on its tree nodes.
        /// </summary>
        public string FolderCode { get; set; }
        public enFolderNameSpace FolderNameSpace { get; set; }
        public int AuthorityNumber { get; set; }
        public bool ExecuteSubNodes { get; set; }

        public virtual bool UseRefresh { get; set; }

        /// <summary>
        /// Drops the model, parent and tag, and recursively disposes the children while keeping
        /// them in the list. Setting Parent to null leaves Depth unchanged.
        /// </summary>
        public virtual void Dispose()
        {
            this.TreeVew = null;
            this.Parent = null;
            this.Tag = null;

            if( this.Nodes != null)
            {
                foreach (var node in Nodes)
                {
                    node.Dispose();
                }
            }

            
        }

        /// <summary>
        /// Returns Text as is, which is null until a text is set.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no subscribers PropertyChanged is null, which is why it is checked before the event
        /// is raised.
        /// </summary>
        private void NotifyPropertyChangedEvent(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
