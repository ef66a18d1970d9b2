using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using ActiproSoftware.SyntaxEditor;
using System.Drawing.Design;

namespace MatrixReportEditor
{
    /// <summary>
    /// Member lookups in these classes use string.Equals, so matching is case-sensitive and
    /// ordinal. An entry whose Name is null throws NullReferenceException when the loop reaches it.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    /// <summary>
    /// 정의된 클래스를 대표하는 Schema 모델. 
    /// ClassSchemaEditor에서 적절한 모델을 재구성 할 수 있음.
    /// ToString 함수를 Override시켜 Debuging할 때 쉬운 정보를 가지도록 설정
    /// Class는 자기 자신이 배열일 수 있다.
    /// </summary>
    public class Class : ISupoortPromptMemberListService
    {
        #region attributes
        // Event argument lists built by FillPropptMemberList: "type name,..." and "name,...".
        private string Params;
        private string Params3;
        private string msName;
        [XmlAttribute()]
        /// <summary>
        /// 클래스 명
        /// </summary>
        public string Name { get { return msName; } set { msName = value; } }
        private string msVersion;

        [XmlAttribute()]
        /// <summary>
        /// 버젼
        /// </summary>
        public string Version { get { return msVersion; } set { msVersion = value; } }
        private string msCaption;
        /// <summary>
        /// IntellisensePromptMemberList Caption
        /// </summary>
        [XmlAttribute()]
        public string Caption { get { return msCaption; } set { msCaption = value; } }
        /// <summary>
        /// 주어진 값이 없는 경우 Name 값을 돌려줌.
        /// ex) Class cls;
        ///     cls.getCaption();
        /// </summary>
        /// <returns>string</returns>
        public string getCaption()
        {
            // "\\t" is the two characters backslash and t, not a tab; each such pair is shown as
            // two spaces. An empty or null Caption falls back to Name, which may itself be null.
            if (string.IsNullOrEmpty(Caption)) return Name;
            else return Caption.Replace("\\t", "  ");
        }
        private string msDescription;
        [XmlAttribute()]
        /// <summary>
        /// 설명
        /// </summary>
        public string Description { get { return msDescription; } set { msDescription = value; } }
        private string msSuperClass;
        /// <summary>
        /// 상속된 Class. Alpha에서는 기능만 구현하고 document style에서 별다른 영향이 없음.
        /// </summary>
        [XmlAttribute()]
        public string SuperClass { get { return msSuperClass; } set { msSuperClass = value; } }
        private List<Propertie> mlProperties;
        /// <summary>
        /// 클래스에 정의된 속성의 목
        /// </summary>
        [XmlArray()]
        public List<Propertie> Properties { get { return mlProperties; } set { mlProperties = value; } }
        private List<Method> mlMethods;
        /// <summary>
        /// 클래스에 정의된 메소드의 목
        /// </summary>
        [XmlArray()]
        public List<Method> Methods { get { return mlMethods; } set { mlMethods = value; } }
        private List<Event> mlEvents;
        /// <summary>
        /// 클래스에 정의된 이벤트의 목
        /// </summary>
        [XmlArray()]
        public List<Event> Events { get { return mlEvents; } set { mlEvents = value; } }
        /// <summary>
        /// 자신의 멤버 변수 중에 name에 해당되는 것을 돌려줌.
        /// </summary>
        /// <param name="name">멤버이름</param>
        /// <returns>Method</returns>
        public Method getMethod(string name)
        {
            if (Methods == null) return null;
            foreach (Method method in Methods)
            {
                // Returns the first method with the name. A later method with the same name is
                // never returned.
                if (method.Name.Equals(name))return method;                
            }
            return null;
        }

