/*
 * Builds a tree of linked controls from a document's active sheet, where each control names its
 * linked controls in its LinkedControl text. For each control that supports both
 * IAfterRefreshSupport and ILinkedCellSupport, AddRootItem records it as a root and drops the
 * controls it names from the roots. AddItem then registers a LinkedControlModel node for it, with
 * child nodes looked up through the Document. GetRootLinkedControls returns the registered nodes
 * whose names are still roots. The building methods log and swallow exceptions instead of
 * throwing, so a failure leaves a partly built tree.
 */
using System;
using System.Collections.Generic;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Common;
namespace MCV.Model
{
    public class LinkedControlModel
    {
        public BaseControlModel Control { get; set; }
        /// <summary>
        /// Keyed by each child control's Name and filled through AddChildItem, which keeps the
        /// first node given for a name.
        /// </summary>
        public Dictionary<string, LinkedControlModel> Childs { get; set; }
        public LinkedControlModel()
        {
            try
            {
                Childs = new Dictionary<string, LinkedControlModel>();
            }
            catch (System.Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        public void AddChildItem(LinkedControlModel child)
        {
            try
            {
                // Nodes that are null or have no Control are skipped, because the key comes from
                // Control.Name. A later child with a name already present is ignored.
                if (child == null) return;
                if (child.Control == null) return;
                if (!Childs.ContainsKey(child.Control.Name))
                    Childs.Add(child.Control.Name, child);
            }
            catch (System.Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

    }
    public class LinkedControlCollection
    {
        /// <summary>
        /// Names of processed controls that no control processed so far has named as a child.
        /// </summary>
        Dictionary<string, BaseControlModel> _rootItemCollection;
        /// <summary>
        /// Node for each processed control, by name; the first node stored under a name is kept.
        /// </summary>
        Dictionary<string, LinkedControlModel> _allItemCollection;
        Document Document { get; set; }

        public LinkedControlCollection(Document document)
        {
            try
            {
                // The collections are created before the sheet is read, so they exist even if
                // reading the document throws and the exception is only logged.
                _rootItemCollection = new Dictionary<string, BaseControlModel>();
                _allItemCollection = new Dictionary<string, LinkedControlModel>();
                this.Document = document;
                SetLinkedControlCollection(document.ActiveSheet);
            }
            catch (System.Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public List<LinkedControlModel> GetRootLinkedControls()
        {
            List<LinkedControlModel> result = new List<LinkedControlModel>();
            foreach (var key in _rootItemCollection.Keys)
            {
                // Roots that have no registered node are skipped, and the order follows dictionary
                // enumeration.
                if(_allItemCollection.ContainsKey(key))
                    result.Add(_allItemCollection[key]);
            }
            return result;
        }

        public void SetLinkedControlCollection(WorkSheet sheet)
        {
            try
            {
                if (sheet == null) return;
                if (sheet.Controls == null) return;
                foreach (var model in sheet.Controls)
                {
                    // Controls that lack either interface are left out of the tree entirely.
                    if (model is IAfterRefreshSupport && model is ILinkedCellSupport)
                    {
                        IAfterRefreshSupport control = model as IAfterRefreshSupport;
                        if (control == null) continue;
                        // For each control AddRootItem runs before AddItem; the first decides root
                        // status and the second builds the node and its children.
                        AddRootItem(control);
                        AddItem(control);
                    }
                }
            }
            catch (System.Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        private void AddItem(IAfterRefreshSupport after)
        {
            try
            {
                BaseControlModel parentModel = after as BaseControlModel;
                LinkedControlModel parentInfo = new LinkedControlModel();
                if (!_allItemCollection.ContainsKey(parentModel.Name))
                {
                    _allItemCollection.Add(parentModel.Name, parentInfo);
                }

                parentInfo.Control = parentModel;
                if (!string.IsNullOrEmpty(after.LinkedControl))
                {
                    //子控件情報取得
                    var childModelList = getAfterRefreshControls(parentModel as IAfterRefreshSupport);
                    foreach (var childName in childModelList)
                    {
                        var childModel = this.Document.getControl(childName);

                        // A child that is already registered shares its stored node, so that
                        // child's own children appear under this parent too. A child not yet
                        // registered gets a fresh node holding only its Control, and that node is
                        // not added to _allItemCollection.
                        if (!_allItemCollection.ContainsKey(childName))
                        {
                            LinkedControlModel childInfo = new LinkedControlModel();
                            childInfo.Control = childModel;
                            parentInfo.AddChildItem(childInfo);
                        }
                        else
                        {
                            parentInfo.AddChildItem(_allItemCollection[childName]);
                        }
                    }
                }

            }
            catch (System.Exception exp)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, exp.ToString());
            }
        }
        private void AddRootItem(IAfterRefreshSupport after)
        {
            try
            {
                BaseControlModel model = after as BaseControlModel;
                if (model != null)
                {
                    // A name is added as a root only once.
                    if (!_rootItemCollection.ContainsKey(model.Name))
                    {
                        _rootItemCollection.Add(model.Name, model);
                    }
                    if (!string.IsNullOrEmpty(after.LinkedControl))
                    {
                        //子供一覧
                        var childModelList = getAfterRefreshControls(model as IAfterRefreshSupport);
                        // Removal affects only names already present, so a control processed after
                        // the control that names it is still added as a root; root status
                        // therefore depends on the order of sheet.Controls.
                        foreach (var childControl in childModelList)
                        {
                            if (_rootItemCollection.ContainsKey(childControl)) _rootItemCollection.Remove(childControl);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }


        /// <summary>
        /// Splits LinkedControl on commas and semicolons, drops empty pieces and the control's own
        /// name, and keeps the rest in order, duplicates included. For control P with "A;;B,P" it
        /// returns A and B. Pieces are not trimmed, so "A, B" yields "A" and " B". The result is
        /// null when LinkedControl is empty, so callers test that first.
        /// </summary>
        private List<string> getAfterRefreshControls(IAfterRefreshSupport ctl)
        {
            if (string.IsNullOrEmpty(ctl.LinkedControl))
            {
                return null;
            }
            else
            {
                var arr = ctl.LinkedControl.Split(new Char[] { ',', ';' }, System.StringSplitOptions.RemoveEmptyEntries);
                var myName = (ctl as BaseControlModel).Name;

                List<string> rt = new List<string>();
                foreach (var var in arr)
                {
                    if (var.Equals(myName))
                    {
                        continue;
                    }
                    else
                    {
                        rt.Add(var);
                    }
                }

                return rt;
            }
        }

    }
}
