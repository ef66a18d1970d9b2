/*
 * Maps a short language code to a ResourceManager for one embedded string table, then serves
 * interface texts from that manager through a long run of static read-only properties. SetLanguage
 * gets the manager from GetLanguageResource and stores it in the one static field. Each text
 * property then calls GetString on that field with a fixed key string, so the field must be set
 * before the first read, and every caller in the process shares it. ReleaseResource frees the
 * manager's cached tables and clears the field, and later reads fail until SetLanguage runs again.
 * GetLanguageForStringResource follows the same code-to-table path but keeps its manager local, so
 * it gives one lookup in another language without touching the shared one.
 */
using System.Text;
using System.Resources;

using IXRIRIA.MATRIX.MultiLanguagePack.Properties;

namespace IXRIRIA.MATRIX.MultiLanguagePack
{
    /// <summary>
    /// Static access point for all translated interface texts. SetLanguage must run before any text
    /// property is read. Every property reads the shared manager field with no null check, so
    /// reading one first throws NullReferenceException.
    /// </summary>
    public class LanguageManager
    {
        /// <summary>
        /// Holds the manager for the active language. It stays null until SetLanguage runs and goes
        /// back to null after ReleaseResource. Every text property below dereferences it directly.
        /// </summary>
        private static ResourceManager resourceManager = null;

        /// <summary>
        /// Picks the active language for all the static text properties. Calling it again swaps the
        /// whole table at once. Text already handed out keeps the old language; only later property
        /// reads see the new one.
        /// </summary>
        public static void SetLanguage(string langCode)
        {
            // GetLanguageResource already catches its own exceptions and returns null, so this
            // assignment can set the field to null. In that case a later property read throws
            // instead of showing text.
            try
            {
                // The old manager is replaced without calling ReleaseAllResources on it. Only
                // ReleaseResource releases the manager held in the field.
                resourceManager = GetLanguageResource(langCode);
            }
            catch
            {
            }
        }

        /// <summary>
        /// One-off lookup in any language, separate from the active one. It neither reads nor
        /// changes the shared field, so it works before SetLanguage and after ReleaseResource. It
        /// returns an empty string when the lookup throws, for example when the table cannot be
        /// found. It returns null when the table loads but has no entry with that key, because
        /// GetString returns null for a missing key and that value is passed through.
        /// </summary>
        public static string GetLanguageForStringResource(string langCode, string propertyString)
        {
            // Starts as an empty string, so any failure before GetString completes gives an empty
            // string, not null.
            string value = string.Empty;
            // This manager is local. It is not written to the shared field and is not passed to
            // ReleaseAllResources here, so when the method returns nothing in this class refers to
            // it or to whatever tables it loaded. Calling this method therefore leaves the active
            // language and the shared manager's cache exactly as they were.
            ResourceManager manager = null;
            // If the chosen base name has no embedded table, GetString throws
            // MissingManifestResourceException inside this try; the empty catch absorbs it and the
            // caller gets the empty string. For example, GetLanguageForStringResource("pl",
            // "lblOK") with no Polish table embedded returns "", the same result as a null key,
            // and the cause is not reported anywhere.
            try
            {
                // A new manager is built for every call and dropped afterwards, so looping over
                // many keys rebuilds it each time. For repeated lookups in the active language,
                // use the static properties instead.
                manager = GetLanguageResource(langCode);
                // Only guards the case where building the manager threw. An unknown code still
                // gives the English manager and never reaches this branch as null.
                if (manager != null)
                {
                    // A null or empty key makes GetString throw or return nothing. The catch below
                    // turns a throw into the empty-string result.
                    value = manager.GetString(propertyString);
                }
            }
            catch
            {
            }
            // Callers must handle three results: the text, an empty string after a failure, and
            // null for a key the table lacks.
            return value;
        }

        /// <summary>
        /// Frees the cached resource sets of the active manager and clears the field. After this,
        /// every text property throws until SetLanguage runs again. Calling it twice is harmless
        /// because of the null check.
        /// </summary>
        public static void ReleaseResource()
        {
            // If the last SetLanguage call got null from its lookup, the field is already null, so
            // ReleaseResource takes this branch as false and does nothing. Strings returned by
            // earlier property reads are ordinary string objects and stay usable after the
            // release; only new reads through the properties are affected.
            if (resourceManager != null)
            {
                // ReleaseAllResources drops the resource sets the manager has cached. The manager
                // is not reused after this.
                resourceManager.ReleaseAllResources();
                // Clearing the field after releasing it keeps later code from reading through a
                // released manager. Afterwards, a property read fails with a null reference, not
                // with stale data.
                resourceManager = null;
            }
        }

        /// <summary>
        /// Maps a language code to the resource table for that language. The match is exact and
        /// case-sensitive, so "KO" or "en-US" fall through to the English table. A null code also
        /// reaches the default branch, because a switch on a null string matches no case label. The
        /// result is null only if building a ResourceManager throws; that exception is caught here
        /// and never reaches the caller.
        /// </summary>
        private static ResourceManager GetLanguageResource(string langCode)
        {
            // Starting at null is what gives the catch path its result: if a constructor throws
            // before the assignment, the return below passes that null back. Every code the listed
            // cases miss goes to default, so no code leaves the switch without an assignment. A
            // null return can come only from the catch.
            ResourceManager manager = null;
            // Building a ResourceManager is cheap, because the table is opened when it is first
            // needed: the first GetString on a new manager loads the resource set, and later calls
            // on the same instance reuse the set it has cached. So SetLanguage itself costs
            // little, and the first text read after it carries the cost of loading.
            try
            {
                // To add a language, add a case whose base name matches the embedded resource and
                // whose type comes from the same assembly. Otherwise the manager is still built
                // here, and lookups fail later, when GetString runs.
                switch (langCode)
                {
                    // Korean uses the table with no suffix, so that table serves as the Korean
                    // one, not as a neutral fallback.
                    case "ko":
                        // With SetLanguage("ko"), a read of lblOK becomes GetString("lblOK") on
                        // this manager. The typeof argument serves only to find the assembly that
                        // holds the embedded table. The lookup then goes by the base name string,
                        // so a base name typed wrong still compiles and still builds a manager;
                        // the error shows up only when a text is read.
                        manager = new ResourceManager("IXRIRIA.MATRIX.MultiLanguagePack.Properties.MultiLanguage", typeof(MultiLanguage).Assembly);
                        break;
                    // The switch compares codes with ordinal, case-sensitive string equality. "en"
                    // matches, but "en " with a trailing space or "en\r\n" read from a file does
                    // not. Those reach default, which here gives the same English table by a
                    // different branch. Trim the input before calling if codes may carry
                    // whitespace, or another language's code would silently become English.
                    case "en":
                        // The shared field and a call such as GetLanguageForStringResource("en",
                        // "lblOK") each get their own English manager. Resource sets are cached
                        // per manager instance, so the one-off lookup loads the English table on
                        // its own instead of reusing what the shared manager has already loaded.
                        manager = new ResourceManager("IXRIRIA.MATRIX.MultiLanguagePack.Properties.MultiLanguage_en", typeof(MultiLanguage_en).Assembly);
                        break;
                    // The code "jp" selects the table with the "_ja" suffix. Callers must pass
                    // "jp"; passing "ja" gets English from the default branch.
                    case "jp":
                        // The code and the table suffix differ here. To find which code serves the
                        // _ja table, search this switch for "jp", not "ja". For example, a read of
                        // qemiUndo after SetLanguage("jp") is looked up in the _ja table.
                        manager = new ResourceManager("IXRIRIA.MATRIX.MultiLanguagePack.Properties.MultiLanguage_ja", typeof(MultiLanguage_ja).Assembly);
                        break;
                    // "ch" and "zh" share one table, so either code gives the same texts.
                    case "ch":
                    case "zh":
                        // Stacked case labels share one body. Calling SetLanguage("ch") and then
                        // SetLanguage("zh") still builds a second manager on the same base name
                        // and replaces the first. The resource sets the first manager cached are
                        // not carried over, so the table loads again on the next read.
                        manager = new ResourceManager("IXRIRIA.MATRIX.MultiLanguagePack.Properties.MultiLanguage_ch", typeof(MultiLanguage_ch).Assembly);
                        break;
                    case "pl":
                        // A key missing from the _pl table is not taken from English. This manager
                        // searches its own base name and any culture-specific variants of it, and
                        // no other table. After SetLanguage("pl"), a read of MSG_Yes returns null
                        // if the Polish table lacks that key, even when the English table has it.
                        manager = new ResourceManager("IXRIRIA.MATRIX.MultiLanguagePack.Properties.MultiLanguage_pl", typeof(MultiLanguage_pl).Assembly);
                        break;
                    case "pt":
                        // GetString without a culture argument uses the thread's current UI
                        // culture to choose among culture-specific variants of this base name, if
                        // any are embedded, and then falls back to the table itself. The code
                        // passed to SetLanguage decides the base name; the thread culture plays no
                        // part in choosing a case in this switch.
                        manager = new ResourceManager("IXRIRIA.MATRIX.MultiLanguagePack.Properties.MultiLanguage_pt", typeof(MultiLanguage_pt).Assembly);
                        break;
                    case "ru":
                        // If an entry in this table holds something other than a string, GetString
                        // throws InvalidOperationException. A text property lets that exception
                        // reach its caller, while GetLanguageForStringResource("ru", key) catches
                        // it and returns an empty string instead.
                        manager = new ResourceManager("IXRIRIA.MATRIX.MultiLanguagePack.Properties.MultiLanguage_ru", typeof(MultiLanguage_ru).Assembly);
                        break;
                    case "uz":
                        // GetLanguageForStringResource("uz", "lblCancel") runs this case, reads
                        // one key from the new manager and drops it. The shared field keeps
                        // whatever SetLanguage last stored, so properties read right afterwards
                        // still use the active language, not Uzbek.
                        manager = new ResourceManager("IXRIRIA.MATRIX.MultiLanguagePack.Properties.MultiLanguage_uz", typeof(MultiLanguage_uz).Assembly);
                        break;
                    case "vi":
                        // C# rejects duplicate case labels at compile time, so a code can map to
                        // one table at most. To map a second code to this table, stack another
                        // label on this case, as "ch" and "zh" do above.
                        manager = new ResourceManager("IXRIRIA.MATRIX.MultiLanguagePack.Properties.MultiLanguage_vi", typeof(MultiLanguage_vi).Assembly);
                        break;
                    case "th":
                        // SetLanguage("th"), then ReleaseResource, then SetLanguage("th") again
                        // builds a new manager here. The released one is no longer in the field,
                        // so the Thai table is loaded again on the first property read after the
                        // second call.
                        manager = new ResourceManager("IXRIRIA.MATRIX.MultiLanguagePack.Properties.MultiLanguage_th", typeof(MultiLanguage_th).Assembly);
                        break;
                    // "tw" has its own table, separate from the "ch"/"zh" one.
                    case "tw":
                        // "tw" and "zh" give different base names, so the same key can read
                        // differently under them, or have text in one and be null in the other.
                        // For example, a key found in the _ch table but absent from _tw returns
                        // text after SetLanguage("zh") and null after SetLanguage("tw").
                        manager = new ResourceManager("IXRIRIA.MATRIX.MultiLanguagePack.Properties.MultiLanguage_tw", typeof(MultiLanguage_tw).Assembly);
                        break;
                    // Any code not listed above, including an empty string, gets English. Callers
                    // therefore always get a usable manager for unknown codes, never a null.
                    default:
                        // This line must stay the same as the "en" case, so that unknown codes and
                        // "en" show identical texts.
                        manager = new ResourceManager("IXRIRIA.MATRIX.MultiLanguagePack.Properties.MultiLanguage_en", typeof(MultiLanguage_en).Assembly);
                        break;
                }
            }
            catch
            {
            }
            // The caller owns the returned manager. Nothing here caches it, so each call builds a
            // fresh instance.
            return manager;
        }

