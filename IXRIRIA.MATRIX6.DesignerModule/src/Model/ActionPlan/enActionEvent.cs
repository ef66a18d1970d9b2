/*
 * Defines the action plan trigger events with fixed values 0 to 9, serialized by EnumMember name.
 */
using System.Runtime.Serialization;

namespace IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan
{
    [DataContract]
    public enum enActionEvent
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        OpenDocumentComplete = 1,
        [EnumMember]
        BeforeRefreshData = 2,
        [EnumMember]
        RefreshDataComplete = 3,
        [EnumMember]
        SheetActivate = 4,
        [EnumMember]
        LButtonDoubleClick = 5,
        [EnumMember]
        LButtonClick = 6,
        [EnumMember]
        DataRefreshClick = 7,
        // A click on a condition control (022).
        [EnumMember]
        ControlClick = 8,
        [EnumMember]
        SelectionChange = 9,
        /// <summary>
        /// These aliases have no EnumMember, so a DataContract serializer writes each one under the
        /// marked name that shares its value; for example, Activate (4) goes out as SheetActivate.
        /// </summary>
        Activate = SheetActivate,
        OnClick = LButtonClick,
        AfterLoad_File = OpenDocumentComplete,
    }
}