        private bool mbIsArray;
        /// <summary>
        /// 배열의 경우 참 값이 되고 array.length 같은 멤버 변수를 함께 보여 줄 수 있음.
        /// 문서화된 XML 인터페이스 파일에는 bool type 의 element가 없으므로 xmlignore
        /// </summary>
        [XmlIgnore()]
        public bool IsArray { get { return mbIsArray; } set { mbIsArray = value; } }
        /// <summary>
        /// Properties, Method를 할당한 memberName에 해당되는 Value Type 또는 Refence Type의 이름.
        /// </summary>
        /// <param name="memberName">멤버이름</param>
        /// <returns>string</returns>
        public string getMemberReturnTypeName(string memberName)
        {
            // 속성들
            if (this.Properties != null)
            {
                foreach (Propertie propertie in this.Properties)
                {
                    // Properties are searched before methods, so a property shadows a method of
                    // the same name.
                    if (propertie.Name.Equals(memberName))
                    {
                        return propertie.DataType;
                    }
                }
            }
            // 메소드들.
            if (Methods != null)
            {
                foreach (Method method in Methods)
                {
                    if (method.Name.Equals(memberName)) return method.DataType;
                }
            }
            // A missing member, or no lists at all, yields "" rather than null, unlike getMethod.
            return "";
        }

        #endregion