        /// <summary>
        /// Each property below passes a key string that must match the entry name in every resource
        /// table exactly, including case and spelling. Renaming a property is safe only if the
        /// string stays the same. If the active table has no entry for the key, the property
        /// returns null, not an error, so a key missing from one language shows up as blank text
        /// only in that language.
        /// </summary>
        public static string cbtnAllReplace { get { return resourceManager.GetString("cbtnAllReplace"); } }
        /// <summary>
        /// Each read calls GetString again, and nothing in this class caches the returned string.
        /// If a caller reads cbtnConnect while "ko" is active, then calls SetLanguage("en") and
        /// reads it again, the first string comes from the Korean table and the second from the
        /// English one.
        /// </summary>
        public static string cbtnConnect { get { return resourceManager.GetString("cbtnConnect"); } }
        /// <summary>
        /// The manager matches keys case-sensitively unless its IgnoreCase flag is set, and nothing
        /// here sets it. So GetString("cbtnnextfind") would not find the "cbtnNextFind" entry and
        /// would return null instead of the text.
        /// </summary>
        public static string cbtnNextFind { get { return resourceManager.GetString("cbtnNextFind"); } }
        public static string cbtnReplace { get { return resourceManager.GetString("cbtnReplace"); } }
        /// <summary>
        /// cbtnSearch, qemiSearch and lblTableSearch pass three different keys. Each needs its own
        /// entry in every table, and editing one entry changes the text of that one property and
        /// leaves the other two as they were.
        /// </summary>
        public static string cbtnSearch { get { return resourceManager.GetString("cbtnSearch"); } }
        /// <summary>
        /// The cbtn keys here and the later ones, cbtnRefresh and cbtnColSelection, share a prefix,
        /// but nothing in the code groups them. Each getter makes its own GetString call, and the
        /// prefix has no meaning to the lookup.
        /// </summary>
        public static string cbtnSelect { get { return resourceManager.GetString("cbtnSelect"); } }
        /// <summary>
        /// The keys with the "ctxt" prefix are status and column texts. They follow the same rule:
        /// the key must exist in each table, or that language returns null.
        /// </summary>
        public static string ctxtDCMColumn1 { get { return resourceManager.GetString("ctxtDCMColumn1"); } }
        /// <summary>
        /// When a key is missing, the getter returns null, and C# string concatenation treats null
        /// as empty. A message built as ctxtDCMTip + value therefore shows just value in a language
        /// that lacks this entry, and no exception signals the gap.
        /// </summary>
        public static string ctxtDCMTip { get { return resourceManager.GetString("ctxtDCMTip"); } }
        /// <summary>
        /// The key passed here is the literal shown, so GetLanguageForStringResource("en",
        /// "ctxtDisconnectedDbStatus"), which differs only in the case of "Db", returns null from
        /// the English table rather than this text.
        /// </summary>
        public static string ctxtDisconnectedDBStatus { get { return resourceManager.GetString("ctxtDisconnectedDBStatus"); } }
        /// <summary>
        /// Getters have no try/catch. If the active base name has no embedded table, this read
        /// throws MissingManifestResourceException to the caller. For the same situation,
        /// GetLanguageForStringResource returns an empty string instead.
        /// </summary>
        public static string ctxtExportStatus { get { return resourceManager.GetString("ctxtExportStatus"); } }
        public static string ctxtProcessingStatus { get { return resourceManager.GetString("ctxtProcessingStatus"); } }
        public static string ctxtProcResultStatus { get { return resourceManager.GetString("ctxtProcResultStatus"); } }
        /// <summary>
        /// Each getter reads the field once, and reading a reference is atomic in .NET. A read that
        /// overlaps SetLanguage on another thread therefore uses either the whole old manager or
        /// the whole new one. Two reads in a row can still see different languages.
        /// </summary>
        public static string ctxtWaitingStatus { get { return resourceManager.GetString("ctxtWaitingStatus"); } }
        /// <summary>
        /// The "qe" keys form one group. Several pairs differ only in a short suffix or in case, so
        /// check the exact key before changing or adding one.
        /// </summary>
        public static string qeAddQueryHistoryMessage { get { return resourceManager.GetString("qeAddQueryHistoryMessage"); } }
        /// <summary>
        /// Keys are matched as whole strings. qealreadyData and qealreadyDBConnection are unrelated
        /// entries even though one begins like the other; the lookup does nothing by prefix or by
        /// stem.
        /// </summary>
        public static string qealreadyData { get { return resourceManager.GetString("qealreadyData"); } }
        public static string qealreadyDBConnection { get { return resourceManager.GetString("qealreadyDBConnection"); } }
        /// <summary>
        /// The key mixes case inside the word, "chkS" followed by "BigOrSmall", and the lookup is
        /// case-sensitive. A table entry has to copy each capital letter for this getter to return
        /// text.
        /// </summary>
        public static string qechkSBigOrSmall { get { return resourceManager.GetString("qechkSBigOrSmall"); } }
        public static string qechkSFindOnlyWord { get { return resourceManager.GetString("qechkSFindOnlyWord"); } }
        /// <summary>
        /// This getter can give three results: the entry's text, an empty string when the table
        /// entry itself is empty, and null when the key is absent. A caller that tests with
        /// string.IsNullOrEmpty treats the last two the same.
        /// </summary>
        public static string qeconfirmErrorCheck { get { return resourceManager.GetString("qeconfirmErrorCheck"); } }
        public static string qeconfirmTabClosing { get { return resourceManager.GetString("qeconfirmTabClosing"); } }
        /// <summary>
        /// These two keys hold texts for two exception cases. The property only looks up the text;
        /// it does not format it or add exception details.
        /// </summary>
        public static string qefailCaseArgumentOutOfRangeException { get { return resourceManager.GetString("qefailCaseArgumentOutOfRangeException"); } }
        /// <summary>
        /// The raw entry is returned. If a caller uses the result as the format string of
        /// string.Format and it is null, string.Format throws ArgumentNullException. If the entry
        /// has more placeholders than the arguments supplied, it throws FormatException.
        /// </summary>
        public static string qefailCaseFormatException { get { return resourceManager.GetString("qefailCaseFormatException"); } }
        public static string qefailFileLoad { get { return resourceManager.GetString("qefailFileLoad"); } }
        /// <summary>
        /// qefailFileSave, MSG_FILE_SAVE_FAIL and SaveError are separate keys. Which text appears
        /// in a given message depends on which property the caller reads, not on anything in this
        /// class.
        /// </summary>
        public static string qefailFileSave { get { return resourceManager.GetString("qefailFileSave"); } }
        public static string qefailVarSetting { get { return resourceManager.GetString("qefailVarSetting"); } }
        public static string qegbSTargetArea { get { return resourceManager.GetString("qegbSTargetArea"); } }
        public static string qeisNotQuery { get { return resourceManager.GetString("qeisNotQuery"); } }
        public static string qelimitMaxTabCount { get { return resourceManager.GetString("qelimitMaxTabCount"); } }
        public static string qelistPlayQueryMessage { get { return resourceManager.GetString("qelistPlayQueryMessage"); } }
        /// <summary>
        /// qemEdit and lblEdit are separate entries. After SetLanguage("vi") the two can differ,
        /// and either one can be null on its own if the Vietnamese table lacks just that key.
        /// </summary>
        public static string qemEdit { get { return resourceManager.GetString("qemEdit"); } }
        public static string qemFile { get { return resourceManager.GetString("qemFile"); } }
        public static string qemFind { get { return resourceManager.GetString("qemFind"); } }
        public static string qemiAllSelect { get { return resourceManager.GetString("qemiAllSelect"); } }
        public static string qemiAttrDetailView { get { return resourceManager.GetString("qemiAttrDetailView"); } }
        public static string qemiBig { get { return resourceManager.GetString("qemiBig"); } }
        public static string qemiClose { get { return resourceManager.GetString("qemiClose"); } }
        public static string qemiCreateInputScreen { get { return resourceManager.GetString("qemiCreateInputScreen"); } }
        public static string qemiCut { get { return resourceManager.GetString("qemiCut"); } }
        public static string qemiDataPrev { get { return resourceManager.GetString("qemiDataPrev"); } }
        /// <summary>
        /// The getter returns one stored text. It builds nothing from column or dataset values, so
        /// any name a caller wants inside the message has to be added after the read.
        /// </summary>
        public static string qemiDatasetColumnName { get { return resourceManager.GetString("qemiDatasetColumnName"); } }
        public static string qemiDataView { get { return resourceManager.GetString("qemiDataView"); } }
        public static string qemiDBConnect { get { return resourceManager.GetString("qemiDBConnect"); } }
        public static string qemiGenerateData { get { return resourceManager.GetString("qemiGenerateData"); } }
        public static string qemiIndent { get { return resourceManager.GetString("qemiIndent"); } }
        public static string qemiListplay { get { return resourceManager.GetString("qemiListplay"); } }
        /// <summary>
        /// qemiNew and Menu_New pass different keys, so a translation added under one key does not
        /// appear under the other.
        /// </summary>
        public static string qemiNew { get { return resourceManager.GetString("qemiNew"); } }
        public static string qemiOlapPlay { get { return resourceManager.GetString("qemiOlapPlay"); } }
        public static string qemiOutdent { get { return resourceManager.GetString("qemiOutdent"); } }
        public static string qemiPillarsAdd { get { return resourceManager.GetString("qemiPillarsAdd"); } }
        public static string qemiPillarsDel { get { return resourceManager.GetString("qemiPillarsDel"); } }
        public static string qemiQueryBuilder { get { return resourceManager.GetString("qemiQueryBuilder"); } }
        public static string qemiQueryExport { get { return resourceManager.GetString("qemiQueryExport"); } }
        public static string qemiQueryExportFileType { get { return resourceManager.GetString("qemiQueryExportFileType"); } }
        public static string qemiQueryExportTip { get { return resourceManager.GetString("qemiQueryExportTip"); } }
        /// <summary>
        /// qemiQueryHistory and qemiQueryHistoryTip are two entries. The "Tip" ending is part of
        /// the key, not a variant chosen at run time, so a table can hold one without the other.
        /// </summary>
        public static string qemiQueryHistory { get { return resourceManager.GetString("qemiQueryHistory"); } }
        public static string qemiQueryHistoryTip { get { return resourceManager.GetString("qemiQueryHistoryTip"); } }
        public static string qemiQueryImport { get { return resourceManager.GetString("qemiQueryImport"); } }
        /// <summary>
        /// qemiRedo here and Menu_Redo further down are independent lookups. Keeping their texts in
        /// step across languages is up to the tables, because this class does not link them.
        /// </summary>
        public static string qemiRedo { get { return resourceManager.GetString("qemiRedo"); } }
        public static string qemiRowMovement { get { return resourceManager.GetString("qemiRowMovement"); } }
        public static string qemiSearch { get { return resourceManager.GetString("qemiSearch"); } }
        public static string qemiSmall { get { return resourceManager.GetString("qemiSmall"); } }
        public static string qemiTreeDiagram { get { return resourceManager.GetString("qemiTreeDiagram"); } }
        public static string qemiSQLFormatting { get { return resourceManager.GetString("qemiSQLFormatting"); } }
        public static string qemiStopDataPrev { get { return resourceManager.GetString("qemiStopDataPrev"); } }
        public static string qemiTableDefine { get { return resourceManager.GetString("qemiTableDefine"); } }
        public static string qemiTableForm { get { return resourceManager.GetString("qemiTableForm"); } }
        public static string qemiUndo { get { return resourceManager.GetString("qemiUndo"); } }
        /// <summary>
        /// To read this text in another language without switching the active one, pass its key to
        /// GetLanguageForStringResource, for example with "jp" and "qemQuery". That call builds its
        /// own _ja manager and does not touch the field.
        /// </summary>
        public static string qemQuery { get { return resourceManager.GetString("qemQuery"); } }
        public static string qenoneErrorMessage { get { return resourceManager.GetString("qenoneErrorMessage"); } }
        /// <summary>
        /// qeNotExistedTable and qeNotSelectedTable have an upper-case N right after the prefix,
        /// while many neighbouring qe keys continue in lower case. The tables have to match each
        /// key's case exactly.
        /// </summary>
        public static string qeNotExistedTable { get { return resourceManager.GetString("qeNotExistedTable"); } }
        public static string qeNotSelectedTable { get { return resourceManager.GetString("qeNotSelectedTable"); } }
        public static string qerbSSelectDocu { get { return resourceManager.GetString("qerbSSelectDocu"); } }
        public static string qerbSTotalDocu { get { return resourceManager.GetString("qerbSTotalDocu"); } }
        /// <summary>
        /// Case after the prefix varies among these keys: qeSearchWordEmpty has an upper-case S,
        /// while qesuccessReplaceWord is lower case. Because the lookup is case-sensitive, the
        /// tables must copy each key's case exactly.
        /// </summary>
        public static string qeSearchWordEmpty { get { return resourceManager.GetString("qeSearchWordEmpty"); } }
        public static string qesizeOverQueryErrorMessage { get { return resourceManager.GetString("qesizeOverQueryErrorMessage"); } }
        public static string qesuccessReplaceWord { get { return resourceManager.GetString("qesuccessReplaceWord"); } }
        public static string qesuccessSQLImport { get { return resourceManager.GetString("qesuccessSQLImport"); } }
        /// <summary>
        /// The getter takes no parameters and has no setter, so it cannot be pointed at another key
        /// at run time. A caller that needs to pick the key at run time has to use
        /// GetLanguageForStringResource and pass an explicit language code.
        /// </summary>
        public static string qetabMouseOverToolTip { get { return resourceManager.GetString("qetabMouseOverToolTip"); } }
        /// <summary>
        /// Some entries, such as the data-count ones, may be format strings. The caller has to
        /// supply the arguments, because this getter returns the raw text.
        /// </summary>
        public static string qetbDataCount { get { return resourceManager.GetString("qetbDataCount"); } }
        public static string qetbDataCountTip { get { return resourceManager.GetString("qetbDataCountTip"); } }
        public static string qetbSPSearchWord { get { return resourceManager.GetString("qetbSPSearchWord"); } }
        public static string qetiQHMTotalView { get { return resourceManager.GetString("qetiQHMTotalView"); } }
        /// <summary>
        /// The numbered column keys are separate entries; nothing here builds them from a number.
        /// Adding a column needs a new property and a matching entry in every table.
        /// </summary>
        public static string qetxtADVColumn1 { get { return resourceManager.GetString("qetxtADVColumn1"); } }
        /// <summary>
        /// If one table lacks qetxtADVColumn2 but has the other column keys, only this column reads
        /// null in that language. The neighbouring column properties are unaffected, because each
        /// one passes its own literal key.
        /// </summary>
        public static string qetxtADVColumn2 { get { return resourceManager.GetString("qetxtADVColumn2"); } }
        public static string qetxtADVColumn3 { get { return resourceManager.GetString("qetxtADVColumn3"); } }
        public static string qetxtADVColumn4 { get { return resourceManager.GetString("qetxtADVColumn4"); } }
        public static string qetxtADVColumn5 { get { return resourceManager.GetString("qetxtADVColumn5"); } }
        public static string qetxtADVColumn6 { get { return resourceManager.GetString("qetxtADVColumn6"); } }
        public static string qetxtDataOnly { get { return resourceManager.GetString("qetxtDataOnly"); } }
        public static string qetxtList { get { return resourceManager.GetString("qetxtList"); } }
        public static string qetxtNone { get { return resourceManager.GetString("qetxtNone"); } }
        /// <summary>
        /// The QHM column keys and the ADV column keys above share the numeric ending but not the
        /// stem. So qetxtQHMColumn1 and qetxtADVColumn1 are separate entries and can hold different
        /// texts in the same table.
        /// </summary>
        public static string qetxtQHMColumn1 { get { return resourceManager.GetString("qetxtQHMColumn1"); } }
        public static string qetxtQHMColumn2 { get { return resourceManager.GetString("qetxtQHMColumn2"); } }
        public static string qetxtQHMColumn3 { get { return resourceManager.GetString("qetxtQHMColumn3"); } }
        public static string qetxtQHMColumn4 { get { return resourceManager.GetString("qetxtQHMColumn4"); } }
        public static string qetxtQHMTip { get { return resourceManager.GetString("qetxtQHMTip"); } }
        /// <summary>
        /// The letters after "qetxt" are part of the key as written. The getter does not look at
        /// its own name at run time; only the literal inside it reaches GetString.
        /// </summary>
        public static string qetxtRMCaption { get { return resourceManager.GetString("qetxtRMCaption"); } }
        public static string qetxtSFindContent { get { return resourceManager.GetString("qetxtSFindContent"); } }
        public static string qetxtSPColumn1 { get { return resourceManager.GetString("qetxtSPColumn1"); } }
        public static string qetxtSPLoading { get { return resourceManager.GetString("qetxtSPLoading"); } }
        public static string qetxtSReplaceContent { get { return resourceManager.GetString("qetxtSReplaceContent"); } }
        public static string qetxtSTitle { get { return resourceManager.GetString("qetxtSTitle"); } }
        public static string qetxtVSInitValue { get { return resourceManager.GetString("qetxtVSInitValue"); } }
        public static string qetxtVSList { get { return resourceManager.GetString("qetxtVSList"); } }
        public static string qetxtVSSetting { get { return resourceManager.GetString("qetxtVSSetting"); } }
        public static string qetxtVSType { get { return resourceManager.GetString("qetxtVSType"); } }
        /// <summary>
        /// qewindowClosing and qewindowTitle are entries of their own, distinct from general keys
        /// such as msgClose or lblClose. One of them missing from a table leaves the others
        /// unaffected.
        /// </summary>
        public static string qewindowClosing { get { return resourceManager.GetString("qewindowClosing"); } }
        /// <summary>
        /// Keys with the "msg" prefix sit among the "qe" keys here. The order of properties does
        /// not matter; lookup is by key only.
        /// </summary>
        public static string msgDatasetNameAlready { get { return resourceManager.GetString("msgDatasetNameAlready"); } }
        public static string qewindowTitle { get { return resourceManager.GetString("qewindowTitle"); } }
        /// <summary>
        /// msgSaveQuitMessage, msgQuitMessageNoSave and msgQuitMessage are three keys. The words
        /// they share do not link them, so changing one entry leaves the other two as they are.
        /// </summary>
        public static string msgSaveQuitMessage { get { return resourceManager.GetString("msgSaveQuitMessage"); } }
        public static string qeOutputType { get { return resourceManager.GetString("qeOutputType"); } }
        public static string qeOutputLocation { get { return resourceManager.GetString("qeOutputLocation"); } }
        public static string msgQuitMessageNoSave { get { return resourceManager.GetString("msgQuitMessageNoSave"); } }
        public static string msgLookupQuery { get { return resourceManager.GetString("msgLookupQuery"); } }
        /// <summary>
        /// The trailing digit is part of the key: msgExportComplete2 and msgExportComplete are
        /// distinct entries, and a table can carry one without the other.
        /// </summary>
        public static string msgExportComplete2 { get { return resourceManager.GetString("msgExportComplete2"); } }
        public static string msgExportFail { get { return resourceManager.GetString("msgExportFail"); } }
        /// <summary>
        /// msgBookmarkTooltipAdd and msgBookmarkTooltipRemove are read one at a time. A caller that
        /// switches between them reads the property it needs at that moment and gets it from
        /// whichever table is active then.
        /// </summary>
        public static string msgBookmarkTooltipAdd { get { return resourceManager.GetString("msgBookmarkTooltipAdd"); } }
        public static string msgBookmarkTooltipRemove { get { return resourceManager.GetString("msgBookmarkTooltipRemove"); } }
        public static string qectxQueryMonitor { get { return resourceManager.GetString("qectxQueryMonitor"); } }
        /// <summary>
        /// msgQuerySelectedWarning and msgDBSelectedWarning are looked up separately, even though
        /// their keys end the same way.
        /// </summary>
        public static string msgQuerySelectedWarning { get { return resourceManager.GetString("msgQuerySelectedWarning"); } }
        public static string msgDatasetNameRuleWarning { get { return resourceManager.GetString("msgDatasetNameRuleWarning"); } }
        public static string qeInquiryResult { get { return resourceManager.GetString("qeInquiryResult"); } }
        /// <summary>
        /// The "CONTEXT_MENU_" keys use upper case and an underscore prefix. The key string must
        /// keep that exact form.
        /// </summary>
        public static string CONTEXT_MENU_mAlign { get { return resourceManager.GetString("CONTEXT_MENU_mAlign"); } }
        /// <summary>
        /// In the CONTEXT_MENU_ keys, the part after the prefix starts with a lower-case m, so the
        /// key is "CONTEXT_MENU_mAlignCenter", not "CONTEXT_MENU_MAlignCenter". The tables must use
        /// that exact form.
        /// </summary>
        public static string CONTEXT_MENU_mAlignCenter { get { return resourceManager.GetString("CONTEXT_MENU_mAlignCenter"); } }
        public static string CONTEXT_MENU_mAlignLeft { get { return resourceManager.GetString("CONTEXT_MENU_mAlignLeft"); } }
        public static string CONTEXT_MENU_mAlignMiddle { get { return resourceManager.GetString("CONTEXT_MENU_mAlignMiddle"); } }
        public static string CONTEXT_MENU_mAlignRight { get { return resourceManager.GetString("CONTEXT_MENU_mAlignRight"); } }
        public static string CONTEXT_MENU_mAlignTop { get { return resourceManager.GetString("CONTEXT_MENU_mAlignTop"); } }
        public static string CONTEXT_MENU_mBringForward { get { return resourceManager.GetString("CONTEXT_MENU_mBringForward"); } }
        public static string CONTEXT_MENU_mBringToFront { get { return resourceManager.GetString("CONTEXT_MENU_mBringToFront"); } }
        public static string CONTEXT_MENU_mDistribute { get { return resourceManager.GetString("CONTEXT_MENU_mDistribute"); } }
        public static string CONTEXT_MENU_mDistributeHorizontally { get { return resourceManager.GetString("CONTEXT_MENU_mDistributeHorizontally"); } }
        public static string CONTEXT_MENU_mDistributeVertically { get { return resourceManager.GetString("CONTEXT_MENU_mDistributeVertically"); } }
        public static string CONTEXT_MENU_mSendBackward { get { return resourceManager.GetString("CONTEXT_MENU_mSendBackward"); } }
        public static string CONTEXT_MENU_mSendToBack { get { return resourceManager.GetString("CONTEXT_MENU_mSendToBack"); } }
        public static string lblConditionWindow { get { return resourceManager.GetString("lblConditionWindow"); } }
        /// <summary>
        /// This key is all capitals and has no prefix. After SetLanguage with a code that reaches
        /// the default branch, such as "fr", it is read from the English table, exactly as the
        /// other getters are.
        /// </summary>
        public static string LOADING_TITLE { get { return resourceManager.GetString("LOADING_TITLE"); } }
        /// <summary>
        /// The "Menu_" keys are looked up exactly as written. Any unusual spelling in a key must
        /// also be present in every resource table.
        /// </summary>
        public static string Menu_Button { get { return resourceManager.GetString("Menu_Button"); } }
        public static string Menu_Calendar { get { return resourceManager.GetString("Menu_Calendar"); } }
        public static string Menu_CheckBox { get { return resourceManager.GetString("Menu_CheckBox"); } }
        public static string Menu_CheckBoxList { get { return resourceManager.GetString("Menu_CheckBoxList"); } }
        public static string Menu_ComboBox { get { return resourceManager.GetString("Menu_ComboBox"); } }
        /// <summary>
        /// Menu_DatePickerBetween and Menu_MDatePickerBetween share an ending, while
        /// Menu_WDatePickerBeetWeen has a different one. Code that built these keys by joining a
        /// prefix to one common ending would not find all three.
        /// </summary>
        public static string Menu_DatePicker { get { return resourceManager.GetString("Menu_DatePicker"); } }
        public static string Menu_DatePickerBetween { get { return resourceManager.GetString("Menu_DatePickerBetween"); } }
        public static string Menu_Delete { get { return resourceManager.GetString("Menu_Delete"); } }
        public static string Menu_DesignMode { get { return resourceManager.GetString("Menu_DesignMode"); } }
        public static string Menu_DisplayFormulaBar { get { return resourceManager.GetString("Menu_DisplayFormulaBar"); } }
        public static string Menu_DisplayHeader { get { return resourceManager.GetString("Menu_DisplayHeader"); } }
        public static string Menu_DisplayStatusBar2 { get { return resourceManager.GetString("Menu_DisplayStatusBar2"); } }
        public static string Menu_DisplayWorkBookTabs { get { return resourceManager.GetString("Menu_DisplayWorkBookTabs"); } }
        public static string Menu_Exit { get { return resourceManager.GetString("Menu_Exit"); } }
        public static string Menu_Image { get { return resourceManager.GetString("Menu_Image"); } }
        public static string Menu_InputBox { get { return resourceManager.GetString("Menu_InputBox"); } }
        public static string Menu_Label { get { return resourceManager.GetString("Menu_Label"); } }
        public static string Menu_MaskTextBox { get { return resourceManager.GetString("Menu_MaskTextBox"); } }
        public static string Menu_MDatePicker { get { return resourceManager.GetString("Menu_MDatePicker"); } }
        public static string Menu_MDatePickerBetween { get { return resourceManager.GetString("Menu_MDatePickerBetween"); } }
        public static string Menu_MultiCombo { get { return resourceManager.GetString("Menu_MultiCombo"); } }
        public static string Menu_New { get { return resourceManager.GetString("Menu_New"); } }
        public static string Menu_NumberBox { get { return resourceManager.GetString("Menu_NumberBox"); } }
        public static string Menu_PickList { get { return resourceManager.GetString("Menu_PickList"); } }
        public static string Menu_PopupSearch { get { return resourceManager.GetString("Menu_PopupSearch"); } }
        public static string Menu_RadioButton { get { return resourceManager.GetString("Menu_RadioButton"); } }
        public static string Menu_RadioButtonList { get { return resourceManager.GetString("Menu_RadioButtonList"); } }
        public static string Menu_SelectBox { get { return resourceManager.GetString("Menu_SelectBox"); } }
        public static string Menu_TextArea { get { return resourceManager.GetString("Menu_TextArea"); } }
        public static string Menu_TextBox { get { return resourceManager.GetString("Menu_TextBox"); } }
        public static string Menu_TreeCombo { get { return resourceManager.GetString("Menu_TreeCombo"); } }
        public static string Menu_Undo { get { return resourceManager.GetString("Menu_Undo"); } }
        public static string Menu_ViewEdit { get { return resourceManager.GetString("Menu_ViewEdit"); } }
        public static string Menu_ViewMode { get { return resourceManager.GetString("Menu_ViewMode"); } }
        public static string Menu_WDatePicker { get { return resourceManager.GetString("Menu_WDatePicker"); } }
        public static string Menu_WDatePickerBeetWeen { get { return resourceManager.GetString("Menu_WDatePickerBeetWeen"); } }
        /// <summary>
        /// The "MSG_" keys are distinct from the "msg" keys; lookups are case-sensitive, so the two
        /// never stand in for each other.
        /// </summary>
        public static string MSG_All { get { return resourceManager.GetString("MSG_All"); } }
        public static string MSG_Back { get { return resourceManager.GetString("MSG_Back"); } }
        public static string MSG_ControlValidate { get { return resourceManager.GetString("MSG_ControlValidate"); } }
        public static string MSG_DataSourceDialog { get { return resourceManager.GetString("MSG_DataSourceDialog"); } }
        public static string MSG_DELETE_CONFIRM_ITEM { get { return resourceManager.GetString("MSG_DELETE_CONFIRM_ITEM"); } }
        public static string MSG_DeleteAll { get { return resourceManager.GetString("MSG_DeleteAll"); } }
        public static string MSG_FILE_OPEN_FAIL { get { return resourceManager.GetString("MSG_FILE_OPEN_FAIL"); } }
        public static string MSG_FILE_OVERWRITE_CONFIRM { get { return resourceManager.GetString("MSG_FILE_OVERWRITE_CONFIRM"); } }
        public static string MSG_FILE_SAVE_FAIL { get { return resourceManager.GetString("MSG_FILE_SAVE_FAIL"); } }
        public static string MSG_ImageDialog { get { return resourceManager.GetString("MSG_ImageDialog"); } }
        public static string MSG_Input_Period_Invalid { get { return resourceManager.GetString("MSG_Input_Period_Invalid"); } }
        public static string MSG_Invaild_Date_Format { get { return resourceManager.GetString("MSG_Invaild_Date_Format"); } }
        public static string MSG_ListAll { get { return resourceManager.GetString("MSG_ListAll"); } }
        public static string MSG_ListCount { get { return resourceManager.GetString("MSG_ListCount"); } }
        /// <summary>
        /// MSG_NO is all capitals after the prefix, while MSG_Yes is mixed case. With
        /// case-sensitive matching, a table entry named "MSG_No" would not be found, and this
        /// getter would return null.
        /// </summary>
        public static string MSG_NO { get { return resourceManager.GetString("MSG_NO"); } }
        public static string MSG_NO_AUTHORITY { get { return resourceManager.GetString("MSG_NO_AUTHORITY"); } }
        public static string MSG_No_Queries_Refresh { get { return resourceManager.GetString("MSG_No_Queries_Refresh"); } }
        /// <summary>
        /// Underscores separate the words in this key, unlike the camel-case keys nearby. GetString
        /// treats the underscores as ordinary characters, so the tables have to include them in the
        /// same places.
        /// </summary>
        public static string MSG_Printed_In_Excel { get { return resourceManager.GetString("MSG_Printed_In_Excel"); } }
        public static string MSG_ReportQuery { get { return resourceManager.GetString("MSG_ReportQuery"); } }
        public static string MSG_Search_Time_Display { get { return resourceManager.GetString("MSG_Search_Time_Display"); } }
        public static string MSG_SelectedList { get { return resourceManager.GetString("MSG_SelectedList"); } }
        public static string MSG_SENDBACK { get { return resourceManager.GetString("MSG_SENDBACK"); } }
        public static string MSG_Server { get { return resourceManager.GetString("MSG_Server"); } }
        public static string MSG_ServerErro { get { return resourceManager.GetString("MSG_ServerErro"); } }
        public static string MSG_ServerQuery { get { return resourceManager.GetString("MSG_ServerQuery"); } }
        public static string MSG_SheetNameCheck { get { return resourceManager.GetString("MSG_SheetNameCheck"); } }
        /// <summary>
        /// MSG_SheetNameLengthCheck, MSG_SheetNameCheck and MSG_SheetNameValidate share a stem but
        /// are three lookups. A table missing just one of them gives null for that property alone.
        /// </summary>
        public static string MSG_SheetNameLengthCheck { get { return resourceManager.GetString("MSG_SheetNameLengthCheck"); } }
        public static string MSG_SheetNameValidate { get { return resourceManager.GetString("MSG_SheetNameValidate"); } }
        public static string MSG_Sort { get { return resourceManager.GetString("MSG_Sort"); } }
        /// <summary>
        /// MSG_SQL_CODE_NOT_FOUND and msgSQLError further down are unrelated entries. The shared
        /// "SQL" in the middle of the keys plays no part in matching.
        /// </summary>
        public static string MSG_SQL_CODE_NOT_FOUND { get { return resourceManager.GetString("MSG_SQL_CODE_NOT_FOUND"); } }
        public static string MSG_TextFile { get { return resourceManager.GetString("MSG_TextFile"); } }
        public static string MSG_TITLE_DELETE { get { return resourceManager.GetString("MSG_TITLE_DELETE"); } }
        public static string MSG_UpLoad { get { return resourceManager.GetString("MSG_UpLoad"); } }
        public static string MSG_UseConditon { get { return resourceManager.GetString("MSG_UseConditon"); } }
        public static string MSG_Yes { get { return resourceManager.GetString("MSG_Yes"); } }
        /// <summary>
        /// The key is used exactly as written. Correcting the spelling in the property alone breaks
        /// the lookup unless every table changes too.
        /// </summary>
        public static string MessageTitile { get { return resourceManager.GetString("MessageTitile"); } }
        /// <summary>
        /// lblOutputTypeSet and qeOutputType are different keys. The words they share do not make
        /// one fall back to the other when an entry is missing.
        /// </summary>
        public static string lblOutputTypeSet { get { return resourceManager.GetString("lblOutputTypeSet"); } }
        public static string lblOutputStartCell { get { return resourceManager.GetString("lblOutputStartCell"); } }

