/*
 * Writes the syntax-highlighting language definitions for a syntax editor into a CommonFiles
 * folder under the program folder, and returns the path of the HTML definition.
 * GetEditorConfigFilePath is the public entry point. It finds the folder through CurrentDirecroty
 * and getConfigRootPath. Then, for each of five languages (JScript, VBScript, XML, CSS, HTML), it
 * writes the text from the matching private generator only when no file of that name exists yet.
 * Each generator builds one XML language definition line by line in a StringBuilder, and
 * WriteStringToFile stores it as UTF-8. Files already on disk are never rewritten, and any
 * exception makes the entry point return null instead of a path.
 */
using System;
using System.Drawing;
using System.Text;
using System.IO;
namespace IxriRia.Meta.UserControl
{
    /// <summary>
    /// Static helper with no instance state. All members are static, and the only thing that lasts
    /// between calls is what is on disk in the CommonFiles folder. Outside code needs only
    /// GetEditorConfigFilePath; the private members build, read or write the definition text for
    /// it.
    /// </summary>
    public class RichEditorHelper
    {

        /// <summary>
        /// Holds the same file name that GetEditorConfigFilePath writes out literally for the HTML
        /// definition, which is the file whose path that method returns.
        /// </summary>
        private const string EDITOR_CONFIG_FILE_NAME = "ActiproSoftware.HTML.xml";