        /// <summary>
        /// Propertie, Method, Event를 form이 참조하는 ActiproSoftware.SyntaxEditor.IntelliPromptMemberList에 mapping.
        /// </summary>
        /// <param name="memberList">IntelliPromptMemberList</param>
        public void FillPropptMemberList(ActiproSoftware.SyntaxEditor.IntelliPromptMemberList memberList)
        {
            // Clearing happens outside the try, so the list is emptied even when filling later
            // fails.
            memberList.Clear();
            try
            {
                // 메소드, : Method Collection
                if (Methods != null)
                {
                    string Params = "";
                    string Params2 = "";
                    string Params3 = "";
                    bool HasCodeSnippet = false;
                    foreach (Method method in Methods)
                    {
                        // These accumulators are declared outside the loop, so they must be reset
                        // for every method or parameters would carry over into the next entry. The
                        // event loop below reuses Params and Params3 the same way.
                        Params = "";
                        Params2 = "";
                        Params3 = "";
                        HasCodeSnippet = false;
                        // 메소드 파라미터
                        if (method.Params != null)
                        {
                            foreach (Param param in method.Params)
                            {
                                if (string.IsNullOrEmpty(param.CodeSnippet))
                                {
                                    if (string.IsNullOrEmpty(Params))
                                    {
                                        Params = param.DataType + " " + param.Name;
                                        Params2 = param.Name;
                                        Params3 = param.Name;
                                    }
                                    else
                                    {
                                        Params += "," + param.DataType + " " + param.Name;
                                        Params2 += " ," + param.Name;
                                        Params3 += " ," + param.Name;
                                    }
                                }
                                else 
                                {
                                    HasCodeSnippet = true;
                                    if (string.IsNullOrEmpty(Params))
                                    {
                                        Params = param.DataType + " " + param.Name;
                                        Params2 = param.Name;
                                        // This is the first parameter, so Params3 is still empty
                                        // and the indent equals the width of the method name plus
                                        // "(".
                                        Params3 = param.getCodeSnippet(method.Name+"("+Params3);
                                    }
                                    else
                                    {
                                        Params += "," + param.DataType + " " + param.Name;
                                        Params2 += " ," + param.Name;
                                        // The indent width counts the method name, the opening
                                        // bracket and the arguments already built. This makes a
                                        // multi-line snippet align after the preceding arguments.
                                        Params3 += " ," + param.getCodeSnippet(method.Name + "(" + Params3);
                                    }
                                }
                            }
                        }
                        // For void SetValue(string name, object value) where only value has a
                        // snippet: Params = "string name,object value", Params2 = "name ,value",
                        // and Params3 = "name ," followed by the snippet. The description is "void
                        // SetValue(string name,object value) ", plus " : " and the description
                        // when one is given.
                        string desc = method.DataType + " " + method.Name + "(" + Params + ") " + (string.IsNullOrEmpty(method.Description) ? "" : " : " + method.Description);
                        // With no parameter names, the whole "Name()" goes before the caret and
                        // nothing after it.
                        if (string.IsNullOrEmpty(Params2))memberList.Add(new IntelliPromptMemberListItem(method.Name + "()", 15, desc, method.Name + "()", "", method));
                        else 
                        {
                            if (HasCodeSnippet)
                            {
                                // Only a method with at least one snippet parameter gets the
                                // closing ");". Other methods end with ")" alone.
                                memberList.Add(new IntelliPromptMemberListItem(method.Name + "(" + Params2+")", 15,desc, method.Name + "(", Params3 + ");", method));
                            }
                            else
                            {
                                memberList.Add(new IntelliPromptMemberListItem(method.Name + "(" + Params2 + ")", 15, desc, method.Name + "(", Params3 + ")", method));
                            }
                        }
                    }
                }

                // array.length와 비슷한 개념
                if (IsArray)
                {
                    // The length entry is built on each fill and never added to Properties.
                    // HasMember and getMemberReturnTypeName therefore do not find it.
                    Propertie array = new Propertie();
                    array.DataType = "int";
                    array.Description = "Sets or returns the number of elements in an array.";
                    array.Name = "length";                    
                    array.ReadOnly = false;
                    if(array.ReadOnly)memberList.Add(new IntelliPromptMemberListItem(array.Name, 17, String.Format("({0}) {1}", array.DataType, array.Description), array.Name, "",array));
                    else memberList.Add(new IntelliPromptMemberListItem(array.Name, 19, String.Format("({0}) {1}", array.DataType, array.Description), array.Name, "",array));                    
                }

                // : Propertie Collection
                if (this.Properties != null)
                {
                    // Image index 17 marks read-only properties and 19 writable ones. Methods use
                    // 15, events 7 and enum entries 3.
                    foreach (Propertie propertie in this.Properties)
                    {
                        if(propertie.ReadOnly)
                            memberList.Add(new IntelliPromptMemberListItem(propertie.Name,17,String.Format("({0}) {1}", propertie.DataType, propertie.Description),propertie.Name,"",propertie));
                        else
                            memberList.Add(new IntelliPromptMemberListItem(propertie.Name,19,String.Format("({0}) {1}", propertie.DataType, propertie.Description),propertie.Name,"",propertie));
                    }
                }

                // : Event Collection. Matrix class는 code event를 사용하지 않음.
                if (Name != "Matrix")
                {
                    // : Event
                    if (Events != null)
                    {
                        // Events are listed only when Name is not exactly "Matrix". The comparison
                        // is case-sensitive.
                        foreach (Event mevent in Events)
                        {
                            Params = "";
                            Params3 = "";
                            if (mevent.Params != null)
                            {
                                foreach (Param param in mevent.Params)
                                {                                    
                                    if (string.IsNullOrEmpty(Params))
                                    {
                                        Params = param.DataType + " " + param.Name;
                                        Params3 = param.Name;
                                    }
                                    else
                                    {
                                        Params += "," + param.DataType + " " + param.Name;                                        
                                        Params3 += "," + param.Name;
                                    }
                                }
                            }
                            // Event arguments are joined with "," and no space, unlike method
                            // captions, which use " ,". For example, params x and y give "Click(s,
                            // e = x,y) ".
                            string desc = mevent.Name + "(s, e = " + Params3 + ") " + (string.IsNullOrEmpty(mevent.Description) ? "" : " : " + mevent.Description);
                            // The handler skeleton is split around the caret: "Name = function(s,
                            // e){" and a line break before it, and a line break and "};" after it.
                            // This puts the caret inside the function body.
                            memberList.Add(new IntelliPromptMemberListItem(mevent.Name, 7, desc, mevent.Name + " = function(s, e){\n", "\n};", mevent));

                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Any exception is only logged. Entries added before the failure stay in the list,
                // and the caller gets no error.
                LogManager.WriteLog("Class.FillPropptMemberList", e);
            }
        }
        /// <summary>
        /// 멤버가 존재 하는지 여부   Class
        /// </summary>
        /// <param name="name">멤버이름</param>
        /// <returns>bool</returns>
        public bool HasMember(string name)
        {
            // Methods, properties and events are all checked. The length entry shown for an array
            // class is not.
            if (Methods != null)
            {
                foreach (Method method in Methods)
                {
                    if (method.Name.Equals(name))
                    {
                        return true;
                    }
                }
            }
            if (this.Properties != null)
            {
                foreach (Propertie propertie in this.Properties)
                {
                    if (propertie.Name.Equals(name))
                    {
                        return true;
                    }
                }
            }
            if (Events != null)
            {
                foreach (Event mevent in Events)
                {
                    if (mevent.Name.Equals(name)) return true;
                }
            }
            return false;
        }
        /// <returns>[Name] Description</returns>
        public override string ToString()
        {
            return string.Format("[{0}] {1}",Name,Description);
        }
    }
    [System.Runtime.InteropServices.ComVisible(false)]
    /// <summary>
    /// 정의된 enum자료형을 대표하는 클래스
    /// ToString 함수를 Override시켜 Debuging할 때 쉬운 정보를 가지도록 설정    
    /// </summary>
    public class Enumeration : ISupoortPromptMemberListService, IComparable
    {
        #region attributes
        private string msName;
        /// <summary>
        /// Enumeration의 이름 보통 IntelliPromptMemberList의 Caption으로 사용한다.
        /// </summary>
        [XmlAttribute()]
        public string Name { get { return msName; } set { msName = value; } }
        private string msVersion;
        /// <summary>
        /// 버젼
        /// </summary>
        [XmlAttribute()]
        public string Version { get { return msVersion; } set { msVersion = value; } }
        private string mCaption = null;
        [XmlAttribute()]
        public string Caption
        {
            get
            {
                if (string.IsNullOrEmpty(mCaption))
                {
                    // With no Caption, the last dot-separated part of Name is used, so
                    // "Report.Align" gives "Align". A null Name throws here. Because the getter
                    // returns this derived value, serializing writes it out as the Caption
                    // attribute.
                    string[] splited = Name.Split('.');
                    return splited[splited.Length - 1];
                }
                else return mCaption;
            }
            set
            {
                mCaption = value;
            }
        }
        private string msDescription;
        /// <summary>
        /// 설명
        /// </summary>
        [XmlAttribute()]
        public string Description { get { return msDescription; } set { msDescription = value; } }
        private List<EnumEntry> mlEntries;
        /// <summary>
        /// Enumeration에 정의된 Entry들
        /// </summary>
        [XmlArray()]
        public List<EnumEntry> Entries { get { return mlEntries; } set { mlEntries = value; } }
        #endregion
        /// <returns>[Name] Description</returns>
        public override string ToString()
        {
            return string.Format("[{0}] {1}", Name, Description);
        }
        /// <summary>
        /// Enumeration의 데이터를 IntelliPromptMemberList에 정렬과 Image가 조립된 상태로 넘겨줌.
        /// </summary>
        /// <param name="memberList">ActiproSoftware.SyntaxEditor.IntelliPromptMemberList</param>
        public void FillPropptMemberList(ActiproSoftware.SyntaxEditor.IntelliPromptMemberList memberList)
        {
            memberList.Clear();
            try
            {
                if (Entries != null)
                {
                    foreach (EnumEntry entry in Entries)
                    {
                        memberList.Add(new IntelliPromptMemberListItem(string.Format("{0} : {1}",entry.getValue(),entry.Name), 3, entry.getValue(), string.Format(" {0} ", entry.getValue()), string.Format(" /*{0}*/", entry.Name), entry));
                    }
                }
            }
            catch (System.Exception e)
            {
                LogManager.WriteLog("Enumeration.FillPropptMemberList" , e);
            }
        }
        /// <summary>
        /// 멤버가 존재 하는지 여부  Enumeration
        /// </summary>
        /// <param name="name">멤버이름</param>
        /// <returns>bool</returns>
        public bool HasMember(string name)
        {
            if (Entries != null)
            {
                foreach (EnumEntry entry in Entries)
                {
                    if (entry.Name.Equals(name))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public int CompareTo(object obj)
        {
            Enumeration prop = obj as Enumeration;
            // obj must be a non-null Enumeration with a non-null Name, or this throws
            // NullReferenceException. string.CompareTo compares by the current culture, not
            // ordinally.
            return this.Name.CompareTo(prop.Name);
        }
    }
    [System.Runtime.InteropServices.ComVisible(false)]
    /// <summary>
    /// 정의된 enum자료형의 Entry들을 대표하는 클래스
    /// ToString 함수를 Override시켜 Debuging할 때 쉬운 정보를 가지도록 설정    
    /// </summary>
    public class EnumEntry
    {
        #region attributes
        private int mnValue;
        /// <summary>
        /// Entry에 할당된 번호
        /// </summary>
        [XmlAttribute()]
        public int Value { get { return mnValue; } set { mnValue = value; } }
        private string msValue2;
        [XmlAttribute()]
        public string Value2 { get { return msValue2; } set { msValue2 = value; } }
        public string getValue()
        {
            if (string.IsNullOrEmpty(Value2))
            {
                // Value is written with the invariant culture and no group separator, so 1200
                // stays "1200". Value is used only when Value2 is null or empty.
                return Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                // A non-empty Value2 takes precedence over Value and is wrapped in double quotes,
                // so left becomes left in quotes.
                return string.Format("\"{0}\"", Value2);
            }
        }
        

        private string msName;
        /// <summary>
        /// Entry의 name
        /// </summary>
        [XmlAttribute()]
        public string Name { get { return msName; } set { msName = value; } }
        #endregion
        /// <returns>[Name] Value</returns>
        public override string ToString()
        {
            // Shows Value even when Value2 is set.
            return string.Format("[{0}] {1}",Name,Value);
        }
    }
    [System.Runtime.InteropServices.ComVisible(false)]
    /// <summary>
    /// Class의 속성을 대표하는 클래스
    /// </summary>
    public class Propertie : IComparable
    {
        #region attributes
        private string msName;
        /// <summary>
        /// 속성 이름
        /// </summary>
        [XmlAttribute()]
        public string Name { get { return msName; } set { msName = value; } }
        private string msVersion;
        /// <summary>
        /// 버젼
        /// </summary>
        [XmlAttribute()]
        public string Version { get { return msVersion; } set { msVersion = value; } }
        private string msDescription;
        /// <summary>
        /// 설명
        /// </summary>
        [XmlAttribute()]
        public string Description { get { return msDescription; } set { msDescription = value; } }
        private bool mbReadOnly;
        /// <summary>
        /// 읽기 전용인지 여부.
        /// </summary>
        [XmlAttribute()]
        public bool ReadOnly { get { return mbReadOnly; } set { mbReadOnly = value; } }

        private string msDataType;
        /// <summary>
        /// 일반적인 dataset의 컬럼이 가질 수 있는 Data type아 같지만 Dataset은 이론상 Object 까지 가질 수 있으므로 흐트러 지므로 정의 하지 않는다.
        /// </summary>
        [XmlAttribute()]
        public string DataType { get { return msDataType; } set { msDataType = value; } }
        #endregion
        /// <returns>[Name] Description</returns>
        public override string ToString()
        {
            return string.Format("[{0}] {1}",Name,Description);
        }

        public int CompareTo(object obj)
        {
            Propertie prop = obj as Propertie;
            // obj must be a non-null Propertie with a non-null Name. The comparison follows the
            // current culture.
            return this.Name.CompareTo(prop.Name);
        }
    }
    [System.Runtime.InteropServices.ComVisible(false)]
    /// <summary>
    /// Class의 멤버 메소드를 대표하는 클래스
    /// </summary>
    public class Method : IComparable
    {
        #region attributes
        private string msName;
        /// <summary>
        /// 멤버 이름
        /// </summary>
        [XmlAttribute()]
        public string Name { get { return msName; } set { msName = value; } }
        private string msVersion;
        /// <summary>
        /// 버젼
        /// </summary>
        [XmlAttribute()]
        public string Version { get { return msVersion; } set { msVersion = value; } }
        private string msDescription;
        /// <summary>
        /// 설명
        /// </summary>
        [XmlAttribute()]
        public string Description { get { return msDescription; } set { msDescription = value; } }
        private List<Param> mlParams;
        /// <summary>
        /// 멤버가 요구하는 파라미터
        /// </summary>
        [XmlArray()]
        public List<Param> Params { get { return mlParams; } set { mlParams = value; } }

        private string msDataType;
        /// <summary>
        /// 일반적인 dataset의 컬럼이 가질 수 있는 Data type아 같지만 Dataset은 이론상 Object 까지 가질 수 있으므로 흐트러 지므로 정의 하지 않는다.
        /// </summary>
        [XmlAttribute()]
        public string DataType { get { return msDataType; } set { msDataType = value; } }
        private string msExample;
        /// <summary>
        /// 예제
        /// </summary>
        [XmlElement()]
        public string Example { get { return msExample; } set { msExample = value; } }
        private string msTargetEvent;
        /// <summary>
        /// 사용할 수 있는 위치.이 Method가 다른  Event 핸들러 내부에서만 사용해야 할 경우
        /// </summary>
        [XmlAttribute()]
        public string TargetEvent { get { return msTargetEvent; } set { msTargetEvent = value; } }

        /// <summary>
        /// 현재 Method의 IntelliPromptMemberList에 넣기 위한 설명 정보
        /// string : method-desription + parameter description
        /// </summary>
        /// <returns>StringCollection</returns>
        public StringCollection getMethodParams()
        {
            // Always returns exactly one entry: the declaration and description, then the
            // Parameters and Example sections only when present. The text uses b and br markup for
            // the pop-up tip.
            StringCollection collection = new StringCollection();
            String ps = "";
            String ds = "";
            // 파라미터  Param1 type Param1Name, Param2 type Param2Name
            /* Desc : Description + Param1Desc + Param2Desc */
            // : params
            if (Params != null)
            {
                foreach (Param param in Params)
                {
                    if (String.IsNullOrEmpty(ps))
                    {
                        ps = "<b>" + param.DataType + " " + param.Name + "</b>";
                    }
                    else
                    {
                        ps = ps + ", <b>" + param.DataType + " " + param.Name + "</b>";
                    }
                    ds = ds + "<br />&nbsp;&nbsp;&nbsp;&nbsp; <b>" + param.Name + "</b> : " + param.Description;
                }
            }
            // : desc
            string desc = DataType + " <b>" + Name + "</b>(" + ps + ")<br />" + Description;
            // ds holds markup even when every parameter description is empty. The Parameters
            // heading therefore appears whenever there is at least one parameter.
            if (!String.IsNullOrEmpty(ds))
            {
                desc = desc + "<br /><br /><b>Parameters</b>" + ds;
            }
            if (!String.IsNullOrEmpty(Example))
            {
                // Example is appended as it stands, without escaping.
                desc = desc + "<br /><b>Example</b>" + Example;
            }
            // : Add
            collection.Add(desc);
            return collection;
        }
        #endregion
        /// <returns>[Name] Desciption</returns>
        public override string ToString()
        {
            return string.Format("[{0}] {1}",Name,Description);
        }

        public int CompareTo(object obj)
        {
            Method method = obj as Method;
            // obj must be a non-null Method with a non-null Name. The comparison follows the
            // current culture.
            return this.Name.CompareTo(method.Name);
        }
    }
    [System.Runtime.InteropServices.ComVisible(false)]
    /// <summary>
    /// Method가 요구하는 파라미터를 대표하는 클래스
    /// </summary>
    public class Param
    {
        #region attributes
        private string msName;
        /// <summary>
        /// 파라미터 이름
        /// </summary>
        [XmlAttribute()]
        public string Name { get { return msName; } set { msName = value; } }
        private string msDataType;
        /// <summary>
        /// 데이터 타입
        /// </summary>
        [XmlAttribute()]
        public string DataType { get { return msDataType; } set { msDataType = value; } }
        private string msDescription;
        /// <summary>
        /// 파라미터 설명
        /// </summary>
        [XmlAttribute()]
        public string Description { get { return msDescription; } set { msDescription = value; } }

        private bool mbReadOnly;
        /// <summary>
        /// 읽기전용인지 여부
        /// </summary>
        [XmlAttribute()]
        public bool ReadOnly { get { return mbReadOnly; } set { mbReadOnly = value; } }

        private string msCodeSnippet;
        /// <summary>
        /// 흔히 document 주석에 있는 code 문구
        /// </summary>
        [XmlText]
        public string CodeSnippet { get { return msCodeSnippet; } set { msCodeSnippet = value; } }


        /// <summary>
        /// Builds the text inserted for a parameter that has a code snippet. Each line break in the
        /// snippet is followed by as many spaces as text has characters, so continuation lines line
        /// up under the column where the snippet starts. For example, text "SetValue(name" is 13
        /// characters, so 13 spaces follow each "\r\n". A null snippet yields "", and a null or
        /// empty text adds no indent.
        /// </summary>
        public string getCodeSnippet(string text)
        {
             if(msCodeSnippet == null) return "";

             string code = msCodeSnippet.Trim();
             // "\r\n" must be replaced before "\r" and "\n". Otherwise one Windows line break
             // would turn into two markers and leave an extra blank line.
             code = code.Replace("\r\n", "<@r@>");
             code = code.Replace("\r", "<@r@>");
             code = code.Replace("\n", "<@r@>");
             string space = "";
             if (text != null)
             {
                 for (int i = 0; i < text.Length; i++)
                 {
                     space += " ";
                 }
             }
             // The marker lets all three line-break styles end up as "\r\n" plus the indent.
             // Replacing them directly would re-match the "\r\n" just inserted.
             code = code.Replace("<@r@>",  "\r\n" + space);
             return code;
        }
        #endregion


        /// <summary>
        /// XmlElement("") keeps the default element name Code. The snippet can come either as the
        /// text content of the parameter element through CodeSnippet or as a Code element, and both
        /// write the same field.
        /// </summary>
        [XmlElement("")]
        /// <summary>
        /// 7/15 추가함.
        /// 보통 파라미터 명세를 할 때 자료형에 대한 구조를 확정 짓지 못하는 경우 code를 넣어 실제 파라미터와 같게 정의함.
        /// 현재 이러한 경우는 SetValueByName의 parameter Value 정도의 경우임.1/8 15
        /// 문서 인터페이스에는 XmlElement로 잡혀 있음....... 주석이 code라는 생각에..
        /// </summary>
        public System.Xml.XmlCDataSection Code
        {
            get
            {
                // A new XmlDocument is created on every read only to produce the CDATA wrapper.
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                return xmlDoc.CreateCDataSection(CodeSnippet);
            }
            set
            {
                this.CodeSnippet = value.Value;
            }
        }
        /// <returns>[Name] Description</returns>
        public override string ToString()
        {
            return string.Format("[{0}] {1}",Name,Description);
        }
    }
    [System.Runtime.InteropServices.ComVisible(false)]
    /// <summary>
    /// Class의 멤버 Event를 대표하는 클래스
    /// </summary>
    public class Event : ISupoortPromptMemberListService, IComparable
    {
        #region attributes
        private string msName;
        /// <summary>
        /// 이벤트 이름
        /// </summary>
        [XmlAttribute()]
        public string Name { get { return msName; } set { msName = value; } }
        private string msVersion;
        /// <summary>
        /// 버젼
        /// </summary>
        [XmlAttribute()]
        public string Version { get { return msVersion; } set { msVersion = value; } }
        private string msDescription;
        /// <summary>
        /// 설명
        /// </summary>
        [XmlAttribute()]
        public string Description { get { return msDescription; } set { msDescription = value; } }
        private string msTargetType;
        /// <summary>
        /// 발생하는 개체
        /// </summary>
        [XmlAttribute()]
        public string TargetType { get { return msTargetType; } set { msTargetType = value; } }

        private List<Param> mlParams;
        /// <summary>
        /// 이벤트 핸들러가 받는 파라미터. s,e를 빼고 나머지 데이터들을 매핑 시키는 데 사용.
        /// </summary>
        [XmlArray()]
        public List<Param> Params { get { return mlParams; } set { mlParams = value; } }

        private List<Method> mlMethods;
        /// <summary>
        /// 이벤트 동작 시 다른 멤버의 실행이 필요한 경우 정의하여 _Desc_에 표시해줌.
        /// </summary>
        [XmlArray()]
        public List<Method> Methods { get { return mlMethods; } set { mlMethods = value; } }
        #endregion

        /// <summary>
        /// Event의 데이터를 IntelliPromptMemberList에 정렬과 Image가 조립된 상태로 넘겨줌.
        /// </summary>
        /// <param name="memberList">ActiproSoftware.SyntaxEditor.IntelliPromptMemberList</param>
        public void FillPropptMemberList(ActiproSoftware.SyntaxEditor.IntelliPromptMemberList memberList)
        {
            memberList.Clear();
            try
            {
                // : Params
                if (Params != null)
                {
                    // Event parameters always get the writable image 19, whatever their ReadOnly
                    // flag.
                    foreach (Param param in Params)
                        memberList.Add(new IntelliPromptMemberListItem(param.Name, 19, String.Format("({0}) {1}", param.DataType, param.Description), param.Name, "", param));
                }
                // matrix method는 넘어감.
            }
            catch (System.Exception e) { LogManager.WriteLog("Enumeration.FillPropptMemberList", e); }
        }
        /// <summary>
        /// 멤버가 존재 하는지 여부  Event
        /// </summary>
        /// <param name="name">멤버이름</param>
        /// <returns>bool</returns>
        public bool HasMember(string name)
        {
            if (Params != null)
            {
                foreach (Param param in Params)
                {
                    if (param.Name.Equals(name))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 타입검사를 할 수 있도록 준비, 진행 하지는 않음
        /// </summary>
        /// <param name="name">필드이름</param>
        /// <returns>data type</returns>
        public string getParamDataType(string name)
        {
            if (Params != null)
            {
                foreach (Param param in Params)
                {
                    if (param.Name.Equals(name))
                    {
                        return param.DataType;
                    }
                }
            }
            // An unknown name, or a null Params list, gives "" rather than null.
            return "";
        }
        /// <returns>[Name] Description</returns>
        public override string ToString()
        {
            return string.Format("[{0}] {1}",Name,Description);
        }

        public int CompareTo(object obj)
        {
            Event aevent = obj as Event;
            // obj must be a non-null Event with a non-null Name. The comparison follows the
            // current culture.
            return this.Name.CompareTo(aevent.Name);
        }
    }
}