        /// <summary>
        /// Each group from here on follows the same pattern: one read-only property per key, with
        /// the key string equal to the property name.
        /// </summary>
        public static string SaveComplete { get { return resourceManager.GetString("SaveComplete"); } }
        /// <summary>
        /// SaveError, SaveError0Byte and SaveErrorDataSet0 begin with the same characters, but
        /// GetString matches the full key. This getter reads the entry named exactly "SaveError".
        /// </summary>
        public static string SaveError { get { return resourceManager.GetString("SaveError"); } }
        public static string UseSaveAs { get { return resourceManager.GetString("UseSaveAs"); } }
        public static string NoDataset { get { return resourceManager.GetString("NoDataset"); } }
        public static string WarnExistFileOpen { get { return resourceManager.GetString("WarnExistFileOpen"); } }
        /// <summary>
        /// ErrRefreshData and ErrNoRefreshData differ by the inserted "No". They are two entries,
        /// and missing one does not cause a fallback to the other.
        /// </summary>
        public static string ErrRefreshData { get { return resourceManager.GetString("ErrRefreshData"); } }
        public static string ErrNoRefreshData { get { return resourceManager.GetString("ErrNoRefreshData"); } }
        public static string ErrFileInUse { get { return resourceManager.GetString("ErrFileInUse"); } }
        /// <summary>
        /// StatError further down passes this same key, so both properties return the same text
        /// from the active table. If this entry is renamed in the tables, both getters must change,
        /// or both will read null.
        /// </summary>
        public static string StatDatasetError { get { return resourceManager.GetString("StatDatasetError"); } }
        public static string StatBeforeMacro { get { return resourceManager.GetString("StatBeforeMacro"); } }
        public static string StatAfterMacro { get { return resourceManager.GetString("StatAfterMacro"); } }
        public static string StatWriteData { get { return resourceManager.GetString("StatWriteData"); } }
        public static string StatExecuteData { get { return resourceManager.GetString("StatExecuteData"); } }
        public static string StatDataRecieving { get { return resourceManager.GetString("StatDataRecieving"); } }
        public static string StatRefreshData { get { return resourceManager.GetString("StatRefreshData"); } }
        public static string InvalidFileName { get { return resourceManager.GetString("InvalidFileName"); } }
        /// <summary>
        /// The file-filter keys likely hold dialog filter strings. The pipe-separated layout a file
        /// dialog expects has to be in the resource text itself, because the getter returns it
        /// unchanged.
        /// </summary>
        public static string ExportFileFilter { get { return resourceManager.GetString("ExportFileFilter"); } }
        /// <summary>
        /// The Xlsb and Xlsx variants are separate entries from ExportFileFilter. A caller picks
        /// one by property, and nothing here combines them into a single filter string.
        /// </summary>
        public static string ExportFileFilterXlsb { get { return resourceManager.GetString("ExportFileFilterXlsb"); } }
        public static string ExportFileFilterXlsx { get { return resourceManager.GetString("ExportFileFilterXlsx"); } }
        public static string Canceled { get { return resourceManager.GetString("Canceled"); } }
        public static string OnRefreshDatasetChange { get { return resourceManager.GetString("OnRefreshDatasetChange"); } }
        public static string OptionIsNotSet { get { return resourceManager.GetString("OptionIsNotSet"); } }
        /// <summary>
        /// QueryEditor, lblNewQueryEditor and msgQuitQueryEditor contain the same word but are
        /// three whole-key lookups. Adding text under one does not supply the others.
        /// </summary>
        public static string QueryEditor { get { return resourceManager.GetString("QueryEditor"); } }
        public static string BeforeMacroCanceled { get { return resourceManager.GetString("BeforeMacroCanceled"); } }
        public static string AppLocked { get { return resourceManager.GetString("AppLocked"); } }
        /// <summary>
        /// The license texts are only looked up here. Any day count or other value has to be filled
        /// in by the caller.
        /// </summary>
        public static string LicenseExpired { get { return resourceManager.GetString("LicenseExpired"); } }
        /// <summary>
        /// LicenseNone, LicenseExpired, LicenseInvalid, LicenseOverCount, LicenseIllegal and
        /// LicenseRemainDays are separate lookups placed at different points in the class. Where
        /// they sit has no effect on how they are found.
        /// </summary>
        public static string LicenseNone { get { return resourceManager.GetString("LicenseNone"); } }
        /// <summary>
        /// If this text holds a placeholder for the remaining days, the caller must format it; the
        /// getter returns the raw entry.
        /// </summary>
        public static string LicenseRemainDays { get { return resourceManager.GetString("LicenseRemainDays"); } }
        public static string CancelPressESCKey { get { return resourceManager.GetString("CancelPressESCKey"); } }
        public static string lblAbout { get { return resourceManager.GetString("lblAbout"); } }
        public static string lblPortalInfo { get { return resourceManager.GetString("lblPortalInfo"); } }
        public static string lblSheetProperty { get { return resourceManager.GetString("lblSheetProperty"); } }
        public static string lblLogin { get { return resourceManager.GetString("lblLogin"); } }
        public static string lblLogout { get { return resourceManager.GetString("lblLogout"); } }
        public static string lblDataset { get { return resourceManager.GetString("lblDataset"); } }
        public static string lblDatasetManager { get { return resourceManager.GetString("lblDatasetManager"); } }
        public static string lblRefreshSheet { get { return resourceManager.GetString("lblRefreshSheet"); } }
        public static string lblRefreshAllSheet { get { return resourceManager.GetString("lblRefreshAllSheet"); } }
        public static string lblRefreshCurrentSheet { get { return resourceManager.GetString("lblRefreshCurrentSheet"); } }
        public static string lblRefreshSet { get { return resourceManager.GetString("lblRefreshSet"); } }
        /// <summary>
        /// lblServerURL and lblServerURL2 are two entries; the trailing 2 is part of the key. A
        /// table with only lblServerURL gives text here and null from lblServerURL2.
        /// </summary>
        public static string lblServerURL { get { return resourceManager.GetString("lblServerURL"); } }
        public static string lblEASELInfo { get { return resourceManager.GetString("lblEASELInfo"); } }
        public static string lblVersion { get { return resourceManager.GetString("lblVersion"); } }
        public static string lblContact { get { return resourceManager.GetString("lblContact"); } }
        public static string lblHomepage { get { return resourceManager.GetString("lblHomepage"); } }
        public static string lblSupport { get { return resourceManager.GetString("lblSupport"); } }
        public static string lblCopyright { get { return resourceManager.GetString("lblCopyright"); } }
        public static string lblUser { get { return resourceManager.GetString("lblUser"); } }
        /// <summary>
        /// lblPassword, lblCurrentPassword, lblNewPassword and lblConfirmPassword are four keys.
        /// This class holds their display texts only and never handles a password value.
        /// </summary>
        public static string lblPassword { get { return resourceManager.GetString("lblPassword"); } }
        public static string lblAutoLogin { get { return resourceManager.GetString("lblAutoLogin"); } }
        /// <summary>
        /// lblRefreshDataSet ends in "DataSet" with a capital S, while lblRefreshData ends in
        /// "Data". The two are different keys, and the case of the S matters to the lookup.
        /// </summary>
        public static string lblRefreshDataSet { get { return resourceManager.GetString("lblRefreshDataSet"); } }
        public static string lblRefreshMacro { get { return resourceManager.GetString("lblRefreshMacro"); } }
        public static string lblBefore { get { return resourceManager.GetString("lblBefore"); } }
        public static string lblAfter { get { return resourceManager.GetString("lblAfter"); } }
        public static string lblInputMacroName { get { return resourceManager.GetString("lblInputMacroName"); } }
        public static string lblFormatLayout { get { return resourceManager.GetString("lblFormatLayout"); } }
        public static string lblDataHeader { get { return resourceManager.GetString("lblDataHeader"); } }
        public static string lblClearSheet { get { return resourceManager.GetString("lblClearSheet"); } }
        public static string lblKeepFormat { get { return resourceManager.GetString("lblKeepFormat"); } }
        public static string lblSetWriteType { get { return resourceManager.GetString("lblSetWriteType"); } }
        public static string lblList { get { return resourceManager.GetString("lblList"); } }
        public static string lblPivot { get { return resourceManager.GetString("lblPivot"); } }
        public static string lblDatasetOnly { get { return resourceManager.GetString("lblDatasetOnly"); } }
        public static string lblWriteProperty { get { return resourceManager.GetString("lblWriteProperty"); } }
        public static string lblSetWritePosition { get { return resourceManager.GetString("lblSetWritePosition"); } }
        public static string lblDisconnectDataset { get { return resourceManager.GetString("lblDisconnectDataset"); } }
        public static string lblDisconnectDatasetTip { get { return resourceManager.GetString("lblDisconnectDatasetTip"); } }
        public static string msgDisconnectDataset { get { return resourceManager.GetString("msgDisconnectDataset"); } }
        public static string lblAddDataset { get { return resourceManager.GetString("lblAddDataset"); } }
        public static string lblDatasetList { get { return resourceManager.GetString("lblDatasetList"); } }
        public static string lblWriteDataInfo { get { return resourceManager.GetString("lblWriteDataInfo"); } }
        public static string lblDatasetName { get { return resourceManager.GetString("lblDatasetName"); } }
        public static string lblLastUpdateDate { get { return resourceManager.GetString("lblLastUpdateDate"); } }
        /// <summary>
        /// lblDataCount here and qetbDataCount earlier read separate entries. If either entry holds
        /// a placeholder, the caller has to fill it in, since neither getter takes an argument.
        /// </summary>
        public static string lblDataCount { get { return resourceManager.GetString("lblDataCount"); } }
        public static string lblRefreshData { get { return resourceManager.GetString("lblRefreshData"); } }
        public static string lblRefreshDataTip { get { return resourceManager.GetString("lblRefreshDataTip"); } }
        public static string lblSheetName { get { return resourceManager.GetString("lblSheetName"); } }
        public static string lblWriteType { get { return resourceManager.GetString("lblWriteType"); } }
        public static string lblWritePosition { get { return resourceManager.GetString("lblWritePosition"); } }
        public static string lblRow { get { return resourceManager.GetString("lblRow"); } }
        public static string lblColumn { get { return resourceManager.GetString("lblColumn"); } }
        public static string lblCopy { get { return resourceManager.GetString("lblCopy"); } }
        public static string lblPropertyDataset { get { return resourceManager.GetString("lblPropertyDataset"); } }
        public static string lblUploadDataset { get { return resourceManager.GetString("lblUploadDataset"); } }
        public static string msgRemoveDataset { get { return resourceManager.GetString("msgRemoveDataset"); } }
        public static string lblAddWriteDataset { get { return resourceManager.GetString("lblAddWriteDataset"); } }
        public static string lblAddWriteDatasetTip { get { return resourceManager.GetString("lblAddWriteDatasetTip"); } }
        public static string lblNext { get { return resourceManager.GetString("lblNext"); } }
        public static string lblPrev { get { return resourceManager.GetString("lblPrev"); } }
        public static string lblFinish { get { return resourceManager.GetString("lblFinish"); } }
        public static string lblModify { get { return resourceManager.GetString("lblModify"); } }
        /// <summary>
        /// Worked case: SetLanguage("zh") stores a manager on the _ch base name, and reading lblOK
        /// then calls GetString("lblOK") on it. After SetLanguage("ZH"), the same read uses the
        /// English table, because the upper-case code matches no case label.
        /// </summary>
        public static string lblOK { get { return resourceManager.GetString("lblOK"); } }
        /// <summary>
        /// GetLanguageForStringResource("ko", "lblCancel") returns the Korean entry without
        /// touching the field. If "lblCancel" were absent from the Korean table, the call would
        /// return null; if the Korean table were not embedded, it would return an empty string.
        /// </summary>
        public static string lblCancel { get { return resourceManager.GetString("lblCancel"); } }
        public static string msgNoDataset { get { return resourceManager.GetString("msgNoDataset"); } }
        public static string msgAddDataset { get { return resourceManager.GetString("msgAddDataset"); } }
        public static string lblDatasetType { get { return resourceManager.GetString("lblDatasetType"); } }
        /// <summary>
        /// The key string is kept exactly as the resource tables spell it, including its mixed
        /// case.
        /// </summary>
        public static string dsTypeiMETA { get { return resourceManager.GetString("dsTypeiMETA"); } }
        public static string lblClearData { get { return resourceManager.GetString("lblClearData"); } }
        public static string lblClearDataTip { get { return resourceManager.GetString("lblClearDataTip"); } }
        public static string lblApply { get { return resourceManager.GetString("lblApply"); } }
        public static string lblDatasetWindow { get { return resourceManager.GetString("lblDatasetWindow"); } }
        public static string lblEmptyDatasetName { get { return resourceManager.GetString("lblEmptyDatasetName"); } }
        public static string lblGotoDataTip { get { return resourceManager.GetString("lblGotoDataTip"); } }
        public static string msgUpdateDataset { get { return resourceManager.GetString("msgUpdateDataset"); } }
        public static string lblDatasetRename { get { return resourceManager.GetString("lblDatasetRename"); } }
        public static string lblInputDatasetName { get { return resourceManager.GetString("lblInputDatasetName"); } }
        /// <summary>
        /// This key begins with "Title" in mixed case, which differs from the upper-case "TITLE_"
        /// keys further on. The two forms are separate under case-sensitive matching.
        /// </summary>
        public static string TitleInputDatasetName { get { return resourceManager.GetString("TitleInputDatasetName"); } }
        public static string TitleTemplateNew { get { return resourceManager.GetString("TitleTemplateNew"); } }
        public static string msgDataIntersectWarn { get { return resourceManager.GetString("msgDataIntersectWarn"); } }
        public static string msgReportCloseWarn { get { return resourceManager.GetString("msgReportCloseWarn"); } }
        public static string msgInvalidMacroname { get { return resourceManager.GetString("msgInvalidMacroname"); } }
        public static string lblNewBookName { get { return resourceManager.GetString("lblNewBookName"); } }
        public static string lblRun { get { return resourceManager.GetString("lblRun"); } }
        public static string lblName { get { return resourceManager.GetString("lblName"); } }
        public static string lblSetOutput { get { return resourceManager.GetString("lblSetOutput"); } }
        /// <summary>
        /// As above, the key's case must match the tables character for character.
        /// </summary>
        public static string lbliMETA { get { return resourceManager.GetString("lbliMETA"); } }
        public static string msgExistDataset { get { return resourceManager.GetString("msgExistDataset"); } }
        public static string msgNotfoundDataset { get { return resourceManager.GetString("msgNotfoundDataset"); } }
        public static string msgQuitQueryEditor { get { return resourceManager.GetString("msgQuitQueryEditor"); } }
        public static string msgInitialize { get { return resourceManager.GetString("msgInitialize"); } }
        public static string lblLoadRefresh { get { return resourceManager.GetString("lblLoadRefresh"); } }
        public static string msgExportComplete { get { return resourceManager.GetString("msgExportComplete"); } }
        public static string msgCreateTableInfo { get { return resourceManager.GetString("msgCreateTableInfo"); } }
        public static string msgCreateCRUDSheet { get { return resourceManager.GetString("msgCreateCRUDSheet"); } }
        public static string msgErrorPrimaryKey { get { return resourceManager.GetString("msgErrorPrimaryKey"); } }
        public static string lblUseIBIG { get { return resourceManager.GetString("lblUseIBIG"); } }
        public static string lblSaveAs { get { return resourceManager.GetString("lblSaveAs"); } }
        public static string lblFile { get { return resourceManager.GetString("lblFile"); } }
        public static string lblTool { get { return resourceManager.GetString("lblTool"); } }
        public static string lblInfo { get { return resourceManager.GetString("lblInfo"); } }
        public static string lblData { get { return resourceManager.GetString("lblData"); } }
        /// <summary>
        /// lblFileFilter and lblSaveFileFilter are returned as stored. This getter does not put in
        /// a default filter when the key is missing; a null result goes to the caller unchanged.
        /// </summary>
        public static string lblFileFilter { get { return resourceManager.GetString("lblFileFilter"); } }
        public static string lblSaveFileFilter { get { return resourceManager.GetString("lblSaveFileFilter"); } }
        public static string msgSaveChanges { get { return resourceManager.GetString("msgSaveChanges"); } }
        public static string lblAutoRefreshDesc { get { return resourceManager.GetString("lblAutoRefreshDesc"); } }
        /// <summary>
        /// lblDataOnly, lblDatasetOnly and qetxtDataOnly differ in stem or prefix, so they are
        /// three independent entries. A caller that reads the wrong property gets a different text,
        /// not an error.
        /// </summary>
        public static string lblDataOnly { get { return resourceManager.GetString("lblDataOnly"); } }
        public static string lblDataOnlyDesc { get { return resourceManager.GetString("lblDataOnlyDesc"); } }
        public static string lblAddress { get { return resourceManager.GetString("lblAddress"); } }
        public static string lblNewiMETA { get { return resourceManager.GetString("lblNewiMETA"); } }
        public static string lblNewQueryEditor { get { return resourceManager.GetString("lblNewQueryEditor"); } }
        public static string lblStatOpen { get { return resourceManager.GetString("lblStatOpen"); } }
        public static string lblStatSave { get { return resourceManager.GetString("lblStatSave"); } }
        public static string lblStatUnzip { get { return resourceManager.GetString("lblStatUnzip"); } }
        public static string lblStatZip { get { return resourceManager.GetString("lblStatZip"); } }
        public static string lblStatDownload { get { return resourceManager.GetString("lblStatDownload"); } }
        /// <summary>
        /// Key strings are matched as written, so any unusual spelling must match the resource
        /// tables exactly.
        /// </summary>
        public static string lblStatUpnload { get { return resourceManager.GetString("lblStatUpnload"); } }
        public static string lblWait { get { return resourceManager.GetString("lblWait"); } }
        public static string msgServerConnectError { get { return resourceManager.GetString("msgServerConnectError"); } }
        public static string lblGotoOutput { get { return resourceManager.GetString("lblGotoOutput"); } }
        public static string OpenError { get { return resourceManager.GetString("OpenError"); } }
        public static string lblFixReport { get { return resourceManager.GetString("lblFixReport"); } }
        public static string msgClearDataWarn { get { return resourceManager.GetString("msgClearDataWarn"); } }
        public static string msgEmptyBook { get { return resourceManager.GetString("msgEmptyBook"); } }
        public static string msgExecute { get { return resourceManager.GetString("msgExecute"); } }
        public static string msgExistName { get { return resourceManager.GetString("msgExistName"); } }
        public static string msgOverwrite { get { return resourceManager.GetString("msgOverwrite"); } }
        public static string msgSizeOver { get { return resourceManager.GetString("msgSizeOver"); } }
        public static string msgKeepFormatOutput { get { return resourceManager.GetString("msgKeepFormatOutput"); } }
        public static string lblSelectSheet { get { return resourceManager.GetString("lblSelectSheet"); } }
        public static string lblExecuteGroup { get { return resourceManager.GetString("lblExecuteGroup"); } }
        public static string msgCreateTableForm { get { return resourceManager.GetString("msgCreateTableForm"); } }
        public static string LicenseInvalid { get { return resourceManager.GetString("LicenseInvalid"); } }
        public static string LicenseOverCount { get { return resourceManager.GetString("LicenseOverCount"); } }
        public static string LicenseIllegal { get { return resourceManager.GetString("LicenseIllegal"); } }
        public static string msgValidateNotNull { get { return resourceManager.GetString("msgValidateNotNull"); } }
        /// <summary>
        /// msgValidateNotNull2 is not derived from msgValidateNotNull; it is read from its own
        /// entry. A table may hold one of the two, both or neither.
        /// </summary>
        public static string msgValidateNotNull2 { get { return resourceManager.GetString("msgValidateNotNull2"); } }
        public static string msgFileNameOpened { get { return resourceManager.GetString("msgFileNameOpened"); } }
        public static string lblMoveOrCopy { get { return resourceManager.GetString("lblMoveOrCopy"); } }
        public static string lblToBook { get { return resourceManager.GetString("lblToBook"); } }
        public static string lblBeforeSheet { get { return resourceManager.GetString("lblBeforeSheet"); } }
        public static string lblMoveToEnd { get { return resourceManager.GetString("lblMoveToEnd"); } }
        public static string lblNewBook { get { return resourceManager.GetString("lblNewBook"); } }
        public static string lblCreateCopy { get { return resourceManager.GetString("lblCreateCopy"); } }
        public static string lblCreateCondition { get { return resourceManager.GetString("lblCreateCondition"); } }
        public static string msgNotfoundMetaLayoutDataset { get { return resourceManager.GetString("msgNotfoundMetaLayoutDataset"); } }
        /// <summary>
        /// InsufficientPrivilege, msgNoPermission and MSG_NO_AUTHORITY are three separate entries.
        /// Which one a caller shows is decided by the property it reads.
        /// </summary>
        public static string InsufficientPrivilege { get { return resourceManager.GetString("InsufficientPrivilege"); } }
        public static string lblSheetMoveCopy { get { return resourceManager.GetString("lblSheetMoveCopy"); } }
        public static string msgInlistLimitError { get { return resourceManager.GetString("msgInlistLimitError"); } }
        public static string msgOpenOrSave { get { return resourceManager.GetString("msgOpenOrSave"); } }
        public static string msgExcelPrint { get { return resourceManager.GetString("msgExcelPrint"); } }

