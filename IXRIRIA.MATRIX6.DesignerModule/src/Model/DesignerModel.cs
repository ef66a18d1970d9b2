/*
 * Describes where a designer writes a dataset's output in Excel and how it is written.
 * DataOutputProperty holds the output settings: list, pivot or dataset only, plus header, filter,
 * span, sheet clearing, format keeping and arrangement. It raises change notifications from some
 * of its setters and round-trips through XML attributes. DatasetRef pairs a generated Code with a
 * target worksheet and cell range held as COM objects, falling back to stored strings when those
 * objects are absent. It writes and reads a Reference element that nests the DataOutputProperty
 * element, and Dispose releases the two COM references it holds.
 */
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml;

using iCANVAS.Dialog;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    /// <summary>
    /// A key with a list of values; neither constructor sets Values, so it stays null until a
    /// caller assigns it.
    /// </summary>
    public class ModuleResourceModel
    {
        public string Key { get; set; }
        public List<string> Values { get; set; }
        public ModuleResourceModel() { }
        public ModuleResourceModel(string key)
        {
            Key = key;
        }
    }
    /// <summary>
    /// 출력속성을 정의한다.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    [ComVisible(true)]
    public class DataOutputProperty : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the three settings whose setters raise PropertyChanged; the
        /// auto-properties AutoFilter, AutoSpan, KeepFormat and DataArrangeType raise nothing when
        /// set.
        /// </summary>
        bool _clearSheet;
        enOutputType _outputType;
        bool _displayHeader;

        [System.Runtime.Serialization.DataMember] 
        public enOutputType OutputType 
        { 
            get 
            { 
                return _outputType; 
            } 
            set 
            { 
                _outputType = value; 
                RaisePropertyChanged("OutputType"); 
            } 
        }

        /// <summary>
        /// Recomputed on every read from the current output type through LanguageManager labels;
        /// any enum value not listed below yields an empty string. It is not a data member, and
        /// setting OutputType raises only "OutputType", so bound views are not told that this text
        /// changed.
        /// </summary>
        public string OutputTypeDesc
        {
            get
            {
                string result = "";
                switch (_outputType)
                {
                    case enOutputType.outList:   
                        result = LanguageManager.lblList;
                        break;
                    case enOutputType.outPivot:
                        result = LanguageManager.lblPivot;
                        break;
                    case enOutputType.outNone:
                        result = LanguageManager.lblDatasetOnly;
                        break;
                }
                return result;
            }
        }

        [System.Runtime.Serialization.DataMember] 
        public bool DisplayHeader 
        { 
            get 
            { 
                return _displayHeader; 
            } 
            set 
            { 
                _displayHeader = value; 
                RaisePropertyChanged("DisplayHeader"); 
            } 
        }

        [System.Runtime.Serialization.DataMember] 
        public bool AutoFilter { get; set; }
        [System.Runtime.Serialization.DataMember] 
        public bool AutoSpan { get; set; }

        [System.Runtime.Serialization.DataMember] 
        public bool ClearSheet 
        { 
            get 
            { 
                return _clearSheet; 
            } 
            set 
            { 
                _clearSheet = value; 
                RaisePropertyChanged("ClearSheet"); 
            } 
        }

        [System.Runtime.Serialization.DataMember]
        public bool KeepFormat { get; set; }                        // 서식 유지 여부
        [System.Runtime.Serialization.DataMember]
        public enDataArrangeType DataArrangeType { get; set; }
        /// <summary>
        /// Not a data member, not written by Serialize and not copied by CopyValue, so it survives
        /// only Clone; a deserialized instance always has false here.
        /// </summary>
        public bool ResetPivotLayout { get; set; }
        public void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Any exception thrown by a handler is swallowed so the setter that raised the event still
        /// completes; handlers after the throwing one in the invocation list are not called.
        /// </summary>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            try
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, e);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 출력 속성을 생성한다.
        /// </summary>
        public DataOutputProperty()
        {
            // Defaults are assigned through the properties, so the notifying setters run, but no
            // subscriber can exist yet inside the constructor.
            DisplayHeader = true;
            DataArrangeType = enDataArrangeType.mtxArrangeNone;
            OutputType = enOutputType.outList;
            AutoFilter = true;
            AutoSpan = true;
            ClearSheet = true;
            KeepFormat = false;
        }
        /// <summary>
        /// 출력 속성을 복사한다.
        /// </summary>
        /// <param name="src"></param>
        /// <param name="dest"></param>
        public static void CopyValue(DataOutputProperty src, DataOutputProperty dest)
        {
            // Copies the seven serialized settings onto an existing instance so that dest keeps
            // its own subscribers, which are notified for OutputType, DisplayHeader and
            // ClearSheet. ResetPivotLayout is not copied, and a null src or dest throws
            // NullReferenceException.
            dest.OutputType = src.OutputType;
            dest.DisplayHeader = src.DisplayHeader;
            dest.AutoFilter = src.AutoFilter;
            dest.AutoSpan = src.AutoSpan;
            dest.ClearSheet = src.ClearSheet;
            dest.KeepFormat = src.KeepFormat;
            dest.DataArrangeType = src.DataArrangeType; 
        }

        /// <summary>
        /// 복제한다.
        /// </summary>
        /// <returns></returns>
        public DataOutputProperty Clone()
        {
            // MemberwiseClone also copies the PropertyChanged delegate field, so the copy notifies
            // the same subscribers as the original.
            return this.MemberwiseClone() as DataOutputProperty;
        }

        /// <summary>
        /// 텍스트로 리턴한다.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "";
        }

        /// <summary>
        /// 참조를 읽어들인다.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public static DataOutputProperty Deserialize(XmlReader reader)
        {
            DataOutputProperty result = new DataOutputProperty();

            // Reads attributes of the element the reader is on, without advancing it, so the
            // caller must position it on DataOutputProperty. A missing attribute converts to 0 or
            // false, overriding the constructor defaults: with no DisplayHeader attribute the
            // result is false, not true. Non-numeric or non-boolean text throws FormatException.
            result.OutputType = (enOutputType)Convert.ToInt16(reader.GetAttribute("OutputType"));
            result.DisplayHeader = Convert.ToBoolean(reader.GetAttribute("DisplayHeader"));
            result.AutoFilter = Convert.ToBoolean(reader.GetAttribute("AutoFilter"));
            result.AutoSpan = Convert.ToBoolean(reader.GetAttribute("AutoSpan"));
            result.ClearSheet = Convert.ToBoolean(reader.GetAttribute("ClearSheet"));
            result.KeepFormat = Convert.ToBoolean(reader.GetAttribute("KeepFormat"));

            // Stored as the enum's integer value, matching how Serialize writes it.
            result.DataArrangeType = (enDataArrangeType)Convert.ToInt16(reader.GetAttribute("DataArrangeType"));
            
            return result;
        }

        /// <summary>
        /// 참조를 저장한다.
        /// </summary>
        /// <param name="writer"></param>
        public void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("DataOutputProperty");
            // Enums are written as integers and booleans as "True"/"False", which
            // Convert.ToBoolean in Deserialize parses back.
            writer.WriteAttributeString("OutputType", ((int)OutputType).ToString());
            writer.WriteAttributeString("DisplayHeader", DisplayHeader.ToString());
            writer.WriteAttributeString("AutoFilter", AutoFilter.ToString());
            writer.WriteAttributeString("AutoSpan", AutoSpan.ToString());
            writer.WriteAttributeString("ClearSheet", ClearSheet.ToString());
            writer.WriteAttributeString("KeepFormat", KeepFormat.ToString());

            writer.WriteAttributeString("DataArrangeType", ((int)DataArrangeType).ToString());
            
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// 데이타셋 참조정보
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    [System.Runtime.Serialization.DataContract]
    public class DatasetRef : INotifyPropertyChanged, IDisposable
    {
        #region 필드
        /// <summary>
        /// The string fields are what the getters fall back to when no live Range or Worksheet is
        /// held, as after Deserialize.
        /// </summary>
        string _targetAddress;
        string _targetSheetName;
        string _outputRangeAddress;
        Range _target;
        Worksheet _targetSheet;
        #endregion
        #region 속성
        /// <summary>
        /// 이전 텍스트
        /// </summary>
        public string PrevText { get; set; }
        /// <summary>
        /// Code is a data member while DatasetCode is not, yet both are written as XML attributes
        /// by Serialize.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string Code { get; set; }
        /// <summary>
        /// 데이타셋의 코드
        /// </summary>
        public string DatasetCode { get; set; }
        /// <summary>
        /// 출력할 대상 시트
        /// </summary>
        public Worksheet TargetSheet
        {
            get
            {
                return _targetSheet;
            }
            set
            {
                _targetSheet = value;

                // When a sheet is given, its current name is copied into the stored name so the
                // string remains if the COM object is later absent; a null value leaves the stored
                // name unchanged.
                CommonAction.TryCachAction(() =>
                {
                    if (value != null)
                        TargetSheetName = InvokeHelper.GetPropertyValue(value, "Name") as string;
                }, "i-MATRIX.DesignerModule");

                // Notifies TargetAddress because the composed address embeds the sheet name; the
                // TargetSheetName setter has already raised its own notification.
                RaisePropertyChanged("TargetAddress");
            }
        }
        /// <summary>
        /// 출력대상 셀
        /// </summary>
        public Range Target
        {
            get
            {
                return _target;
            }
            set
            {
                _target = value;

                // The range's Address is stored through the TargetAddress setter, which already
                // raises "TargetAddress", so that notification is raised twice per assignment.
                CommonAction.TryCachAction(() =>
                {
                    if (value != null)
                        TargetAddress = InvokeHelper.GetPropertyValue(value, "Address") as string;
                }, "i-MATRIX.DesignerModule");

                RaisePropertyChanged("TargetAddress");
            }
        }

        /// <summary>
        /// 출력대상 시트이름
        /// </summary>
        [System.Runtime.Serialization.DataMember] 
        public string TargetSheetName
        {
            get
            {
                // A live sheet takes precedence over the stored name, and its name is passed
                // through ReArrangeXLSheetName; if reading it throws, the result is "#REF!".
                string result = _targetSheetName;
                if (_targetSheet != null)
                {
                    try
                    {
                        result = InvokeHelper.GetPropertyValue(_targetSheet, "Name") as string;
                        result = Util.Global.ReArrangeXLSheetName(result);
                    }
                    catch
                    {
                        result = "#REF!";
                    }
                }
                return result;
            }
            set
            {
                _targetSheetName = value;
                RaisePropertyChanged("TargetSheetName");
            }
        }
        /// <summary>
        /// 시트정보를 가진 출력대상 주소 
        /// </summary>
        [System.Runtime.Serialization.DataMember] 
        public string TargetAddress
        {
            get
            {
                // Starts from the normalized stored address; when a live range exists, it
                // overwrites the stored field with the range's current Address (a side effect of
                // reading) and composes a sheet-qualified form. For example, sheet name Sheet1 and
                // address $B$2 give 'Sheet1'!$B$2; if the sheet name read fails, this becomes
                // '#REF!'!$B$2.
                string result = Util.Global.ReArrangeXLOutputAddress(_targetAddress);
                if (_target != null)
                {
                    try
                    {
                        _targetAddress = InvokeHelper.GetPropertyValue(_target, "Address") as string;
                        // An empty address is turned into an exception so it lands in the same
                        // "#REF!" path as a failed COM call.
                        if (string.IsNullOrEmpty(_targetAddress))
                            throw new Exception();
                        result = string.Format("'{0}'!{1}", TargetSheetName, _targetAddress); ;
                    }
                    catch
                    {
                        result = "#REF!";
                    }
                }
                // Covers the case with no live range and an empty or null stored address.
                if (string.IsNullOrEmpty(result))
                    result = "#REF!";
                return result;
            }
            set
            {
                _targetAddress = value;
                RaisePropertyChanged("TargetAddress");
            }
        }
        /// <summary>
        /// 출력범위 주소
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string OutputRangeAddress
        {
            get
            {
                return _outputRangeAddress;
            }
            set
            {
                // Plain storage with no change notification, unlike the target properties.
                _outputRangeAddress = value;
            }
        }
        /// <summary>
        /// 출력속성
        /// </summary>
        [System.Runtime.Serialization.DataMember] 
        public DataOutputProperty OutputProperty { get; set; }
        #endregion
        #region 이벤트

        /// <summary>
        /// PropertyChanged 이벤트를 호출한다.
        /// </summary>
        /// <param name="propertyName"></param>
        public void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            try
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, e);
            }
            catch
            {
            }
        }
        #endregion
        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="targetSheet"></param>
        /// <param name="target"></param>
        /// <param name="outProperty"></param>
        public DatasetRef(object targetSheet, object target, DataOutputProperty outProperty)
        {
            // Code is generated from the "DSREF" prefix; the casts throw InvalidCastException if
            // the arguments are not a Worksheet and Range, while nulls pass and leave the stored
            // strings untouched.
            Code = MTXEncoder.GetUniqueKey("DSREF");
            
            TargetSheet = (Worksheet)targetSheet;
            Target = (Range)target;
            OutputProperty = outProperty;
        }
        /// <summary>
        /// 해제한다.
        /// </summary>
        public void Dispose()
        {
            // Releases only the COM references; the fields are not cleared, and stored strings and
            // OutputProperty are left as they are.
            if (_target != null)
                Marshal.ReleaseComObject(_target);
            if (_targetSheet != null)
                Marshal.ReleaseComObject(_targetSheet);
        }
        /// <summary>
        /// 주어진 객체를 복제하여 리턴한다.
        /// </summary>
        /// <returns></returns>
        public DatasetRef Clone()
        {
            // A shallow copy, so the clone shares the same Worksheet and Range COM objects, the
            // same OutputProperty instance and the same PropertyChanged subscribers.
            return this.MemberwiseClone() as DatasetRef;
        }

        #region 피봇테이블
        public string GetPivotTableName()
        {
            string result = "";

            // The pivot table name is "MP_" followed by Code, so it is distinct between references
            // exactly when their Codes differ.
            result = string.Format("{0}{1}", "MP_", Code);

            return result;
        }

        #endregion


        /// <summary>
        /// 참조를 읽어들인다.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public static DatasetRef Deserialize(XmlReader reader)
        {
            // Built with nulls, so the result holds no COM objects and its getters report the
            // stored strings; the generated Code is then replaced by the attribute value.
            DatasetRef result = new DatasetRef(null,null,null);
            try
            {
                result.Code = reader.GetAttribute("Code");
                // The reader must be on the Reference element here; these setters store strings
                // only and raise notifications that no one has subscribed to yet.
                result.TargetSheetName = reader.GetAttribute("TargetSheetName");
                result.TargetAddress = reader.GetAttribute("TargetAddress");
                result.OutputRangeAddress = reader.GetAttribute("OutputRangeAddress");
                result.DatasetCode = reader.GetAttribute("DatasetCode");
                try
                {
                    // Logging sits in its own try so a logging failure cannot abort
                    // deserialization.
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Information, string.Format("DatasetRef Deserialize START code : {0} targetsheetname : {1} targetaddress : {2} outputrangeaddress {3}", result.Code, result.TargetSheetName, result.TargetAddress, result.OutputRangeAddress));
                }
                catch
                {

                }

                // Reads forward through the nested nodes and stops only on the end tag named
                // Reference, leaving the reader there for the caller. OutputProperty stays null
                // unless a DataOutputProperty element is met before that end tag.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "DataOutputProperty")
                            result.OutputProperty = DataOutputProperty.Deserialize(reader);
                    }
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "Reference")
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and the partially filled result is still returned, so
                // callers receive an object rather than an exception.
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, "DatasetRef Deserialize" + ex.ToString());
            }
            return result;
        }
        /// <summary>
        /// 참조를 저장한다.
        /// </summary>
        /// <param name="writer"></param>
        public void Serialize(XmlWriter writer)
        {
            try
            {
                writer.WriteStartElement("Reference");
                writer.WriteAttributeString("Code", Code);
                // Written from the getters, so a live sheet and range are saved with their current
                // name and address, or as "#REF!" when those lookups fail.
                writer.WriteAttributeString("TargetSheetName", TargetSheetName);
                writer.WriteAttributeString("TargetAddress", TargetAddress);
                writer.WriteAttributeString("OutputRangeAddress", this.OutputRangeAddress);

                writer.WriteAttributeString("DatasetCode", DatasetCode);

                // A null OutputProperty writes no nested element, and Deserialize then leaves it
                // null; the full end tag below still closes Reference for Deserialize. The nested
                // element is written before the end tag so Deserialize finds it inside Reference.
                if (OutputProperty != null)
                    OutputProperty.Serialize(writer);

                try
                {
                    // Logged in its own try so a logging failure does not prevent the end tag from
                    // being written.
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Information, string.Format("DatasetRef Serialize START code : {0} targetsheetname : {1} targetaddress : {2} outputrangeaddress {3}", Code, TargetSheetName, TargetAddress, this.OutputRangeAddress));
                }
                catch
                {

                }

                writer.WriteFullEndElement();
            }
            catch (Exception ex)
            {
                // Any exception while writing is logged and not rethrown, so the caller cannot
                // tell from this method whether the element was completed.
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, "DatasetRef Serialize" + ex.ToString());
            }
        }

        /// <summary>
        /// 동일한 속성 참조인지 판단한다.
        /// </summary>
        /// <param name="src"></param>
        /// <param name="dest"></param>
        /// <returns></returns>
        public static bool IsEqual(DatasetRef src, DatasetRef dest)
        {
            // True when both are null. When only one is null, or either has a null OutputProperty,
            // the resulting exception is logged and false is returned. Only output type, sheet
            // name and address are compared, read through the getters, so two references that both
            // resolve to "#REF!" compare equal.
            bool result = false;
            try
            {
                if (src == null && dest == null)
                    result = true;
                else if (src.OutputProperty.OutputType == dest.OutputProperty.OutputType &&
                    src.TargetSheetName == dest.TargetSheetName &&
                    src.TargetAddress == dest.TargetAddress)
                    result = true;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
            return result;
        }
    }
}
