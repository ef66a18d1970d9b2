/*
 * Holds the script API catalogue (classes and enumerations read from XML) alongside the report's
 * DocumentModel, and answers the editor's lookups against both. Loading goes through LoadDocument,
 * which deserializes the catalogue, copies each superclass's members into its subclasses and
 * raises OnDeSerializeXMLEnd; ParseCanvasDocument then builds the DocumentModel, whose ControlList
 * ties control names to class names. The lookup methods chain into one another: getClass resolves
 * names and member return types, getControlClass and the Token overload map control names to class
 * instances cached on the controls, and getPromptMemberProvidor picks a class, event or
 * enumeration to fill a completion list. getClassByEvent and getMainEvent return null unless a
 * class named "Matrix" exists with an events list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using ActiproSoftware.SyntaxEditor;
using System.IO;
using System.Xml.Schema;


namespace iCanvasDesigner.Models.API
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class APIDocument
    {
        /// <summary>
        /// Occurs when the deserialization has ended.
        /// </summary>
        public event EventHandler<EventArgs> OnDeSerializeXMLEnd;
        /// <summary>
        /// Occurs when an event is selected.
        /// </summary>
        public event EventHandler<EventSelectedArgs> OnEventSelected;

        /// <summary>
        /// Cache of the class named "Matrix", filled on first use by getClassByEvent or
        /// getMainEvent. While no such class exists it stays null and the search is repeated on
        /// each call; once set, DeSerializeXML does not reset it, so it keeps the instance found
        /// first.
        /// </summary>
        private Class MatrixClass = null;
        public APIDocument()
        {
        }

        ~APIDocument()
        {
            this.DocumentModel = null;
            this.Classes = null;
            this.Enums = null;
        }

        [XmlIgnore]
        public DocumentModel DocumentModel { get; set; }

        /// <summary>
        /// Gets or sets the classes of the API.
        /// </summary>
        [XmlArray()]
        public List<Class> Classes
        {
            get;
            set;
        }

        [XmlArray()]
        public List<Enumeration> Enums
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a class instance based on an existing event instance.
        /// </summary>
        /// <returns></returns>
        public virtual Class getClassByEvent(Event e)
        {
            // Events match by exact name, first on Matrix and then on classes that some control
            // uses. Without a Matrix class that has events, null is returned and the other classes
            // are not searched.
            if (this.MatrixClass == null) this.MatrixClass = this.getClass("Matrix", null);
            if (this.MatrixClass == null || this.MatrixClass.Events == null) return null;
            
            foreach (Event evt in this.MatrixClass.Events)
            {
                if (evt.Name.Equals(e.Name)) return this.MatrixClass;
            }

            foreach (Class cls in this.Classes)
            {
                // A class is in use only when some control's ClassName equals its Name exactly;
                // classes no control uses are skipped even if they declare the event.
                bool inUsed = false;

                foreach (ControlElement ctrl in this.DocumentModel.ControlList)
                {
                    if (ctrl.ClassName.Equals(cls.Name))
                    {
                        inUsed = true;
                        break;
                    }
                }
                if (!inUsed) continue;
                if (cls.Events == null) continue;
                foreach (Event evt in cls.Events)
                {
                    if (evt.Name.Equals(e.Name)) return cls;
                }
            }

            return null;

            
        }

        public Event getMainEvent(string name)
        {
            if (this.MatrixClass == null) this.MatrixClass = this.getClass("Matrix", null);
            if (this.MatrixClass == null || this.MatrixClass.Events == null) return null;

            // Matrix events also match as a suffix of the requested name: "btnSave_onClick" finds
            // a Matrix event named "onClick".
            foreach (Event evt in this.MatrixClass.Events)
            {
                if (evt.Name.Equals(name) || name.EndsWith("_" + evt.Name)) return evt;
            }

            // Classes named "IxriRia.Custom." followed by more count as in use even when no
            // control uses them.
            foreach (Class cls in Classes)
            {
                bool inUsed = false;

                if (cls.Name.StartsWith("IxriRia.Custom.")) 
                {
                    inUsed = true;
                }
                else
                {
                    // A null ControlList is tolerated here, and then only the custom classes above
                    // can match.
                    if (this.DocumentModel.ControlList != null)
                    {
                        foreach (ControlElement ctrl in this.DocumentModel.ControlList)
                        {
                            if (ctrl.ClassName.Equals(cls.Name))
                            {
                                inUsed = true;
                                break;
                            }
                        }
                    }                    
                }
                if (!inUsed) continue;
                if (cls.Events == null) continue;
                // Here the suffix runs the other way: the class event's name ends with "_" plus
                // the requested name, so "onClick" finds an event named "cell_onClick".
                foreach (Event evt in cls.Events)
                {
                    if (evt.Name.Equals(name) || evt.Name.EndsWith("_" + name)) return evt;
                }
            }

            return null;

        }

        /// <summary>
        /// Gets a class instance based on an existing control name.
        /// </summary>
        /// <returns></returns>
        public Class getControlClass(string name)
        {
            
            // Controls may be stored with a leading colon, so both "name" and ":name" match. The
            // class is resolved once and cached on the control's Instance; a null result is not
            // cached, so the lookup runs again on the next call.
            if (this.DocumentModel != null && this.DocumentModel.ControlList != null)
            {
                foreach (ControlElement ctrl in this.DocumentModel.ControlList)
                {
                    if (ctrl.Name.Equals(name) || ctrl.Name.Equals(":" + name))
                    {
                        if (ctrl.Instance == null)
                        {
                            ctrl.Instance = this.getClass(ctrl.ClassName, null);
                        }
                        return ctrl.Instance;
                    }
                }               
            }
            
            return null;
        }

        /// <summary>
        /// With a parent class, the name is a member whose return type name is resolved instead.
        /// "DataSet" and "DataTable" first try two fixed full names and then fall back to a plain
        /// name search. A match on "Name[]" in that search gives a copy of the class marked as an
        /// array; the shared Class instance stays plain.
        /// </summary>
        public virtual Class getClass(string name, Class parentClass)
        {
            if (parentClass == null)
            {
                if (name == "DataSet")
                {
                    string cName = "istudio.data.DataSet";
                    foreach (Class cls in this.Classes)
                    {
                        if (cls.Name.Equals(cName)) return cls;
                        if (cls.Name + "[]" == cName)
                        {
                            cls.IsArray = true;
                            return cls;
                        }
                    }
                    cName = "IxriRia.Data.ScriptDataSet";
                    foreach (Class cls in this.Classes)
                    {
                        if (cls.Name.Equals(cName)) return cls;
                        if (cls.Name + "[]" == cName)
                        {
                            cls.IsArray = true;
                            return cls;
                        }
                    }

                }
                else if (name == "DataTable")
                {
                    string cName = "istudio.data.DataTable";
                    foreach (Class cls in this.Classes)
                    {
                        if (cls.Name.Equals(cName)) return cls;
                        if (cls.Name + "[]" == cName)
                        {
                            cls.IsArray = true;
                            return cls;
                        }
                    }
                    cName = "IxriRia.Data.ScriptDataTable";
                    foreach (Class cls in this.Classes)
                    {
                        if (cls.Name.Equals(cName)) return cls;
                        if (cls.Name + "[]" == cName)
                        {
                            cls.IsArray = true;
                            return cls;
                        }
                    }
                }
                // Only the first matching class counts, and on each class the exact name is tested
                // before the "Name[]" form.
                if (this.Classes == null) return null;
                foreach (Class cls in this.Classes)
                {
                    if (cls.Name.Equals(name)) return cls;
                    // A name like "Grid[]" matches the class "Grid". The copy made below shares
                    // the same Properties, Methods and Events list objects, so adding to those
                    // lists also changes the shared class.
                    if (cls.Name + "[]" == name)
                    {
                        // The array form gets its own copy, so the shared class stays plain.
                        return new Class() { Name = cls.Name, Version = cls.Version, Caption = cls.Caption, Description = cls.Description, SuperClass = cls.SuperClass, Properties = cls.Properties, Methods = cls.Methods, Events = cls.Events, IsArray = true };
                    }

                }
                return null;
            }
            else
            {
                // An unknown member gives the empty string, which finds no class unless one has an
                // empty Name; a return type written as "Name[]" yields an array copy.
                string returnTypeName = parentClass.getMemberReturnTypeName(name);
                return getClass(returnTypeName, null);
            }
        }

        public virtual Class getClass(Token tocken, Class parentClass)
        {
            // Without a parent, an exact or "Name[]" match returns the shared class itself, not an
            // array-marked copy as the string overload does.
            if (parentClass == null)
            {
                if (this.Classes == null) return null;
                foreach (Class cls in this.Classes)
                {
                    if (cls.Name.Equals(tocken.Name)) return cls;
                    if (cls.Name + "[]" == tocken.Name)
                    {
                        return cls;
                    }
                }
                return null;
            }
            else
            {
                // getObject and getScriptClass are handled as calls whatever the parent class is;
                // any other token name is looked up as a member of the parent.
                if (tocken.Name.Equals("getObject"))
                {
                    if (tocken.Params != null && tocken.Params.Count > 0)
                    {
                        if (this.DocumentModel.ControlList != null)
                        {
                            string ctrlName = "";
                            if (tocken.Params.Count == 1)
                            {
                                ctrlName = tocken.Params[0];
                                ctrlName = ctrlName.Replace("\"", "");
                                ctrlName = ctrlName.Replace("'", "");
                            }
                            else if (tocken.Params.Count > 1) //Form Object Search Program
                            {
                                ctrlName = tocken.Params[0];
                                ctrlName = ctrlName.Replace("\"", "");
                                ctrlName = ctrlName.Replace("'", "");
                                // With several arguments an empty first one falls back to the
                                // second: an argument written as two double quotes becomes empty
                                // after the quotes are stripped, so the second argument names the
                                // control.
                                if (string.IsNullOrEmpty(ctrlName))
                                {
                                    ctrlName = tocken.Params[1];
                                    ctrlName = ctrlName.Replace("\"", "");
                                    ctrlName = ctrlName.Replace("'", "");
                                }
                            }

                            if (string.IsNullOrEmpty(ctrlName)) return null;
                            
                            foreach (ControlElement ctrl in this.DocumentModel.ControlList)
                            {
                                if (ctrl.Name.Equals(ctrlName) || ctrl.Name.Equals(":" + ctrlName))
                                {
                                    if (ctrl.Instance == null)
                                    {
                                        ctrl.Instance = this.getClass(ctrl.ClassName, null);
                                    }
                                    return ctrl.Instance;
                                }
                            }
                        }
                    }
                }
                else if (tocken.Name.Equals("getScriptClass"))
                {
                    if (tocken.Params != null && tocken.Params.Count > 0)
                    {
                        String scriptClassName = "";
                        // Arguments are joined with dots, so ("a", "b") gives "a.b"; afterwards
                        // only double quotes are removed, so a single-quoted argument keeps its
                        // quotes.
                        foreach (String param in tocken.Params)
                        {
                            if (string.IsNullOrEmpty(scriptClassName))
                                scriptClassName += param;
                            else
                                scriptClassName += "." + param;
                        }

                        scriptClassName = scriptClassName.Replace("\"", "");
                        return getClass(scriptClassName, null);
                    }
                }
                else
                {
                    string returnTypeName = parentClass.getMemberReturnTypeName(tocken.Name);
                    return getClass(returnTypeName, null);
                }
                return null;
            }
        }

        public ISupoortPromptMemberListService getPromptMemberProvidor(string name)
        {
            // The order decides which provider wins when a name fits more than one: a class first,
            // then an event by getMainEvent's suffix rules, then an enumeration with exactly that
            // name.
            Class cls = this.getClass(name, null);
            if (cls != null) return cls;

            Event evt = getMainEvent(name);
            if (evt != null) return evt;

            if (this.Enums == null) return null;
            foreach (Enumeration enm in this.Enums)
            {
                if (enm.Name.Equals(name)) return enm;
            }
            return null;
        }

        public void Sort()
        {
            // Every class must have non-null Properties, Methods and Events lists, and Enums must
            // be non-null, or this throws. Order comes from each item's CompareTo on Name; members
            // inherited at load are sorted together with the class's own.
            foreach (Class c in this.Classes)
            {
                c.Properties.Sort();
                c.Methods.Sort();
                c.Events.Sort();
            }
            this.Enums.Sort();
        }

        #region "serialize"

        public string SerializeXML()
        {
            try
            {
                
                // Only Classes and Enums reach the XML; IsArray and every member marked XmlIgnore
                // are left out.
                XmlSerializer s = new System.Xml.Serialization.XmlSerializer(typeof(APIDocument));

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.Encoding = Encoding.UTF8;
                StringBuilder sb = new StringBuilder();
                
                XmlWriter writer = XmlWriter.Create(sb, settings);
                s.Serialize(writer, this);
                return sb.ToString();
            }
            catch (Exception e)
            {
                // On any failure the exception's text is returned in place of XML, so the caller
                // gets a string either way.
                return e.ToString();
            }
            finally
            {
             
            }
        }

 

        #endregion

        #region "deserialize"

        public void DeSerializeXML(string xml)
        {
            try
            {
                APIDocument model = null;
                XmlSerializer s = new XmlSerializer(typeof(APIDocument));
                using (StringReader reader = new StringReader(xml))
                {
                    using (XmlReader encodingReader = XmlReader.Create(reader))
                    {
                        model = (APIDocument)s.Deserialize(encodingReader);
                    }
                }
                // The catalogue is replaced, not merged: a successful read swaps in the new
                // Classes and Enums lists.
                if (model != null)
                {
                    this.Classes = model.Classes;
                    this.Enums = model.Enums;                    
                }                    
                foreach (Class cls in Classes)
                {
                    if (string.IsNullOrEmpty(cls.SuperClass)) continue;
                    assignSuperClass(cls);
                }

                // Subscribers run only after inheritance has been applied. Any exception,
                // including one thrown by a handler, is logged here and not passed on.
                if (OnDeSerializeXMLEnd != null)
                {
                    OnDeSerializeXMLEnd(this, new EventArgs());
                }

            }
            catch (Exception ex)
            {
                iCANVAS.Common.LogManager.WriteLog("DeSerializeXML", ex);
            }
            
            finally
            {
                // GetTotalMemory(true) forces a full collection before returning; it runs whether
                // or not loading succeeded.
                GC.GetTotalMemory(true);
            }
        }

        private void assignSuperClass(Class childClass)
        {
            // Copies the members of the first class named by SuperClass into the child's lists,
            // sharing the same objects, then stops, so one level is copied per call. Deeper chains
            // depend on list order: for A, B extends A and C extends B listed as A, B, C, B gets
            // A's members before C copies B's lists, so C sees both; listed as C, B, A, C gets
            // only B's own members.
            foreach (Class cls in this.Classes)
            {
                // The name check keeps a class that names itself as superclass from adding its
                // lists into themselves, which would throw because a List cannot change while it
                // is enumerated.
                if (cls.Name != childClass.Name && childClass.SuperClass == cls.Name)
                {

                    if (cls.Methods != null)
                    {
                        if (childClass.Methods == null) childClass.Methods = new List<Method>();
                        foreach (Method m in cls.Methods)
                        {
                            childClass.Methods.Add(m);
                        }
                    }

                    if (cls.Properties != null)
                    {
                        if (childClass.Properties == null) childClass.Properties = new List<Propertie>();
                        foreach (Propertie p in cls.Properties)
                        {
                            childClass.Properties.Add(p);
                        }
                    }
                    if (cls.Events != null)
                    {
                        if (childClass.Events == null) childClass.Events = new List<Event>();
                        foreach (Event e in cls.Events)
                        {
                            childClass.Events.Add(e);
                        }
                    }
                    return;
                }
            }
        }

        #endregion


        /// <summary>
        /// Gets the enum.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public Enumeration getEnums(Class cls, string name, int idx)
        {            
            // With a class, name is first turned into a type name: a property's DataType, or for a
            // method either the DataType of parameter idx (idx 0 or more) or its return DataType
            // (idx below 0). If no member matches, name itself is searched as an enumeration name.
            if (this.Enums == null) return null;
            if (cls != null)
            {
                bool hasfound = false;
                if (cls.Properties != null)
                {
                    foreach (Propertie p in cls.Properties)
                    {
                        if (p.Name.Equals(name))
                        {
                            name = p.DataType;
                            hasfound = true;
                            break;
                        }
                    }
                }
                if (!hasfound)
                {
                    if (cls.Methods != null)
                    {
                        foreach (Method m in cls.Methods)
                        {
                            if (m.Name.Equals(name))
                            {
                                // An idx past the last parameter, such as 1 on a one-parameter
                                // method, leaves name as the method's own name, and the
                                // enumeration search then uses that.
                                if (idx >= 0)
                                {
                                    if (m.Params != null && m.Params.Count > idx)
                                        name = m.Params[idx].DataType;
                                }
                                else
                                {
                                    name = m.DataType;
                                    hasfound = true;
                                }                                
                                break;
                            }
                        }
                    }
                    
                }
            }

            foreach (Enumeration enu in this.Enums)
            {
                if (enu.Name.Equals(name)) return enu;
            }            
            return null;
        }

        /// <summary>
        /// Loads the document.
        /// </summary>
        /// <param name="xml">The document xml.</param>
        public virtual void LoadDocument(string xml)
        {
            try
            {
                this.DeSerializeXML(xml);
            }
            catch (Exception ex)
            {
                iCANVAS.Common.LogManager.WriteLog("APIDocument.LoadDocument()", ex);
            }
        }

        /// <summary>
        /// The folder of the API XML last loaded by URL (the URL up to its last "/"); class API files
        /// of custom controls are looked up beside it.
        /// </summary>
        [XmlIgnore]
        public string API_ROOT_PATH { get; set; }

        /// <summary>
        /// Loads the API catalogue from the URL (an http or https address) and the report
        /// document XML into DocumentModel. A failure is logged and leaves the catalogue as it was.
        /// </summary>
        public virtual void LoadDocument(string url, string data)
        {
            try
            {
                // The root path is everything before the last "/": "a/b/api.xml" gives "a/b". A
                // URL without "/" makes Substring throw, which is logged and skips the download.
                API_ROOT_PATH = url.Substring(0, url.LastIndexOf("/"));
                string xml = WebClient.ReadServerXML(url);
                if (!string.IsNullOrEmpty(xml)) this.DeSerializeXML(xml);
            }
            catch (Exception ex)
            {
                iCANVAS.Common.LogManager.WriteLog("APIDocument.LoadDocument(" + url + ")", ex);
            }
            // The report document is parsed even when the catalogue failed to load, and exceptions
            // from it are not caught here.
            ParseCanvasDocument(data);
        }

        /// <summary>Reads the report document XML into a new DocumentModel.</summary>
        public void ParseCanvasDocument(string xml)
        {
            // Always a fresh model, so the old ControlList and every Instance cached on its
            // controls are dropped, even when xml is empty.
            this.DocumentModel = new DocumentModel();
            if (!string.IsNullOrEmpty(xml)) this.DocumentModel.DeSerialization(xml);
        }

        /// <summary>
        /// These read through DocumentModel and return null before ParseCanvasDocument has run.
        /// </summary>
        [XmlIgnore]
        public List<ControlElement> ControlList { get { return this.DocumentModel == null ? null : this.DocumentModel.ControlList; } }

        /// <summary>The document's client script.</summary>
        [XmlIgnore]
        public string JScript { get { return this.DocumentModel == null ? null : this.DocumentModel.JScript; } }

        /// <summary>Occurs when the user asks for the document to be read again from the host.</summary>
        public event EventHandler<EventArgs> OnReloadDocument;

        public void NotifyReloadDocument()
        {
            if (OnReloadDocument != null) OnReloadDocument(this, new EventArgs());
        }

        /// <summary>
        /// Notifies that event selected.
        /// </summary>
        public void NotifyEventSelect(Event evt)
        {
            if (OnEventSelected != null)
            {
                OnEventSelected(this, new EventSelectedArgs(evt));
            }
        }
    }

    /// <summary>
    /// Event data carrying the Event passed to NotifyEventSelect.
    /// </summary>
    public class EventSelectedArgs : System.EventArgs
    {
        public EventSelectedArgs(Event e)
        {
            Event = e;
        }

        public Event Event { get; set; }
    }
}