        /// <summary>
        /// After ReleaseResource and then SetLanguage("pt"), this read uses the new Portuguese
        /// manager. The text comes from whichever table the latest SetLanguage call stored, as long
        /// as its lookup did not return null.
        /// </summary>
        public static string msgTempfolderwarn { get { return resourceManager.GetString("msgTempfolderwarn"); } }
        public static string lblPublicFolder { get { return resourceManager.GetString("lblPublicFolder"); } }

        public static string msgDrillToDetail { get { return resourceManager.GetString("msgDrillToDetail"); } }
        public static string msgSelectPreviewSheetName { get { return resourceManager.GetString("msgSelectPreviewSheetName"); } }
        public static string msgAuthoritySettings { get { return resourceManager.GetString("msgAuthoritySettings"); } }
        public static string msgDPIWarning { get { return resourceManager.GetString("msgDPIWarning"); } }
        public static string lblConditionDesign { get { return resourceManager.GetString("lblConditionDesign"); } }
        public static string msgFileLoading { get { return resourceManager.GetString("msgFileLoading"); } }
        /// <summary>
        /// msgMatrixRestart and msgMatrixRestart2 are two keys read by two getters. Neither getter
        /// reads the other key, so a caller that shows both texts has to read both properties.
        /// </summary>
        public static string msgMatrixRestart { get { return resourceManager.GetString("msgMatrixRestart"); } }
        public static string msgMatrixRestart2 { get { return resourceManager.GetString("msgMatrixRestart2"); } }
        public static string msgLoginNoUser { get { return resourceManager.GetString("msgLoginNoUser"); } }
        public static string msgLoginNoPassword { get { return resourceManager.GetString("msgLoginNoPassword"); } }
        public static string msgExcelEditing { get { return resourceManager.GetString("msgExcelEditing"); } }
        public static string lblAdd { get { return resourceManager.GetString("lblAdd"); } }
        public static string lblPaste { get { return resourceManager.GetString("lblPaste"); } }
        public static string lblDescription { get { return resourceManager.GetString("lblDescription"); } }
        public static string lblActDataSet { get { return resourceManager.GetString("lblActDataSet"); } }
        public static string lblTableName { get { return resourceManager.GetString("lblTableName"); } }
        public static string lblExecuteType { get { return resourceManager.GetString("lblExecuteType"); } }
        public static string lblCondition { get { return resourceManager.GetString("lblCondition"); } }
        public static string lblValue { get { return resourceManager.GetString("lblValue"); } }
        public static string lblTable { get { return resourceManager.GetString("lblTable"); } }
        public static string msgPrintOK { get { return resourceManager.GetString("msgPrintOK"); } }
        public static string lblCRUD { get { return resourceManager.GetString("lblCRUD"); } }
        public static string lblActionPlan { get { return resourceManager.GetString("lblActionPlan"); } }
        public static string lblCellSelected { get { return resourceManager.GetString("lblCellSelected"); } }
        public static string lblRight { get { return resourceManager.GetString("lblRight"); } }
        public static string lblBottom { get { return resourceManager.GetString("lblBottom"); } }
        public static string lblTableSearch { get { return resourceManager.GetString("lblTableSearch"); } }
        public static string lblRunSequentially { get { return resourceManager.GetString("lblRunSequentially"); } }
        public static string msgDataRefresh { get { return resourceManager.GetString("msgDataRefresh"); } }
        public static string msgCallFuntion { get { return resourceManager.GetString("msgCallFuntion"); } }
        public static string msgHyperLink { get { return resourceManager.GetString("msgHyperLink"); } }
        public static string lblCurrentReport { get { return resourceManager.GetString("lblCurrentReport"); } }
        public static string lblAnotherReport { get { return resourceManager.GetString("lblAnotherReport"); } }
        public static string lblFunctionName { get { return resourceManager.GetString("lblFunctionName"); } }
        public static string msgSelectRowColumn { get { return resourceManager.GetString("msgSelectRowColumn"); } }
        public static string msgDeleteReportCache { get { return resourceManager.GetString("msgDeleteReportCache"); } }
        public static string lblFavorites { get { return resourceManager.GetString("lblFavorites"); } }
        public static string lblMyFolder { get { return resourceManager.GetString("lblMyFolder"); } }
        /// <summary>
        /// The key is used as it stands; changing its spelling here alone makes the property return
        /// null.
        /// </summary>
        public static string lblDisplayFreezePaness { get { return resourceManager.GetString("lblDisplayFreezePaness"); } }
        public static string lblUseReportCache { get { return resourceManager.GetString("lblUseReportCache"); } }
        public static string lblElapsedTime { get { return resourceManager.GetString("lblElapsedTime"); } }
        public static string lblOrderofExecute { get { return resourceManager.GetString("lblOrderofExecute"); } }
        public static string lblFormat { get { return resourceManager.GetString("lblFormat"); } }
        public static string lblLinkedCell { get { return resourceManager.GetString("lblLinkedCell"); } }
        public static string lblCellType { get { return resourceManager.GetString("lblCellType"); } }
        public static string msgExcelOpening { get { return resourceManager.GetString("msgExcelOpening"); } }
        public static string msgPopupCountLimit { get { return resourceManager.GetString("msgPopupCountLimit"); } }
        public static string msgShowHideCondition { get { return resourceManager.GetString("msgShowHideCondition"); } }
        public static string lblNotice { get { return resourceManager.GetString("lblNotice"); } }
        public static string lblFAQ { get { return resourceManager.GetString("lblFAQ"); } }
        public static string lblQandA { get { return resourceManager.GetString("lblQandA"); } }
        public static string lblSettings { get { return resourceManager.GetString("lblSettings"); } }
        public static string lblEditReport { get { return resourceManager.GetString("lblEditReport"); } }
        public static string lblExcelDwonload { get { return resourceManager.GetString("lblExcelDwonload"); } }
        public static string lblOutput { get { return resourceManager.GetString("lblOutput"); } }
        public static string lblCurrentPassword { get { return resourceManager.GetString("lblCurrentPassword"); } }
        public static string lblNewPassword { get { return resourceManager.GetString("lblNewPassword"); } }
        public static string lblConfirmPassword { get { return resourceManager.GetString("lblConfirmPassword"); } }
        public static string lblSortReportsby { get { return resourceManager.GetString("lblSortReportsby"); } }
        /// <summary>
        /// lblLanguage is read from the active table, so its text is in the active language. It
        /// does not report which code SetLanguage received, and this class keeps no record of that
        /// code; the field holds only the manager.
        /// </summary>
        public static string lblLanguage { get { return resourceManager.GetString("lblLanguage"); } }
        /// <summary>
        /// lblDefault has no connection to the default branch of the language switch. It is a key
        /// read from the active table like the others.
        /// </summary>
        public static string lblDefault { get { return resourceManager.GetString("lblDefault"); } }
        public static string lblSortReportAsc { get { return resourceManager.GetString("lblSortReportAsc"); } }
        public static string lblSortReportDesc { get { return resourceManager.GetString("lblSortReportDesc"); } }
        public static string lblSortCreateDateAsc { get { return resourceManager.GetString("lblSortCreateDateAsc"); } }
        public static string lblSortCreateDateDesc { get { return resourceManager.GetString("lblSortCreateDateDesc"); } }
        public static string lblSortModifiyDateAsc { get { return resourceManager.GetString("lblSortModifiyDateAsc"); } }
        public static string lblSortModifiyDateDesc { get { return resourceManager.GetString("lblSortModifiyDateDesc"); } }
        public static string msgOptionSettingcompleted { get { return resourceManager.GetString("msgOptionSettingcompleted"); } }
        public static string msgSessionOut { get { return resourceManager.GetString("msgSessionOut"); } }
        public static string lblDSNew { get { return resourceManager.GetString("lblDSNew"); } }
        public static string lblManagement { get { return resourceManager.GetString("lblManagement"); } }
        public static string lblCacheManagement { get { return resourceManager.GetString("lblCacheManagement"); } }
        public static string lblStartScreen { get { return resourceManager.GetString("lblStartScreen"); } }
        public static string lblDefaultSetting { get { return resourceManager.GetString("lblDefaultSetting"); } }
        public static string msgStartSreenQuestion { get { return resourceManager.GetString("msgStartSreenQuestion"); } }
        public static string lblStartScreenSetting { get { return resourceManager.GetString("lblStartScreenSetting"); } }
        public static string msgStartScreenSettingComplete { get { return resourceManager.GetString("msgStartScreenSettingComplete"); } }
        public static string lblCacheList { get { return resourceManager.GetString("lblCacheList"); } }
        public static string lblReportName { get { return resourceManager.GetString("lblReportName"); } }
        public static string lblReportCode { get { return resourceManager.GetString("lblReportCode"); } }
        public static string lblServerName { get { return resourceManager.GetString("lblServerName"); } }
        public static string lblServerURL2 { get { return resourceManager.GetString("lblServerURL2"); } }
        public static string lblServerConfiguration { get { return resourceManager.GetString("lblServerConfiguration"); } }
        public static string msgWrongURL { get { return resourceManager.GetString("msgWrongURL"); } }
        /// <summary>
        /// msgEmptyServerURL and msgWrongURL are independent lookups. Deciding which text fits
        /// which input is done by the callers; these getters only fetch the stored texts.
        /// </summary>
        public static string msgEmptyServerURL { get { return resourceManager.GetString("msgEmptyServerURL"); } }
        public static string msgOverlapServerName { get { return resourceManager.GetString("msgOverlapServerName"); } }
        public static string msgSelectServer { get { return resourceManager.GetString("msgSelectServer"); } }
        public static string lblReportList { get { return resourceManager.GetString("lblReportList"); } }
        public static string lblCategory { get { return resourceManager.GetString("lblCategory"); } }
        public static string lblPersonal { get { return resourceManager.GetString("lblPersonal"); } }
        public static string lblCache { get { return resourceManager.GetString("lblCache"); } }
        public static string lblEdit { get { return resourceManager.GetString("lblEdit"); } }
        public static string lblDownload { get { return resourceManager.GetString("lblDownload"); } }
        public static string lblPrint { get { return resourceManager.GetString("lblPrint"); } }
        public static string lblHeader { get { return resourceManager.GetString("lblHeader"); } }
        public static string lblSheetTab { get { return resourceManager.GetString("lblSheetTab"); } }
        public static string lblFormulaBar { get { return resourceManager.GetString("lblFormulaBar"); } }
        public static string lblStatusBar { get { return resourceManager.GetString("lblStatusBar"); } }
        public static string lblCellLocation { get { return resourceManager.GetString("lblCellLocation"); } }
        public static string msgPrintOut { get { return resourceManager.GetString("msgPrintOut"); } }
        /// <summary>
        /// lblClose, msgClose and qemiClose are three keys. After SetLanguage("th") each is looked
        /// up in the _th table on its own, so one may read null while the others have text.
        /// </summary>
        public static string lblClose { get { return resourceManager.GetString("lblClose"); } }
        public static string lblDate { get { return resourceManager.GetString("lblDate"); } }
        /// <summary>
        /// These keys are used exactly as written, like every other key in the class.
        /// </summary>
        public static string lblPotalExcuteOption { get { return resourceManager.GetString("lblPotalExcuteOption"); } }
        /// <summary>
        /// lblPotalCount and lblPopupCount differ by a few letters but are distinct keys. A
        /// mistyped letter in either literal would point the getter at a missing entry and return
        /// null at run time rather than fail at build time.
        /// </summary>
        public static string lblPotalCount { get { return resourceManager.GetString("lblPotalCount"); } }
        public static string lblPopupCount { get { return resourceManager.GetString("lblPopupCount"); } }
        public static string lblDesignerExcuteOption { get { return resourceManager.GetString("lblDesignerExcuteOption"); } }
        public static string lblWorkBookCount { get { return resourceManager.GetString("lblWorkBookCount"); } }
        public static string msgXBrowserLimit { get { return resourceManager.GetString("msgXBrowserLimit"); } }
        /// <summary>
        /// msgWorkBookLimit has "WorkBook" with an upper-case B, while lblLimitWorkbook has
        /// "Workbook". Keys that differ in case are separate entries here.
        /// </summary>
        public static string msgWorkBookLimit { get { return resourceManager.GetString("msgWorkBookLimit"); } }
        public static string msgMaxLimitInfo { get { return resourceManager.GetString("msgMaxLimitInfo"); } }
        public static string msgDataRefreshSheet { get { return resourceManager.GetString("msgDataRefreshSheet"); } }
        public static string msgOpenWarring { get { return resourceManager.GetString("msgOpenWarring"); } }
        public static string lblDisconnect { get { return resourceManager.GetString("lblDisconnect"); } }
        /// <summary>
        /// msgSessionTimeout and msgSessionOut begin alike but are separate entries, and no code
        /// here links them.
        /// </summary>
        public static string msgSessionTimeout { get { return resourceManager.GetString("msgSessionTimeout"); } }
        public static string lblStartScreenCancel { get { return resourceManager.GetString("lblStartScreenCancel"); } }
        public static string lblPopup { get { return resourceManager.GetString("lblPopup"); } }
        public static string lblQuerySave { get { return resourceManager.GetString("lblQuerySave"); } }
        public static string msgQuerySaveQuestion { get { return resourceManager.GetString("msgQuerySaveQuestion"); } }
        public static string msgDeleteCacheItem { get { return resourceManager.GetString("msgDeleteCacheItem"); } }
        public static string msgCurrentPasswordEmptyCheck { get { return resourceManager.GetString("msgCurrentPasswordEmptyCheck"); } }
        public static string msgNewPasswordEmptyCheck { get { return resourceManager.GetString("msgNewPasswordEmptyCheck"); } }
        public static string msgConfirmPasswordEmptyCheck { get { return resourceManager.GetString("msgConfirmPasswordEmptyCheck"); } }
        public static string msgNewPasswordCheck { get { return resourceManager.GetString("msgNewPasswordCheck"); } }
        public static string msgConfirmPasswordCheck { get { return resourceManager.GetString("msgConfirmPasswordCheck"); } }
        public static string msgQuitMessage { get { return resourceManager.GetString("msgQuitMessage"); } }
        public static string msgAlreadyRegistered { get { return resourceManager.GetString("msgAlreadyRegistered"); } }
        public static string msgIDCheck { get { return resourceManager.GetString("msgIDCheck"); } }
        public static string msgPasswordCheck { get { return resourceManager.GetString("msgPasswordCheck"); } }
        public static string msgIDCheckResult { get { return resourceManager.GetString("msgIDCheckResult"); } }
        public static string msgPasswordCheckResult { get { return resourceManager.GetString("msgPasswordCheckResult"); } }
        public static string msgNoPermission { get { return resourceManager.GetString("msgNoPermission"); } }
        public static string msgPortalTabLimit { get { return resourceManager.GetString("msgPortalTabLimit"); } }
        public static string lblAddTab { get { return resourceManager.GetString("lblAddTab"); } }
        public static string msgInitMessage { get { return resourceManager.GetString("msgInitMessage"); } }
        public static string lblCustom { get { return resourceManager.GetString("lblCustom"); } }
        public static string msgCalculating { get { return resourceManager.GetString("msgCalculating"); } }
        /// <summary>
        /// This key and the next are separate entries with no shared lookup. Each needs its own
        /// entry in every table.
        /// </summary>
        public static string SaveError0Byte { get { return resourceManager.GetString("SaveError0Byte"); } }
        public static string SaveErrorDataSet0 { get { return resourceManager.GetString("SaveErrorDataSet0"); } }
        /// <summary>
        /// The category and activity keys form one group. Adding an activity type means adding a
        /// property here and an entry in every resource table, or that language shows blank text.
        /// </summary>
        public static string CategoryFlow { get { return resourceManager.GetString("CategoryFlow"); } }
        /// <summary>
        /// Category keys carry no prefix of the lbl or msg kind. The getter passes "CategoryExcel"
        /// unchanged, and with "ko" active it reads the Korean table, the one with no suffix.
        /// </summary>
        public static string CategoryExcel { get { return resourceManager.GetString("CategoryExcel"); } }
        public static string CategoryActivity { get { return resourceManager.GetString("CategoryActivity"); } }
        public static string CategoryStat { get { return resourceManager.GetString("CategoryStat"); } }
        public static string CategoryMining { get { return resourceManager.GetString("CategoryMining"); } }
        public static string ActAssign { get { return resourceManager.GetString("ActAssign"); } }
        public static string ActIf { get { return resourceManager.GetString("ActIf"); } }
        public static string ActClear { get { return resourceManager.GetString("ActClear"); } }
        public static string ActSaveData { get { return resourceManager.GetString("ActSaveData"); } }
        public static string ActCopyPaste { get { return resourceManager.GetString("ActCopyPaste"); } }
        public static string ActHideRowCol { get { return resourceManager.GetString("ActHideRowCol"); } }
        public static string ActSheetActivate { get { return resourceManager.GetString("ActSheetActivate"); } }
        public static string ActMessageBox { get { return resourceManager.GetString("ActMessageBox"); } }
        public static string ActRefreshData { get { return resourceManager.GetString("ActRefreshData"); } }
        public static string ActCallMacro { get { return resourceManager.GetString("ActCallMacro"); } }
        public static string ActReportOpen { get { return resourceManager.GetString("ActReportOpen"); } }
        public static string ActShowHideCondition { get { return resourceManager.GetString("ActShowHideCondition"); } }
        public static string ActInvokeXAPI { get { return resourceManager.GetString("ActInvokeXAPI"); } }
        public static string ActPivotFieldValue { get { return resourceManager.GetString("ActPivotFieldValue"); } }
        public static string ActRange { get { return resourceManager.GetString("ActRange"); } }
        public static string ActControlProperty { get { return resourceManager.GetString("ActControlProperty"); } }
        public static string ActInvokeWebService { get { return resourceManager.GetString("ActInvokeWebService"); } }
        /// <summary>
        /// The lower-case i in ActiSequence is part of the key. Under the default case-sensitive
        /// matching, GetString("ActISequence") would not find it.
        /// </summary>
        public static string ActiSequence { get { return resourceManager.GetString("ActiSequence"); } }
        public static string lblSelectPivotField { get { return resourceManager.GetString("lblSelectPivotField"); } }

