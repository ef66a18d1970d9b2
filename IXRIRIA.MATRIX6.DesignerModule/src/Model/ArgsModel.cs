/*
 * Defines the data carriers that the designer module's components pass to each other. A list of
 * sheet models supports lookup by live worksheet, by name and by code, and round-trips through
 * XML. Most event-argument classes can be built from typed values or from a late-bound object,
 * whose named properties are read one by one through InvokeHelper; several of these constructors
 * swallow read failures and return partly filled objects. StatusInfoArgs turns step counts into a
 * percentage and pushes each update to its view model. ExecuteArgs bundles the datasets of one
 * run, reports when every one has reached a final status, and runs its after-action at most once.
 */
namespace IXRIRIA.MATRIX6.DesignerModule.Model {
    using IXRIRIA.ZENRELIO.Core.Util;
    using IXRIRIA.MATRIX6.DesignerModule.Interface;
    using IXRIRIA.MATRIX6.DesignerModule.Util;
    using MCV.Model;
    using Microsoft.Office.Interop.Excel;
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;
    using System.Windows;
    using System.Xml;

    /// <summary>
    /// 要素コレクション
    /// </summary>
    [ComVisible(true)]
    public class SheetCollection : System.Collections.Generic.List<SheetModel>, System.IDisposable {

        #region SheetObject(Worksheet)より要素を取得するインデックサ

        /// <summary>
        /// 要素コレクションのインデックサ
        /// </summary>
        public new SheetModel this[Worksheet key] {
            // Finds the element whose live SheetObject name matches key.Name, using
            // string.Compare, which is culture-sensitive and case-sensitive. Any element whose
            // SheetObject throws when its Name is read is treated as stale: it is removed and
            // disposed after the scan. Any other failure, such as reading key.Name, is swallowed,
            // and the getter returns null.
            get {
                SheetModel ret = null;
                try {
                    // Removals are collected here and applied after the loop, because removing
                    // from a List while a foreach is enumerating it throws
                    // InvalidOperationException.
                    System.Collections.Generic.List<SheetModel> removeList = new System.Collections.Generic.List<SheetModel>();
                    string name = key.Name;
                    foreach (SheetModel ele in this) {
                        try {
                            // DesignerModuleの時点でSheetのコンポーネントを削除すると例外発生
                            // 例外発生した場合はコレクションから削除
                            string val = (string)InvokeHelperEx.GetPropertyValue(ele.SheetObject, "Name");
                            // string.Compare returns 0 on equality. The first match ends the scan,
                            // so elements after it are not probed and are not pruned during this
                            // call.
                            if (string.Compare(val, name) == 0) {
                                ret = ele;
                                break;
                            }
                        } catch {
                            removeList.Add(ele);
                        }
                    }

                    // 例外発生したSheet要素を削除
                    foreach (SheetModel ele in removeList) {
                        // The stale model leaves the collection before it is disposed, so later
                        // lookups never return a disposed element.
                        this.Remove(ele);
                        ele.Dispose();
                    }
                } catch {
                }
                // Null means either no element matched or the outer try caught a failure; callers
                // cannot tell these cases apart.
                return ret;
            }
        }

        #endregion SheetObject(Worksheet)より要素を取得するインデックサ

        #region 要素名より要素を取得するインデックサ

        /// <summary>
        /// 要素コレクションのインデックサ
        /// </summary>
        public new SheetModel this[string name] {
            // Compares the cached Name with ordinal ==, without touching the worksheet, so it
            // never prunes anything. The first match wins, and null is returned when none matches.
            get {
                SheetModel ret = null;
                foreach (SheetModel ele in this) {
                    if (ele.Name == name) {
                        ret = ele;
                        break;
                    }
                }
                return ret;
            }
        }
        #endregion 要素名より要素を取得するインデックサ

        /// <summary>
        /// Disposeメソッド
        /// </summary>
        public void Dispose() {
            // Disposes every element but leaves them all in the list. After this call the
            // collection still holds the disposed models.
            foreach (SheetModel ele in this) {
                ele.Dispose();
            }
        }