        /// <summary>
        /// Returns the folder recorded as the base directory of the current application domain.
        /// Callers pass the result to Path.Combine, which adds a separator only when the first part
        /// lacks one. So both C:\App\ and C:\App give C:\App\CommonFiles.
        /// </summary>
        private static string CurrentDirecroty()
        {
            string curPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            // A null or empty base directory falls back to the process working directory. That can
            // differ from the program folder when the process was started from somewhere else.
            if (string.IsNullOrEmpty(curPath))
            {
                // The backslash gives the fallback the same trailing-separator shape as a typical
                // base directory. Path.Combine in getConfigRootPath would work without it too.
                curPath = Environment.CurrentDirectory + @"\";
            }
            return curPath;
        }
        /// <summary>
        /// Resolves the CommonFiles subfolder of the program folder and creates it on first use, so
        /// the file writes that follow never target a missing directory. GetEditorConfigFilePath
        /// calls it once per definition file, so each call repeats the existence check. Once the
        /// folder exists, that check just returns.
        /// </summary>
        private static string getConfigRootPath()
        {
            string configPath = Path.Combine(CurrentDirecroty(), "CommonFiles");
            // CreateDirectory also creates any missing parent folders. If it fails, for example
            // because access is denied, it throws; because getConfigRootPath is called inside
            // GetEditorConfigFilePath's try block, that method then returns null.
            if (!Directory.Exists(configPath))
                Directory.CreateDirectory(configPath);
            return configPath;
        }
        /// <summary>
        /// Makes sure all five definition files exist in CommonFiles and returns the full path of
        /// the HTML one, or null if any step throws. Repeated calls give the same result: later
        /// calls find every file present, write nothing and return the same path. Files are checked
        /// only by name, so a file already present is kept whatever it contains. That includes hand
        /// edits and text from an older generator.
        /// </summary>
        public static string GetEditorConfigFilePath()
        {
            // filepath is reassigned before every check, and only its last value, the HTML path,
            // can reach the return statement.
            string filepath = "";
            try
            {
                // The path is joined with a literal backslash rather than Path.Combine, so it
                // relies on Windows separators. With the root C:\App\CommonFiles, the result is
                // that folder, a backslash, then the JScript file name.
                filepath = getConfigRootPath() + @"\ActiproSoftware.JScript.xml";
                // The generator runs only inside this branch, so on calls where the file already
                // exists none of the long definition text is built.
                if (!File.Exists(filepath))
                    WriteStringToFile(filepath, Encoding.UTF8, getActiproSoftware_JScript());

                // The VBScript file is needed by the HTML definition. Its ASP blocks and VBScript
                // script elements name this file in their Filename attributes.
                filepath = getConfigRootPath() + @"\ActiproSoftware.VBScript.xml";
                if (!File.Exists(filepath))
                    WriteStringToFile(filepath, Encoding.UTF8, getActiproSoftware_VBScript());

                // The XML definition stands on its own; none of the other four definitions name
                // its file.
                filepath = getConfigRootPath() + @"\ActiproSoftware.XML.xml";
                if (!File.Exists(filepath))
                    WriteStringToFile(filepath, Encoding.UTF8, getActiproSoftware_XML());

                // The CSS file is the one the HTML definition switches to inside style elements,
                // through the StateTransition in its style start tag state.
                filepath = getConfigRootPath() + @"\ActiproSoftware.CSS.xml";
                if (!File.Exists(filepath))
                    WriteStringToFile(filepath, Encoding.UTF8, getActiproSoftware_CSS());

                // HTML is handled last. Its definition names the JScript, VBScript and CSS files,
                // and by now each of them has been written to this same folder or was already
                // there. Renaming any of those files here means changing the matching Filename
                // attributes in getActiproSoftware_HTML as well.
                filepath = getConfigRootPath() + @"\ActiproSoftware.HTML.xml";
                if (!File.Exists(filepath))
                    WriteStringToFile(filepath, Encoding.UTF8, getActiproSoftware_HTML());

                // Reached only when all five checks and any writes succeeded, so a non-null result
                // means every definition file existed at the moment the method returned.
                return filepath;
            }
            catch 
            {
                // Any exception, from creating the directory through to writing a file, ends here
                // and the path is dropped. Files written before the failure stay on disk, so a
                // later call skips them and writes only the ones still missing. Callers have to
                // treat null as meaning no definition is available.
                return null;
            }
        }
        /// <summary>
        /// Builds the JScript language definition as XML text. The document declares one highlight
        /// style per token kind and a DefaultState for code tokens. It also declares child states
        /// for strings, comments and regular-expression literals, each opened and closed by its own
        /// delimiter patterns. The HTML definition loads the file written from this text for the
        /// body of script elements.
        /// </summary>
        private static string getActiproSoftware_JScript()
        {
            // 4000 is only the starting capacity; the builder grows as the text passes it.
            // AppendLine ends each line with Environment.NewLine. The trailing spaces after
            // elements are whitespace that XML ignores, but inside the example text they stay part
            // of the sample.
            StringBuilder sb = new StringBuilder(4000);
            // Key names the language. The xmlns value puts every element of the document into the
            // editor's language-definition namespace, and all five generators use the same
            // namespace.
            sb.AppendLine("<SyntaxLanguage Key=\"JScript\" LanguageDefinitionVersion=\"4.0\" Secure=\"True\"   ");
            // SyntaxLanguageTypeName gives a class in the usual .NET assembly-qualified form: the
            // full type name, a comma, then the assembly name. The CSS and HTML generators name
            // classes in the same assembly, while the VBScript definition has no such attribute.
            sb.AppendLine("				SyntaxLanguageTypeName=\"ControlSheetEditor.JScriptDynamicSyntaxLanguage, ControlSheetEditor\"   ");
            sb.AppendLine("				xmlns=\"http://ActiproSoftware/SyntaxEditor/4.0/LanguageDefinition\">  ");
            sb.AppendLine("  ");
            sb.AppendLine("	<!-- String Properties -->  ");
            sb.AppendLine("	<Properties>  ");
            sb.AppendLine("		<Property Key=\"Creator\" Value=\"Actipro Software LLC\" />  ");
            sb.AppendLine("		<Property Key=\"Copyright\" Value=\"Copyright (c) 2001-2009 Actipro Software LLC.  All rights reserved.\" />  ");
            sb.AppendLine("	</Properties>  ");
            sb.AppendLine("  ");
            sb.AppendLine("	<!-- Triggers -->  ");
            // The member list trigger fires when a period is typed, but only while the caret is in
            // DefaultState. A period typed inside a string, comment or regular-expression literal
            // therefore does not raise it.
            sb.AppendLine("	<Triggers>  ");
            sb.AppendLine("		<KeyPressTrigger Key=\"MemberListTrigger\" Character=\".\">  ");
            sb.AppendLine("			<KeyPressTriggerValidStates>  ");
            sb.AppendLine("				<KeyPressTriggerValidState State=\"DefaultState\" />  ");
            sb.AppendLine("			</KeyPressTriggerValidStates>  ");
            sb.AppendLine("		</KeyPressTrigger>  ");
            sb.AppendLine("	</Triggers>  ");
            sb.AppendLine("  ");
            sb.AppendLine("	<!-- Highlighting Styles -->	  ");
            // Each Style key here is the name that Style attributes further down refer to.
            // Reserved words and native types are blue, both comment styles are green, and
            // operators, numbers and strings are black.
            sb.AppendLine("	<Styles>  ");
            sb.AppendLine("		<Style Key=\"ReservedWordStyle\" ForeColor=\"Blue\" />  ");
            sb.AppendLine("		<Style Key=\"NativeTypeStyle\" ForeColor=\"Blue\" />  ");
            sb.AppendLine("		<Style Key=\"OperatorStyle\" ForeColor=\"Black\" />  ");
            sb.AppendLine("		<Style Key=\"NumberStyle\" ForeColor=\"Black\" />  ");
            sb.AppendLine("		<Style Key=\"StringDelimiterStyle\" ForeColor=\"Black\" />  ");
            sb.AppendLine("		<Style Key=\"StringDefaultStyle\" ForeColor=\"Black\" />  ");
            sb.AppendLine("		<Style Key=\"CommentDelimiterStyle\" ForeColor=\"Green\" />  ");
            sb.AppendLine("		<Style Key=\"CommentDefaultStyle\" ForeColor=\"Green\" />  ");
            sb.AppendLine("	</Styles>  ");
            sb.AppendLine("	  ");
            sb.AppendLine("	<!-- States -->  ");
            sb.AppendLine("	<States>  ");
            sb.AppendLine("		<!-- Code -->  ");
            sb.AppendLine("		<State Key=\"DefaultState\">  ");
            sb.AppendLine("			<!-- Patterns Groups -->  ");
            sb.AppendLine("			<PatternGroups>  ");
            sb.AppendLine("				<!-- Whitespace -->  ");
            // A run of spaces or tabs becomes one WhitespaceToken, while each line break is
            // matched on its own as a LineTerminatorToken. Both are flagged IsWhitespace.
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"WhitespaceToken\" PatternValue=\"{WhitespaceMacro}+\" IsWhitespace=\"True\" />  ");
            sb.AppendLine("				<!-- Line Terminators -->  ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"LineTerminatorToken\" PatternValue=\"{LineTerminatorMacro}\" IsWhitespace=\"True\" />  ");
            sb.AppendLine("				<!-- Brackets -->  ");
            // Each bracket group points to its partner by Key, through EndBracket on the opening
            // side and StartBracket on the closing side. Renaming a Key means updating the
            // reference in its partner as well.
            sb.AppendLine("				<ExplicitPatternGroup Key=\"OpenParenthesisPatternGroup\" TokenKey=\"OpenParenthesisToken\" PatternValue=\"(\" EndBracket=\"CloseParenthesisPatternGroup\" />  ");
            sb.AppendLine("				<ExplicitPatternGroup Key=\"CloseParenthesisPatternGroup\" TokenKey=\"CloseParenthesisToken\" PatternValue=\")\" StartBracket=\"OpenParenthesisPatternGroup\" />  ");
            sb.AppendLine("				<ExplicitPatternGroup Key=\"OpenCurlyBracePatternGroup\" TokenKey=\"OpenCurlyBraceToken\" PatternValue=\"{\" EndBracket=\"CloseCurlyBracePatternGroup\" />  ");
            sb.AppendLine("				<ExplicitPatternGroup Key=\"CloseCurlyBracePatternGroup\" TokenKey=\"CloseCurlyBraceToken\" PatternValue=\"}\" StartBracket=\"OpenCurlyBracePatternGroup\" />  ");
            sb.AppendLine("				<ExplicitPatternGroup Key=\"OpenSquareBracePatternGroup\" TokenKey=\"OpenSquareBraceToken\" PatternValue=\"[\" EndBracket=\"CloseSquareBracePatternGroup\" />  ");
            sb.AppendLine("				<ExplicitPatternGroup Key=\"CloseSquareBracePatternGroup\" TokenKey=\"CloseSquareBraceToken\" PatternValue=\"]\" StartBracket=\"OpenSquareBracePatternGroup\" />  ");
            sb.AppendLine("				<!-- Punctuation -->  ");
            // ExplicitPatterns holds a whitespace-separated list of literal strings. Here the
            // period, comma, colon and semicolon each become a PunctuationToken.
            sb.AppendLine("				<ExplicitPatternGroup TokenKey=\"PunctuationToken\">  ");
            sb.AppendLine("					<ExplicitPatterns>  ");
            sb.AppendLine("						. , : ;  ");
            sb.AppendLine("					</ExplicitPatterns>  ");
            sb.AppendLine("				</ExplicitPatternGroup>  ");
            sb.AppendLine("				<!-- Native Types -->  ");
            // The LookAhead requires a non-word character or the end of the text right after the
            // word. So int matches in "int x" but not at the start of integer, and with
            // CaseSensitivity set to Sensitive, Int does not match at all.
            sb.AppendLine("				<ExplicitPatternGroup TokenKey=\"NativeTypeToken\" Style=\"NativeTypeStyle\" LookAhead=\"{NonWordMacro}|\\z\" CaseSensitivity=\"Sensitive\">  ");
            sb.AppendLine("					<ExplicitPatterns>  ");
            sb.AppendLine("						byte short int long float double boolean char  ");
            sb.AppendLine("					</ExplicitPatterns>  ");
            sb.AppendLine("				</ExplicitPatternGroup>  ");
            sb.AppendLine("				<!-- Null -->  ");
            // null gets its own token kind, NullToken, but is drawn with the reserved-word style,
            // the same as the keywords and booleans.
            sb.AppendLine("				<ExplicitPatternGroup TokenKey=\"NullToken\" Style=\"ReservedWordStyle\" PatternValue=\"null\" LookAhead=\"{NonWordMacro}|\\z\" CaseSensitivity=\"Sensitive\" />  ");
            sb.AppendLine("				<!-- Reserved Words -->  ");
            sb.AppendLine("				<ExplicitPatternGroup TokenKey=\"ReservedWordToken\" Style=\"ReservedWordStyle\" LookAhead=\"{NonWordMacro}|\\z\" CaseSensitivity=\"Sensitive\">  ");
            sb.AppendLine("					<ExplicitPatterns>  ");
            sb.AppendLine("						break case catch continue debugger default delete do else finally for function if in  ");
            sb.AppendLine("						instanceof new return switch this throw try typeof var void while with  ");
            sb.AppendLine("					</ExplicitPatterns>  ");
            sb.AppendLine("				</ExplicitPatternGroup>  ");
            sb.AppendLine("				<!-- Booleans -->  ");
            sb.AppendLine("				<ExplicitPatternGroup TokenKey=\"BooleanToken\" Style=\"ReservedWordStyle\" LookAhead=\"{NonWordMacro}|\\z\" CaseSensitivity=\"Sensitive\">  ");
            sb.AppendLine("					<ExplicitPatterns>  ");
            sb.AppendLine("						false true  ");
            sb.AppendLine("					</ExplicitPatterns>  ");
            sb.AppendLine("				</ExplicitPatternGroup>  ");
            sb.AppendLine("				<!-- Identifier -->  ");
            // An identifier starts with an underscore or a letter and continues with word
            // characters, for example _count or item2. Text that starts with a digit, such as
            // 2abc, is not an identifier.
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"IdentifierToken\" PatternValue=\"(_ | {AlphaMacro})({WordMacro})*\" />  ");
            sb.AppendLine("				<!-- Operators -->  ");
            // Characters that are special in XML are written as entities. So &amp;&amp; reaches
            // the editor as && and &gt;&gt;&gt;= as >>>=. Longer operators are listed before the
            // shorter ones they start with, for example === before == before =.
            sb.AppendLine("				<ExplicitPatternGroup TokenKey=\"OperatorToken\" Style=\"OperatorStyle\">  ");
            sb.AppendLine("					<ExplicitPatterns>  ");
            sb.AppendLine("						=== !==  ");
            sb.AppendLine("						== !=   ");
            sb.AppendLine("						= !  ");
            sb.AppendLine("						++ --   ");
            sb.AppendLine("						+= -= *= /= %=  ");
            sb.AppendLine("						+ - * / %   ");
            sb.AppendLine("						&amp;&amp; ||   ");
            sb.AppendLine("						&amp;= |= ^=  ");
            sb.AppendLine("						&amp; | ~ ^   ");
            sb.AppendLine("						&lt;&lt;= &gt;&gt;&gt;= &gt;&gt;=   ");
            sb.AppendLine("						&lt;&lt; &gt;&gt;&gt; &gt;&gt;   ");
            sb.AppendLine("						&lt;= &lt; &gt;= &gt;    ");
            sb.AppendLine("						?   ");
            sb.AppendLine("					</ExplicitPatterns>  ");
            sb.AppendLine("				</ExplicitPatternGroup>  ");
            sb.AppendLine("				<!-- Numbers -->  ");
            // Real numbers have two shapes. The first is optional digits, a period and digits,
            // with an optional exponent, such as .5, 3.14 or 2.5E-3. The second is digits followed
            // by a required exponent, such as 1e10. The C# text \\. reaches the regex as \., which
            // matches only a literal dot.
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"RealNumberToken\" Style=\"NumberStyle\" LookAhead=\"{NonWordMacro}|\\z\">  ");
            sb.AppendLine("					<RegexPattern Value=\"{DigitMacro}* \\. {DigitMacro}+ ([Ee] [\\+\\-]? {DigitMacro}+)?\" />  ");
            sb.AppendLine("					<RegexPattern Value=\"{DigitMacro}+ [Ee] [\\+\\-]? {DigitMacro}+\" />  ");
            sb.AppendLine("				</RegexPatternGroup>  ");
            // A plain integer such as 42. Because of the LookAhead, 42px does not give a number
            // token for 42, since p is a word character.
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"IntegerNumberToken\" Style=\"NumberStyle\" PatternValue=\"{DigitMacro}+\" LookAhead=\"{NonWordMacro}|\\z\" />  ");
            // A hex integer such as 0x1F or 0XFF: a zero, x in either case, then one or more hex
            // digits, again with nothing word-like right after.
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"HexIntegerNumberToken\" Style=\"NumberStyle\" PatternValue=\"0 [xX] {HexDigitMacro}+\" LookAhead=\"{NonWordMacro}|\\z\" />  ");
            sb.AppendLine("			</PatternGroups>  ");
            sb.AppendLine("			<!-- Child States -->  ");
            sb.AppendLine("			<ChildStates>  ");
            sb.AppendLine("				<ChildState Key=\"SingleQuoteStringState\" />  ");
            sb.AppendLine("				<ChildState Key=\"DoubleQuoteStringState\" />  ");
            sb.AppendLine("				<ChildState Key=\"MultiLineCommentState\" />  ");
            sb.AppendLine("				<ChildState Key=\"CommentState\" />  ");
            sb.AppendLine("				<ChildState Key=\"RegExpLiteralState\"/>  ");
            sb.AppendLine("			</ChildStates>  ");
            sb.AppendLine("		</State>  ");
            sb.AppendLine("		  ");
            sb.AppendLine("		<!-- Single-Quote Strings -->  ");
            // The state's TokenKey and Style cover the text between the quotes. The quote
            // characters themselves take StringDelimiterStyle from the scope's start and end
            // groups.
            sb.AppendLine("		<State Key=\"SingleQuoteStringState\" TokenKey=\"SingleQuoteStringDefaultToken\" Style=\"StringDefaultStyle\">  ");
            sb.AppendLine("			<!-- Scopes -->  ");
            sb.AppendLine("			<Scopes>  ");
            sb.AppendLine("				<Scope>  ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"SingleQuoteStringStartToken\" Style=\"StringDelimiterStyle\" PatternValue=\"'\" />  ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"EndScope\" TokenKey=\"SingleQuoteStringEndToken\" Style=\"StringDelimiterStyle\" PatternValue=\"'\" />	  ");
            sb.AppendLine("				</Scope>  ");
            sb.AppendLine("			</Scopes>  ");
            sb.AppendLine("			<!-- Patterns Groups -->  ");
            sb.AppendLine("			<PatternGroups>  ");
            // \\\\. in C# becomes \\. in the regex: a backslash followed by any character. This
            // lets an escaped quote be its own token instead of closing the string.
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"SingleQuoteStringEscapedCharacterToken\" PatternValue=\"\\\\.\" />  ");
            // [^\\\\\\']+ in C# reaches the XML as [^\\\']+, which matches characters other than a
            // backslash or an apostrophe. So 'it\'s' splits into it, then \' as an escaped
            // character, then s, and only the final apostrophe ends the string.
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"SingleQuoteStringDefaultToken\" PatternValue=\"[^\\\\\\']+\" />  ");
            sb.AppendLine("			</PatternGroups>  ");
            sb.AppendLine("		</State>  ");
            sb.AppendLine("		  ");
            sb.AppendLine("		<!-- Double-Quote Strings -->  ");
            sb.AppendLine("		<State Key=\"DoubleQuoteStringState\" TokenKey=\"DoubleQuoteStringDefaultToken\" Style=\"StringDefaultStyle\">  ");
            sb.AppendLine("			<!-- Scopes -->  ");
            sb.AppendLine("			<Scopes>  ");
            sb.AppendLine("				<Scope>  ");
            // &quot; is the XML form of a double quote. It is needed because the attribute value
            // itself is enclosed in double quotes.
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"DoubleQuoteStringStartToken\" Style=\"StringDelimiterStyle\" PatternValue=\"&quot;\" />  ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"EndScope\" TokenKey=\"DoubleQuoteStringEndToken\" Style=\"StringDelimiterStyle\" PatternValue=\"&quot;\" />	  ");
            sb.AppendLine("				</Scope>  ");
            sb.AppendLine("			</Scopes>  ");
            sb.AppendLine("			<!-- Patterns Groups -->  ");
            sb.AppendLine("			<PatternGroups>  ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"DoubleQuoteStringEscapedCharacterToken\" PatternValue=\"\\\\.\" />  ");
            // After C# and then XML unescaping, this becomes [^\\\"]+: any run of characters
            // without a backslash or a double quote. An escape such as \" is therefore left to the
            // escaped-character group above and does not end the string.
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"DoubleQuoteStringDefaultToken\" PatternValue=\"[^\\\\\\&quot;]+\" />  ");
            sb.AppendLine("			</PatternGroups>  ");
            sb.AppendLine("		</State>  ");
            sb.AppendLine("		  ");
            sb.AppendLine("		<!-- Regular Expression Literals -->  ");
            sb.AppendLine("		<State Key=\"RegExpLiteralState\" TokenKey=\"RegExpLiteralDefaultToken\" Style=\"StringDefaultStyle\">  ");
            sb.AppendLine("			<!-- Scopes -->  ");
            sb.AppendLine("			<Scopes>  ");
            sb.AppendLine("				<Scope>  ");
            sb.AppendLine("					<RegexPatternGroup Type=\"StartScope\" TokenKey=\"RegExpLiteralStartToken\" Style=\"StringDelimiterStyle\" PatternValue=\"/(?! [\\*/\\s\\n])\" />  ");
            // The literal closes on the next slash or at a line break, so a literal left unclosed
            // ends at the end of its line.
            sb.AppendLine("					<RegexPatternGroup Type=\"EndScope\" TokenKey=\"RegExpLiteralEndToken\" Style=\"StringDelimiterStyle\" PatternValue=\"[/\\n]\" />	  ");
            sb.AppendLine("				</Scope>  ");
            sb.AppendLine("			</Scopes>  ");
            sb.AppendLine("			<!-- Patterns Groups -->  ");
            sb.AppendLine("			<PatternGroups>  ");
            // As in the string states, a backslash plus any character is one token, so \/ inside
            // /a\/b/ does not close the literal. The run [^\\/\n]+ after it leaves out backslash,
            // slash and line break, so it stops before each of them.
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"RegExpLiteralEscapedCharacterToken\" PatternValue=\"\\\\.\" />  ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"RegExpLiteralDefaultToken\" PatternValue=\"[^\\\\/\\n]+\" />  ");
            sb.AppendLine("			</PatternGroups>  ");
            sb.AppendLine("		</State>  ");
            sb.AppendLine("		  ");
            sb.AppendLine("		<!-- Comments -->  ");
            sb.AppendLine("		<State Key=\"CommentState\" TokenKey=\"CommentDefaultToken\" Style=\"CommentDefaultStyle\">  ");
            sb.AppendLine("			<!-- Scopes -->  ");
            sb.AppendLine("			<Scopes>  ");
            sb.AppendLine("				<Scope>  ");
            // A single-line comment runs from // to the line break. The line break is matched by
            // the end group, which is flagged IsWhitespace.
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"CommentStartToken\" Style=\"CommentDelimiterStyle\" PatternValue=\"//\" />  ");
            sb.AppendLine("					<RegexPatternGroup Type=\"EndScope\" TokenKey=\"CommentEndToken\" Style=\"CommentDelimiterStyle\" PatternValue=\"{LineTerminatorMacro}\" IsWhitespace=\"True\" />	  ");
            sb.AppendLine("				</Scope>  ");
            sb.AppendLine("			</Scopes>  ");
            sb.AppendLine("			<!-- Patterns Groups -->  ");
            sb.AppendLine("			<PatternGroups>  ");
            // NonLineTerminatorMacro+ takes everything up to, but not including, the line break,
            // which is left for the end group above.
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"CommentDefaultToken\" PatternValue=\"{NonLineTerminatorMacro}+\" />  ");
            sb.AppendLine("			</PatternGroups>  ");
            sb.AppendLine("		</State>  ");
            sb.AppendLine("		  ");
            sb.AppendLine("		<!-- MultiLine Comments -->  ");
            sb.AppendLine("		<State Key=\"MultiLineCommentState\" TokenKey=\"MultiLineCommentDefaultToken\" Style=\"CommentDefaultStyle\">  ");
            sb.AppendLine("			<!-- Scopes -->  ");
            sb.AppendLine("			<Scopes>  ");
            sb.AppendLine("				<Scope BracketHighlight=\"True\">  ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"MultiLineCommentStartToken\" Style=\"CommentDelimiterStyle\" PatternValue=\"/*\" />  ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"EndScope\" TokenKey=\"MultiLineCommentEndToken\" Style=\"CommentDelimiterStyle\" PatternValue=\"*/\" />	  ");
            sb.AppendLine("				</Scope>  ");
            sb.AppendLine("			</Scopes>  ");
            sb.AppendLine("			<!-- Patterns Groups -->  ");
            sb.AppendLine("			<PatternGroups>  ");
            // The pattern &lt; becomes < after XML parsing, so this run stops at both '*' and '<'.
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"MultiLineCommentDefaultToken\" PatternValue=\"[^\\*&lt;]+\" />  ");
            sb.AppendLine("			</PatternGroups>  ");
            sb.AppendLine("		</State>  ");
            sb.AppendLine("	</States>  ");
            sb.AppendLine("  ");
            sb.AppendLine("	<!-- Example Text -->  ");
            sb.AppendLine("	<ExampleText>  ");
            // The sample sits in a CDATA section, so its <, > and quotes need no XML escaping. The
            // sample must not contain ]]>, which would end the section early.
            sb.AppendLine("		<![CDATA[  ");
            sb.AppendLine("/* Comment */  ");
            sb.AppendLine("var sampleString = \"Number:\";  ");
            sb.AppendLine("function foo() {  ");
            sb.AppendLine("	// Write a paragraph  ");
            sb.AppendLine("	document.write(\"<P>\" + sampleString);  ");
            sb.AppendLine("	document.write(7);  ");
            sb.AppendLine("	document.write(\"</P>\" + sampleString);  ");
            sb.AppendLine("}  ");
            sb.AppendLine("		]]>  ");
            sb.AppendLine("	</ExampleText>  ");
            sb.AppendLine("		  ");
            sb.AppendLine("</SyntaxLanguage>  ");
            return sb.ToString();
        }
        /// <summary>
        /// Builds the VBScript language definition. It is the file the HTML definition uses for ASP
        /// blocks and for script elements whose language is VBScript. Numbers are purple and
        /// strings maroon here, while the JScript definition draws both in black. Every word group
        /// uses AutoCorrect case handling and a shared LookBehind that keeps words right after a
        /// period from being treated as keywords.
        /// </summary>
        private static string getActiproSoftware_VBScript()
        {
            StringBuilder sb = new StringBuilder(4000);
            // Unlike the JScript, XML, CSS and HTML generators, this SyntaxLanguage element
            // carries no SyntaxLanguageTypeName attribute.
            sb.AppendLine("<SyntaxLanguage Key=\"VBScript\" LanguageDefinitionVersion=\"4.0\" Secure=\"True\" xmlns=\"http://ActiproSoftware/SyntaxEditor/4.0/LanguageDefinition\">   ");
            sb.AppendLine("   ");
            sb.AppendLine("	<!-- String Properties -->   ");
            sb.AppendLine("	<Properties>   ");
            sb.AppendLine("		<Property Key=\"Creator\" Value=\"Actipro Software LLC\" />   ");
            sb.AppendLine("		<Property Key=\"Copyright\" Value=\"Copyright (c) 2001-2009 Actipro Software LLC.  All rights reserved.\" />   ");
            sb.AppendLine("	</Properties>   ");
            sb.AppendLine("   ");
            sb.AppendLine("	<!-- Triggers -->   ");
            sb.AppendLine("	<Triggers>   ");
            sb.AppendLine("		<KeyPressTrigger Key=\"MemberListTrigger\" Character=\".\">   ");
            sb.AppendLine("			<KeyPressTriggerValidStates>   ");
            sb.AppendLine("				<KeyPressTriggerValidState State=\"DefaultState\" />   ");
            sb.AppendLine("			</KeyPressTriggerValidStates>   ");
            sb.AppendLine("		</KeyPressTrigger>   ");
            sb.AppendLine("	</Triggers>   ");
            sb.AppendLine("   ");
            sb.AppendLine("	<!-- Highlighting Styles -->	   ");
            sb.AppendLine("	<Styles>   ");
            sb.AppendLine("		<Style Key=\"ReservedWordStyle\" ForeColor=\"Blue\" />   ");
            sb.AppendLine("		<Style Key=\"NativeTypeStyle\" ForeColor=\"Blue\" />   ");
            sb.AppendLine("		<Style Key=\"OperatorStyle\" ForeColor=\"Black\" />   ");
            // Word operators such as And and Mod get a style key of their own, blue like reserved
            // words, so their colour can be changed separately from the symbol operators.
            sb.AppendLine("		<Style Key=\"ReservedWordOperatorStyle\" ForeColor=\"Blue\" />   ");
            sb.AppendLine("		<Style Key=\"NumberStyle\" ForeColor=\"Purple\" />   ");
            sb.AppendLine("		<Style Key=\"StringDelimiterStyle\" ForeColor=\"Maroon\" />   ");
            sb.AppendLine("		<Style Key=\"StringDefaultStyle\" ForeColor=\"Maroon\" />   ");
            sb.AppendLine("		<Style Key=\"CommentDelimiterStyle\" ForeColor=\"Green\" />   ");
            sb.AppendLine("		<Style Key=\"CommentDefaultStyle\" ForeColor=\"Green\" />   ");
            sb.AppendLine("		<Style Key=\"PreProcessorDirectiveKeywordStyle\" Name=\"Pre-Processor Directive Keyword\" ForeColor=\"Blue\" />   ");
            sb.AppendLine("		<Style Key=\"PreProcessorDirectiveDefaultStyle\" Name=\"Pre-Processor Directive Default\" ForeColor=\"Black\" />   ");
            sb.AppendLine("	</Styles>   ");
            sb.AppendLine("	   ");
            sb.AppendLine("	<!-- States -->   ");
            sb.AppendLine("	<States>   ");
            sb.AppendLine("		<!-- Code -->   ");
            sb.AppendLine("		<State Key=\"DefaultState\">   ");
            sb.AppendLine("			<!-- Patterns Groups -->   ");
            sb.AppendLine("			<PatternGroups>   ");
            sb.AppendLine("				<!-- Whitespace -->   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"WhitespaceToken\" PatternValue=\"{WhitespaceMacro}+\" IsWhitespace=\"True\" />   ");
            sb.AppendLine("				<!-- Line Terminators -->   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"LineTerminatorToken\" PatternValue=\"{LineTerminatorMacro}\" IsWhitespace=\"True\" />   ");
            sb.AppendLine("				<!-- Brackets -->   ");
            sb.AppendLine("				<ExplicitPatternGroup Key=\"OpenParenthesisPatternGroup\" TokenKey=\"OpenParenthesisToken\" PatternValue=\"(\" EndBracket=\"CloseParenthesisPatternGroup\" />   ");
            sb.AppendLine("				<ExplicitPatternGroup Key=\"CloseParenthesisPatternGroup\" TokenKey=\"CloseParenthesisToken\" PatternValue=\")\" StartBracket=\"OpenParenthesisPatternGroup\" />   ");
            sb.AppendLine("				<!-- Content Divider Reserved Words -->   ");
            // End Sub, End Function and End Property are each matched as one two-word keyword and
            // marked IsContentDivider. LookBehind ^|[^\.] requires the match to be at the start or
            // not directly after a period. The same LookBehind is repeated on the native type,
            // boolean, word operator and reserved word groups below.
            sb.AppendLine("				<ExplicitPatternGroup TokenKey=\"EndSubReservedWordToken\" Style=\"ReservedWordStyle\" LookBehind=\"^|[^\\.]\" LookAhead=\"{NonWordMacro}|\\z\" CaseSensitivity=\"AutoCorrect\" IsContentDivider=\"True\">   ");
            sb.AppendLine("					<ExplicitPattern Value=\"End Sub\" />   ");
            sb.AppendLine("				</ExplicitPatternGroup>   ");
            sb.AppendLine("				<ExplicitPatternGroup TokenKey=\"EndFunctionReservedWordToken\" Style=\"ReservedWordStyle\" LookBehind=\"^|[^\\.]\" LookAhead=\"{NonWordMacro}|\\z\" CaseSensitivity=\"AutoCorrect\" IsContentDivider=\"True\">   ");
            sb.AppendLine("					<ExplicitPattern Value=\"End Function\" />   ");
            sb.AppendLine("				</ExplicitPatternGroup>   ");
            sb.AppendLine("				<ExplicitPatternGroup TokenKey=\"EndPropertyReservedWordToken\" Style=\"ReservedWordStyle\" LookBehind=\"^|[^\\.]\" LookAhead=\"{NonWordMacro}|\\z\" CaseSensitivity=\"AutoCorrect\" IsContentDivider=\"True\">   ");
            sb.AppendLine("					<ExplicitPattern Value=\"End Property\" />   ");
            sb.AppendLine("				</ExplicitPatternGroup>   ");
            sb.AppendLine("				<!-- Punctuation -->   ");
            sb.AppendLine("				<ExplicitPatternGroup TokenKey=\"PunctuationToken\">   ");
            sb.AppendLine("					<ExplicitPatterns>   ");
            sb.AppendLine("						. ,   ");
            sb.AppendLine("					</ExplicitPatterns>   ");
            sb.AppendLine("				</ExplicitPatternGroup>   ");
            sb.AppendLine("				<!-- Native Types -->   ");
            // With this LookBehind, Date in "Dim d As Date" is a native type, while the Date in
            // x.Date fails the LookBehind and is left to the identifier group.
            sb.AppendLine("				<ExplicitPatternGroup TokenKey=\"NativeTypeToken\" Style=\"NativeTypeStyle\" LookBehind=\"^|[^\\.]\" LookAhead=\"{NonWordMacro}|\\z\" CaseSensitivity=\"AutoCorrect\">   ");
            sb.AppendLine("					<ExplicitPatterns>   ");
            sb.AppendLine("						Boolean Byte Integer Currency Long Single Double Date Time String Object   ");
            sb.AppendLine("					</ExplicitPatterns>   ");
            sb.AppendLine("				</ExplicitPatternGroup>   ");
            sb.AppendLine("				<!-- Booleans -->   ");
            sb.AppendLine("				<ExplicitPatternGroup TokenKey=\"BooleanToken\" Style=\"ReservedWordStyle\" LookBehind=\"^|[^\\.]\" LookAhead=\"{NonWordMacro}|\\z\" CaseSensitivity=\"AutoCorrect\">   ");
            sb.AppendLine("					<ExplicitPatterns>   ");
            sb.AppendLine("						False True   ");
            sb.AppendLine("					</ExplicitPatterns>   ");
            sb.AppendLine("				</ExplicitPatternGroup>   ");
            sb.AppendLine("				<!-- Reserved Word Operators -->   ");
            // And, Eqv, Imp, Is, Mod, Not, Or and Xor are operators spelled as words. The
            // LookAhead lets them match only as whole words, so Order does not produce an Or
            // token.
            sb.AppendLine("				<ExplicitPatternGroup TokenKey=\"ReservedWordOperatorToken\" Style=\"ReservedWordOperatorStyle\" LookBehind=\"^|[^\\.]\" LookAhead=\"{NonWordMacro}|\\z\" CaseSensitivity=\"AutoCorrect\">   ");
            sb.AppendLine("					<ExplicitPatterns>   ");
            sb.AppendLine("						And Eqv Imp Is Mod Not Or Xor   ");
            sb.AppendLine("					</ExplicitPatterns>   ");
            sb.AppendLine("				</ExplicitPatternGroup>   ");
            sb.AppendLine("				<!-- Reserved Words -->   ");
            // The reserved word list includes statements and built-in functions such as Abs, CStr
            // and MsgBox, so calls to those functions are drawn in the reserved-word style like
            // keywords.
            sb.AppendLine("				<ExplicitPatternGroup TokenKey=\"ReservedWordToken\" Style=\"ReservedWordStyle\" LookBehind=\"^|[^\\.]\" LookAhead=\"{NonWordMacro}|\\z\" CaseSensitivity=\"AutoCorrect\">   ");
            sb.AppendLine("					<ExplicitPatterns>   ");
            sb.AppendLine("						As Empty   ");
            sb.AppendLine("						Call Case Const Dim Do Each Else ElseIf End Erase Error Execute ExecuteGlobal Exit Explicit For Function   ");
            sb.AppendLine("						Abs Array Asc Atn CBool CByte CCur CDate CDbl Chr CInt CLng Cos CreateObject CSng CStr Date   ");
            sb.AppendLine("						DateAdd DateDiff DatePart DateSerial DateValue Day Eval Exp Filter Fix FormatCurrency FormatDateTime   ");
            sb.AppendLine("						FormatNumber FormatPercent   ");
            sb.AppendLine("						New Nothing Null   ");
            sb.AppendLine("						Get Goto If Let Local Loop Next On Option   ");
            sb.AppendLine("						GetLocale GetObject GetRef Hex Hour InputBox InStr InStrRev Int   ");
            sb.AppendLine("						IsArray IsDate IsEmpty IsNull IsNumeric IsObject Join LBound LCase Left Len LoadPicture   ");
            sb.AppendLine("						Log LTrim Mid Minute Month MonthName MsgBox Now Oct   ");
            sb.AppendLine("						Private Property Public Randomize ReDim   ");
            sb.AppendLine("						Resume Select Set Sub Then To Wend While With   ");
            sb.AppendLine("						Replace RGB Right Rnd Round RTrim ScriptEngine   ");
            sb.AppendLine("						ScriptEngineBuildVersion ScriptEngineMajorVersion ScriptEngineMinorVersion Second SetLocale   ");
            sb.AppendLine("						Sgn Sin Space Split Sqr StrComp String StrReverse Tan Time Timer TimeSerial TimeValue Trim   ");
            sb.AppendLine("						TypeName UBound UCase VarType WeekDay WeekDayName Year   ");
            sb.AppendLine("					</ExplicitPatterns>   ");
            sb.AppendLine("				</ExplicitPatternGroup>   ");
            sb.AppendLine("				<!-- Identifier -->   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"IdentifierToken\" PatternValue=\"(_ | {AlphaMacro})({WordMacro})*\" />   ");
            sb.AppendLine("				<!-- Operators -->   ");
            sb.AppendLine("				<ExplicitPatternGroup TokenKey=\"OperatorToken\" Style=\"OperatorStyle\">   ");
            sb.AppendLine("					<ExplicitPatterns>   ");
            // After XML unescaping, these are =, <>, + - * / \ ^ &, and the four comparisons. The
            // C# \\ is a single backslash, VBScript's integer division operator, and & is string
            // concatenation.
            sb.AppendLine("						= &lt;&gt;   ");
            sb.AppendLine("						+ - * / \\ ^ &amp;   ");
            sb.AppendLine("						&lt;= &lt; &gt;= &gt;   ");
            sb.AppendLine("					</ExplicitPatterns>   ");
            sb.AppendLine("				</ExplicitPatternGroup>   ");
            sb.AppendLine("				<!-- Numbers -->   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"RealNumberToken\" Style=\"NumberStyle\" LookAhead=\"{NonWordMacro}|\\z\">   ");
            sb.AppendLine("					<RegexPattern Value=\"{DigitMacro}* \\. {DigitMacro}+ ([Ee] [\\+\\-]? {DigitMacro}+)?\" />   ");
            sb.AppendLine("					<RegexPattern Value=\"{DigitMacro}+ [Ee] [\\+\\-]? {DigitMacro}+\" />   ");
            sb.AppendLine("				</RegexPatternGroup>   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"IntegerNumberToken\" Style=\"NumberStyle\" PatternValue=\"{DigitMacro}+\" LookAhead=\"{NonWordMacro}|\\z\" />   ");
            // VBScript hex literals use &H, for example "&HFF". The &amp; in the pattern is the
            // escaped form of the & character.
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"HexIntegerNumberToken\" Style=\"NumberStyle\" PatternValue=\"&amp; [hH] {HexDigitMacro}+\" LookAhead=\"{NonWordMacro}|\\z\" />   ");
            sb.AppendLine("			</PatternGroups>   ");
            sb.AppendLine("			<!-- Child States -->   ");
            sb.AppendLine("			<ChildStates>   ");
            // Strings, apostrophe or REM comments, and #Region directives are the three states
            // code can enter from DefaultState.
            sb.AppendLine("				<ChildState Key=\"StringState\" />   ");
            sb.AppendLine("				<ChildState Key=\"CommentState\" />   ");
            sb.AppendLine("				<ChildState Key=\"PreProcessorDirectiveState\" />   ");
            sb.AppendLine("			</ChildStates>   ");
            sb.AppendLine("		</State>   ");
            sb.AppendLine("   ");
            sb.AppendLine("		<!-- Strings -->   ");
            sb.AppendLine("		<State Key=\"StringState\" TokenKey=\"StringDefaultToken\" Style=\"StringDefaultStyle\">   ");
            sb.AppendLine("			<!-- Scopes -->   ");
            sb.AppendLine("			<Scopes>   ");
            sb.AppendLine("				<Scope>   ");
            // Strings open on a double quote. After unescaping, the end pattern is [\"\n], so a
            // string closes on the next double quote or at the line end, and a string left
            // unclosed ends at its own line.
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"StringStartToken\" Style=\"StringDelimiterStyle\" PatternValue=\"&quot;\" />   ");
            sb.AppendLine("					<RegexPatternGroup Type=\"EndScope\" TokenKey=\"StringEndToken\" Style=\"StringDelimiterStyle\" PatternValue=\"[\\&quot;\\n]\" />   ");
            sb.AppendLine("				</Scope>   ");
            sb.AppendLine("			</Scopes>   ");
            sb.AppendLine("			<!-- Patterns Groups -->   ");
            sb.AppendLine("			<PatternGroups>   ");
            // VBScript writes a quote inside a string as two quotes, as in say ""hi"". This group
            // gives that pair its own token, and the plain run [^\"\n]+ below stops before every
            // quote so the pair can be matched.
            sb.AppendLine("				<ExplicitPatternGroup TokenKey=\"StringEscapedCharacterToken\" PatternValue=\"&quot;&quot;\" />   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"StringDefaultToken2\" PatternValue=\"[^\\&quot;\\n]+\" />   ");
            sb.AppendLine("			</PatternGroups>   ");
            sb.AppendLine("		</State>   ");
            sb.AppendLine("   ");
            sb.AppendLine("		<!-- Comments -->   ");
            sb.AppendLine("		<State Key=\"CommentState\" TokenKey=\"CommentDefaultToken\" Style=\"CommentDefaultStyle\">   ");
            sb.AppendLine("			<!-- Scopes -->   ");
            sb.AppendLine("			<Scopes>   ");
            sb.AppendLine("				<Scope>   ");
            // Comments have two openers, an apostrophe and the word REM. Each has its own scope,
            // and both end at the line break.
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"CommentStartToken\" Style=\"CommentDelimiterStyle\" PatternValue=\"'\" />   ");
            sb.AppendLine("					<RegexPatternGroup Type=\"EndScope\" TokenKey=\"CommentEndToken\" Style=\"CommentDelimiterStyle\" PatternValue=\"{LineTerminatorMacro}\" IsWhitespace=\"True\" />   ");
            sb.AppendLine("				</Scope>   ");
            sb.AppendLine("				<Scope>   ");
            // REM uses the same LookBehind and LookAhead as the keyword groups. So REMARK and
            // obj.REM do not open a comment, while REM followed by a space does.
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"CommentStartToken\" Style=\"CommentDelimiterStyle\" PatternValue=\"REM\" LookBehind=\"^|[^\\.]\" LookAhead=\"{NonWordMacro}|\\z\" />   ");
            sb.AppendLine("					<RegexPatternGroup Type=\"EndScope\" TokenKey=\"CommentEndToken\" Style=\"CommentDelimiterStyle\" PatternValue=\"{LineTerminatorMacro}\" IsWhitespace=\"True\" />	   ");
            sb.AppendLine("				</Scope>   ");
            sb.AppendLine("			</Scopes>   ");
            sb.AppendLine("			<!-- Patterns Groups -->   ");
            sb.AppendLine("			<PatternGroups>   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"CommentDefaultToken\" PatternValue=\"{NonLineTerminatorMacro}+\" />   ");
            sb.AppendLine("			</PatternGroups>   ");
            sb.AppendLine("		</State>   ");
            sb.AppendLine("   ");
            sb.AppendLine("		<!-- Pre-Processor Directives -->   ");
            sb.AppendLine("		<State Key=\"PreProcessorDirectiveState\" TokenKey=\"PreProcessorDirectiveDefaultToken\" Style=\"PreProcessorDirectiveDefaultStyle\">   ");
            sb.AppendLine("			<!-- Scopes -->   ");
            sb.AppendLine("			<Scopes>   ");
            sb.AppendLine("				<Scope>   ");
            // #Region and #End Region take the directive keyword style. The rest of the line, up
            // to the line break, takes the directive default style through
            // PreProcessorDirectiveDefaultToken.
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"RegionPreProcessorDirectiveStartToken\" Style=\"PreProcessorDirectiveKeywordStyle\" PatternValue=\"#Region\" LookAhead=\"{NonWordMacro}|\\z\" CaseSensitivity=\"AutoCorrect\" />   ");
            sb.AppendLine("					<RegexPatternGroup Type=\"EndScope\" TokenKey=\"PreProcessorDirectiveEndToken\" Style=\"DefaultStyle\" PatternValue=\"{LineTerminatorMacro}\" IsWhitespace=\"True\" />	   ");
            sb.AppendLine("				</Scope>   ");
            sb.AppendLine("				<Scope>   ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"EndRegionPreProcessorDirectiveStartToken\" Style=\"PreProcessorDirectiveKeywordStyle\" PatternValue=\"#End Region\" LookAhead=\"{NonWordMacro}|\\z\" CaseSensitivity=\"AutoCorrect\" />   ");
            sb.AppendLine("					<RegexPatternGroup Type=\"EndScope\" TokenKey=\"PreProcessorDirectiveEndToken\" Style=\"DefaultStyle\" PatternValue=\"{LineTerminatorMacro}\" IsWhitespace=\"True\" />	   ");
            sb.AppendLine("				</Scope>   ");
            sb.AppendLine("			</Scopes>   ");
            sb.AppendLine("			<!-- Patterns Groups -->   ");
            sb.AppendLine("			<PatternGroups>   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"PreProcessorDirectiveDefaultToken\" PatternValue=\"{NonLineTerminatorMacro}+\" />   ");
            sb.AppendLine("			</PatternGroups>   ");
            sb.AppendLine("		</State>		   ");
            sb.AppendLine("	</States>   ");
            sb.AppendLine("   ");
            sb.AppendLine("	<!-- Example Text -->   ");
            sb.AppendLine("	<ExampleText>   ");
            sb.AppendLine("		<![CDATA[   ");
            sb.AppendLine("Function GetRandom(lowerBound, upperBound)    ");
            sb.AppendLine("	'Create a random number within the range   ");
            sb.AppendLine("	Randomize   ");
            sb.AppendLine("	GetRandom = CInt((upperBound - lowerBound) * Rnd + 1)    ");
            sb.AppendLine("End Function    ");
            sb.AppendLine("    ");
            sb.AppendLine("document.writeln(CStr(GetRandom(1, 100)))   ");
            sb.AppendLine("		]]>   ");
            sb.AppendLine("	</ExampleText>   ");
            sb.AppendLine("		   ");
            sb.AppendLine("</SyntaxLanguage>   ");
            return sb.ToString();
        }
        /// <summary>
        /// Builds the generic XML definition. Text outside markup is split into entities,
        /// identifiers and whitespace. Each construct that starts with &lt; has its own state with
        /// start and end delimiters: start tags, end tags, comments, CDATA, declarations and
        /// processing instructions. Start tags contain an attribute state, which in turn contains
        /// three value states: double-quoted, single-quoted and unquoted.
        /// </summary>
        private static string getActiproSoftware_XML()
        {
            StringBuilder sb = new StringBuilder(4000);
            sb.AppendLine("<SyntaxLanguage Key=\"XML\" LanguageDefinitionVersion=\"4.0\" Secure=\"True\"   ");
            // The language class named here sits in a different assembly from the one the JScript,
            // CSS and HTML definitions name.
            sb.AppendLine("				SyntaxLanguageTypeName=\"TestApplication.XmlDynamicSyntaxLanguage, TestApplication\"   ");
            sb.AppendLine("				xmlns=\"http://ActiproSoftware/SyntaxEditor/4.0/LanguageDefinition\">  ");
            sb.AppendLine("  ");
            sb.AppendLine("	<!-- String Properties -->  ");
            sb.AppendLine("	<Properties>  ");
            sb.AppendLine("		<Property Key=\"Creator\" Value=\"Actipro Software LLC\" />  ");
            sb.AppendLine("		<Property Key=\"Copyright\" Value=\"Copyright (c) 2001-2009 Actipro Software LLC.  All rights reserved.\" />  ");
            sb.AppendLine("	</Properties>  ");
            sb.AppendLine("  ");
            sb.AppendLine("	<!-- Triggers -->  ");
            sb.AppendLine("	<Triggers>  ");
            // Typing > fires TagAutoCompleteTrigger while the caret is in a start tag, its
            // attributes or an unquoted value. &gt; is the escaped form of >.
            sb.AppendLine("		<KeyPressTrigger Key=\"TagAutoCompleteTrigger\" Character=\"&gt;\">  ");
            sb.AppendLine("			<KeyPressTriggerValidStates>  ");
            sb.AppendLine("				<KeyPressTriggerValidState State=\"StartTagState\" />  ");
            sb.AppendLine("				<KeyPressTriggerValidState State=\"StartTagAttributeState\" />  ");
            sb.AppendLine("				<KeyPressTriggerValidState State=\"StartTagAttributeValueState\" />  ");
            sb.AppendLine("			</KeyPressTriggerValidStates>  ");
            sb.AppendLine("		</KeyPressTrigger>  ");
            sb.AppendLine("	</Triggers>  ");
            sb.AppendLine("  ");
            sb.AppendLine("	<!-- Highlighting Styles -->	  ");
            sb.AppendLine("	<Styles>  ");
            sb.AppendLine("		<Style Key=\"EntityStyle\" ForeColor=\"Red\" />  ");
            sb.AppendLine("		<Style Key=\"TagDelimiterStyle\" ForeColor=\"Blue\" />  ");
            sb.AppendLine("		<Style Key=\"TagNameStyle\" ForeColor=\"Maroon\" />  ");
            sb.AppendLine("		<Style Key=\"TagAttributeStyle\" ForeColor=\"Red\" />  ");
            sb.AppendLine("		<Style Key=\"TagAttributeValueStyle\" ForeColor=\"Blue\" />  ");
            sb.AppendLine("		<Style Key=\"CommentDelimiterStyle\" ForeColor=\"Green\" />  ");
            sb.AppendLine("		<Style Key=\"CommentDefaultStyle\" ForeColor=\"Green\" />  ");
            sb.AppendLine("		<Style Key=\"ProcessingInstructionDelimiterStyle\" ForeColor=\"Blue\" />  ");
            sb.AppendLine("		<Style Key=\"ProcessingInstructionDefaultStyle\" ForeColor=\"Magenta\" />  ");
            sb.AppendLine("		<Style Key=\"DeclarationDelimiterStyle\" ForeColor=\"Blue\" />  ");
            sb.AppendLine("		<Style Key=\"DeclarationDefaultStyle\" ForeColor=\"Magenta\" />  ");
            sb.AppendLine("		<Style Key=\"CDATADelimiterStyle\" ForeColor=\"Blue\" />  ");
            sb.AppendLine("		<Style Key=\"CDATADefaultStyle\" ForeColor=\"Gray\" />  ");
            sb.AppendLine("	</Styles>  ");
            sb.AppendLine("  ");
            sb.AppendLine("	<!-- Macros -->	  ");
            // These macros replace the built-in ones for this language only. WordMacro and
            // NonWordMacro add the hyphen, so data-id is one word. TagNameMacro also accepts colon
            // and period, so xsl:value-of and a.b are each one tag name.
            sb.AppendLine("	<Macros>  ");
            sb.AppendLine("		<!-- Redefine word macros to include hyphens -->  ");
            sb.AppendLine("		<Macro Key=\"WordMacro\" Value=\"[a-zA-Z_0-9\\-]\" />  ");
            sb.AppendLine("		<Macro Key=\"NonWordMacro\" Value=\"[^a-zA-Z_0-9\\-]\" />  ");
            sb.AppendLine("		<!-- Tag name macro to include hyphens and colons -->  ");
            sb.AppendLine("		<Macro Key=\"TagNameMacro\" Value=\"[a-zA-Z_0-9\\-:\\.]\" />  ");
            sb.AppendLine("	</Macros>  ");
            sb.AppendLine("	  ");
            sb.AppendLine("	<!-- States -->  ");
            sb.AppendLine("	<States>  ");
            sb.AppendLine("		<!-- Text -->  ");
            sb.AppendLine("		<State Key=\"DefaultState\">  ");
            sb.AppendLine("			<!-- Patterns Groups -->  ");
            sb.AppendLine("			<PatternGroups>  ");
            sb.AppendLine("				<!-- Entities -->  ");
            // Matches entities such as "&amp;", "&#38" and "&lt;". The trailing ';' is optional.
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"EntityToken\" Style=\"EntityStyle\" PatternValue=\"&amp; \\#? {WordMacro}+ ;?\" />  ");
            sb.AppendLine("				<!-- Identifier -->  ");
            // An identifier has to start with a letter. With the hyphen in WordMacro, well-formed
            // is one identifier token.
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"IdentifierToken\" PatternValue=\"{AlphaMacro}({WordMacro})*\" />  ");
            sb.AppendLine("				<!-- Whitespace -->  ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"WhitespaceToken\" PatternValue=\"{WhitespaceMacro}+\" IsWhitespace=\"True\" />  ");
            sb.AppendLine("			</PatternGroups>  ");
            sb.AppendLine("			<!-- Child States -->  ");
            // Every child state below opens with <, and the text after it tells them apart: </ for
            // end tags, <!-- for comments, <![CDATA[ for CDATA, <! for declarations, <? for
            // processing instructions, and a bare < for start tags.
            sb.AppendLine("			<ChildStates>  ");
            sb.AppendLine("				<ChildState Key=\"EndTagState\" />  ");
            sb.AppendLine("				<ChildState Key=\"CommentState\" />  ");
            sb.AppendLine("				<ChildState Key=\"CDATAState\" />  ");
            sb.AppendLine("				<ChildState Key=\"DeclarationState\" />  ");
            sb.AppendLine("				<ChildState Key=\"ProcessingInstructionState\" />  ");
            sb.AppendLine("				<ChildState Key=\"StartTagState\" />  ");
            sb.AppendLine("			</ChildStates>  ");
            sb.AppendLine("		</State>  ");
            sb.AppendLine("		  ");
            sb.AppendLine("		<!-- Start Tags -->  ");
            sb.AppendLine("		<State Key=\"StartTagState\" TokenKey=\"StartTagDefaultToken\" Style=\"TagNameStyle\">  ");
            sb.AppendLine("			<!-- Scopes -->  ");
            sb.AppendLine("			<Scopes>  ");
            sb.AppendLine("				<Scope>  ");
            // A start tag opens on < and closes on > or />. The optional slash in /? &gt; lets a
            // self-closing element such as <singleval ... /> end with a single token.
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"StartTagStartToken\" Style=\"TagDelimiterStyle\" PatternValue=\"&lt;\" />  ");
            sb.AppendLine("					<RegexPatternGroup Type=\"EndScope\" TokenKey=\"StartTagEndToken\" Style=\"TagDelimiterStyle\" PatternValue=\"/? &gt;\" />	  ");
            sb.AppendLine("				</Scope>  ");
            sb.AppendLine("			</Scopes>  ");
            sb.AppendLine("			<!-- Child States -->  ");
            sb.AppendLine("			<ChildStates>  ");
            sb.AppendLine("				<ChildState Key=\"StartTagAttributeState\" />  ");
            sb.AppendLine("			</ChildStates>  ");
            sb.AppendLine("		</State>  ");
            sb.AppendLine("		  ");
            sb.AppendLine("		<!-- Start Tag Attributes -->  ");
            sb.AppendLine("		<State Key=\"StartTagAttributeState\" TokenKey=\"StartTagDefaultToken\" Style=\"TagAttributeStyle\">  ");
            sb.AppendLine("			<!-- Scopes -->  ");
            sb.AppendLine("			<Scopes>  ");
            sb.AppendLine("				<Scope>  ");
            // The attribute state opens on the tag name, with any whitespace or line breaks on
            // either side, and has no end pattern of its own. In <parser version="1.0">, the name
            // token covers parser and the space after it, and version then matches as an
            // attribute.
            sb.AppendLine("					<RegexPatternGroup Type=\"StartScope\" TokenKey=\"StartTagNameToken\" Style=\"TagNameStyle\" PatternValue=\"{LineTerminatorWhitespaceMacro}* {TagNameMacro}+ {LineTerminatorWhitespaceMacro}*\" />  ");
            sb.AppendLine("				</Scope>  ");
            sb.AppendLine("			</Scopes>  ");
            sb.AppendLine("			<!-- Patterns Groups -->  ");
            sb.AppendLine("			<PatternGroups>  ");
            // Attribute names use TagNameMacro, so xml:lang is a single attribute token. The
            // LookAhead requires a character outside this language's WordMacro, or the end of
            // text, right after the name.
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"StartTagAttributeToken\" Style=\"TagAttributeStyle\" LookAhead=\"{NonWordMacro}|\\z\" PatternValue=\"{TagNameMacro}+\" />  ");
            sb.AppendLine("			</PatternGroups>  ");
            sb.AppendLine("			<!-- Child States -->  ");
            sb.AppendLine("			<ChildStates>  ");
            sb.AppendLine("				<ChildState Key=\"StartTagAttributeStringValueState\" />  ");
            sb.AppendLine("				<ChildState Key=\"StartTagAttributeSingleQuoteStringValueState\" />  ");
            sb.AppendLine("				<ChildState Key=\"StartTagAttributeValueState\" />  ");
            sb.AppendLine("			</ChildStates>  ");
            sb.AppendLine("		</State>  ");
            sb.AppendLine("		  ");
            sb.AppendLine("		<!-- Start Tag Attribute Values -->  ");
            sb.AppendLine("		<State Key=\"StartTagAttributeValueState\" TokenKey=\"StartTagAttributeValueDefaultToken\" Style=\"TagAttributeValueStyle\">  ");
            sb.AppendLine("			<!-- Scopes -->  ");
            sb.AppendLine("			<Scopes>  ");
            sb.AppendLine("				<Scope>  ");
            // An unquoted value opens on = plus any whitespace and closes at the next run of
            // whitespace. In anothervalue=2 followed by a space, the value 2 ends at that space.
            sb.AppendLine("					<RegexPatternGroup Type=\"StartScope\" TokenKey=\"StartTagAttributeValueStartToken\" Style=\"TagAttributeValueStyle\" PatternValue=\"= {LineTerminatorWhitespaceMacro}*\" />  ");
            sb.AppendLine("					<RegexPatternGroup Type=\"EndScope\" TokenKey=\"StartTagAttributeValueEndToken\" Style=\"TagAttributeValueStyle\" PatternValue=\"{LineTerminatorWhitespaceMacro}+\" />	  ");
            sb.AppendLine("				</Scope>  ");
            sb.AppendLine("			</Scopes>  ");
            sb.AppendLine("			<!-- Patterns Groups -->  ");
            sb.AppendLine("			<PatternGroups>  ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"StartTagAttributeStringValueDefaultToken\" PatternValue=\"{NonLineTerminatorWhitespaceMacro}+\" />  ");
            sb.AppendLine("			</PatternGroups>  ");
            sb.AppendLine("		</State>  ");
            sb.AppendLine("		  ");
            sb.AppendLine("		<!-- Start Tag Attribute String Values -->  ");
            sb.AppendLine("		<State Key=\"StartTagAttributeStringValueState\" TokenKey=\"StartTagAttributeStringValueDefaultToken\" Style=\"TagAttributeValueStyle\">  ");
            sb.AppendLine("			<!-- Scopes -->  ");
            sb.AppendLine("			<Scopes>  ");
            sb.AppendLine("				<Scope>  ");
            // A double-quoted value opens on =, optional whitespace and the quote, all as one
            // token, and closes on the next quote. For value="true", the start token is =", true
            // is the body and the closing quote is the end token. The body [^"]+ may include line
            // breaks.
            sb.AppendLine("					<RegexPatternGroup Type=\"StartScope\" TokenKey=\"StartTagAttributeStringValueStartToken\" Style=\"TagAttributeValueStyle\" PatternValue=\"= {LineTerminatorWhitespaceMacro}* \\&quot;\" />  ");
            sb.AppendLine("					<RegexPatternGroup Type=\"EndScope\" TokenKey=\"StartTagAttributeStringValueEndToken\" Style=\"TagAttributeValueStyle\" PatternValue=\"\\&quot;\" />	  ");
            sb.AppendLine("				</Scope>  ");
            sb.AppendLine("			</Scopes>  ");
            sb.AppendLine("			<!-- Patterns Groups -->  ");
            sb.AppendLine("			<PatternGroups>  ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"StartTagAttributeStringValueDefaultToken\" PatternValue=\"[^&quot;]+\" />  ");
            sb.AppendLine("			</PatternGroups>  ");
            sb.AppendLine("		</State>  ");
            sb.AppendLine("		  ");
            sb.AppendLine("		<!-- Start Tag Attribute String Values -->  ");
            sb.AppendLine("		<State Key=\"StartTagAttributeSingleQuoteStringValueState\" TokenKey=\"StartTagAttributeStringValueDefaultToken\" Style=\"TagAttributeValueStyle\">  ");
            sb.AppendLine("			<!-- Scopes -->  ");
            sb.AppendLine("			<Scopes>  ");
            sb.AppendLine("				<Scope>  ");
            // This is the same as the double-quoted state but for values in apostrophes, such as
            // value='true'. The apostrophe needs no entity here because the XML attribute values
            // are enclosed in double quotes.
            sb.AppendLine("					<RegexPatternGroup Type=\"StartScope\" TokenKey=\"StartTagAttributeStringValueStartToken\" Style=\"TagAttributeValueStyle\" PatternValue=\"= {LineTerminatorWhitespaceMacro}* \\'\" />  ");
            sb.AppendLine("					<RegexPatternGroup Type=\"EndScope\" TokenKey=\"StartTagAttributeStringValueEndToken\" Style=\"TagAttributeValueStyle\" PatternValue=\"\\'\" />	  ");
            sb.AppendLine("				</Scope>  ");
            sb.AppendLine("			</Scopes>  ");
            sb.AppendLine("			<!-- Patterns Groups -->  ");
            sb.AppendLine("			<PatternGroups>  ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"StartTagAttributeStringValueDefaultToken\" PatternValue=\"[^']+\" />  ");
            sb.AppendLine("			</PatternGroups>  ");
            sb.AppendLine("		</State>  ");
            sb.AppendLine("		  ");
            sb.AppendLine("		<!-- End Tags -->  ");
            sb.AppendLine("		<State Key=\"EndTagState\" TokenKey=\"EndTagDefaultToken\" Style=\"TagNameStyle\">  ");
            sb.AppendLine("			<!-- Scopes -->  ");
            sb.AppendLine("			<Scopes>  ");
            sb.AppendLine("				<Scope>  ");
            // End tags open on </ and close on >. After unescaping, the body [^>]+ takes the tag
            // name and anything else before the > as one token.
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"EndTagStartToken\" Style=\"TagDelimiterStyle\" PatternValue=\"&lt;/\" />  ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"EndScope\" TokenKey=\"EndTagEndToken\" Style=\"TagDelimiterStyle\" PatternValue=\"&gt;\" />	  ");
            sb.AppendLine("				</Scope>  ");
            sb.AppendLine("			</Scopes>  ");
            sb.AppendLine("			<!-- Patterns Groups -->  ");
            sb.AppendLine("			<PatternGroups>  ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"EndTagDefaultToken\" PatternValue=\"[^&gt;]+\" />  ");
            sb.AppendLine("			</PatternGroups>  ");
            sb.AppendLine("		</State>  ");
            sb.AppendLine("		  ");
            sb.AppendLine("		<!-- Comments -->  ");
            sb.AppendLine("		<State Key=\"CommentState\" TokenKey=\"CommentDefaultToken\" Style=\"CommentDefaultStyle\">  ");
            sb.AppendLine("			<!-- Scopes -->  ");
            sb.AppendLine("			<Scopes>  ");
            sb.AppendLine("				<Scope>  ");
            // Comments run from <!-- to -->. The body [^\-]+ stops at every hyphen, so comment
            // text breaks into separate runs at each hyphen it contains.
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"CommentStartToken\" Style=\"CommentDelimiterStyle\" PatternValue=\"&lt;!--\" />  ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"EndScope\" TokenKey=\"CommentEndToken\" Style=\"CommentDelimiterStyle\" PatternValue=\"--&gt;\" />	  ");
            sb.AppendLine("				</Scope>  ");
            sb.AppendLine("			</Scopes>  ");
            sb.AppendLine("			<!-- Patterns Groups -->  ");
            sb.AppendLine("			<PatternGroups>  ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"CommentDefaultToken\" PatternValue=\"[^\\-]+\" />  ");
            sb.AppendLine("			</PatternGroups>  ");
            sb.AppendLine("		</State>  ");
            sb.AppendLine("		  ");
            sb.AppendLine("		<!-- Processing Instructions -->  ");
            sb.AppendLine("		<State Key=\"ProcessingInstructionState\" TokenKey=\"ProcessingInstructionDefaultToken\" Style=\"ProcessingInstructionDefaultStyle\">  ");
            sb.AppendLine("			<!-- Scopes -->  ");
            sb.AppendLine("			<Scopes>  ");
            sb.AppendLine("				<Scope>  ");
            // Processing instructions run from <? to ?>, as in <?xml version="1.0" ?>. The body
            // [^\?]+ stops at every question mark.
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"ProcessingInstructionStartToken\" Style=\"ProcessingInstructionDelimiterStyle\" PatternValue=\"&lt;?\" />  ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"EndScope\" TokenKey=\"ProcessingInstructionEndToken\" Style=\"ProcessingInstructionDelimiterStyle\" PatternValue=\"?&gt;\" />	  ");
            sb.AppendLine("				</Scope>  ");
            sb.AppendLine("			</Scopes>  ");
            sb.AppendLine("			<!-- Patterns Groups -->  ");
            sb.AppendLine("			<PatternGroups>  ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"ProcessingInstructionDefaultToken\" PatternValue=\"[^\\?]+\" />  ");
            sb.AppendLine("			</PatternGroups>  ");
            sb.AppendLine("		</State>  ");
            sb.AppendLine("		  ");
            sb.AppendLine("		<!-- Declarations -->  ");
            sb.AppendLine("		<State Key=\"DeclarationState\" TokenKey=\"DeclarationDefaultToken\" Style=\"DeclarationDefaultStyle\">  ");
            sb.AppendLine("			<!-- Scopes -->  ");
            sb.AppendLine("			<Scopes>  ");
            sb.AppendLine("				<Scope>  ");
            // Declarations such as <!DOCTYPE ...> run from <! to the next >. The body [^>]+ stops
            // only at >.
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"DeclarationStartToken\" Style=\"DeclarationDelimiterStyle\" PatternValue=\"&lt;!\" />  ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"EndScope\" TokenKey=\"DeclarationEndToken\" Style=\"DeclarationDelimiterStyle\" PatternValue=\"&gt;\" />	  ");
            sb.AppendLine("				</Scope>  ");
            sb.AppendLine("			</Scopes>  ");
            sb.AppendLine("			<!-- Patterns Groups -->  ");
            sb.AppendLine("			<PatternGroups>  ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"DeclarationDefaultToken\" PatternValue=\"[^&gt;]+\" />  ");
            sb.AppendLine("			</PatternGroups>  ");
            sb.AppendLine("		</State>  ");
            sb.AppendLine("		  ");
            sb.AppendLine("		<!-- CDATAs -->  ");
            sb.AppendLine("		<State Key=\"CDATAState\" TokenKey=\"CDATADefaultToken\" Style=\"CDATADefaultStyle\">  ");
            sb.AppendLine("			<!-- Scopes -->  ");
            sb.AppendLine("			<Scopes>  ");
            sb.AppendLine("				<Scope>  ");
            // CDATA sections run from <![CDATA[ to ]]>. The body [^\]]+ stops at every ], so the
            // closing ]]> is not swallowed by the body run.
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"CDATAStartToken\" Style=\"CDATADelimiterStyle\" PatternValue=\"&lt;![CDATA[\" />  ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"EndScope\" TokenKey=\"CDATAEndToken\" Style=\"CDATADelimiterStyle\" PatternValue=\"]]&gt;\" />	  ");
            sb.AppendLine("				</Scope>  ");
            sb.AppendLine("			</Scopes>  ");
            sb.AppendLine("			<!-- Patterns Groups -->  ");
            sb.AppendLine("			<PatternGroups>  ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"CDATADefaultToken\" PatternValue=\"[^\\]]+\" />  ");
            sb.AppendLine("			</PatternGroups>  ");
            sb.AppendLine("		</State>  ");
            sb.AppendLine("	</States>  ");
            sb.AppendLine("  ");
            sb.AppendLine("	<!-- Example Text -->  ");
            sb.AppendLine("	<ExampleText>  ");
            // The sample has one of each construct: a declaration, a processing instruction, a
            // comment, nested elements, text, entities, and self-closing elements with quoted
            // attributes.
            sb.AppendLine("		<![CDATA[  ");
            sb.AppendLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\" >   ");
            sb.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>  ");
            sb.AppendLine("<!-- This is a comment -->  ");
            sb.AppendLine("<parser version=\"1.0\">  ");
            sb.AppendLine("	<somevalue>  ");
            sb.AppendLine("		Text  ");
            sb.AppendLine("	</somevalue>  ");
            sb.AppendLine("	Entities: &amp; &gt;  ");
            sb.AppendLine("	<singlevals>  ");
            sb.AppendLine("		<singleval value=\"true\" anothervalue=\"2\" />  ");
            sb.AppendLine("		<singleval value=\"false\" anothervalue=\"3\" />  ");
            sb.AppendLine("	</singlevals>  ");
            sb.AppendLine("</parser>  ");
            sb.AppendLine("		]]>  ");
            sb.AppendLine("	</ExampleText>  ");
            sb.AppendLine("		  ");
            sb.AppendLine("</SyntaxLanguage>  ");
            return sb.ToString();
        }
        /// <summary>
        /// Builds the HTML definition, the one whose path GetEditorConfigFilePath returns. It
        /// follows the XML definition's layout for tags, attributes, comments, declarations and
        /// processing instructions, and adds triggers for tag and attribute lists. It embeds other
        /// languages through other definition files: ASP &lt;% %&gt; blocks and VBScript script
        /// elements use the VBScript file, script elements use the JScript file, and style elements
        /// use the CSS file. Each embedded part is shaded WhiteSmoke.
        /// </summary>
        private static string getActiproSoftware_HTML()
        {
            StringBuilder sb = new StringBuilder(4000);
            sb.AppendLine("<SyntaxLanguage Key=\"HTML\" LanguageDefinitionVersion=\"4.0\" Secure=\"True\"    ");
            sb.AppendLine("				SyntaxLanguageTypeName=\"ControlSheetEditor.HtmlDynamicSyntaxLanguage, ControlSheetEditor\"    ");
            sb.AppendLine("				xmlns=\"http://ActiproSoftware/SyntaxEditor/4.0/LanguageDefinition\">   ");
            sb.AppendLine("   ");
            sb.AppendLine("	<!-- String Properties -->   ");
            sb.AppendLine("	<Properties>   ");
            sb.AppendLine("		<Property Key=\"Creator\" Value=\"Actipro Software LLC\" />   ");
            sb.AppendLine("		<Property Key=\"Copyright\" Value=\"Copyright (c) 2001-2009 Actipro Software LLC.  All rights reserved.\" />   ");
            sb.AppendLine("	</Properties>   ");
            sb.AppendLine("   ");
            sb.AppendLine("	<!-- Triggers -->   ");
            sb.AppendLine("	<Triggers>   ");
            // Four triggers drive completion: < in plain text, > inside a start tag or its
            // attribute parts, a space in those same states, and = right after an attribute name.
            sb.AppendLine("		<KeyPressTrigger Key=\"TagListTrigger\" Character=\"&lt;\">   ");
            sb.AppendLine("			<KeyPressTriggerValidStates>   ");
            sb.AppendLine("				<KeyPressTriggerValidState State=\"DefaultState\" />   ");
            sb.AppendLine("			</KeyPressTriggerValidStates>   ");
            sb.AppendLine("		</KeyPressTrigger>   ");
            sb.AppendLine("		<KeyPressTrigger Key=\"TagAutoCompleteTrigger\" Character=\"&gt;\">   ");
            sb.AppendLine("			<KeyPressTriggerValidStates>   ");
            sb.AppendLine("				<KeyPressTriggerValidState State=\"StartTagState\" />   ");
            sb.AppendLine("				<KeyPressTriggerValidState State=\"StartTagAttributeState\" />   ");
            sb.AppendLine("				<KeyPressTriggerValidState State=\"StartTagAttributeValueState\" />   ");
            sb.AppendLine("			</KeyPressTriggerValidStates>   ");
            sb.AppendLine("		</KeyPressTrigger>   ");
            sb.AppendLine("		<KeyPressTrigger Key=\"TagAttributeListTrigger\" Character=\" \">   ");
            sb.AppendLine("			<KeyPressTriggerValidStates>   ");
            sb.AppendLine("				<KeyPressTriggerValidState State=\"StartTagState\" />   ");
            sb.AppendLine("				<KeyPressTriggerValidState State=\"StartTagAttributeState\" />				   ");
            sb.AppendLine("				<KeyPressTriggerValidState State=\"StartTagAttributeValueState\" />				   ");
            sb.AppendLine("			</KeyPressTriggerValidStates>   ");
            sb.AppendLine("		</KeyPressTrigger>   ");
            sb.AppendLine("		<KeyPressTrigger Key=\"TagAttributeValueListTrigger\" Character=\"=\">   ");
            sb.AppendLine("			<KeyPressTriggerValidStates>   ");
            sb.AppendLine("				<KeyPressTriggerValidState State=\"StartTagAttributeState\" />   ");
            sb.AppendLine("			</KeyPressTriggerValidStates>   ");
            sb.AppendLine("		</KeyPressTrigger>   ");
            sb.AppendLine("	</Triggers>   ");
            sb.AppendLine("   ");
            sb.AppendLine("	<!-- Highlighting Styles -->	   ");
            sb.AppendLine("	<Styles>   ");
            // Only this definition and the CSS one declare a DefaultStyle of their own; here it is
            // black.
            sb.AppendLine("		<Style Key=\"DefaultStyle\" ForeColor=\"Black\" />   ");
            sb.AppendLine("		<Style Key=\"EntityStyle\" ForeColor=\"Red\" />   ");
            sb.AppendLine("		<Style Key=\"TagDelimiterStyle\" ForeColor=\"Blue\" />   ");
            sb.AppendLine("		<Style Key=\"TagNameStyle\" ForeColor=\"Maroon\" />   ");
            sb.AppendLine("		<Style Key=\"TagAttributeStyle\" ForeColor=\"Red\" />   ");
            sb.AppendLine("		<Style Key=\"TagAttributeValueStyle\" ForeColor=\"Blue\" />   ");
            sb.AppendLine("		<Style Key=\"CommentDelimiterStyle\" ForeColor=\"Green\" />   ");
            sb.AppendLine("		<Style Key=\"CommentDefaultStyle\" ForeColor=\"Green\" />   ");
            sb.AppendLine("		<Style Key=\"ProcessingInstructionDelimiterStyle\" ForeColor=\"Blue\" />   ");
            sb.AppendLine("		<Style Key=\"ProcessingInstructionDefaultStyle\" ForeColor=\"Magenta\" />   ");
            sb.AppendLine("		<Style Key=\"DeclarationDelimiterStyle\" ForeColor=\"Blue\" />   ");
            sb.AppendLine("		<Style Key=\"DeclarationDefaultStyle\" ForeColor=\"Magenta\" />   ");
            // The ASP delimiters <% and %> are drawn black on yellow. It is the only style in this
            // definition with a background colour.
            sb.AppendLine("		<Style Key=\"ASPDelimiterStyle\" ForeColor=\"Black\" BackColor=\"Yellow\" />   ");
            sb.AppendLine("	</Styles>   ");
            sb.AppendLine("   ");
            sb.AppendLine("	<!-- Macros -->	   ");
            sb.AppendLine("	<Macros>   ");
            sb.AppendLine("		<!-- Redefine word macros to include hyphens -->   ");
            sb.AppendLine("		<Macro Key=\"WordMacro\" Value=\"[a-zA-Z_0-9\\-]\" />   ");
            sb.AppendLine("		<Macro Key=\"NonWordMacro\" Value=\"[^a-zA-Z_0-9\\-]\" />   ");
            sb.AppendLine("		<!-- Tag name macro to include hyphens and colons -->   ");
            // Unlike the XML definition, this TagNameMacro leaves out the period, so a.b is not
            // read as one tag name here.
            sb.AppendLine("		<Macro Key=\"TagNameMacro\" Value=\"[a-zA-Z_0-9\\-:]\" />   ");
            sb.AppendLine("	</Macros>   ");
            sb.AppendLine("	   ");
            sb.AppendLine("	<!-- States -->   ");
            sb.AppendLine("	<States>   ");
            sb.AppendLine("		<!-- Text -->   ");
            sb.AppendLine("		<State Key=\"DefaultState\">   ");
            sb.AppendLine("			<!-- Patterns Groups -->   ");
            sb.AppendLine("			<PatternGroups>   ");
            sb.AppendLine("				<!-- Entities -->   ");
            // An entity is & followed by word characters and an optional semicolon, for example
            // &amp; or &gt without the semicolon, as in the sample text. There is no optional # as
            // in the XML definition, so a numeric form such as &#38; does not match this pattern.
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"EntityToken\" Style=\"EntityStyle\" PatternValue=\"&amp; {WordMacro}+ ;?\" />   ");
            sb.AppendLine("				<!-- Identifier -->   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"IdentifierToken\" PatternValue=\"{AlphaMacro}({WordMacro})*\" />   ");
            sb.AppendLine("				<!-- Whitespace -->   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"WhitespaceToken\" PatternValue=\"{WhitespaceMacro}+\" IsWhitespace=\"True\" />   ");
            sb.AppendLine("			</PatternGroups>   ");
            sb.AppendLine("			<!-- Child States -->   ");
            sb.AppendLine("			<ChildStates>   ");
            // Child states cover end tags, comments, declarations, processing instructions, the
            // two ASP forms, style and script start tags, and plain start tags. Unlike the XML
            // definition, there is no CDATA state here.
            sb.AppendLine("				<ChildState Key=\"EndTagState\" />   ");
            sb.AppendLine("				<ChildState Key=\"CommentState\" />   ");
            sb.AppendLine("				<ChildState Key=\"DeclarationState\" />   ");
            sb.AppendLine("				<ChildState Key=\"ProcessingInstructionState\" />   ");
            sb.AppendLine("				<ChildState Key=\"ASPDirectiveResponseWriteState\" />   ");
            sb.AppendLine("				<ChildState Key=\"ASPDirectiveCodeState\" />   ");
            sb.AppendLine("				<ChildState Key=\"StyleStartTagState\" />   ");
            sb.AppendLine("				<ChildState Key=\"VBScriptStartTagState\" />   ");
            sb.AppendLine("				<ChildState Key=\"JScriptStartTagState\" />   ");
            sb.AppendLine("				<ChildState Key=\"StartTagState\" />   ");
            sb.AppendLine("			</ChildStates>   ");
            sb.AppendLine("		</State>   ");
            sb.AppendLine("		   ");
            sb.AppendLine("		<!-- Start Tags -->   ");
            sb.AppendLine("		<State Key=\"StartTagState\" TokenKey=\"StartTagDefaultToken\" Style=\"TagNameStyle\">   ");
            sb.AppendLine("			<!-- Scopes -->   ");
            sb.AppendLine("			<Scopes>   ");
            sb.AppendLine("				<Scope>   ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"StartTagStartToken\" Style=\"TagDelimiterStyle\" PatternValue=\"&lt;\" />   ");
            sb.AppendLine("					<RegexPatternGroup Type=\"EndScope\" TokenKey=\"StartTagEndToken\" Style=\"TagDelimiterStyle\" PatternValue=\"/? &gt;\" />	   ");
            sb.AppendLine("				</Scope>   ");
            sb.AppendLine("			</Scopes>   ");
            sb.AppendLine("			<!-- Child States -->   ");
            sb.AppendLine("			<ChildStates>   ");
            sb.AppendLine("				<ChildState Key=\"StartTagAttributeState\" />   ");
            sb.AppendLine("			</ChildStates>   ");
            sb.AppendLine("		</State>   ");
            sb.AppendLine("		   ");
            sb.AppendLine("		<!-- Start Tag Attributes -->   ");
            sb.AppendLine("		<State Key=\"StartTagAttributeState\" TokenKey=\"StartTagDefaultToken\" Style=\"TagAttributeStyle\">   ");
            sb.AppendLine("			<!-- Scopes -->   ");
            sb.AppendLine("			<Scopes>   ");
            sb.AppendLine("				<Scope>   ");
            sb.AppendLine("					<RegexPatternGroup Type=\"StartScope\" TokenKey=\"StartTagNameToken\" Style=\"TagNameStyle\" PatternValue=\"{LineTerminatorWhitespaceMacro}* {TagNameMacro}+ {LineTerminatorWhitespaceMacro}*\" />   ");
            sb.AppendLine("				</Scope>   ");
            sb.AppendLine("			</Scopes>   ");
            sb.AppendLine("			<!-- Patterns Groups -->   ");
            sb.AppendLine("			<PatternGroups>   ");
            sb.AppendLine("				<!-- Brackets -->   ");
            // Attribute names here use WordMacro, which has no colon, so a colon ends an attribute
            // name. The XML definition uses TagNameMacro instead.
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"StartTagAttributeToken\" Style=\"TagAttributeStyle\" LookAhead=\"{NonWordMacro}|\\z\" PatternValue=\"{WordMacro}+\" />   ");
            sb.AppendLine("			</PatternGroups>   ");
            sb.AppendLine("			<!-- Child States -->   ");
            sb.AppendLine("			<ChildStates>   ");
            sb.AppendLine("				<ChildState Key=\"StartTagAttributeStringValueState\" />   ");
            sb.AppendLine("				<ChildState Key=\"StartTagAttributeValueState\" />   ");
            sb.AppendLine("			</ChildStates>   ");
            sb.AppendLine("		</State>   ");
            sb.AppendLine("		   ");
            sb.AppendLine("		<!-- Start Tag Attribute Values -->   ");
            sb.AppendLine("		<State Key=\"StartTagAttributeValueState\" TokenKey=\"StartTagAttributeValueDefaultToken\" Style=\"TagAttributeValueStyle\">   ");
            sb.AppendLine("			<!-- Scopes -->   ");
            sb.AppendLine("			<Scopes>   ");
            sb.AppendLine("				<Scope>   ");
            sb.AppendLine("					<RegexPatternGroup Type=\"StartScope\" TokenKey=\"StartTagAttributeValueStartToken\" Style=\"TagAttributeValueStyle\" PatternValue=\"= {LineTerminatorWhitespaceMacro}*\" />   ");
            sb.AppendLine("					<RegexPatternGroup Type=\"EndScope\" TokenKey=\"StartTagAttributeValueEndToken\" Style=\"TagAttributeValueStyle\" PatternValue=\"{LineTerminatorWhitespaceMacro}+\" />	   ");
            sb.AppendLine("				</Scope>   ");
            sb.AppendLine("			</Scopes>   ");
            sb.AppendLine("			<!-- Patterns Groups -->   ");
            sb.AppendLine("			<PatternGroups>   ");
            // Unquoted values are word characters only. So target=_top gives _top, and a character
            // outside WordMacro, such as # or /, ends the run.
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"StartTagAttributeValueDefaultToken\" PatternValue=\"{WordMacro}+\" />   ");
            sb.AppendLine("			</PatternGroups>   ");
            sb.AppendLine("		</State>   ");
            sb.AppendLine("		   ");
            sb.AppendLine("		<!-- Start Tag Attribute String Values -->   ");
            // Only double-quoted values have a state of their own here; the XML definition also
            // has one for values in apostrophes.
            sb.AppendLine("		<State Key=\"StartTagAttributeStringValueState\" TokenKey=\"StartTagAttributeStringValueDefaultToken\" Style=\"TagAttributeValueStyle\">   ");
            sb.AppendLine("			<!-- Scopes -->   ");
            sb.AppendLine("			<Scopes>   ");
            sb.AppendLine("				<Scope>   ");
            sb.AppendLine("					<RegexPatternGroup Type=\"StartScope\" TokenKey=\"StartTagAttributeStringValueStartToken\" Style=\"TagAttributeValueStyle\" PatternValue=\"= {LineTerminatorWhitespaceMacro}* \\&quot;\" />   ");
            sb.AppendLine("					<RegexPatternGroup Type=\"EndScope\" TokenKey=\"StartTagAttributeStringValueEndToken\" Style=\"TagAttributeValueStyle\" PatternValue=\"\\&quot;\" />	   ");
            sb.AppendLine("				</Scope>   ");
            sb.AppendLine("			</Scopes>   ");
            sb.AppendLine("			<!-- Patterns Groups -->   ");
            sb.AppendLine("			<PatternGroups>   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"StartTagAttributeStringValueDefaultToken\" PatternValue=\"[^&quot;]+\" />   ");
            sb.AppendLine("			</PatternGroups>   ");
            sb.AppendLine("		</State>   ");
            sb.AppendLine("		   ");
            sb.AppendLine("		<!-- End Tags -->   ");
            sb.AppendLine("		<State Key=\"EndTagState\" TokenKey=\"EndTagDefaultToken\" Style=\"TagNameStyle\">   ");
            sb.AppendLine("			<!-- Scopes -->   ");
            sb.AppendLine("			<Scopes>   ");
            sb.AppendLine("				<Scope>   ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"EndTagStartToken\" Style=\"TagDelimiterStyle\" PatternValue=\"&lt;/\" />   ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"EndScope\" TokenKey=\"EndTagEndToken\" Style=\"TagDelimiterStyle\" PatternValue=\"&gt;\" />	   ");
            sb.AppendLine("				</Scope>   ");
            sb.AppendLine("			</Scopes>   ");
            sb.AppendLine("			<!-- Patterns Groups -->   ");
            sb.AppendLine("			<PatternGroups>   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"EndTagDefaultToken\" PatternValue=\"[^&gt;]+\" />   ");
            sb.AppendLine("			</PatternGroups>   ");
            sb.AppendLine("		</State>   ");
            sb.AppendLine("		   ");
            sb.AppendLine("		<!-- ASP Response.Write Block -->   ");
            sb.AppendLine("		<State Key=\"ASPDirectiveResponseWriteState\" Filename=\"ActiproSoftware.VBScript.xml\" ChildLanguageBackColor=\"WhiteSmoke\">   ");
            sb.AppendLine("			<!-- Scopes -->   ");
            sb.AppendLine("			<Scopes>   ");
            sb.AppendLine("				<Scope>   ");
            // The LookAhead = means <%= opens this state without consuming the =. The body is
            // coloured by the VBScript definition loaded from the file named in Filename, shaded
            // WhiteSmoke, until %>.
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"ASPDirectiveStartToken\" Style=\"ASPDelimiterStyle\" PatternValue=\"&lt;%\" LookAhead=\"=\" />   ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"EndScope\" TokenKey=\"ASPDirectiveEndToken\" Style=\"ASPDelimiterStyle\" PatternValue=\"%&gt;\" />   ");
            sb.AppendLine("				</Scope>   ");
            sb.AppendLine("			</Scopes>   ");
            sb.AppendLine("		</State>   ");
            sb.AppendLine("		   ");
            sb.AppendLine("		<!-- ASP Code Block -->   ");
            sb.AppendLine("		<State Key=\"ASPDirectiveCodeState\" Filename=\"ActiproSoftware.VBScript.xml\" ChildLanguageBackColor=\"WhiteSmoke\">   ");
            sb.AppendLine("			<!-- Scopes -->   ");
            sb.AppendLine("			<Scopes>   ");
            sb.AppendLine("				<Scope>   ");
            // Without the = LookAhead, this form opens on any <% and runs to %>. It hands its body
            // to the same VBScript file as the state above.
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"ASPDirectiveStartToken\" Style=\"ASPDelimiterStyle\" PatternValue=\"&lt;%\" />   ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"EndScope\" TokenKey=\"ASPDirectiveEndToken\" Style=\"ASPDelimiterStyle\" PatternValue=\"%&gt;\" />   ");
            sb.AppendLine("				</Scope>   ");
            sb.AppendLine("			</Scopes>   ");
            sb.AppendLine("		</State>   ");
            sb.AppendLine("		   ");
            sb.AppendLine("		<!-- Style Start Tags -->   ");
            sb.AppendLine("		<State Key=\"StyleStartTagState\" TokenKey=\"StyleStartTagDefaultToken\" Style=\"TagNameStyle\">   ");
            sb.AppendLine("			<!-- Scopes -->   ");
            sb.AppendLine("			<Scopes>   ");
            sb.AppendLine("				<Scope>   ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"StartTagStartToken\" Style=\"TagDelimiterStyle\" PatternValue=\"&lt;\" LookAhead=\"style\" />   ");
            sb.AppendLine("					<RegexPatternGroup Type=\"EndScope\" TokenKey=\"StartTagEndToken\" Style=\"TagDelimiterStyle\" PatternValue=\"/? &gt;\"/>   ");
            // Once the style start tag is read, this StateTransition switches to the CSS
            // definition from the named file. It returns when </ is followed by style, so the
            // style sheet between the tags is coloured as CSS.
            sb.AppendLine("					<StateTransition Filename=\"ActiproSoftware.CSS.xml\" ChildLanguageBackColor=\"WhiteSmoke\">   ");
            sb.AppendLine("						<ExplicitPatternGroup TokenKey=\"EndTagStartToken\" Style=\"TagDelimiterStyle\" PatternValue=\"&lt;/\" LookAhead=\"style\" />   ");
            sb.AppendLine("					</StateTransition>   ");
            sb.AppendLine("				</Scope>   ");
            sb.AppendLine("			</Scopes>   ");
            sb.AppendLine("			<!-- Child States -->   ");
            sb.AppendLine("			<ChildStates>   ");
            sb.AppendLine("				<ChildState Key=\"StartTagAttributeState\" />   ");
            sb.AppendLine("			</ChildStates>   ");
            sb.AppendLine("		</State>   ");
            sb.AppendLine("		   ");
            sb.AppendLine("		<!-- JScript Start Tags -->   ");
            sb.AppendLine("		<State Key=\"JScriptStartTagState\" TokenKey=\"JScriptStartTagDefaultToken\" Style=\"TagNameStyle\">   ");
            sb.AppendLine("			<!-- Scopes -->   ");
            sb.AppendLine("			<Scopes>   ");
            sb.AppendLine("				<Scope>   ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"StartTagStartToken\" Style=\"TagDelimiterStyle\" PatternValue=\"&lt;\" LookAhead=\"script\" />   ");
            sb.AppendLine("					<RegexPatternGroup Type=\"EndScope\" TokenKey=\"StartTagEndToken\" Style=\"TagDelimiterStyle\" PatternValue=\"/? &gt;\" />   ");
            // This works like the style element but for script, handing the script body to the
            // JScript file until </ followed by script.
            sb.AppendLine("					<StateTransition Filename=\"ActiproSoftware.JScript.xml\" ChildLanguageBackColor=\"WhiteSmoke\">   ");
            sb.AppendLine("						<ExplicitPatternGroup TokenKey=\"EndTagStartToken\" Style=\"TagDelimiterStyle\" PatternValue=\"&lt;/\" LookAhead=\"script\" />   ");
            sb.AppendLine("					</StateTransition>   ");
            sb.AppendLine("				</Scope>   ");
            sb.AppendLine("			</Scopes>   ");
            sb.AppendLine("			<!-- Child States -->   ");
            sb.AppendLine("			<ChildStates>   ");
            sb.AppendLine("				<ChildState Key=\"StartTagAttributeState\" />   ");
            sb.AppendLine("			</ChildStates>   ");
            sb.AppendLine("		</State>   ");
            sb.AppendLine("		   ");
            sb.AppendLine("		<!-- VBScript Start Tags -->   ");
            sb.AppendLine("		<State Key=\"VBScriptStartTagState\" TokenKey=\"StartTagDefaultToken\" Style=\"TagNameStyle\">   ");
            sb.AppendLine("			<!-- Scopes -->   ");
            sb.AppendLine("			<Scopes>   ");
            sb.AppendLine("				<Scope>   ");
            // This LookAhead reaches past script, across any whitespace, into the language
            // attribute and its VBS or VBScript value. Its transition sends the body to the
            // VBScript file, and it closes on </script exactly like the JScript state.
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"StartTagStartToken\" Style=\"TagDelimiterStyle\" PatternValue=\"&lt;\" LookAhead=\"script {LineTerminatorWhitespaceMacro}* language=\\&quot; (&quot;VBS&quot; | &quot;VBScript&quot;)\" />   ");
            sb.AppendLine("					<RegexPatternGroup Type=\"EndScope\" TokenKey=\"StartTagEndToken\" Style=\"TagDelimiterStyle\" PatternValue=\"/? &gt;\" />	   ");
            sb.AppendLine("					<StateTransition Filename=\"ActiproSoftware.VBScript.xml\" ChildLanguageBackColor=\"WhiteSmoke\">   ");
            sb.AppendLine("						<ExplicitPatternGroup TokenKey=\"EndTagStartToken\" Style=\"TagDelimiterStyle\" PatternValue=\"&lt;/\" LookAhead=\"script\" />   ");
            sb.AppendLine("					</StateTransition>   ");
            sb.AppendLine("				</Scope>   ");
            sb.AppendLine("			</Scopes>   ");
            sb.AppendLine("			<!-- Child States -->   ");
            sb.AppendLine("			<ChildStates>   ");
            sb.AppendLine("				<ChildState Key=\"StartTagAttributeState\" />   ");
            sb.AppendLine("			</ChildStates>   ");
            sb.AppendLine("		</State>   ");
            sb.AppendLine("		   ");
            sb.AppendLine("		<!-- Comments -->   ");
            sb.AppendLine("		<State Key=\"CommentState\" TokenKey=\"CommentDefaultToken\" Style=\"CommentDefaultStyle\">   ");
            sb.AppendLine("			<!-- Scopes -->   ");
            sb.AppendLine("			<Scopes>   ");
            sb.AppendLine("				<Scope>   ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"CommentStartToken\" Style=\"CommentDelimiterStyle\" PatternValue=\"&lt;!--\" />   ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"EndScope\" TokenKey=\"CommentEndToken\" Style=\"CommentDelimiterStyle\" PatternValue=\"--&gt;\" />	   ");
            sb.AppendLine("				</Scope>   ");
            sb.AppendLine("			</Scopes>   ");
            sb.AppendLine("			<!-- Patterns Groups -->   ");
            sb.AppendLine("			<PatternGroups>   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"CommentDefaultToken\" PatternValue=\"[^\\-]+\" />   ");
            sb.AppendLine("			</PatternGroups>   ");
            sb.AppendLine("		</State>   ");
            sb.AppendLine("		   ");
            sb.AppendLine("		<!-- Processing Instructions -->   ");
            sb.AppendLine("		<State Key=\"ProcessingInstructionState\" TokenKey=\"ProcessingInstructionDefaultToken\" Style=\"ProcessingInstructionDefaultStyle\">   ");
            sb.AppendLine("			<!-- Scopes -->   ");
            sb.AppendLine("			<Scopes>   ");
            sb.AppendLine("				<Scope>   ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"ProcessingInstructionStartToken\" Style=\"ProcessingInstructionDelimiterStyle\" PatternValue=\"&lt;?\" />   ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"EndScope\" TokenKey=\"ProcessingInstructionEndToken\" Style=\"ProcessingInstructionDelimiterStyle\" PatternValue=\"?&gt;\" />	   ");
            sb.AppendLine("				</Scope>   ");
            sb.AppendLine("			</Scopes>   ");
            sb.AppendLine("			<!-- Patterns Groups -->   ");
            sb.AppendLine("			<PatternGroups>   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"ProcessingInstructionDefaultToken\" PatternValue=\"[^\\?]+\" />   ");
            sb.AppendLine("			</PatternGroups>   ");
            sb.AppendLine("		</State>   ");
            sb.AppendLine("		   ");
            sb.AppendLine("		<!-- Declarations -->   ");
            sb.AppendLine("		<State Key=\"DeclarationState\" TokenKey=\"DeclarationDefaultToken\" Style=\"DeclarationDefaultStyle\">   ");
            sb.AppendLine("			<!-- Scopes -->   ");
            sb.AppendLine("			<Scopes>   ");
            sb.AppendLine("				<Scope>   ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"DeclarationStartToken\" Style=\"DeclarationDelimiterStyle\" PatternValue=\"&lt;!\" />   ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"EndScope\" TokenKey=\"DeclarationEndToken\" Style=\"DeclarationDelimiterStyle\" PatternValue=\"&gt;\" />	   ");
            sb.AppendLine("				</Scope>   ");
            sb.AppendLine("			</Scopes>   ");
            sb.AppendLine("			<!-- Patterns Groups -->   ");
            sb.AppendLine("			<PatternGroups>   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"DeclarationDefaultToken\" PatternValue=\"[^&gt;]+\" />   ");
            sb.AppendLine("			</PatternGroups>   ");
            sb.AppendLine("		</State>   ");
            sb.AppendLine("	</States>   ");
            sb.AppendLine("   ");
            sb.AppendLine("	<!-- Example Text -->   ");
            sb.AppendLine("	<ExampleText>   ");
            // The sample exercises each embedded language in turn: a CSS style block, a JScript
            // and a VBScript script element, and an ASP block. After those come entities, a
            // self-closing tag with quoted attributes, a comment, a DOCTYPE and a processing
            // instruction.
            sb.AppendLine("		<![CDATA[   ");
            sb.AppendLine("<html>   ");
            sb.AppendLine("<head>   ");
            sb.AppendLine("	<title>This is a title.</title>   ");
            sb.AppendLine("	<style>   ");
            sb.AppendLine("		/* CSS Block */   ");
            sb.AppendLine("		a { color: Red; }   ");
            sb.AppendLine("	</style>   ");
            sb.AppendLine("</head>   ");
            sb.AppendLine("<body background=\"Background.gif\" text=\"Black\">   ");
            sb.AppendLine("	<script language=\"JScript\">   ");
            sb.AppendLine("		// JScript block   ");
            sb.AppendLine("		for (int i = 0; i < 3; i++)   ");
            sb.AppendLine("			window.alert('This is some JScript code: ' + i);   ");
            sb.AppendLine("	</script>   ");
            sb.AppendLine("	<script language=\"VBScript\">   ");
            sb.AppendLine("		'VBScript block   ");
            sb.AppendLine("		Dim i   ");
            sb.AppendLine("		For i = 0 To 3   ");
            sb.AppendLine("			window.alert(\"This is some VBScript code: \" & CStr(i));   ");
            sb.AppendLine("		Next   ");
            sb.AppendLine("	</script>   ");
            sb.AppendLine("	<%   ");
            sb.AppendLine("	'ASP Block   ");
            sb.AppendLine("	Dim i    ");
            sb.AppendLine("	For i = 1 To 100   ");
            sb.AppendLine("		Response.Write(\"Item \" & CStr(i) & vbCRLF)   ");
            sb.AppendLine("	Next    ");
            sb.AppendLine("	%>   ");
            sb.AppendLine("	Entity test: &amp; &gt : Test over	   ");
            sb.AppendLine("	<singlevals>   ");
            sb.AppendLine("		<a href=\"http://www.actiprosoftware.com\" target=\"_top\" />   ");
            sb.AppendLine("	</singlevals>   ");
            sb.AppendLine("</body>   ");
            sb.AppendLine("</html>   ");
            sb.AppendLine("<!-- This is a comment -->   ");
            sb.AppendLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\" >    ");
            sb.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>   ");
            sb.AppendLine("		]]>   ");
            sb.AppendLine("	</ExampleText>   ");
            sb.AppendLine("			   ");
            sb.AppendLine("</SyntaxLanguage>   ");
            return sb.ToString();
        }
        private static string getActiproSoftware_CSS()
        {
            StringBuilder sb = new StringBuilder(4000);
            sb.AppendLine("<SyntaxLanguage Key=\"CSS\" LanguageDefinitionVersion=\"4.0\" Secure=\"True\"    ");
            sb.AppendLine("				SyntaxLanguageTypeName=\"ControlSheetEditor.CssDynamicSyntaxLanguage, ControlSheetEditor\"    ");
            sb.AppendLine("				xmlns=\"http://ActiproSoftware/SyntaxEditor/4.0/LanguageDefinition\">   ");
            sb.AppendLine("   ");
            sb.AppendLine("	<!-- String Properties -->   ");
            sb.AppendLine("	<Properties>   ");
            sb.AppendLine("		<Property Key=\"Creator\" Value=\"Actipro Software LLC\" />   ");
            sb.AppendLine("		<Property Key=\"Copyright\" Value=\"Copyright (c) 2001-2009 Actipro Software LLC.  All rights reserved.\" />   ");
            sb.AppendLine("	</Properties>   ");
            sb.AppendLine("   ");
            sb.AppendLine("	<!-- Triggers -->   ");
            sb.AppendLine("	<Triggers>   ");
            // Both triggers fire on a space and differ only in the state they are valid in: a
            // space inside a declaration block raises the property list trigger, and a space
            // inside a value raises the value list trigger.
            sb.AppendLine("		<KeyPressTrigger Key=\"PropertyListTrigger\" Character=\" \">   ");
            sb.AppendLine("			<KeyPressTriggerValidStates>   ");
            sb.AppendLine("				<KeyPressTriggerValidState State=\"PropertyState\" />   ");
            sb.AppendLine("			</KeyPressTriggerValidStates>   ");
            sb.AppendLine("		</KeyPressTrigger>   ");
            sb.AppendLine("		<KeyPressTrigger Key=\"ValueListTrigger\" Character=\" \">   ");
            sb.AppendLine("			<KeyPressTriggerValidStates>   ");
            sb.AppendLine("				<KeyPressTriggerValidState State=\"ValueState\" />   ");
            sb.AppendLine("			</KeyPressTriggerValidStates>   ");
            sb.AppendLine("		</KeyPressTrigger>   ");
            sb.AppendLine("	</Triggers>   ");
            sb.AppendLine("   ");
            sb.AppendLine("	<!-- Highlighting Styles -->	   ");
            sb.AppendLine("	<Styles>   ");
            // The Name attribute labels DefaultStyle as Text; in this definition it is maroon.
            sb.AppendLine("		<Style Key=\"DefaultStyle\" Name=\"Text\" ForeColor=\"Maroon\" />   ");
            sb.AppendLine("		<Style Key=\"PropertyDelimiterStyle\" ForeColor=\"Black\" />   ");
            sb.AppendLine("		<Style Key=\"PropertyDefaultStyle\" ForeColor=\"Red\" />   ");
            sb.AppendLine("		<Style Key=\"ValueDelimiterStyle\" ForeColor=\"Black\" />   ");
            sb.AppendLine("		<Style Key=\"ValueDefaultStyle\" ForeColor=\"Blue\" />   ");
            sb.AppendLine("		<Style Key=\"CommentDelimiterStyle\" ForeColor=\"Green\" />   ");
            sb.AppendLine("		<Style Key=\"CommentDefaultStyle\" ForeColor=\"Green\" />   ");
            sb.AppendLine("	</Styles>   ");
            sb.AppendLine("	   ");
            sb.AppendLine("	<!-- Macros -->	   ");
            sb.AppendLine("	<Macros>   ");
            sb.AppendLine("		<!-- Redefine word macros to include hyphens -->   ");
            // With the hyphen in WordMacro, property names such as background-color and text-align
            // are single word tokens.
            sb.AppendLine("		<Macro Key=\"WordMacro\" Value=\"[a-zA-Z_0-9\\-]\" />   ");
            sb.AppendLine("		<Macro Key=\"NonWordMacro\" Value=\"[^a-zA-Z_0-9\\-]\" />   ");
            sb.AppendLine("	</Macros>   ");
            sb.AppendLine("   ");
            sb.AppendLine("	<!-- States -->   ");
            sb.AppendLine("	<States>   ");
            sb.AppendLine("		<!-- Code -->   ");
            sb.AppendLine("		<State Key=\"DefaultState\">   ");
            sb.AppendLine("			<!-- Patterns Groups -->   ");
            sb.AppendLine("			<PatternGroups>   ");
            sb.AppendLine("				<!-- Whitespace -->   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"WhitespaceToken\" PatternValue=\"{WhitespaceMacro}+\" IsWhitespace=\"True\" />   ");
            sb.AppendLine("				<!-- Line Terminators -->   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"LineTerminatorToken\" PatternValue=\"{LineTerminatorMacro}\" IsWhitespace=\"True\" />   ");
            sb.AppendLine("				<!-- Identifier -->   ");
            // Identifiers must start with a letter, so in .TestClass the leading period is not
            // part of the identifier TestClass.
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"IdentifierToken\" PatternValue=\"{AlphaMacro}({WordMacro})*\" />   ");
            sb.AppendLine("			</PatternGroups>   ");
            sb.AppendLine("			<!-- Child States -->   ");
            sb.AppendLine("			<ChildStates>   ");
            sb.AppendLine("				<ChildState Key=\"PropertyState\" />   ");
            sb.AppendLine("				<ChildState Key=\"CommentState\" />   ");
            sb.AppendLine("			</ChildStates>   ");
            sb.AppendLine("		</State>   ");
            sb.AppendLine("		   ");
            sb.AppendLine("		<!-- Properties -->   ");
            sb.AppendLine("		<State Key=\"PropertyState\" TokenKey=\"PropertyDefaultToken\" Style=\"PropertyDefaultStyle\">   ");
            sb.AppendLine("			<!-- Scopes -->   ");
            sb.AppendLine("			<Scopes>   ");
            sb.AppendLine("				<Scope BracketHighlight=\"True\">   ");
            // Tracing a { color: Red; }: a is an identifier, { opens PropertyState, color is a
            // PropertyWordToken, the colon opens ValueState, Red is a ValueWordToken, ; closes the
            // value, and } closes the block.
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"PropertyStartToken\" Style=\"PropertyDelimiterStyle\" PatternValue=\"{\" />   ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"EndScope\" TokenKey=\"PropertyEndToken\" Style=\"PropertyDelimiterStyle\" PatternValue=\"}\" />	   ");
            sb.AppendLine("				</Scope>   ");
            sb.AppendLine("			</Scopes>   ");
            sb.AppendLine("			<!-- Patterns Groups -->   ");
            sb.AppendLine("			<PatternGroups>   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"PropertyWhitespaceToken\" PatternValue=\"{WhitespaceMacro}+\" IsWhitespace=\"True\" />   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"PropertyLineTerminatorToken\" PatternValue=\"{LineTerminatorMacro}\" IsWhitespace=\"True\" />   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"PropertyWordToken\" PatternValue=\"{WordMacro}+\" />   ");
            // This is a one-character fallback for anything else inside the block. Its class
            // excludes : and }, so it never consumes the colon that opens a value or the brace
            // that closes the block.
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"PropertyDefaultToken\" PatternValue=\"[^:\\}]\" />   ");
            sb.AppendLine("			</PatternGroups>   ");
            sb.AppendLine("			<!-- Child States -->   ");
            sb.AppendLine("			<ChildStates>   ");
            sb.AppendLine("				<ChildState Key=\"ValueState\" />   ");
            sb.AppendLine("				<ChildState Key=\"CommentState\" />   ");
            sb.AppendLine("			</ChildStates>   ");
            sb.AppendLine("		</State>   ");
            sb.AppendLine("		   ");
            sb.AppendLine("		<!-- Values -->   ");
            sb.AppendLine("		<State Key=\"ValueState\" TokenKey=\"ValueDefaultToken\" Style=\"ValueDefaultStyle\">   ");
            sb.AppendLine("			<!-- Scopes -->   ");
            sb.AppendLine("			<Scopes>   ");
            sb.AppendLine("				<Scope>   ");
            // A value opens on : and closes on ;. A value is not closed by } itself; only the
            // semicolon ends ValueState.
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"ValueStartToken\" Style=\"ValueDelimiterStyle\" PatternValue=\":\" />   ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"EndScope\" TokenKey=\"ValueEndToken\" Style=\"ValueDelimiterStyle\" PatternValue=\";\" />	   ");
            sb.AppendLine("				</Scope>   ");
            sb.AppendLine("			</Scopes>   ");
            sb.AppendLine("			<!-- Patterns Groups -->   ");
            sb.AppendLine("			<PatternGroups>   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"ValueWhitespaceToken\" PatternValue=\"{WhitespaceMacro}+\" IsWhitespace=\"True\" />   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"ValueLineTerminatorToken\" PatternValue=\"{LineTerminatorMacro}\" IsWhitespace=\"True\" />   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"ValueWordToken\" PatternValue=\"{WordMacro}+\" />   ");
            // A one-character fallback other than ; or }. In width: 50%; the 50 is a
            // ValueWordToken, the % is a single ValueDefaultToken, and ; ends the value.
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"ValueDefaultToken\" PatternValue=\"[^;\\}]\" />   ");
            sb.AppendLine("			</PatternGroups>   ");
            sb.AppendLine("			<!-- Child States -->   ");
            sb.AppendLine("			<ChildStates>   ");
            sb.AppendLine("				<ChildState Key=\"CommentState\" />   ");
            sb.AppendLine("			</ChildStates>   ");
            sb.AppendLine("		</State>   ");
            sb.AppendLine("		   ");
            sb.AppendLine("		<!-- Comments -->   ");
            sb.AppendLine("		<State Key=\"CommentState\" TokenKey=\"CommentDefaultToken\" Style=\"CommentDefaultStyle\">   ");
            sb.AppendLine("			<!-- Scopes -->   ");
            sb.AppendLine("			<Scopes>   ");
            sb.AppendLine("				<Scope BracketHighlight=\"True\">   ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"StartScope\" TokenKey=\"CommentStartToken\" Style=\"CommentDelimiterStyle\" PatternValue=\"/*\" />   ");
            sb.AppendLine("					<ExplicitPatternGroup Type=\"EndScope\" TokenKey=\"CommentEndToken\" Style=\"CommentDelimiterStyle\" PatternValue=\"*/\" />	   ");
            sb.AppendLine("				</Scope>   ");
            sb.AppendLine("			</Scopes>   ");
            sb.AppendLine("			<!-- Patterns Groups -->   ");
            sb.AppendLine("			<PatternGroups>   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"CommentWhitespaceToken\" PatternValue=\"{WhitespaceMacro}+\" IsWhitespace=\"True\" />   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"CommentLineTerminatorToken\" PatternValue=\"{LineTerminatorMacro}\" IsWhitespace=\"True\" />   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"CommentWordToken\" PatternValue=\"{WordMacro}+\" />   ");
            sb.AppendLine("				<RegexPatternGroup TokenKey=\"CommentDefaultToken\" PatternValue=\"[^*]\" />   ");
            sb.AppendLine("			</PatternGroups>   ");
            sb.AppendLine("		</State>		   ");
            sb.AppendLine("	</States>   ");
            sb.AppendLine("   ");
            sb.AppendLine("	<!-- Example Text -->   ");
            sb.AppendLine("	<ExampleText>   ");
            sb.AppendLine("		<![CDATA[   ");
            sb.AppendLine("/*   ");
            sb.AppendLine("	Comment   ");
            sb.AppendLine("*/   ");
            sb.AppendLine("   ");
            sb.AppendLine("a { /* Comment */ color: /* Comment */ Red; }   ");
            sb.AppendLine("   ");
            sb.AppendLine(".TestClass {   ");
            sb.AppendLine("	color: Black;   ");
            sb.AppendLine("	background-color: White;   ");
            sb.AppendLine("	text-align: left;   ");
            sb.AppendLine("}   ");
            sb.AppendLine("		]]>   ");
            sb.AppendLine("	</ExampleText>   ");
            sb.AppendLine("	   ");
            sb.AppendLine("</SyntaxLanguage>   ");
            return sb.ToString();
        }
        /// <summary>
        /// Reads a whole text file into a string using the given encoding. Exceptions, such as a
        /// missing file, are not caught here and pass to the caller.
        /// </summary>
        private static string ReadStringFromFile(string path, Encoding encoding)
        {
            string content = "";
            // This StreamReader constructor also detects a byte order mark at the start of the
            // file. When one is present, it takes precedence over the encoding passed in.
            StreamReader streamReader = new StreamReader(path, encoding);
            content = streamReader.ReadToEnd();
            streamReader.Close();
            streamReader = null;
            return content;
        }
        /// <summary>
        /// Writes content to path with the given encoding, creating the file if it does not exist.
        /// Errors are not caught here; GetEditorConfigFilePath turns them into a null result.
        /// </summary>
        private static void WriteStringToFile(string path, Encoding encoding, string content)
        {
            // The true argument opens the file in append mode, so text goes after anything already
            // in it; GetEditorConfigFilePath calls this only for files that do not exist yet, so a
            // new file is created. The buffer size is the content length, which StreamWriter
            // requires to be positive, so content must be non-empty; every generator returns many
            // lines. With Encoding.UTF8, a new file starts with the UTF-8 byte order mark.
            StreamWriter streamWriter = new StreamWriter(path, true, encoding, content.Length);
            streamWriter.Write(content);
            // Close flushes the buffered text to disk and releases the file; until it runs, the
            // written text may still be held in memory.
            streamWriter.Close();
            streamWriter = null;
        }


    }
}