        /// <summary>
        /// Keys in this group have no prefix. The property name still has to equal the key exactly.
        /// </summary>
        public static string CreateVariable { get { return resourceManager.GetString("CreateVariable"); } }
        /// <summary>
        /// VariableName and VariableValue have no prefix. After SetLanguage("pt") both come from
        /// the _pt table, and either one reads null if just that key is missing there.
        /// </summary>
        public static string VariableName { get { return resourceManager.GetString("VariableName"); } }
        public static string VariableValue { get { return resourceManager.GetString("VariableValue"); } }
        public static string PopupSizeSet { get { return resourceManager.GetString("PopupSizeSet"); } }
        public static string InputCelAddress { get { return resourceManager.GetString("InputCelAddress"); } }
        public static string UseSplitter { get { return resourceManager.GetString("UseSplitter"); } }
        public static string SelectDataSet { get { return resourceManager.GetString("SelectDataSet"); } }
        public static string InputExpression { get { return resourceManager.GetString("InputExpression"); } }
        public static string DropActivityHere { get { return resourceManager.GetString("DropActivityHere"); } }
        public static string SelectPivotFieldName { get { return resourceManager.GetString("SelectPivotFieldName"); } }
        public static string lblBaseCell { get { return resourceManager.GetString("lblBaseCell"); } }
        public static string InputMessage { get { return resourceManager.GetString("InputMessage"); } }
        /// <summary>
        /// SizePopup and PopupSizeSet use the same words in a different order. GetString compares
        /// the full characters in order, so they are two unrelated keys.
        /// </summary>
        public static string SizePopup { get { return resourceManager.GetString("SizePopup"); } }
        public static string FullScreen { get { return resourceManager.GetString("FullScreen"); } }
        public static string InputVariableValue { get { return resourceManager.GetString("InputVariableValue"); } }
        public static string UseProgress { get { return resourceManager.GetString("UseProgress"); } }
        public static string ValidDataSet { get { return resourceManager.GetString("ValidDataSet"); } }
        public static string OpenRefresh { get { return resourceManager.GetString("OpenRefresh"); } }
        public static string InputURL { get { return resourceManager.GetString("InputURL"); } }
        public static string ConvertToTable { get { return resourceManager.GetString("ConvertToTable"); } }
        public static string lblExpandCurrentRegion { get { return resourceManager.GetString("lblExpandCurrentRegion"); } }
        public static string ValidXLSaveData { get { return resourceManager.GetString("ValidXLSaveData"); } }
        /// <summary>
        /// SeqConditionTrue and lblConditionTrue are two entries. The Seq key and the lbl key can
        /// be translated differently in the same table.
        /// </summary>
        public static string SeqConditionTrue { get { return resourceManager.GetString("SeqConditionTrue"); } }
        public static string SeqConditionElse { get { return resourceManager.GetString("SeqConditionElse"); } }
        public static string lblInputFormula { get { return resourceManager.GetString("lblInputFormula"); } }
        public static string ConditionTipText { get { return resourceManager.GetString("ConditionTipText"); } }
        public static string ConditionResult { get { return resourceManager.GetString("ConditionResult"); } }
        public static string InvalidDropActivity { get { return resourceManager.GetString("InvalidDropActivity"); } }
        public static string InvalidSelectedTarget { get { return resourceManager.GetString("InvalidSelectedTarget"); } }
        public static string lblConditionTrue { get { return resourceManager.GetString("lblConditionTrue"); } }
        public static string lblConditionFalse { get { return resourceManager.GetString("lblConditionFalse"); } }
        public static string CopyFormula { get { return resourceManager.GetString("CopyFormula"); } }
        public static string CopyOnlyContent { get { return resourceManager.GetString("CopyOnlyContent"); } }
        public static string CopyNote { get { return resourceManager.GetString("CopyNote"); } }
        public static string CopyValidation { get { return resourceManager.GetString("CopyValidation"); } }
        public static string CopyColumWidth { get { return resourceManager.GetString("CopyColumWidth"); } }
        public static string CopyShiftRC { get { return resourceManager.GetString("CopyShiftRC"); } }
        public static string NotSupportActivity { get { return resourceManager.GetString("NotSupportActivity"); } }

