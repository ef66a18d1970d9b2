/*
 * Backs a loading panel. Its title, loading message and cancel-button caption live in a
 * LoadingPanelModel and are filled from a language dictionary by SetLanguage. The cancel command
 * raises LoadingPanelEvent so a subscriber can react to the cancel.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.Others;

namespace IXRIRIA.WPF.Common.ViewModels
{
    public class LoadingPanelViewModel : ViewModel
    {
        #region Property
        #region CancelCommonCommand
        public ICommand CancelCommonCommand { get; set; }
        #endregion
        #endregion

        #region Constructor
        public LoadingPanelViewModel()
        {
            // Model is set first because every text property reads and writes it through a cast.
            this.Model = new LoadingPanelModel();
            // The command is built once here. CanCancelCommon always returns true, so the cancel
            // button stays enabled.
            CancelCommonCommand = new DelegateCommand(CancelCommon, CanCancelCommon);
        }
        #endregion

        #region Public
        #region TitleText
        public string TitleText
        {
            get
            {
                return (Model as LoadingPanelModel).TitleText;
            }
            set
            {
                (Model as LoadingPanelModel).TitleText = value;
                FirePropertyChanged("TitleText");
            }
        }
        #endregion
        #region LoadingText
        public string LoadingText
        {
            get
            {
                return (Model as LoadingPanelModel).LoadingText;
            }
            set
            {
                (Model as LoadingPanelModel).LoadingText = value;
                FirePropertyChanged("LoadingText");
            }
        }
        #endregion
        #region CancelButton
        public string CancelButton
        {
            get
            {
                return (Model as LoadingPanelModel).CancelButton;
            }
            set
            {
                (Model as LoadingPanelModel).CancelButton = value;
                FirePropertyChanged("CancelButton");
            }
        }
        #endregion
        #region LoadingPanelEvent
        /// <summary>
        /// Raised with empty EventArgs on each cancel; subscribers attach through this public
        /// event.
        /// </summary>
        public event EventHandler LoadingPanelEvent;
        #endregion

        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            try
            {
                // The title comes from the product-name entry. A missing key is logged and skips
                // the remaining assignments.
                TitleText = langDict["cProductName"].ToString();
                LoadingText = langDict["ctxtLoading"].ToString();
                CancelButton = langDict["cbtnCancel"].ToString();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("LoadingPanelViewModel_SetLanguage", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        public void CancelCommon(object param)
        {
            try
            {
                // The null check covers a cancel that arrives before any handler has subscribed.
                // An exception thrown by a handler is caught and logged here instead of reaching
                // the command.
                if (LoadingPanelEvent != null)
                    LoadingPanelEvent(this, new EventArgs());
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("LoadingPanelViewModel_CancelCommon", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        public bool CanCancelCommon(object param)
        {
            return true;
        }

        #endregion
    }
}