        #region SheetModelを1件取得(Code)のメソッド
        /// <summary>
        /// SheetModel要素を取得(Code)のメソッド
        /// </summary>
        /// <param name="code">シートコード</param>
        /// <returns>SheetModel要素</returns>
        public SheetModel GetSheetModelFromCode(string code) {
            // Linear scan that returns the first element whose Code equals code (ordinal), or
            // null. Any exception is logged, and null is returned.
            SheetModel ele = null;
            try {
                foreach (SheetModel item in this) {
                    if (item.Code == code) {
                        ele = item;
                        break;
                    }
                }
            } catch (Exception ex) {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            return ele;
        }
        #endregion SheetModelを1件取得(Code)のメソッド

        #region SheetModelを1件取得メソッド

        /// <summary>
        /// SheetModel要素を取得(SheetObject)のメソッド
        /// </summary>
        /// <param name="key">Worksheetオブジェクト</param>
        /// <returns>SheetModel要素</returns>
        public SheetModel GetSheetModel(Worksheet key) {
            SheetModel ele = null;
            try {
                // Going through the Worksheet indexer can, as a side effect, remove and dispose
                // stale elements from this collection.
                ele = this[key];
            } catch (Exception ex) {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            return ele;
        }

        #endregion SheetModelを1件取得メソッド

        #region SheetModelを1件取得(Name)のメソッド
        /// <summary>
        /// SheetModel要素を取得(Name)のメソッド
        /// </summary>
        /// <param name="name">シート名</param>
        /// <returns>SheetModel要素</returns>
        public SheetModel GetSheetModelFromName(string name) {
            SheetModel ele = null;
            try {
                // Same result as the name indexer, with failures logged instead of thrown.
                ele = this[name];
            } catch (Exception ex) {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            return ele;
        }
        #endregion SheetModelを1件取得(Name)のメソッド

        #region Serialize/Deserialize

        /// <summary>
        /// シリアライズ
        /// </summary>
        /// <param name="writer">XmlWriter</param>
        public void Serialize(XmlWriter writer) {
            // Writes one Sheets element and lets each SheetModel write itself inside it, in list
            // order. DeSerialize reads this layout back.
            writer.WriteStartElement("Sheets");
            foreach (SheetModel ele in this) {
                ele.Serialize(writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// デシリアライズ
        /// </summary>
        /// <param name="reader">XmlReader</param>
        /// <returns>シート要素の連携用コレクション要素</returns>
        public static SheetCollection DeSerialize(XmlReader reader) {
            // Reads forward from the reader's current position. If the reader sits on the Sheets
            // start tag, the first Read reaches the first Sheet child. If it sits before Sheets,
            // the first element seen is Sheets itself, the loop breaks, and an empty collection is
            // returned.
            SheetCollection ret = new SheetCollection();
            while (reader.Read()) {
                // Only element nodes are examined, so end tags, whitespace and text are skipped.
                // The loop also ends when the reader reaches the end of its input.
                if (reader.NodeType == XmlNodeType.Element) {
                    if (reader.Name == "Sheet") {
                        SheetModel sheet = SheetModel.Deserialize(reader);
                        ret.Add(sheet);
                    } else {
                        // The first element that is not a Sheet ends parsing. The reader is left
                        // on that element for the caller to handle.
                        break;
                    }
                }
            }
            return ret;
        }
        #endregion Serialize/Deserialize
    }

    /// <summary>
    /// コマンド引数のシンプルなクラスを宣言
    /// </summary>
    [ComVisible(true)]
    [DataContract]
    public class CommandArgs : EventArgs {
        /// <summary>
        /// Only members marked DataMember take part in DataContract serialization. Template and
        /// IsLocal carry no DataMember attribute, so a DataContractSerializer leaves them out.
        /// </summary>
        [DataMember]
        public enCommand Command { get; set; }
        public TemplateModel Template { get; set; }
        [DataMember]
        public enOutputType OutputType { get; set; }
        [DataMember]
        public string Code { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string FolderCode { get; set; }
        [DataMember]
        public string XMLText { get; set; }
        [DataMember]
        public MessageBoxResult Result { get; set; }
        [DataMember]
        public bool IsCapture { get; set; }
        [DataMember]
        public bool IsEditing { get; set; }
        [DataMember]
        public bool IsResize { get; set; }
        [DataMember]
        public object[] Params { get; set; }
        [DataMember]
        public object Value { get; set; }
        public bool IsLocal { get; set; }
        [DataMember]
        public bool IsControlEvent { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommandArgs() {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="cmd">コマンド</param>
        public CommandArgs(enCommand cmd, string code = "", string name = "") {
            // The optional parameters default to empty strings, so Code and Name are "" rather
            // than null when omitted.
            this.Command = cmd;
            this.Code = code;
            this.Name = name;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="cmd">コマンド</param>
        public CommandArgs(enCommand cmd, bool isEditing) {
            this.Command = cmd;
            this.IsEditing = isEditing;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="obj">オブジェクト</param>
        public CommandArgs(object obj)
            : this() {
            // Each cast unboxes or converts the named property read from obj. A property that is
            // missing or of another type throws, and because there is no catch, the exception
            // leaves the constructor after the finally block runs. OutputType, Template, Params,
            // Value, IsResize and IsControlEvent are not read and keep their defaults.
            try {
                this.Command = (enCommand)InvokeHelper.GetPropertyValue(obj, "Command");
                this.Code = (string)InvokeHelper.GetPropertyValue(obj, "Code");
                this.Name = (string)InvokeHelper.GetPropertyValue(obj, "Name");
                this.Description = (string)InvokeHelper.GetPropertyValue(obj, "Description");
                this.FolderCode = (string)InvokeHelper.GetPropertyValue(obj, "FolderCode");
                this.XMLText = (string)InvokeHelper.GetPropertyValue(obj, "XMLText");
                this.Result = (MessageBoxResult)InvokeHelper.GetPropertyValue(obj, "Result");
                this.IsCapture = (bool)InvokeHelper.GetPropertyValue(obj, "IsCapture");
                this.IsEditing = (bool)InvokeHelper.GetPropertyValue(obj, "IsEditing");
                this.IsLocal = (bool)InvokeHelper.GetPropertyValue(obj, "IsLocal");
                this.XMLText = (string)InvokeHelper.GetPropertyValue(obj, "XMLText");
            } finally {
                // Releases the runtime callable wrapper even when a read failed. The caller gives
                // up obj here and should not use it afterwards. Marshal.ReleaseComObject throws
                // ArgumentException if obj is not a COM object.
                if (obj != null) Marshal.ReleaseComObject(obj);
            }
        }
    }

    /// <summary>
    /// 処理結果引数のシンプルなクラスを宣言
    /// </summary>
    [ComVisible(true)]
    [Serializable()]
    public class ResultArgs : EventArgs {
        /// <summary>
        /// Zero is the default and the value that the two-argument constructor assumes when none is
        /// given.
        /// </summary>
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }

        public int AppVersion { get; set; }
        public bool IsCanceled { get; set; }

        public ResultArgs() {
        }
        /// <summary>
        /// A bare new ResultArgs() binds to the parameterless constructor, which leaves
        /// ErrorMessage null. new ResultArgs(5) binds here instead, giving ErrorCode 5 and
        /// ErrorMessage "".
        /// </summary>
        public ResultArgs(int errorCode = 0, string errorMessage = "") {
            this.ErrorCode = errorCode;
            this.ErrorMessage = errorMessage;
        }
    }

    /// <summary>
    /// ファイルアーギュメントマトリックスイベント
    /// </summary>
    [Serializable()]
    [ComVisible(true)]
    public class MatrixFileArgs : ResultArgs, BelveLiaFileArgs {
        //// ファイル引数
        public string Code { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public long AuthorityNumber { get; set; }

        public string ParentCode { get; set; }

        public string FullName { get; set; }

        public string ActiveSheetName { get; set; }

        public string RefreshSheetName { get; set; }

        public DateTime AccessDate { get; set; }

        //// Webフォームコマンド用プロパティ
        public string Command { get; set; }

        //// Webフォームコマンド用プロパティ
        public string Params { get; set; }

        //// Webフォームコマンド用XML

        public string XMLText { get; set; }

        //// 帳票情報XML
        public string BookInfoXML { get; set; }

        //// アクティベート情報
        public bool IsActivate { get; set; }

        //// 同期or非同期
        public bool IsSync { get; set; }

        //// キャンセル
        public bool Cancel { get; set; }

        //// 起動時のExcelWindowCaption
        public string ExcelWindowCaption { get; set; }

        //// 呼出元URL
        public string RefreshBeforeURL { get; set; }

        //// レスポンス値格納場所
        public string Value { get; set; }

        //// ファイルサイズ
        public long Size { get; set; }

        /// <summary>
        /// FullName starts as "" and IsSync as false. The command constructor below does not chain
        /// to this one, so its FullName stays null.
        /// </summary>
        public MatrixFileArgs() {
            this.FullName = "";
            this.IsSync = false;
        }

        public MatrixFileArgs(string command, string param = "") {
            this.Command = command;
            Params = param;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="wb">WorksheetModel</param>
        public MatrixFileArgs(BookModel wb) {
            // Name is just the file-name part of the book's FullName; for example
            // "reports\sales.xlsx" gives "sales.xlsx". Any exception is logged, and the fields
            // assigned before the failure keep their values.
            try {
                this.Code = wb.Code;
                this.Name = System.IO.Path.GetFileName(wb.FullName);
                this.Description = wb.Description;
                this.FullName = wb.FullName;
                this.ActiveSheetName = wb.ActiveSheetName;
                this.XMLText = wb.ConditionInfoXML;
                // BookInfoXML stays null when the book has no BookInfo.
                if (wb.BookInfo != null) this.BookInfoXML = IXRIRIA.MATRIX6.DesignerModule.Util.Global.SerializeXML<BookInfoModel>(wb.BookInfo);
                this.RefreshSheetName = wb.RefreshSheetName;
                this.Size = wb.Size;
            } catch (Exception ex) {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sh">SheetModel</param>
        public MatrixFileArgs(SheetModel sh) {
            // There is no try here. A null sh, or a sheet whose Parent is null, throws out of the
            // constructor.
            this.Code = sh.Code;
            this.Name = sh.Name;
            this.ParentCode = sh.Parent.Code;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="obj">オブジェクト</param>
        public MatrixFileArgs(object obj)
            : this() {
            // Code and Name are read without a guard, so failing to read either throws out of the
            // constructor. Each later property has its own try, so a missing property keeps its
            // default. Unlike CommandArgs, obj is not released here.
            try {

                //// Code
                this.Code = (string)InvokeHelper.GetPropertyValue(obj, "Code");
                this.Name = (string)InvokeHelper.GetPropertyValue(obj, "Name");
                try {
                    // The as string form yields null for a value of another type instead of
                    // throwing.
                    this.Description = InvokeHelper.GetPropertyValue(obj, "Description") as string;
                } catch {
                }

                try {
                    this.ParentCode = InvokeHelper.GetPropertyValue(obj, "ParentCode") as string;
                } catch {
                }

                try {
                    this.FullName = InvokeHelper.GetPropertyValue(obj, "FullName") as string;
                } catch {
                }

                try {
                    this.ActiveSheetName = InvokeHelper.GetPropertyValue(obj, "ActiveSheetName") as string;
                } catch {
                }

                //// 処理結果
                try {
                    object result = InvokeHelper.GetPropertyValue(obj, "ErrorCode");
                    // Value-type properties are unboxed only when non-null. A boxed value of a
                    // different type throws InvalidCastException, which is swallowed, and the
                    // default stays.
                    if (result != null) this.ErrorCode = (int)result;
                } catch {
                }
                try {
                    this.ErrorMessage = InvokeHelper.GetPropertyValue(obj, "ErrorMessage") as string;
                } catch {
                }

                try {
                    this.Command = InvokeHelper.GetPropertyValue(obj, "Command") as string;
                } catch {
                }

                try {
                    this.Params = InvokeHelper.GetPropertyValue(obj, "Params") as string;
                } catch {
                }

                try {
                    object result = InvokeHelper.GetPropertyValue(obj, "IsActivate");
                    if (result != null) this.IsActivate = (bool)result;
                } catch {
                }
                try {
                    object result = InvokeHelper.GetPropertyValue(obj, "IsSync");
                    if (result != null) this.IsSync = (bool)result;
                } catch {
                }

                //// XMLText
                try {
                    this.XMLText = InvokeHelper.GetPropertyValue(obj, "XMLText") as string;
                } catch {
                }

                //// ExcelWindowCaption
                try {
                    this.ExcelWindowCaption = InvokeHelper.GetPropertyValue(obj, "ExcelWindowCaption") as string;
                } catch {
                }

                //// BookInfoXML
                try {
                    this.BookInfoXML = InvokeHelper.GetPropertyValue(obj, "BookInfoXML") as string;
                } catch {
                }

                // This read has no try of its own, so a failure here ends the constructor with an
                // exception and Size is never read.
                this.RefreshBeforeURL = InvokeHelper.GetPropertyValue(obj, "RefreshBeforeURL") as string;

                //// Size
                try {
                    object result = InvokeHelper.GetPropertyValue(obj, "Size");
                    // Unboxing needs the exact boxed type: a boxed int here throws, the catch
                    // swallows it, and Size stays 0.
                    if (result != null) this.Size = (long)result;
                } catch {
                }
            } finally {
            }
        }

        /// <summary>
        /// シリアライズ
        /// </summary>
        /// <param name="writer">XmlWriter</param>
        public void Serialize(XmlWriter writer) {
            // Writes a single MatrixFileArgs element whose attributes are the members that
            // Deserialize reads back. AccessDate and the numbers are written with the current
            // culture's ToString, so reading them back depends on parsing under a compatible
            // culture. Failures are logged, not thrown.
            try {
                writer.WriteStartElement("MatrixFileArgs");
                writer.WriteAttributeString("Code", this.Code);
                writer.WriteAttributeString("Name", this.Name);
                writer.WriteAttributeString("Description", this.Description);
                writer.WriteAttributeString("AuthorityNumber", this.AuthorityNumber.ToString());
                writer.WriteAttributeString("ParentCode", this.ParentCode);
                writer.WriteAttributeString("FullName", this.FullName);
                writer.WriteAttributeString("ActiveSheetName", this.ActiveSheetName);
                writer.WriteAttributeString("AccessDate", this.AccessDate.ToString());
                writer.WriteAttributeString("IsActivate", this.IsActivate.ToString());
                writer.WriteEndElement();
            } catch (Exception ex) {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Reads attributes from the element the reader is positioned on and does not advance the
        /// reader. GetAttribute returns null for a missing attribute; Convert.ToInt64 and
        /// Convert.ToBoolean turn null into 0 and false.
        /// </summary>
        public static MatrixFileArgs Deserialize(XmlReader reader) {
            MatrixFileArgs ret = new MatrixFileArgs();
            try {
                ret.Code = reader.GetAttribute("Code");
                ret.Name = reader.GetAttribute("Name");
                ret.Description = reader.GetAttribute("Description");
                // Non-numeric text throws FormatException here, which jumps to the outer catch.
                // The remaining attributes, ParentCode onward, are then never read.
                ret.AuthorityNumber = Convert.ToInt64(reader.GetAttribute("AuthorityNumber"));
                ret.ParentCode = reader.GetAttribute("ParentCode");
                ret.FullName = reader.GetAttribute("FullName");
                ret.ActiveSheetName = reader.GetAttribute("ActiveSheetName");
                try {
                    // Convert.ToDateTime returns DateTime.MinValue for a missing attribute. Only
                    // text that cannot be parsed falls back to the current time.
                    ret.AccessDate = Convert.ToDateTime(reader.GetAttribute("AccessDate"));
                } catch {
                    ret.AccessDate = DateTime.Now;
                }
                ret.IsActivate = Convert.ToBoolean(reader.GetAttribute("IsActivate"));
            } catch (Exception ex) {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }

            return ret;
        }
    }

    /// <summary>
    /// メッセージイベント引数
    /// </summary>
    [Serializable()]
    [ComVisible(true)]
    public class MessageEventArgs : EventArgs {
        public string Message { get; set; }
        /// <summary>
        /// Code属性
        /// 0:information
        /// 1:warn
        /// 2:error
        /// </summary>
        public int Code { get; set; }
        public bool IsSync { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="obj">オブジェクト</param>
        public MessageEventArgs(object obj) {
            // One try covers all three reads, so a failure leaves that property and every later
            // one at its default. For example, if Code cannot be read, IsSync stays false as well.
            try {
                this.Message = (string)InvokeHelper.GetPropertyValue(obj, "Message");
                this.Code = (int)InvokeHelper.GetPropertyValue(obj, "Code");
                this.IsSync = (bool)InvokeHelper.GetPropertyValue(obj, "IsSync");
            } catch {
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">メッセージ</param>
        /// <param name="code">コード</param>
        public MessageEventArgs(string message, int code = 0, bool isSync = false) {
            this.Message = message;
            this.Code = code;
            this.IsSync = isSync;
        }
    }

    /// <summary>
    /// ステータス情報イベントアーギュメントクラス
    /// </summary>
    [ComVisible(true)]
    public class StatusInfoArgs : EventArgs {
        /// <summary>
        /// Set only by the view-model constructor. When it is null, Update and Next change the
        /// values but push nothing.
        /// </summary>
        private BelveLiaViewModel _viewmodel;
        public int Progress { get; set; }
        public string Message { get; set; }
        public string Detail { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public int HwndOwner { get; set; }

        //// ステップ数と現在のステップ数
        private int _stepCount = 0;
        /// <summary>
        /// Next advances this counter. SetStep(int) resets it, but SetStep(enExecuteType, int) does
        /// not.
        /// </summary>
        private int _currentStep = 0;
        public int StepCount {
            get { return _stepCount; }
        }
        public int CurrentStep {
            get { return _currentStep; }
        }

        //// ステップアップするかどうか
        public bool IsShowProgress { get; set; }
        //// 同期or非同期
        public bool IsSync { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="viewmodel">BelveLiaViewModel</param>
        public StatusInfoArgs(BelveLiaViewModel viewmodel) {
            this._viewmodel = viewmodel;
            this.IsSync = false;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="obj">オブジェクト</param>
        public StatusInfoArgs(object obj) {
            try {
                // A string argument yields an object with all defaults. A null obj throws on
                // GetType, and the outer catch swallows that too.
                if (obj.GetType() == typeof(string)) return;
                // Progress, Message and Detail share the outer try, so a failure on any of them
                // skips the rest, including the optional reads below.
                this.Progress = (int)InvokeHelper.GetPropertyValue(obj, "Progress");
                this.Message = (string)InvokeHelper.GetPropertyValue(obj, "Message");
                this.Detail = (string)InvokeHelper.GetPropertyValue(obj, "Detail");
                try {
                    this.IsShowProgress = (bool)InvokeHelper.GetPropertyValue(obj, "IsShowProgress");
                } catch {
                }
                try {
                    this.ErrorCode = (int)InvokeHelper.GetPropertyValue(obj, "ErrorCode");
                } catch {
                }
                try {
                    this.ErrorMessage = (string)InvokeHelper.GetPropertyValue(obj, "ErrorMessage");
                } catch {
                }
            } catch {
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="messsage">メッセージ</param>
        /// <param name="detail">詳細情報</param>
        /// <param name="progress">進捗る(%)</param>
        public StatusInfoArgs(string message, string detail, int progress = 0) {
            // IsSync keeps its default of false, and no view model is attached.
            this.Message = message;
            this.Detail = detail;
            this.Progress = progress;
        }

        /// <summary>
        /// 情報をクリアするメソッド
        /// </summary>
        public void Clear() {
            // Step counters, IsShowProgress and IsSync are left unchanged.
            ErrorCode = 0;
            ErrorMessage = "";
            Message = "";
            Detail = "";
            Progress = 0;
        }

        /// <summary>
        /// 引数の指定に応じて、ステップ数を設定するメソッド
        /// </summary>
        /// <param name="executeType">実行タイプ</param>
        public void SetStep(enExecuteType executeType, int datasetCount = 0) {
            // Only the total changes here. Call SetStep(int) or use a fresh object when the
            // current step must restart from zero.
            this._stepCount = this.GetStepCount(executeType, datasetCount);
        }

        /// <summary>
        /// 引数の指定に応じて、ステップ数を設定するメソッド
        /// </summary>
        /// <param name="executeType">実行タイプ</param>
        private int GetStepCount(enExecuteType executeType, int datasetCount = 0) {
            // A refresh over 3 datasets gives 2 + 2 * 3 = 8 steps. Any executeType other than
            // exeRefresh or exeDataset gives 0.
            int stepCount = 0;
            switch (executeType) {
            case enExecuteType.exeRefresh:
                //// 帳票そのものの更新ステップ数
                //// ベースステップ数(2ステップ)+データセットの更新ステップ数*データセット数
                stepCount = 2 + this.GetStepCount(enExecuteType.exeDataset , 0) * datasetCount;
                break;
            case enExecuteType.exeDataset:
                //// データセット単位でのステップ数
                //// ベース2ステップ
                stepCount = 2;
                break;
            }
            return stepCount;
        }

        /// <summary>
        /// ステップ数を手動で設定するメソッド
        /// </summary>
        /// <param name="step">ステップ数</param>
        public void SetStep(int step) {
            // Also rewinds the current step, so the next Next reports step 1 of step.
            this._stepCount = step;
            this._currentStep = 0;
        }

        /// <summary>
        /// 次の現在のステップ数にステップアップするメソッド
        /// </summary>
        /// <param name="detail">詳細メッセージ</param>
        /// <param name="message">ステータスバー</param>
        /// <summary>Sets the detail text and the progress (%) directly and shows them.</summary>
        public void Update(string detail, int progress) {
            // Sets the percentage directly without moving the step counter, so a later Next
            // continues from the old step.
            this.Detail = detail;
            this.Progress = progress;
            if (_viewmodel != null) _viewmodel.UpdateProgress(this);
        }

        public void Next(string detail, string message = "") {
            this._currentStep++;
            // Computed in double and truncated by the int cast. Step 3 of 8 is 37.5, giving 37.
            // The value is not capped, so step 9 of 8 gives 112.
            this.Progress = (int)((double)this._currentStep / (double)this._stepCount * 100);
            this.Detail = detail;
            // An empty message keeps the previous status text instead of blanking it.
            if (!string.IsNullOrEmpty(message)) this.Message = message;
            if (_viewmodel != null) _viewmodel.UpdateProgress(this);
        }
    }

    /// <summary>
    /// データ更新要求イベント引数クラス
    /// </summary>
    [ComVisible(true)]
    public class ExecuteArgs {
        public BookModel Book { get; set; }
        /// <summary>
        /// Keyed by dataset code. IsAllDone scans every value.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, DatasetModel> ExecuteList { get; set; }
        public System.Action AfterAction { get; set; }
        public StatusInfoArgs StatusInfo { get; set; }

        /// <summary>
        /// Set by InvokeAfterAction after the action returns. Its setter is public, so setting it
        /// to true beforehand suppresses the action.
        /// </summary>
        public bool IsInvokeAfterAction { get; set; }

        /// <summary>Refresh for a data refresh of the book (the constructor with status information), else None.</summary>
        public enExecType ExecType { get; set; }

        /// <summary>The datasets whose references changed (null: all of them).</summary>
        public System.Collections.Generic.List<string> UpdatedReference { get; set; }

        /// <summary>Whether the run has ended (MarkAsCompleted), successfully or not.</summary>
        public bool IsCompleted { get; private set; }

        /// <summary>
        /// One-way: no member here sets IsCompleted back to false.
        /// </summary>
        public void MarkAsCompleted() {
            this.IsCompleted = true;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ExecuteArgs() {
            // Every constructor chains here, so ExecuteList is never null after construction.
            this.ExecuteList = new System.Collections.Generic.Dictionary<string, DatasetModel>();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="wb">WorksheetModel</param>
        /// <param name="ds">DatasetModel</param>
        public ExecuteArgs(BookModel wb, DatasetModel ds) : this() {
            this.Book = wb;
            // Keyed by the dataset's own Code. A null ds throws.
            this.ExecuteList.Add(ds.Code, ds);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="wb">WorksheetModel</param>
        /// <param name="datasets">DatasetCollection</param>
        /// <param name="afterAction">更新後の操作</param>
        public ExecuteArgs(BookModel wb, DatasetCollection datasets, System.Action afterAction) : this() {
            this.Book = wb;
            this.AfterAction = afterAction;
            foreach (System.Collections.Generic.KeyValuePair<string, DatasetModel> ds in datasets) {
                // Resets each dataset to statNone so that IsAllDone reports false until each one
                // reaches a final status. The DatasetModel objects are shared with the source
                // collection, so status changes show up in both.
                ds.Value.RunningStatus = enRunningStatus.statNone;
                this.ExecuteList.Add(ds.Key, ds.Value);
            }
        }

        /// <summary>
        /// コンストラクタ(ステータスバー情報付)
        /// </summary>
        /// <param name="wb">WorksheetModel</param>
        /// <param name="datasets">DatasetCollection</param>
        /// <param name="afterAction">更新後の操作</param>
        /// <param name="statusinfo">ステータス情報</param>
        public ExecuteArgs(BookModel wb, DatasetCollection datasets, System.Action afterAction, StatusInfoArgs statusinfo)
            : this(wb, datasets, afterAction) {
            this.StatusInfo = statusinfo;
            // Only this constructor sets Refresh. The others leave ExecType at None.
            this.ExecType = enExecType.Refresh;
        }

        /// <summary>
        /// ステータスバーの情報とロック情報を更新
        /// </summary>
        /// <param name="detail">詳細メッセージ</param>
        /// <param name="message">ステータスバー</param>
        public void StepNext(string detail, string message = "") {
            // Does nothing when no StatusInfo was supplied.
            if (this.StatusInfo != null) this.StatusInfo.Next(detail, message);
        }

        /// <summary>
        /// 全ての処理が完了したか
        /// </summary>
        /// <returns>True:全完了</returns>
        public bool IsAllDone() {
            // Finish, error and canceled all count as done. An empty ExecuteList returns true.
            bool ret = true;
            foreach (System.Collections.Generic.KeyValuePair<string, DatasetModel> ds in this.ExecuteList) {
                if (ds.Value.RunningStatus != enRunningStatus.statFinish &&
                    ds.Value.RunningStatus != enRunningStatus.statError &&
                    ds.Value.RunningStatus != enRunningStatus.statCanceled) {
                    ret = false;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Actionの動作を一回限りにコントロールする
        /// </summary>
        public void InvokeAfterAction() {
            // Locking on this makes the check and the set a single step, so concurrent callers run
            // the action at most once. The flag is set only after Invoke returns, so if the action
            // throws, the flag stays false and a later call runs it again.
            lock (this) {
                if (!this.IsInvokeAfterAction &&
                    this.AfterAction != null) {
                    this.AfterAction.Invoke();
                    this.IsInvokeAfterAction = true;
                }
            }
        }
    }

    /// <summary>What an ExecuteArgs run is: a data refresh of the book, or another run of datasets.</summary>
    public enum enExecType {
        /// <summary>
        /// The default value, kept by every ExecuteArgs not built with status information.
        /// </summary>
        None,
        Refresh,
    }

    /// <summary>
    /// JS実行イベント引数のクラス
    /// </summary>
    public class ExecuteCommandArgs : EventArgs {
        public string Command { get; set; }
        public string[] Param { get; set; }
        public string Result { get; set; }

        /// <summary>
        /// Result starts null and is not set anywhere in this class.
        /// </summary>
        public ExecuteCommandArgs(string cmd, string[] param) {
            this.Command = cmd;
            this.Param = param;
        }
    }

    /// <summary>
    /// VBAイベント引数クラス
    /// </summary>
    [ComVisible(true)]
    public class VBAEventArgs : EventArgs {
        public bool Cancel { get; set; }

        public string DatasetName { get; set; }

        public string DatasetCode { get; set; }

        public string ConnectionName { get; set; }

        public string ConnectionCode { get; set; }

        public long RecordCount { get; set; }

        public long FieldCount { get; set; }

        public string ErrorMessage { get; set; }

        public int ErrorCode { get; set; }

        public DatasetRef OutputInfo { get; set; }

        public VBAEventArgs(DatasetModel ds) {
            // Copies the dataset's counts and identifiers. A failure, such as a null Fields, is
            // logged, and the later properties keep their defaults. Cancel, ErrorMessage,
            // ErrorCode and OutputInfo are never set here.
            try {
                this.RecordCount = ds.RecordCount;
                this.FieldCount = ds.Fields.Count;
                this.DatasetName = ds.Name;
                this.DatasetCode = ds.Code;
                this.ConnectionCode = ds.ConnectionCode;
                this.ConnectionName = ds.ConnectionName;
            } catch (Exception ex) {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
    }

    /// <summary>
    /// A plain property bag whose names are used as they stand.
    /// </summary>
    public class AUDExportReportArgs {
        public string resourceno { get; set; }
        public string newname { get; set; }
        public string reportcode { get; set; }
        public string modulecode { get; set; }
        public string callback { get; set; }
        public int downloadflag { get; set; }
        public int flag = 0;

        public AUDExportReportArgs() {
            // The constructor's only rule: downloadflag starts at 2 rather than 0.
            this.downloadflag = 2;
        }
    }

    /// <summary>
    /// All members are strings with no defaults; every one starts null.
    /// </summary>
    public class AUDSaveAsReportArgs {
        public string url { get; set; }
        public string cname { get; set; }
        public string mode { get; set; }
        public string saveName { get; set; }
        public string inputxml { get; set; }
        public string callback { get; set; }

        public AUDSaveAsReportArgs() {
        }
    }

    /// <summary>
    /// Dates, sizes and numbers are held as strings, so any parsing is left to whoever reads them.
    /// </summary>
    public class ReportArgs {
        public string REPORT_DESC { get; set; }
        public string REPORT_PATH { get; set; }
        public string FOLDER_NAME { get; set; }
        public string CREATE_DATE { get; set; }

        public string REPORT_CODE { get; set; }
        public string AUTHORITY_NO { get; set; }
        public string MODIFY_DATE { get; set; }
        public string REPORT_NAME { get; set; }
        public string MODULE_CODE { get; set; }
        public string FOLDER_CODE { get; set; }
        public string REPORT_SEQ { get; set; }
        public string REPORT_SIZE { get; set; }

        public ReportArgs() {
        }
    }
}