        /// <summary>
        /// msgDefineNameRegisterComplete and msgDefineNameRegisterQuestion share a long stem but
        /// are matched as whole keys, so each needs its own entry.
        /// </summary>
        public static string msgDefineNameRegisterComplete { get { return resourceManager.GetString("msgDefineNameRegisterComplete"); } }
        public static string msgDefineNameRegisterQuestion { get { return resourceManager.GetString("msgDefineNameRegisterQuestion"); } }
        public static string lblLimitWorkbook { get { return resourceManager.GetString("lblLimitWorkbook"); } }
        public static string lblBackupCreate { get { return resourceManager.GetString("lblBackupCreate"); } }
        /// <summary>
        /// lblNameDefineTitle puts "NameDefine" in a different order from the msgDefineName keys
        /// above. A text search for one word order will not find the other.
        /// </summary>
        public static string lblNameDefineTitle { get { return resourceManager.GetString("lblNameDefineTitle"); } }
        public static string msgNameDefineAddQuestionMessage { get { return resourceManager.GetString("msgNameDefineAddQuestionMessage"); } }
        public static string lblFlow { get { return resourceManager.GetString("lblFlow"); } }
        /// <summary>
        /// The key is lower case, and the lookup is case-sensitive, so the tables must use the same
        /// case.
        /// </summary>
        public static string ormore { get { return resourceManager.GetString("ormore"); } }
        public static string lblSaveTemplate { get { return resourceManager.GetString("lblSaveTemplate"); } }
        public static string lblOpenTemplate { get { return resourceManager.GetString("lblOpenTemplate"); } }
        public static string msgKeyWordLimit { get { return resourceManager.GetString("msgKeyWordLimit"); } }
        /// <summary>
        /// lblMin and lblMax are short keys, looked up the same way as the long ones; the length of
        /// a key makes no difference to the lookup.
        /// </summary>
        public static string lblMin { get { return resourceManager.GetString("lblMin"); } }
        public static string lblMax { get { return resourceManager.GetString("lblMax"); } }
        public static string lblRestore { get { return resourceManager.GetString("lblRestore"); } }
        public static string msgDatasetNameEditMode { get { return resourceManager.GetString("msgDatasetNameEditMode"); } }
        public static string lblAutoBackPath { get { return resourceManager.GetString("lblAutoBackPath"); } }
        public static string lblLabel { get { return resourceManager.GetString("lblLabel"); } }
        public static string lblControl { get { return resourceManager.GetString("lblControl"); } }
        /// <summary>
        /// lblitem is lower case after the prefix, unlike lblLabel or lblControl just above it. The
        /// table entry has to use that exact case.
        /// </summary>
        public static string lblitem { get { return resourceManager.GetString("lblitem"); } }
        public static string lblMultiControl { get { return resourceManager.GetString("lblMultiControl"); } }
        public static string msgVersionCheck { get { return resourceManager.GetString("msgVersionCheck"); } }
        /// <summary>
        /// msgVersionRead and errVersionRead share an ending but have different prefixes. They are
        /// two keys, and the tables carry them as two entries.
        /// </summary>
        public static string msgVersionRead { get { return resourceManager.GetString("msgVersionRead"); } }
        public static string msgUsedAppCheck { get { return resourceManager.GetString("msgUsedAppCheck"); } }
        public static string msgUsedAppQuit { get { return resourceManager.GetString("msgUsedAppQuit"); } }
        public static string msgCancel { get { return resourceManager.GetString("msgCancel"); } }
        public static string msgConfirmUsedAppQuit { get { return resourceManager.GetString("msgConfirmUsedAppQuit"); } }
        public static string msgFileDownload { get { return resourceManager.GetString("msgFileDownload"); } }
        public static string msgFileInstall { get { return resourceManager.GetString("msgFileInstall"); } }
        public static string errVersionRead { get { return resourceManager.GetString("errVersionRead"); } }
        public static string msgComplete { get { return resourceManager.GetString("msgComplete"); } }
        public static string msgClose { get { return resourceManager.GetString("msgClose"); } }
        public static string msgError { get { return resourceManager.GetString("msgError"); } }
        public static string lblDetail { get { return resourceManager.GetString("lblDetail"); } }
        public static string lblUninstall { get { return resourceManager.GetString("lblUninstall"); } }
        public static string msgUninstallConfirm { get { return resourceManager.GetString("msgUninstallConfirm"); } }
        public static string msgUninstalling { get { return resourceManager.GetString("msgUninstalling"); } }
        /// <summary>
        /// msgUninstallConfirm, msgUninstalling and msgUninstalled end differently and are three
        /// whole-key lookups.
        /// </summary>
        public static string msgUninstalled { get { return resourceManager.GetString("msgUninstalled"); } }


        /// <summary>
        /// The numbered "COMMON_" keys have gaps in their sequence. Each key is looked up on its
        /// own, so a missing number has no effect on the others.
        /// </summary>
        public static string COMMON_001 { get { return resourceManager.GetString("COMMON_001"); } }
        /// <summary>
        /// COMMON_001 and COMMON_006 are separate literals. Nothing here counts from one to the
        /// other, so no keys are produced between them.
        /// </summary>
        public static string COMMON_006 { get { return resourceManager.GetString("COMMON_006"); } }
        public static string COMMON_007 { get { return resourceManager.GetString("COMMON_007"); } }
        public static string COMMON_008 { get { return resourceManager.GetString("COMMON_008"); } }
        public static string COMMON_009 { get { return resourceManager.GetString("COMMON_009"); } }
        public static string COMMON_010 { get { return resourceManager.GetString("COMMON_010"); } }
        /// <summary>
        /// COMMON_010_01 is its own key, not a sub-entry of COMMON_010. GetString matches the full
        /// string, so the _01 suffix does not make it fall back to COMMON_010 when it is missing.
        /// </summary>
        public static string COMMON_010_01 { get { return resourceManager.GetString("COMMON_010_01"); } }
        public static string COMMON_011 { get { return resourceManager.GetString("COMMON_011"); } }
        public static string COMMON_011_01 { get { return resourceManager.GetString("COMMON_011_01"); } }
        public static string COMMON_011_02 { get { return resourceManager.GetString("COMMON_011_02"); } }

        public static string COMMON_012 { get { return resourceManager.GetString("COMMON_012"); } }
        public static string COMMON_013 { get { return resourceManager.GetString("COMMON_013"); } }
        public static string COMMON_014 { get { return resourceManager.GetString("COMMON_014"); } }
        public static string COMMON_015 { get { return resourceManager.GetString("COMMON_015"); } }
        public static string COMMON_016 { get { return resourceManager.GetString("COMMON_016"); } }
        public static string COMMON_017 { get { return resourceManager.GetString("COMMON_017"); } }
        public static string COMMON_018 { get { return resourceManager.GetString("COMMON_018"); } }
        public static string COMMON_019 { get { return resourceManager.GetString("COMMON_019"); } }
        /// <summary>
        /// The key stem "COMMON_MEMU_" is matched literally. A new entry in this family has to use
        /// the same stem, or it will not be found.
        /// </summary>
        public static string COMMON_MEMU_001 { get { return resourceManager.GetString("COMMON_MEMU_001"); } }
        public static string COMMON_MEMU_001_02 { get { return resourceManager.GetString("COMMON_MEMU_001_02"); } }
        public static string COMMON_MEMU_001_04 { get { return resourceManager.GetString("COMMON_MEMU_001_04"); } }
        public static string COMMON_MEMU_002 { get { return resourceManager.GetString("COMMON_MEMU_002"); } }
        public static string COMMON_MEMU_003 { get { return resourceManager.GetString("COMMON_MEMU_003"); } }
        public static string COMMON_MEMU_004 { get { return resourceManager.GetString("COMMON_MEMU_004"); } }
        public static string COMMON_MEMU_005 { get { return resourceManager.GetString("COMMON_MEMU_005"); } }
        public static string COMMON_MEMU_006 { get { return resourceManager.GetString("COMMON_MEMU_006"); } }
        public static string COMMON_MEMU_007 { get { return resourceManager.GetString("COMMON_MEMU_007"); } }
        public static string COMMON_MEMU_008 { get { return resourceManager.GetString("COMMON_MEMU_008"); } }
        public static string COMMON_MEMU_009 { get { return resourceManager.GetString("COMMON_MEMU_009"); } }
        public static string COMMON_MEMU_010 { get { return resourceManager.GetString("COMMON_MEMU_010"); } }
        public static string COMMON_MEMU_011 { get { return resourceManager.GetString("COMMON_MEMU_011"); } }
        /// <summary>
        /// Suffix widths differ between families: COMMON_MEMU_011_2 has one digit after the last
        /// underscore, while COMMON_011_02 has two. Code that built these keys from numbers would
        /// need the exact width for each one.
        /// </summary>
        public static string COMMON_MEMU_011_2 { get { return resourceManager.GetString("COMMON_MEMU_011_2"); } }
        public static string COMMON_MEMU_012 { get { return resourceManager.GetString("COMMON_MEMU_012"); } }

        /// <summary>
        /// The "TITLE_" and "MSG_" numbered keys are opaque identifiers. The text each one holds is
        /// defined only in the resource tables.
        /// </summary>
        public static string TITLE_MATRIX_01 { get { return resourceManager.GetString("TITLE_MATRIX_01"); } }
        public static string TITLE_MATRIX_02 { get { return resourceManager.GetString("TITLE_MATRIX_02"); } }
        public static string TITLE_MATRIX_03 { get { return resourceManager.GetString("TITLE_MATRIX_03"); } }
        public static string TITLE_MATRIX_04 { get { return resourceManager.GetString("TITLE_MATRIX_04"); } }
        public static string TITLE_MATRIX_05 { get { return resourceManager.GetString("TITLE_MATRIX_05"); } }
        public static string TITLE_MATRIX_06 { get { return resourceManager.GetString("TITLE_MATRIX_06"); } }
        public static string TITLE_MATRIX_07 { get { return resourceManager.GetString("TITLE_MATRIX_07"); } }
        /// <summary>
        /// The key stem "CLINET" must match the tables exactly. Keys spelled any other way are
        /// different keys.
        /// </summary>
        public static string TITLE_CLINET_OP_01 { get { return resourceManager.GetString("TITLE_CLINET_OP_01"); } }
        /// <summary>
        /// TITLE_MATRIX_05_1 sits among the CLINET keys but reads its own entry. It is not a
        /// variant that falls back to TITLE_MATRIX_05.
        /// </summary>
        public static string TITLE_MATRIX_05_1 { get { return resourceManager.GetString("TITLE_MATRIX_05_1"); } }
        public static string TITLE_CLINET_OP_02 { get { return resourceManager.GetString("TITLE_CLINET_OP_02"); } }
        public static string TITLE_CLINET_OP_03 { get { return resourceManager.GetString("TITLE_CLINET_OP_03"); } }
        public static string TITLE_CLINET_INFO_01 { get { return resourceManager.GetString("TITLE_CLINET_INFO_01"); } }
        public static string TITLE_CLINET_INFO_01_01 { get { return resourceManager.GetString("TITLE_CLINET_INFO_01_01"); } }
        public static string TITLE_CLINET_INFO_02 { get { return resourceManager.GetString("TITLE_CLINET_INFO_02"); } }
        public static string TITLE_CLINET_INFO_03 { get { return resourceManager.GetString("TITLE_CLINET_INFO_03"); } }
        public static string TITLE_CLINET_INFO_04 { get { return resourceManager.GetString("TITLE_CLINET_INFO_04"); } }
        public static string TITLE_CLINET_INFO_05 { get { return resourceManager.GetString("TITLE_CLINET_INFO_05"); } }
        public static string TITLE_CLINET_INFO_06 { get { return resourceManager.GetString("TITLE_CLINET_INFO_06"); } }
        public static string TITLE_CLINET_OP_04 { get { return resourceManager.GetString("TITLE_CLINET_OP_04"); } }
        public static string TITLE_CLINET_INFO_07 { get { return resourceManager.GetString("TITLE_CLINET_INFO_07"); } }
        /// <summary>
        /// TITLE_BROWSER_01 and TITLE_BROWSER_02 are read from the active table like the other
        /// keys. With "tw" active they come from the _tw table, not from the _ch one.
        /// </summary>
        public static string TITLE_BROWSER_01 { get { return resourceManager.GetString("TITLE_BROWSER_01"); } }
        public static string TITLE_BROWSER_02 { get { return resourceManager.GetString("TITLE_BROWSER_02"); } }

