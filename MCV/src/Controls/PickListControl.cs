/*
 * Adapts the PickList user control to IBaseControl so a PickListModel can own it. The model is
 * handed to the PickList base through BaseModel, and the inner SelectCombo is exposed as
 * MainCombobox.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Common;
using MCV.Model;
using MCV.Collection;
using MCV.Model.Converter;
using IXRIRIA.MATRIX.MultiLanguagePack;
using System.Windows.Controls.Primitives;
using MCV.Controls.UserControls;
using System.Windows.Threading;

namespace MCV.Controls
{ 
    #region PickList

    public class PickListControl : MCV.Controls.UserControls.PickList, IBaseControl
    {
        private PickListModel mModel;

        public PickListControl()
            : base()
        {
        }

        public PickListControl(BaseControlModel model)
            : this()
        {
            // Only a PickListModel is accepted. Otherwise Model and BaseModel stay unset.
            if (model != null && model is PickListModel)
            {
                mModel = model as PickListModel;
                BaseModel = model as PickListModel;
            }
        }

        public BaseControlModel Model
        {
            get { return mModel; }
        }

        public ComboBox MainCombobox
        {
            get
            {
                return SelectCombo;
            }
        }

        #region IBaseControl Members


        /// <summary>
        /// Clears only this wrapper's model reference. BaseModel is left as it is.
        /// </summary>
        public void Release()
        {
            mModel = null;
        }

        #endregion
    }

    #endregion
}
