/*
 * Holds the localized Copy, Cut and Paste labels of a context menu in a BaseContextMenuModel. Each
 * setter raises a change notice, so bound menu items update when SetLanguage loads a language
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.WPF.Common.Managers;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.Others;

namespace IXRIRIA.WPF.Common.ViewModels
{
    public class BaseContextMenuViewModel : ViewModel
    {
        #region Constructor
        public BaseContextMenuViewModel()
        {
            // Every property casts Model back to BaseContextMenuModel, so Model must keep this
            // type.
            this.Model = new BaseContextMenuModel();
        }
        #endregion

        #region Public
        #region Copy
        public string Copy
        {
            get
            {
                return  (Model as BaseContextMenuModel).Copy;
            }
            set
            {
                (Model as BaseContextMenuModel).Copy = value;
                // The notice is raised after the model write, so bindings read the new value.
                FirePropertyChanged("Copy");
            }
        }
        #endregion
        #region Cut
        public string Cut
        {
            get
            {
                return (Model as BaseContextMenuModel).Cut;
            }
            set
            {
                (Model as BaseContextMenuModel).Cut = value;
                FirePropertyChanged("Cut");
            }
        }
        #endregion
        #region Paste
        public string Paste
        {
            get
            {
                return (Model as BaseContextMenuModel).Paste;
            }
            set
            {
                (Model as BaseContextMenuModel).Paste = value;
                FirePropertyChanged("Paste");
            }
        }
        #endregion
        #region SetLanguage
        /// <summary>
        /// A missing key throws inside the try and is only logged. Labels set before that key keep
        /// their new text, and the later ones keep their old text.
        /// </summary>
        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            try
            {
                Copy = langDict["qemiCopy"].ToString();
                Cut = langDict["qemiCut"].ToString();
                Paste = langDict["qemiPaste"].ToString();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("BaseContextMenuViewModel_SetLanguage", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }
        #endregion
        #endregion
    }
}