        /// <summary>
        /// MSG_START_01 has one number part, and MSG_START_02_01 has two. The numbering differs
        /// within one family, so these keys have to be copied exactly rather than built from a
        /// pattern.
        /// </summary>
        public static string MSG_START_01 { get { return resourceManager.GetString("MSG_START_01"); } }
        public static string TITLE_START_02 { get { return resourceManager.GetString("TITLE_START_02"); } }
        public static string TITLE_END_01 { get { return resourceManager.GetString("TITLE_END_01"); } }
        public static string TITLE_END_01_01 { get { return resourceManager.GetString("TITLE_END_01_01"); } }
        public static string MSG_START_02_01 { get { return resourceManager.GetString("MSG_START_02_01"); } }
        public static string MSG_END_01_01 { get { return resourceManager.GetString("MSG_END_01_01"); } }
        public static string MSG_MATRIX_01_01 { get { return resourceManager.GetString("MSG_MATRIX_01_01"); } }
        public static string MSG_MATRIX_01_02 { get { return resourceManager.GetString("MSG_MATRIX_01_02"); } }
        public static string MSG_MATRIX_02_01 { get { return resourceManager.GetString("MSG_MATRIX_02_01"); } }
        public static string MSG_MATRIX_02_02 { get { return resourceManager.GetString("MSG_MATRIX_02_02"); } }
        public static string MSG_MATRIX_02_03 { get { return resourceManager.GetString("MSG_MATRIX_02_03"); } }
        public static string MSG_MATRIX_02_04 { get { return resourceManager.GetString("MSG_MATRIX_02_04"); } }
        public static string MSG_MATRIX_02_05 { get { return resourceManager.GetString("MSG_MATRIX_02_05"); } }
        public static string MSG_MATRIX_02_06 { get { return resourceManager.GetString("MSG_MATRIX_02_06"); } }
        public static string MSG_MATRIX_02_07 { get { return resourceManager.GetString("MSG_MATRIX_02_07"); } }
        public static string MSG_MATRIX_02_08 { get { return resourceManager.GetString("MSG_MATRIX_02_08"); } }
        public static string MSG_MATRIX_03_01 { get { return resourceManager.GetString("MSG_MATRIX_03_01"); } }
        public static string MSG_MATRIX_03_02 { get { return resourceManager.GetString("MSG_MATRIX_03_02"); } }
        public static string MSG_MATRIX_03_03 { get { return resourceManager.GetString("MSG_MATRIX_03_03"); } }
        public static string MSG_MATRIX_03_04 { get { return resourceManager.GetString("MSG_MATRIX_03_04"); } }
        public static string MSG_MATRIX_03_05 { get { return resourceManager.GetString("MSG_MATRIX_03_05"); } }
        public static string MSG_MATRIX_03_06 { get { return resourceManager.GetString("MSG_MATRIX_03_06"); } }
        public static string MSG_MATRIX_04_01 { get { return resourceManager.GetString("MSG_MATRIX_04_01"); } }
        public static string MSG_MATRIX_04_02 { get { return resourceManager.GetString("MSG_MATRIX_04_02"); } }
        public static string MSG_MATRIX_04_03 { get { return resourceManager.GetString("MSG_MATRIX_04_03"); } }
        public static string MSG_MATRIX_06_01 { get { return resourceManager.GetString("MSG_MATRIX_06_01"); } }
        /// <summary>
        /// The MSG_ keys spell CLIENT, while the TITLE_ keys above spell CLINET. The two stems are
        /// different strings, so a search or rename across both families has to match each spelling
        /// separately.
        /// </summary>
        public static string MSG_CLIENT_OP_01_01 { get { return resourceManager.GetString("MSG_CLIENT_OP_01_01"); } }
        public static string MSG_CLIENT_OP_01_02 { get { return resourceManager.GetString("MSG_CLIENT_OP_01_02"); } }
        public static string MSG_CLIENT_OP_01_03 { get { return resourceManager.GetString("MSG_CLIENT_OP_01_03"); } }
        public static string MSG_CLIENT_OP_01_04 { get { return resourceManager.GetString("MSG_CLIENT_OP_01_04"); } }
        public static string MSG_CLIENT_OP_01_05 { get { return resourceManager.GetString("MSG_CLIENT_OP_01_05"); } }
        public static string MSG_CLIENT_OP_01_06 { get { return resourceManager.GetString("MSG_CLIENT_OP_01_06"); } }
        public static string MSG_CLIENT_OP_01_07 { get { return resourceManager.GetString("MSG_CLIENT_OP_01_07"); } }
        public static string MSG_CLIENT_OP_01_08 { get { return resourceManager.GetString("MSG_CLIENT_OP_01_08"); } }
        public static string MSG_CLIENT_OP_01_09 { get { return resourceManager.GetString("MSG_CLIENT_OP_01_09"); } }
        public static string MSG_CLIENT_OP_01_10 { get { return resourceManager.GetString("MSG_CLIENT_OP_01_10"); } }
        public static string MSG_CLIENT_OP_01_11 { get { return resourceManager.GetString("MSG_CLIENT_OP_01_11"); } }
        public static string MSG_CLIENT_OP_01_12 { get { return resourceManager.GetString("MSG_CLIENT_OP_01_12"); } }
        public static string MSG_CLIENT_OP_01_13 { get { return resourceManager.GetString("MSG_CLIENT_OP_01_13"); } }
        public static string MSG_CLIENT_OP_01_14 { get { return resourceManager.GetString("MSG_CLIENT_OP_01_14"); } }
        public static string MSG_CLIENT_OP_01_15 { get { return resourceManager.GetString("MSG_CLIENT_OP_01_15"); } }
        public static string MSG_MATRIX_05_01 { get { return resourceManager.GetString("MSG_MATRIX_05_01"); } }
        public static string MSG_MATRIX_05_02 { get { return resourceManager.GetString("MSG_MATRIX_05_02"); } }
        public static string MSG_MATRIX_05_03 { get { return resourceManager.GetString("MSG_MATRIX_05_03"); } }
        public static string MSG_MATRIX_05_04 { get { return resourceManager.GetString("MSG_MATRIX_05_04"); } }
        public static string MSG_MATRIX_05_05 { get { return resourceManager.GetString("MSG_MATRIX_05_05"); } }
        public static string MSG_MATRIX_05_06 { get { return resourceManager.GetString("MSG_MATRIX_05_06"); } }
        public static string MSG_MATRIX_05_07 { get { return resourceManager.GetString("MSG_MATRIX_05_07"); } }
        public static string MSG_MATRIX_05_08 { get { return resourceManager.GetString("MSG_MATRIX_05_08"); } }
        public static string MSG_MATRIX_05_09 { get { return resourceManager.GetString("MSG_MATRIX_05_09"); } }
        /// <summary>
        /// Two-digit numbering keeps MSG_MATRIX_05_10 apart from a key like MSG_MATRIX_05_1. The
        /// full string decides the match, so "_10" and "_1" do not stand in for each other.
        /// </summary>
        public static string MSG_MATRIX_05_10 { get { return resourceManager.GetString("MSG_MATRIX_05_10"); } }
        public static string MSG_CLIENT_OP_02_01 { get { return resourceManager.GetString("MSG_CLIENT_OP_02_01"); } }
        public static string MSG_CLIENT_OP_02_02 { get { return resourceManager.GetString("MSG_CLIENT_OP_02_02"); } }
        public static string MSG_CLIENT_OP_02_03 { get { return resourceManager.GetString("MSG_CLIENT_OP_02_03"); } }
        public static string MSG_CLIENT_OP_02_04 { get { return resourceManager.GetString("MSG_CLIENT_OP_02_04"); } }
        public static string MSG_CLIENT_OP_02_05 { get { return resourceManager.GetString("MSG_CLIENT_OP_02_05"); } }
        public static string MSG_CLIENT_OP_02_06 { get { return resourceManager.GetString("MSG_CLIENT_OP_02_06"); } }
        public static string MSG_CLIENT_OP_03_01 { get { return resourceManager.GetString("MSG_CLIENT_OP_03_01"); } }
        public static string MSG_CLIENT_INFO_01_01 { get { return resourceManager.GetString("MSG_CLIENT_INFO_01_01"); } }
        public static string MSG_CLIENT_INFO_01_02 { get { return resourceManager.GetString("MSG_CLIENT_INFO_01_02"); } }
        public static string MSG_CLIENT_INFO_01_03 { get { return resourceManager.GetString("MSG_CLIENT_INFO_01_03"); } }
        public static string MSG_CLIENT_INFO_02_01 { get { return resourceManager.GetString("MSG_CLIENT_INFO_02_01"); } }
        public static string MSG_CLIENT_INFO_02_02 { get { return resourceManager.GetString("MSG_CLIENT_INFO_02_02"); } }
        public static string MSG_CLIENT_INFO_02_03 { get { return resourceManager.GetString("MSG_CLIENT_INFO_02_03"); } }
        /// <summary>
        /// The order of properties here does not matter; entries are matched by key, not by
        /// position.
        /// </summary>
        public static string MSG_CLIENT_INFO_02_05 { get { return resourceManager.GetString("MSG_CLIENT_INFO_02_05"); } }
        public static string MSG_CLIENT_INFO_02_06 { get { return resourceManager.GetString("MSG_CLIENT_INFO_02_06"); } }
        public static string MSG_CLIENT_INFO_02_04 { get { return resourceManager.GetString("MSG_CLIENT_INFO_02_04"); } }
        public static string MSG_CLIENT_INFO_03_01 { get { return resourceManager.GetString("MSG_CLIENT_INFO_03_01"); } }
        public static string MSG_CLIENT_INFO_03_02 { get { return resourceManager.GetString("MSG_CLIENT_INFO_03_02"); } }
        public static string MSG_CLIENT_INFO_03_03 { get { return resourceManager.GetString("MSG_CLIENT_INFO_03_03"); } }
        public static string MSG_CLIENT_INFO_03_04 { get { return resourceManager.GetString("MSG_CLIENT_INFO_03_04"); } }
        public static string MSG_CLIENT_INFO_03_05 { get { return resourceManager.GetString("MSG_CLIENT_INFO_03_05"); } }
        public static string MSG_CLIENT_INFO_03_06 { get { return resourceManager.GetString("MSG_CLIENT_INFO_03_06"); } }
        public static string MSG_CLIENT_INFO_04_01 { get { return resourceManager.GetString("MSG_CLIENT_INFO_04_01"); } }
        public static string MSG_CLIENT_INFO_04_02 { get { return resourceManager.GetString("MSG_CLIENT_INFO_04_02"); } }
        public static string MSG_CLIENT_INFO_04_03 { get { return resourceManager.GetString("MSG_CLIENT_INFO_04_03"); } }
        public static string MSG_CLIENT_INFO_04_04 { get { return resourceManager.GetString("MSG_CLIENT_INFO_04_04"); } }
        public static string MSG_CLIENT_INFO_04_05 { get { return resourceManager.GetString("MSG_CLIENT_INFO_04_05"); } }
        public static string MSG_CLIENT_INFO_04_06 { get { return resourceManager.GetString("MSG_CLIENT_INFO_04_06"); } }
        public static string MSG_CLIENT_INFO_04_07 { get { return resourceManager.GetString("MSG_CLIENT_INFO_04_07"); } }
        public static string MSG_CLIENT_INFO_04_08 { get { return resourceManager.GetString("MSG_CLIENT_INFO_04_08"); } }
        public static string MSG_CLIENT_INFO_04_09 { get { return resourceManager.GetString("MSG_CLIENT_INFO_04_09"); } }
        public static string MSG_CLIENT_INFO_04_10 { get { return resourceManager.GetString("MSG_CLIENT_INFO_04_10"); } }
        public static string MSG_CLIENT_INFO_04_11 { get { return resourceManager.GetString("MSG_CLIENT_INFO_04_11"); } }
        public static string MSG_CLIENT_INFO_04_12 { get { return resourceManager.GetString("MSG_CLIENT_INFO_04_12"); } }
        public static string MSG_CLIENT_INFO_04_13 { get { return resourceManager.GetString("MSG_CLIENT_INFO_04_13"); } }
        public static string MSG_CLIENT_INFO_05_01 { get { return resourceManager.GetString("MSG_CLIENT_INFO_05_01"); } }
        public static string MSG_CLIENT_INFO_05_02 { get { return resourceManager.GetString("MSG_CLIENT_INFO_05_02"); } }
        public static string MSG_CLIENT_INFO_06_01 { get { return resourceManager.GetString("MSG_CLIENT_INFO_06_01"); } }
        public static string MSG_CLIENT_INFO_06_02 { get { return resourceManager.GetString("MSG_CLIENT_INFO_06_02"); } }
        /// <summary>
        /// MSG_CLIENT_OP_04_01 and TITLE_CLINET_OP_04 share their numbers but not their stems.
        /// Matching numbers do not link the entries.
        /// </summary>
        public static string MSG_CLIENT_OP_04_01 { get { return resourceManager.GetString("MSG_CLIENT_OP_04_01"); } }
        public static string MSG_CLIENT_OP_04_02 { get { return resourceManager.GetString("MSG_CLIENT_OP_04_02"); } }
        public static string MSG_CLIENT_OP_04_03 { get { return resourceManager.GetString("MSG_CLIENT_OP_04_03"); } }
        public static string MSG_CLIENT_OP_04_04 { get { return resourceManager.GetString("MSG_CLIENT_OP_04_04"); } }
        public static string MSG_CLIENT_OP_04_05 { get { return resourceManager.GetString("MSG_CLIENT_OP_04_05"); } }
        public static string MSG_CLIENT_OP_05_01 { get { return resourceManager.GetString("MSG_CLIENT_OP_05_01"); } }
        public static string MSG_CLIENT_OP_05_02 { get { return resourceManager.GetString("MSG_CLIENT_OP_05_02"); } }
        public static string MSG_CLIENT_OP_05_03 { get { return resourceManager.GetString("MSG_CLIENT_OP_05_03"); } }
        public static string MSG_CLIENT_OP_05_04 { get { return resourceManager.GetString("MSG_CLIENT_OP_05_04"); } }
        /// <summary>
        /// MSG_VIEWER_01_01 and the VIEWER keys after it are read from the same active manager as
        /// the rest. There is no separate table for each prefix.
        /// </summary>
        public static string MSG_VIEWER_01_01 { get { return resourceManager.GetString("MSG_VIEWER_01_01"); } }
        public static string MSG_VIEWER_01_02 { get { return resourceManager.GetString("MSG_VIEWER_01_02"); } }
        public static string MSG_VIEWER_01_03 { get { return resourceManager.GetString("MSG_VIEWER_01_03"); } }
        public static string MSG_VIEWER_01_04 { get { return resourceManager.GetString("MSG_VIEWER_01_04"); } }
        public static string MSG_VIEWER_01_05 { get { return resourceManager.GetString("MSG_VIEWER_01_05"); } }
        public static string TITLE_MATRIX_08 { get { return resourceManager.GetString("TITLE_MATRIX_08"); } }
        public static string TITLE_CLINET_INFO_08 { get { return resourceManager.GetString("TITLE_CLINET_INFO_08"); } }
        /// <summary>
        /// The key is used exactly as written, like the other "CLINET" keys.
        /// </summary>
        public static string MSG_RECOVER_CLINET_INFO_08_01 { get { return resourceManager.GetString("MSG_RECOVER_CLINET_INFO_08_01"); } }
        public static string MSG_RECOVER_CLINET_INFO_08_02 { get { return resourceManager.GetString("MSG_RECOVER_CLINET_INFO_08_02"); } }
        /// <summary>
        /// COMMON_SCRIPT_01 is fetched as plain text like the others. This getter does not run or
        /// parse what it returns.
        /// </summary>
        public static string COMMON_SCRIPT_01 { get { return resourceManager.GetString("COMMON_SCRIPT_01"); } }
        public static string COMMON_020 { get { return resourceManager.GetString("COMMON_020"); } }
        public static string COMMON_021 { get { return resourceManager.GetString("COMMON_021"); } }
        public static string COMMON_MEMU_014 { get { return resourceManager.GetString("COMMON_MEMU_014"); } }
        public static string COMMON_MEMU_014_01 { get { return resourceManager.GetString("COMMON_MEMU_014_01"); } }
        /// <summary>
        /// MSG_COMMON_MEMU_014_01 and COMMON_MEMU_014_01 differ only in the MSG_ prefix and are two
        /// entries. GetString does not strip prefixes, so one does not supply the other.
        /// </summary>
        public static string MSG_COMMON_MEMU_014_01 { get { return resourceManager.GetString("MSG_COMMON_MEMU_014_01"); } }
        public static string MSG_COMMON_MEMU_014_02 { get { return resourceManager.GetString("MSG_COMMON_MEMU_014_02"); } }
        public static string COMMON_MEMU_015 { get { return resourceManager.GetString("COMMON_MEMU_015"); } }
        public static string COMMON_MEMU_015_1 { get { return resourceManager.GetString("COMMON_MEMU_015_1"); } }
        public static string COMMON_MEMU_016 { get { return resourceManager.GetString("COMMON_MEMU_016"); } }
        public static string COMMON_MEMU_017 { get { return resourceManager.GetString("COMMON_MEMU_017"); } }
        public static string COMMON_MEMU_018 { get { return resourceManager.GetString("COMMON_MEMU_018"); } }
        public static string COMMON_MEMU_019 { get { return resourceManager.GetString("COMMON_MEMU_019"); } }
        public static string COMMON_MEMU_020 { get { return resourceManager.GetString("COMMON_MEMU_020"); } }
        public static string COMMON_MEMU_022 { get { return resourceManager.GetString("COMMON_MEMU_022"); } }

