/*
 * Describes one node of a tree: display text, style classes, link and route data, a document
 * number, expanded, leaf and checked flags, and a list of child nodes that makes the structure
 * recursive. Nodes are built by setting properties and attached to a parent with AddChildren, so a
 * whole tree is reached from its root through children.
 */
using System.Collections.Generic;

namespace BusinessTeir.BTO.Utility
{
    public class TreeObject
    {
        /// <summary>
        /// String fields start as empty strings, so an unset property reads as "" rather than null
        /// unless a caller assigns null.
        /// </summary>
        private string _text = "";
        private string _cls = "";
        private string _iconCls = "";
        private string _rowCls = "";
        private string _panelXtype = "";
        private string _gridXtype = "";
        private string _href = "";
        private string _routeId = "";
        private string _hrefTarget = "";
        private string _formName = "";
        private string _childButtonJson = "";

        /// <summary>
        /// The number and the flags fall back to 0 and false when never set.
        /// </summary>
        private int _docNo;
        private bool _expanded;
        private bool _leaf;
        private bool _Checked;

        /// <summary>
        /// Each node creates its own child list, so AddChildren works on a new node without any
        /// setup.
        /// </summary>
        private List<TreeObject> _children = new List<TreeObject>();

        public string routeId
        {
            get { return this._routeId; }
            set { this._routeId = value; }
        }

        public string rowCls
        {
            get { return this._rowCls; }
            set { this._rowCls = value; }
        }

        public string href
        {
            get { return this._href; }
            set { this._href = value; }
        }

        public string hrefTarget
        {
            get { return this._hrefTarget; }
            set { this._hrefTarget = value; }
        }

        public int docNo
        {
            get { return this._docNo; }
            set { this._docNo = value; }
        }

        public string text
        {
            get { return this._text; }
            set { this._text = value; }
        }

        public string cls
        {
            get { return this._cls; }
            set { this._cls = value; }
        }

        public string iconCls
        {
            get { return this._iconCls; }
            set { this._iconCls = value; }
        }

        public bool expanded
        {
            get { return this._expanded; }
            set { this._expanded = value; }
        }

        public bool leaf
        {
            get { return this._leaf; }
            set { this._leaf = value; }
        }

        public bool Checked
        {
            get { return this._Checked; }
            set { this._Checked = value; }
        }

        public string panelXtype
        {
            get { return this._panelXtype; }
            set { this._panelXtype = value; }
        }

        public string gridXtype
        {
            get { return this._gridXtype; }
            set { this._gridXtype = value; }
        }

        public string formName
        {
            get { return this._formName; }
            set { this._formName = value; }
        }
        public string childButtonJson
        {
            get { return this._childButtonJson; }
            set { this._childButtonJson = value; }
        }

        /// <summary>
        /// The getter hands out the live list, so adding to it changes this node. The setter swaps
        /// the reference, and AddChildren needs that reference to be non-null.
        /// </summary>
        public List<TreeObject> children
        {
            get { return this._children; }
            set { this._children = value; }
        }

        /// <summary>
        /// Appends without checking for duplicates, so the same node added twice appears twice
        /// among the children.
        /// </summary>
        public void AddChildren(TreeObject treeObject)
        {
            this.children.Add(treeObject);
        }
    }
}