        /// <summary>
        /// MSG_COMMON_99 and MSG_COMMON_100 are not zero-padded. Sorted as strings,
        /// "MSG_COMMON_100" comes before "MSG_COMMON_99". That order matters to tools that list
        /// keys, not to this lookup.
        /// </summary>
        public static string MSG_COMMON_99 { get { return resourceManager.GetString("MSG_COMMON_99"); } }
        public static string MSG_COMMON_100 { get { return resourceManager.GetString("MSG_COMMON_100"); } }
        public static string MSG_REMOVE_01 { get { return resourceManager.GetString("MSG_REMOVE_01"); } }

        /// <summary>
        /// The "MSG_EXCEL_DETAIL_" keys include suffixed variants such as "_05_1" and "_11_01".
        /// Each variant is its own entry.
        /// </summary>
        public static string MSG_EXCEL_DETAIL_01 { get { return resourceManager.GetString("MSG_EXCEL_DETAIL_01"); } }
        public static string MSG_EXCEL_DETAIL_02 { get { return resourceManager.GetString("MSG_EXCEL_DETAIL_02"); } }
        public static string MSG_EXCEL_DETAIL_03 { get { return resourceManager.GetString("MSG_EXCEL_DETAIL_03"); } }
        public static string MSG_EXCEL_DETAIL_04 { get { return resourceManager.GetString("MSG_EXCEL_DETAIL_04"); } }
        public static string MSG_EXCEL_DETAIL_05 { get { return resourceManager.GetString("MSG_EXCEL_DETAIL_05"); } }
        public static string MSG_EXCEL_DETAIL_05_1 { get { return resourceManager.GetString("MSG_EXCEL_DETAIL_05_1"); } }
        public static string MSG_EXCEL_DETAIL_06 { get { return resourceManager.GetString("MSG_EXCEL_DETAIL_06"); } }
        public static string MSG_EXCEL_DETAIL_07 { get { return resourceManager.GetString("MSG_EXCEL_DETAIL_07"); } }
        public static string MSG_EXCEL_DETAIL_08 { get { return resourceManager.GetString("MSG_EXCEL_DETAIL_08"); } }
        public static string MSG_EXCEL_DETAIL_09 { get { return resourceManager.GetString("MSG_EXCEL_DETAIL_09"); } }
        public static string MSG_EXCEL_DETAIL_10 { get { return resourceManager.GetString("MSG_EXCEL_DETAIL_10"); } }
        public static string MSG_EXCEL_DETAIL_11 { get { return resourceManager.GetString("MSG_EXCEL_DETAIL_11"); } }
        public static string MSG_EXCEL_DETAIL_11_01 { get { return resourceManager.GetString("MSG_EXCEL_DETAIL_11_01"); } }
        public static string MSG_EXCEL_DETAIL_11_02 { get { return resourceManager.GetString("MSG_EXCEL_DETAIL_11_02"); } }

        public static string msgReportExcuteQuestion { get { return resourceManager.GetString("msgReportExcuteQuestion"); } }
        /// <summary>
        /// lblQueryMonitor and qectxQueryMonitor end the same way but differ in prefix, so they are
        /// two separate entries.
        /// </summary>
        public static string lblQueryMonitor { get { return resourceManager.GetString("lblQueryMonitor"); } }
        /// <summary>
        /// This getter does not follow the one-key-per-name rule; it passes a fixed key string that
        /// differs from its name. Check what GetString returns for that key before relying on this
        /// property.
        /// </summary>
        public static string NoError { get { return resourceManager.GetString(""); } }

        public static string lblStartScreenRemove { get { return resourceManager.GetString("lblStartScreenRemove"); } }

        /// <summary>
        /// msgDataSetLimit has an upper-case S, unlike msgNoDataset or lblDataset. Keys that differ
        /// only in case are distinct under case-sensitive matching.
        /// </summary>
        public static string msgDataSetLimit { get { return resourceManager.GetString("msgDataSetLimit"); } }
        /// <summary>
        /// Placed here, apart from the other "Menu_" keys. Position has no effect on lookup.
        /// </summary>
        public static string Menu_Redo { get { return resourceManager.GetString("Menu_Redo"); } }

        public static string msgDBSelectedWarning { get { return resourceManager.GetString("msgDBSelectedWarning"); } }
        /// <summary>
        /// lblUIBot and lblButtonUIBot are separate keys. The lblButton entries are a set of their
        /// own and do not reuse the lbl ones.
        /// </summary>
        public static string lblUIBot { get { return resourceManager.GetString("lblUIBot"); } }
        public static string lblControlAdd { get { return resourceManager.GetString("lblControlAdd"); } }
        public static string lblButtonNew { get { return resourceManager.GetString("lblButtonNew"); } }
        /// <summary>
        /// lblButtonOpen and lblFileOpen are separate lookups. A table that translates one leaves
        /// the other unchanged.
        /// </summary>
        public static string lblButtonOpen { get { return resourceManager.GetString("lblButtonOpen"); } }
        public static string lblButtonSave { get { return resourceManager.GetString("lblButtonSave"); } }
        public static string lblButtonSaveAs { get { return resourceManager.GetString("lblButtonSaveAs"); } }

        public static string lblButtonDBBot { get { return resourceManager.GetString("lblButtonDBBot"); } }
        public static string lblButtonDatasetManager { get { return resourceManager.GetString("lblButtonDatasetManager"); } }
        public static string lblButtonUploadPlan { get { return resourceManager.GetString("lblButtonUploadPlan"); } }

        public static string lblButtonUIBot { get { return resourceManager.GetString("lblButtonUIBot"); } }
        public static string lblButtonProcessBot { get { return resourceManager.GetString("lblButtonProcessBot"); } }
        public static string lblButtonDataLookup { get { return resourceManager.GetString("lblButtonDataLookup"); } }
        public static string lblButtonConditionControl { get { return resourceManager.GetString("lblButtonConditionControl"); } }
        public static string lblButtonUtility { get { return resourceManager.GetString("lblButtonUtility"); } }
        public static string lblButtonLog { get { return resourceManager.GetString("lblButtonLog"); } }
        public static string lblButtonAbout { get { return resourceManager.GetString("lblButtonAbout"); } }
        /// <summary>
        /// Like the other file-filter texts, this is returned unchanged for the caller to hand to a
        /// file dialog.
        /// </summary>
        public static string msgMatrixDesignerSaveAsFileDialogExcelFileFilter { get { return resourceManager.GetString("msgMatrixDesignerSaveAsFileDialogExcelFileFilter"); } }

        /// <summary>
        /// The "msgWF" keys form one group of activity texts. Each needs an entry in every language
        /// table, or it reads as null in that language.
        /// </summary>
        public static string msgWFSelect { get { return resourceManager.GetString("msgWFSelect"); } }
        public static string msgWFIf { get { return resourceManager.GetString("msgWFIf"); } }
        public static string msgWFRefresh { get { return resourceManager.GetString("msgWFRefresh"); } }
        public static string msgWFActiveSheet { get { return resourceManager.GetString("msgWFActiveSheet"); } }
        public static string msgWFHyperLink { get { return resourceManager.GetString("msgWFHyperLink"); } }
        public static string msgWFClear { get { return resourceManager.GetString("msgWFClear"); } }
        public static string msgWFCopyPaste { get { return resourceManager.GetString("msgWFCopyPaste"); } }
        public static string msgWFShowRowCol { get { return resourceManager.GetString("msgWFShowRowCol"); } }
        public static string msgWFShowCondition { get { return resourceManager.GetString("msgWFShowCondition"); } }
        public static string msgWFShowControl { get { return resourceManager.GetString("msgWFShowControl"); } }
        public static string msgWFMessageBox { get { return resourceManager.GetString("msgWFMessageBox"); } }
        public static string msgWFCallMacro { get { return resourceManager.GetString("msgWFCallMacro"); } }
        /// <summary>
        /// msgWFSaveData and ActSaveData read separate entries. A table can translate one and leave
        /// the other out.
        /// </summary>
        public static string msgWFSaveData { get { return resourceManager.GetString("msgWFSaveData"); } }

        public static string lblBackupPeriod { get { return resourceManager.GetString("lblBackupPeriod"); } }
        public static string msgNoCacheSave { get { return resourceManager.GetString("msgNoCacheSave"); } }
        /// <summary>
        /// msgSQLError is read as a fixed text. The getter adds no message from any exception;
        /// details a caller wants shown have to be appended after the read.
        /// </summary>
        public static string msgSQLError { get { return resourceManager.GetString("msgSQLError"); } }
        public static string lblScheduleAdd { get { return resourceManager.GetString("lblScheduleAdd"); } }
        public static string lblScheduleExecute { get { return resourceManager.GetString("lblScheduleExecute"); } }
        public static string lblFileDown { get { return resourceManager.GetString("lblFileDown"); } }
        public static string lblOpenorDownQuestion { get { return resourceManager.GetString("lblOpenorDownQuestion"); } }
        /// <summary>
        /// DownVolume and DownSecurityWarning carry no lbl or msg prefix. Each getter passes its
        /// key unchanged, and with an unknown code such as "de" active both come from the English
        /// table.
        /// </summary>
        public static string DownVolume { get { return resourceManager.GetString("DownVolume"); } }
        public static string DownSecurityWarning { get { return resourceManager.GetString("DownSecurityWarning"); } }
        public static string msgMaximumColumnCountWarning { get { return resourceManager.GetString("msgMaximumColumnCountWarning"); } }
        public static string lblDay { get { return resourceManager.GetString("lblDay"); } }

        /// <summary>
        /// The key is upper case and must stay that way to match the tables.
        /// </summary>
        public static string MSG_REFERROR { get { return resourceManager.GetString("MSG_REFERROR"); } }
        public static string lblRootFolderRefresh { get { return resourceManager.GetString("lblRootFolderRefresh"); } }
        public static string lblAllExpandOrCollapse { get { return resourceManager.GetString("lblAllExpandOrCollapse"); } }
        public static string lblChildFolderAllExpand { get { return resourceManager.GetString("lblChildFolderAllExpand"); } }
        /// <summary>
        /// ViewMenubtn ends in lower-case "btn", unlike the cbtn keys, which start with it. The
        /// position and case of those letters are part of the key.
        /// </summary>
        public static string ViewMenubtn { get { return resourceManager.GetString("ViewMenubtn"); } }
        public static string ReportListMenu { get { return resourceManager.GetString("ReportListMenu"); } }
        public static string ReportTitleOption { get { return resourceManager.GetString("ReportTitleOption"); } }
        public static string msgOverlapLoginQuit { get { return resourceManager.GetString("msgOverlapLoginQuit"); } }
        public static string msgNewTabQuestion { get { return resourceManager.GetString("msgNewTabQuestion"); } }
        /// <summary>
        /// lblReportBakup and lblBackupCreate spell their stems differently. Each getter passes its
        /// own string, so the table entries must follow each spelling as written.
        /// </summary>
        public static string lblReportBakup { get { return resourceManager.GetString("lblReportBakup"); } }
        public static string lblConditionControlArea { get { return resourceManager.GetString("lblConditionControlArea"); } }
        /// <summary>
        /// The key is used exactly as written, so the resource tables must spell it the same way.
        /// </summary>
        public static string lblControlSheetAync { get { return resourceManager.GetString("lblControlSheetAync"); } }
        /// <summary>
        /// msgPrepareDownload, msgDownloadComplete and msgDownloadCancel are three lookups. Reading
        /// them one after another during a single operation can mix languages if SetLanguage runs
        /// between the reads.
        /// </summary>
        public static string msgPrepareDownload { get { return resourceManager.GetString("msgPrepareDownload"); } }
        public static string msgDownloadComplete { get { return resourceManager.GetString("msgDownloadComplete"); } }
        public static string msgDownloadCancel { get { return resourceManager.GetString("msgDownloadCancel"); } }
        public static string lblFileOpen { get { return resourceManager.GetString("lblFileOpen"); } }
        /// <summary>
        /// lblUnknown is an ordinary key. It is not what an unknown language code returns: unknown
        /// codes select the English table, and this key is then read from that table like any
        /// other.
        /// </summary>
        public static string lblUnknown { get { return resourceManager.GetString("lblUnknown"); } }
        public static string msgFileSizeCalculating { get { return resourceManager.GetString("msgFileSizeCalculating"); } }
        public static string msgWFActionGroup { get { return resourceManager.GetString("msgWFActionGroup"); } }

        /// <summary>
        /// The last group follows the same rule. Any property added after this point needs a key
        /// string equal to an entry present in every table, including the English one, since
        /// English is what unknown codes get.
        /// </summary>
        public static string qemiFieldProperty { get { return resourceManager.GetString("qemiFieldProperty"); } }
        /// <summary>
        /// lblField and lblFieldName are separate keys, and lblFieldProperty below differs from
        /// qemiFieldProperty by its prefix. All four are looked up separately.
        /// </summary>
        public static string lblField { get { return resourceManager.GetString("lblField"); } }
        public static string lblFieldName { get { return resourceManager.GetString("lblFieldName"); } }
        public static string lblDisplay { get { return resourceManager.GetString("lblDisplay"); } }
        /// <summary>
        /// When the field is null, this getter throws NullReferenceException before GetString runs,
        /// so no key is checked at all. An unset language shows up as an exception, a missing key
        /// as null.
        /// </summary>
        public static string cbtnRefresh { get { return resourceManager.GetString("cbtnRefresh"); } }
        public static string cbtnColSelection { get { return resourceManager.GetString("cbtnColSelection"); } }
        public static string lblFieldProperty { get { return resourceManager.GetString("lblFieldProperty"); } }
        /// <summary>
        /// Add new keys to every resource table at the same time as the property. Otherwise
        /// languages without the entry show null text, and nothing fails at build time.
        /// </summary>
        public static string msgMatrixPropertyError { get { return resourceManager.GetString("msgMatrixPropertyError"); } }
        /// <summary>
        /// StatAfterDataProcess and StatAfterMacro are two entries. The shared Stat and After words
        /// do not link them.
        /// </summary>
        public static string StatAfterDataProcess { get { return resourceManager.GetString("StatAfterDataProcess"); } }
        /// <summary>
        /// diaSelectFolder uses a dia prefix. GetString gives prefixes no meaning and compares the
        /// whole key.
        /// </summary>
        public static string diaSelectFolder { get { return resourceManager.GetString("diaSelectFolder"); } }
        /// <summary>
        /// msgPrevwexpMessage is passed exactly as written. A table entry keyed with different
        /// case, such as msgPrevWexpMessage, would not match, and the getter would return null.
        /// </summary>
        public static string msgPrevwexpMessage { get { return resourceManager.GetString("msgPrevwexpMessage"); } }
        /// <summary>The same text as StatDatasetError (the status shown when a refresh step fails).</summary>
        public static string StatError { get { return resourceManager.GetString("StatDatasetError"); } }
    }
}
