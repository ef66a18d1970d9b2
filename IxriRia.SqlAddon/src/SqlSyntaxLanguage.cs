#region

using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Xml;
using ActiproSoftware.ComponentModel;
using ActiproSoftware.SyntaxEditor;
using IxriRia.ComLib;

#endregion

namespace IxriRia.SqlAddon
{
	/// <summary>
	/// Represents a syntax language for the SQL language.
	/// </summary>
	public class SqlSyntaxLanguage : MergableSyntaxLanguage,
	                                 ISemanticParserServiceProcessor
	{
		#region

		private ArrayList variableNames = null;
		private string sqlXmlPath = null;
		private SqlLexicalParser lexicalParser = null;
		private ArrayList arrTableName = null;
        private System.Collections.Generic.Dictionary<string, FunctionInfos> dicFunction = new System.Collections.Generic.Dictionary<string,FunctionInfos>();

		#endregion

		#region

        /// <summary>
        ///  Initializes a new instance of the SqlSyntaxLanguage class.
        /// </summary>
        /// <param name="sqlXmlPath"> </param>
		public SqlSyntaxLanguage(string sqlXmlPath)
			: this(sqlXmlPath, null)
		{
		}

        /// <summary>
        ///  Initializes a new instance of the SqlSyntaxLanguage class.
        /// </summary>
        /// <param name="sqlXmlPath"> </param>
        /// <param name="arrTableName"> </param>
		public SqlSyntaxLanguage(string sqlXmlPath, ArrayList arrTableName)
			: base("SQL")
		{
			this.arrTableName = arrTableName;
			this.sqlXmlPath = sqlXmlPath;
			this.xmlReader(this.sqlXmlPath);

			this.HighlightingStyles.Add(new HighlightingStyle("FunctionStyle", null, Color.Magenta, Color.Empty));
			this.HighlightingStyles.Add(new HighlightingStyle("CommentStyle", null, Color.Teal, Color.Empty));
			this.HighlightingStyles.Add(new HighlightingStyle("NumberStyle",
			                                                  null,
			                                                  Color.Purple,
			                                                  Color.Empty,
			                                                  DefaultableBoolean.True,
			                                                  DefaultableBoolean.False,
			                                                  HighlightingStyleLineStyle.Squiggle));
			this.HighlightingStyles.Add(new HighlightingStyle("ReservedWordStyle", null, Color.Blue, Color.Empty));
			this.HighlightingStyles.Add(new HighlightingStyle("VariableStyle",
			                                                  null,
			                                                  Color.Green,
			                                                  Color.Empty,
			                                                  DefaultableBoolean.False,
			                                                  DefaultableBoolean.True,
			                                                  HighlightingStyleLineStyle.Squiggle));
			this.HighlightingStyles.Add(new HighlightingStyle("OperatorStyle", null, Color.Gray, Color.Empty));
			this.HighlightingStyles.Add(new HighlightingStyle("TableNameStyle", null, Color.Red, Color.Empty));
			this.HighlightingStyles.Add(new HighlightingStyle("StringDelimiterStyle", null, Color.HotPink, Color.Empty));

			// Setup the lexical states        
			this.LexicalStates.Add(new DefaultLexicalState((int)SqlLexicalStateID.Default, "DefaultState"));
			this.DefaultLexicalState = this.LexicalStates["DefaultState"];
			this.LexicalStates["DefaultState"].DefaultHighlightingStyle = this.HighlightingStyles["DefaultStyle"];
		}

        /// <summary>
        /// 变量名称列表
        /// </summary>
		public ArrayList VariableNames
		{
			get { return variableNames; }
			set { variableNames = value; }
		}

        /// <summary>
        /// 表名列表
        /// </summary>
		public ArrayList TableNames
		{
			get { return arrTableName; }
			set { arrTableName = value; }
		}

        /// <summary>
        /// sql.xml路径
        /// </summary>
		public string SqlXmlPath
		{
			get { return this.sqlXmlPath; }
		}

        /// <summary>
        /// Loads the function and reserved-word dictionary that drives colouring. A null or empty
        /// path skips loading, leaving lexicalParser null, so MergableLexicalParser then returns
        /// null.
        /// </summary>
        private void xmlReader(string xmlPath)
        {
            if (string.IsNullOrEmpty(xmlPath))
                return;
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities referenced by the
            // file.
            xmlDoc.XmlResolver = null;
            System.Collections.ArrayList arrayListReservedWords = new System.Collections.ArrayList();

            try
            {
                // 读取字典表配置文件
                xmlDoc.Load(xmlPath);
                // Only top-level Functions and ReservedWords nodes directly under the
                // MatrixReportDesigner root are read. Elements with any other root name produce
                // empty lists and no entries.
                XmlNodeList funcNodeList = xmlDoc.SelectNodes("MatrixReportDesigner/Functions");
                XmlNodeList rWordNodeList = xmlDoc.SelectNodes("MatrixReportDesigner/ReservedWords");

                foreach (XmlNode funcNode in funcNodeList)
                {
                    // A Functions node without a Name or Description attribute throws here. The
                    // catch below then swallows it, so lexicalParser is never created and nothing
                    // in the file is used.
                    string key = funcNode.Attributes["Name"].Value;
                    // The first Functions node with a given Name wins. Later nodes with the same
                    // Name are skipped whole, overloads included.
                    if (!this.dicFunction.ContainsKey(key))
                    {
                        FunctionInfos funcInfos = new FunctionInfos();
                        funcInfos.Name = key;
                        funcInfos.Description = funcNode.Attributes["Description"].Value;
                        foreach (XmlNode subFuncNode in funcNode.SelectNodes("Function"))
                        {
                            // Count grows with each nested Function element, so a name with three
                            // Function children reports three overloads.
                            funcInfos.Count += 1;
                            FunctionInfo functionInfo = new FunctionInfo();
                            foreach (XmlNode parame in subFuncNode.SelectNodes("Parame"))
                            {
                                functionInfo.ParamCount += 1;
                                functionInfo.AddParamInfo(new ParamInfo(parame.Attributes["Name"].Value, parame.Attributes["Description"].Value));
                            }
                            funcInfos.AddFunctionInfo(functionInfo);
                        }
                        if (!this.dicFunction.ContainsKey(key))
                            dicFunction.Add(key, funcInfos);
                    }
                }

                // A word already registered as a function name is left out of the reserved words.
                // This keeps one spelling from landing in both lists, so function colouring is
                // kept for it.
                foreach (XmlNode rNode in rWordNodeList)
                {
                    foreach (XmlNode value in rNode.SelectNodes("ReservedWord"))
                    {
                        string word = value.Attributes["Value"].Value;
                        if (!arrayListReservedWords.Contains(word) && !this.dicFunction.ContainsKey(word))
                            arrayListReservedWords.Add(word);
                    }
                }
                // The lexer is built only after both lists are complete. The function dictionary
                // is passed itself, not copied, so later edits to dicFunction are seen by both.
                this.lexicalParser = new SqlLexicalParser(false, this.dicFunction, arrayListReservedWords, this.arrTableName);
            }
            catch
            { }
            finally
            {
                xmlDoc = null;
                arrayListReservedWords = null;
            }
        }

		#endregion


		#region ISemanticParserServiceProcessor 成员

		void ISemanticParserServiceProcessor.Process(SemanticParserServiceRequest request)
		{
			request.SemanticParseData = MergableLexicalParserManager.PerformSemanticParse(this, request.TextBufferReader, request.Filename) as ISemanticParseData;
		}

		#endregion

		#region IntelliPrompt方法

        /// <summary>
        /// Moves offset back to the start of the hovered token. Returns tooltip markup only for
        /// identifiers whose text matches a function in the last semantic parse, and null
        /// otherwise.
        /// </summary>
        private string GetQuickInfo(SyntaxEditor syntaxEditor, ref Int32 offset)
		{
			// Get info about the token at the current offset
			TextStream stream = syntaxEditor.Document.GetTextStream(offset);
			if (!stream.IsAtTokenStart)
				stream.GoToCurrentTokenStart();
			offset = stream.Offset;

			// Only deal with certain tokens
			Int32 id = stream.Token.ID;
			if ((id != (Int32)SqlTokenID.Identifier) &&
			    (id != (Int32)SqlTokenID.FunctionIdentifier))
				return null;

			// Loop through functions in AST and match on name
			String text = stream.TokenText;
			// SemanticParseData is null until the first background parse finishes, so no tooltip
			// is shown before then.
			IxriRia.SqlAddon.Ast.CompilationUnit compilationUnit = syntaxEditor.Document.SemanticParseData as Ast.CompilationUnit;
			if (compilationUnit == null)
				return null;
			foreach (IxriRia.SqlAddon.Ast.FunctionDeclaration functionDeclaration in compilationUnit.Functions)
			{
				// Check for matching name
				if (functionDeclaration.Name.Text == text)
					return GetQuickInfoForFunctionDeclaration(syntaxEditor, functionDeclaration, -1, true);
			}

			return null;
		}

        /// <summary>
        /// Builds the IntelliPrompt markup for one signature. A parameterIndex of -1 bolds no
        /// parameter and adds no parameter description. Names and descriptions are escaped, so
        /// markup characters in the XML show as plain text.
        /// </summary>
        private string GetQuickInfoForFunctionDeclaration(SyntaxEditor syntaxEditor, Ast.FunctionDeclaration functionDeclaration, Int32 parameterIndex, Boolean reflectionIconsEnabled)
		{
			// Build a tooltip for the function
			StringBuilder sb = new StringBuilder();
			if (reflectionIconsEnabled)
				sb.Append("<img src=\"resource:PublicMethod\" align=\"absbottom\"/> ");
			sb.Append("<span style=\"color: blue;\">function</span> ");
            sb.Append(string.Format("<span style=\"color: teal;\">{0}</span>", IntelliPrompt.EscapeMarkupText(functionDeclaration.Name.Text)));
			sb.Append("(");

			// Add parameter names
			IAstNodeList parameters = functionDeclaration.Parameters;
			for (Int32 i = 0; i < parameters.Count; i++)
			{
				if (i > 0)
					sb.Append(", ");
				if (parameterIndex == i)
					sb.Append("<b>");
                sb.Append(IntelliPrompt.EscapeMarkupText(((Ast.Identifier)parameters[i]).Text));
				if (parameterIndex == i)
					sb.Append("</b>");
			}
			sb.Append(")");

			// Add an indication if this function has overloads
            if (functionDeclaration.Name.FunctionCount > 1)
                sb.Append(string.Format("<span style=\"color: teal;\">(<em>+{0} overload</em>)</span><br/>", functionDeclaration.Name.FunctionCount - 1));
			else
				sb.Append("<br/>");

            // Add description if available
            sb.Append(string.Format(
                "<span style=\"color: green;\">{0}</span>",
                IntelliPrompt.EscapeMarkupText(functionDeclaration.Name.Description)));

            // Add parameter description if this is a parameter info
            if ((parameters.Count > parameterIndex) && (parameterIndex > -1))
            {
                sb.Append("<br/>");
                    sb.Append(string.Format(
                    "<b>{0}:</b> <span style=\"color: green;\">{1}</span>",
                    IntelliPrompt.EscapeMarkupText(((Ast.Identifier)parameters[parameterIndex]).Text),
                    IntelliPrompt.EscapeMarkupText(((Ast.Identifier)parameters[parameterIndex]).Description)));
            }

			return sb.ToString();
		}

        private string GetQuickInfoForFunctionParameter(SyntaxEditor syntaxEditor, Ast.Identifier parameterName, Boolean reflectionIconsEnabled)
		{
			// The parent of a parameter identifier is assumed to be a FunctionDeclaration. The
			// only caller checks this before calling.
			return string.Format(
				"<i style=\"color: gray;\">(parameter)</i> {0}<b>{1}</b><br/><span style=\"color: green;\">Parameter is of function {2}.</span>",
				(reflectionIconsEnabled ? "<img src=\"resource:PublicField\" align=\"absbottom\"/> " : String.Empty),
				IntelliPrompt.EscapeMarkupText(parameterName.Text),
                IntelliPrompt.EscapeMarkupText(((Ast.FunctionDeclaration)parameterName.ParentNode).Name.Text));
		}

        private string GetQuickInfoForKeyword(SyntaxEditor syntaxEditor, String keyword)
		{
            return string.Format("<i style=\"color: gray;\">(keyword)</i> <b>{0}</b>", IntelliPrompt.EscapeMarkupText(keyword));
		}

        // The Implementation for the IntelliPrompt Member List
        private Boolean ShowIntelliPromptMemberList(SyntaxEditor syntaxEditor, Boolean completeWord)
		{
			// Force a expedited parse if one is needed
			SemanticParserService.WaitForParse(SemanticParserServiceRequest.GetParseHashKey(syntaxEditor.Document, syntaxEditor.Document));

			// Setup the member list
			IntelliPromptMemberList memberList = syntaxEditor.IntelliPrompt.MemberList;
			memberList.ResetAllowedCharacters();
			memberList.Clear();
			memberList.ImageList = SyntaxEditor.ReflectionImageList;

			// Get the current word under the caret            
			TextRange range = TextRange.Deleted;
			TextStream stream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
			if (stream.IsAtTokenStart)
			{
				// With the caret right after an identifier, that identifier is the word being
				// completed. At offset 0 there is no previous token, and the list opens without a
				// range.
				if (stream.Offset > 0)
				{
					// Get the previous token
					stream.GoToPreviousToken();
					if (stream.Token.ID == (Int32)SqlTokenID.Identifier)
						range = stream.Token.TextRange;
				}
			}
			else
			{
				stream.GoToCurrentTokenStart();
				range = stream.Token.TextRange;
			}

			// Loop through functions in AST and add them to visible set
			IxriRia.SqlAddon.Ast.CompilationUnit compilationUnit = syntaxEditor.Document.SemanticParseData as Ast.CompilationUnit;
			// Keyed by name, so a name that appears twice in Functions yields one list item. The
			// last declaration seen wins.
			Hashtable functions = new Hashtable();
			if (compilationUnit != null)
			{
				foreach (IxriRia.SqlAddon.Ast.FunctionDeclaration functionDeclaration in compilationUnit.Functions)
					functions[functionDeclaration.Name.Text] = new IntelliPromptMemberListItem(functionDeclaration.Name.Text, (Int32)ReflectionImage.Method, functionDeclaration);
			}
			if (functions.Count > 0)
			{
				IntelliPromptMemberListItem[] functionsArray = new IntelliPromptMemberListItem[functions.Count];
				functions.Values.CopyTo(functionsArray, 0);
				memberList.AddRange(functionsArray);
			}

			if (memberList.Count > 0)
			{
				// Without a word range the list opens at the caret. With a range, the typed word
				// is either completed at once or used as the filter.
				if (range.IsDeleted)
					memberList.Show();
				else if (completeWord)
					memberList.CompleteWord(range.StartOffset, range.Length);
				else
					memberList.Show(range.StartOffset, range.Length);
				return true;
			}

			return false;
		}

        /// <summary>
        /// Opens parameter info for the function call whose "(" ends just before offset. It returns
        /// false if the token before is not "(", if no function matches, or if the function has no
        /// parameters.
        /// </summary>
        private Boolean ShowParameterInfoCore(SyntaxEditor syntaxEditor, Int32 offset)
		{
			// Reset the parameter info
			syntaxEditor.IntelliPrompt.ParameterInfo.Hide();
			syntaxEditor.IntelliPrompt.ParameterInfo.Info.Clear();
			syntaxEditor.IntelliPrompt.ParameterInfo.SelectedIndex = 0;

			// Ensure the stream is on a token start
			TextStream stream = syntaxEditor.Document.GetTextStream(offset);
			if (!stream.IsAtTokenStart)
				stream.GoToCurrentTokenStart();

			// Process tokens in reverse to find a function
			stream.GoToPreviousToken();
			if(stream.Token.ID != (int)SqlTokenID.LeftParenthesis)
				return false;
			// The token before "(" must be the function name. Whitespace between the name and "("
			// makes this check fail.
			stream.GoToPreviousToken();

			// If we found a identifier, match on text against functions
			if ((stream.Token.ID == (Int32)SqlTokenID.Identifier) ||
				(stream.Token.ID == (Int32)SqlTokenID.FunctionIdentifier))
			{
				String text = stream.TokenText;
				IxriRia.SqlAddon.Ast.CompilationUnit compilationUnit = syntaxEditor.Document.SemanticParseData as Ast.CompilationUnit;
				if (compilationUnit == null)
					return false;
				foreach (IxriRia.SqlAddon.Ast.FunctionDeclaration functionDeclaration in compilationUnit.Functions)
				{
					// Check for matching name, and behave based on the number of parameters
					if (functionDeclaration.Name.Text.ToLowerInvariant() == text.ToLowerInvariant())
					{
						// Check to see if there are parameters
						IAstNodeList parameters = functionDeclaration.Parameters;
						if (parameters.Count > 0)
						{
							// Determine the text of the parameter info
							TextRange validTextRange = new TextRange(offset);
							// Stepping back one character puts the stream on "(", so the search
							// below finds its matching ")".
							stream.Offset = offset - 1;
							if (stream.GoToNextMatchingToken(stream.Token))
								validTextRange = new TextRange(offset, stream.Offset + 1);
							else
							{
								Int32 lineIndex = syntaxEditor.Document.Lines.IndexOf(offset);
								// With no matching ")" yet, the range runs to the end of the line.
								// Max keeps it at least one character long when "(" ends the line.
								validTextRange = new TextRange(offset, Math.Max(offset + 1, syntaxEditor.Document.Lines[lineIndex].EndOffset));
							}

							// Set the valid text range, update the parameter index and set the close delimiter
							syntaxEditor.IntelliPrompt.ParameterInfo.ValidTextRange = validTextRange;
							syntaxEditor.IntelliPrompt.ParameterInfo.CloseDelimiterCharacter = ')';
							syntaxEditor.IntelliPrompt.ParameterInfo.UpdateParameterIndex();

							// Add the formatted HTML for the function signature
							if (functionDeclaration.Name.FunctionCount > 1)
							{
								// Indexed by the declaration's exact-case name, which always comes
								// from dicFunction keys, so the lookup succeeds.
								var funcInfos = dicFunction[functionDeclaration.Name.Text] as FunctionInfos;
								Ast.Identifier identifier = new IxriRia.SqlAddon.Ast.Identifier();
								identifier.Text = funcInfos.Name;
								identifier.Description = funcInfos.Description;
								functionDeclaration.Name = identifier;
								foreach (FunctionInfo funInfo in funcInfos.GetFunctionInfo())
								{
									AstNodeList list = new AstNodeList(null);
									foreach (ParamInfo param in funInfo.GetParamInfo())
									{
										Ast.Identifier IParamInfo = new IxriRia.SqlAddon.Ast.Identifier();
										IParamInfo.Text = param.Name;
										IParamInfo.Description = param.Description;
										list.Add(IParamInfo);
									}
									// Parameters are swapped before each page is rendered, because
									// GetQuickInfoForFunctionDeclaration reads them from the
									// declaration.
									functionDeclaration.Parameters.Clear();
									functionDeclaration.Parameters.AddRange(list.ToArray());
									syntaxEditor.IntelliPrompt.ParameterInfo.Info.Add(GetQuickInfoForFunctionDeclaration(syntaxEditor, functionDeclaration, syntaxEditor.IntelliPrompt.ParameterInfo.ParameterIndex, true));
								}
							}
							else
								syntaxEditor.IntelliPrompt.ParameterInfo.Info.Add(GetQuickInfoForFunctionDeclaration(syntaxEditor, functionDeclaration, syntaxEditor.IntelliPrompt.ParameterInfo.ParameterIndex, true));

							// Set the context on the parameter info to be the AST node for the method
							syntaxEditor.IntelliPrompt.ParameterInfo.Context = functionDeclaration;

							// Show the parameter info              
							syntaxEditor.IntelliPrompt.ParameterInfo.Show(offset);
							return true;
						}
						break;
					}
				}
			}
			return false;
		}

        /// <summary>
        /// Re-renders the currently selected overload page so the bold parameter follows
        /// ParameterIndex. With force false, it redraws only a page that is still null. It returns
        /// true only when a page was rewritten.
        /// </summary>
        private Boolean UpdateParameterInfoSelectedText(SyntaxEditor syntaxEditor, Boolean force)
		{
			// Set up functions tooltips if not already set
            if (syntaxEditor.IntelliPrompt.ParameterInfo.Visible && syntaxEditor.IntelliPrompt.ParameterInfo.Context is Ast.FunctionDeclaration)
			{
				Ast.FunctionDeclaration functionDeclaration = (Ast.FunctionDeclaration)syntaxEditor.IntelliPrompt.ParameterInfo.Context;
				if (this.dicFunction.ContainsKey((functionDeclaration.Name.Text)))
				{
                    if (force || (syntaxEditor.IntelliPrompt.ParameterInfo.Info[syntaxEditor.IntelliPrompt.ParameterInfo.SelectedIndex]) == null)
					{
                        AstNodeList list = new AstNodeList(null);
                        // SelectedIndex is used as an index into the overload list. This relies on
                        // the pages having been added in the same order as GetFunctionInfo returns
                        // them.
                        foreach (ParamInfo param in ((FunctionInfo)(dicFunction[functionDeclaration.Name.Text] as FunctionInfos).GetFunctionInfo()[syntaxEditor.IntelliPrompt.ParameterInfo.SelectedIndex]).GetParamInfo())
                        {
                            Ast.Identifier pParam = new Ast.Identifier();
                            pParam.Text = param.Name;
                            pParam.Description = param.Description;
                            list.Add(pParam);
                        }
                        functionDeclaration.Parameters.Clear();
						functionDeclaration.Parameters.AddRange(list.ToArray());
						syntaxEditor.IntelliPrompt.ParameterInfo.Info[syntaxEditor.IntelliPrompt.ParameterInfo.SelectedIndex] = GetQuickInfoForFunctionDeclaration(syntaxEditor, functionDeclaration, syntaxEditor.IntelliPrompt.ParameterInfo.ParameterIndex, true);
						return true;
					}
				}
			}
			return false;
		}

		#endregion

		#region MergableSyntaxLanguage 成员

		/// <summary>
		/// Resets the AutomaticOutliningBehavior property back to its default
		/// value, which is AutomaticOutliningBehavior.PostSemanticParse.
		/// </summary>
		public override void ResetAutomaticOutliningBehavior()
		{
			AutomaticOutliningBehavior = AutomaticOutliningBehavior.PostSemanticParse;
		}

		/// <summary>
		/// Returns wheher the AutomaticOutliningBehavior property has changed from
		/// its default value and needs to be serialized.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the AutomaticOutliningBehavior property has changed from
		/// its default value and needs to be serialized; otherwise <b>false</b>.
		/// </returns>
		public override Boolean ShouldSerializeAutomaticOutliningBehavior()
		{
			return (AutomaticOutliningBehavior != AutomaticOutliningBehavior.PostSemanticParse);
		}

		/// <summary>
		/// Creates a new document end token based on this method's inputs.
		/// </summary>
		/// <param name="startOffset">The zero-based offset at which the new token starts.</param>
		/// <param name="lexicalState">The <see cref="ILexicalState">lexical state</see> in which the token exists.</param>
		public override IToken CreateDocumentEndToken(Int32 startOffset, ILexicalState lexicalState)
		{
            return new SqlToken(
                startOffset,
                0,
                LexicalParseFlags.None,
                null,
                new LexicalStateAndIDTokenLexicalParseData(
                lexicalState,
                (Byte)SqlTokenID.DocumentEnd));
		}

		/// <summary>
		/// Creates a new invalid token based on this method's inputs.
		/// </summary>
		/// <param name="startOffset">The zero-based offset at which the new token starts.</param>
		/// <param name="length">The length of the new token.</param>
		/// <param name="lexicalState">The <see cref="ILexicalState">lexical state</see> in which the token exists.</param>
		public override IToken CreateInvalidToken(Int32 startOffset, Int32 length, ILexicalState lexicalState)
		{
			return new SqlToken(
				startOffset,
				length,
				LexicalParseFlags.None,
				null,
				new LexicalStateAndIDTokenLexicalParseData(
				lexicalState,
                (Byte)SqlTokenID.Invalid));
		}

		public override IToken CreateToken(Int32 startOffset, Int32 length, LexicalParseFlags lexicalParseFlags, IToken parentToken, ITokenLexicalParseData lexicalParseData)
		{
			return new SqlToken(startOffset, length, lexicalParseFlags, parentToken, lexicalParseData);
		}

		/// <summary>
		/// Resets the ErrorDisplayEnabled property back to its default
		/// value, which is true.
		/// </summary>
		public override void ResetErrorDisplayEnabled()
		{
			this.ErrorDisplayEnabled = true;
		}

		/// <summary>
		/// Returns wheher the ErrorDisplayEnabled property has changed from
		/// its default value and needs to be serialized.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the ErrorDisplayEnabled property has changed from
		/// its default value and needs to be serialized; otherwise <b>false</b>.
		/// </returns>
		public override Boolean ShouldSerializeErrorDisplayEnabled()
		{
			return (ErrorDisplayEnabled != true);
		}

		/// <summary>
		/// Returns the <see cref="HighlightingStyle"/> that should be applied for any token.
		/// </summary>
		/// <param name="token"> The <see cref="IToken"/> being highlighted. </param>
		/// <returns>A <see cref="HighlightingStyle"/> instance.</returns>
		public override HighlightingStyle GetHighlightingStyle(IToken token)
		{
			switch (token.ID)
			{
				case (Int32) SqlTokenID.SingleLineComment:
				case (Int32) SqlTokenID.DelimitedComment:
					return (this.HighlightingStyles["CommentStyle"]);
				case (Int32) SqlTokenID.NumberLiteral:
					return (this.HighlightingStyles["NumberStyle"]);
				case (Int32)SqlTokenID.FunctionIdentifier:
					return (this.HighlightingStyles["FunctionStyle"]);
				case (Int32) SqlTokenID.ReservedWord:
				case (Int32) SqlTokenID.TableKeyword:
					return (this.HighlightingStyles["ReservedWordStyle"]);
				case (Int32)SqlTokenID.Variable:
					return (this.HighlightingStyles["VariableStyle"]);
				case (Int32)SqlTokenID.TableName:
					return (this.HighlightingStyles["TableNameStyle"]);
				case (Int32)SqlTokenID.StringLiteral:
					return (this.HighlightingStyles["StringDelimiterStyle"]);
				case (Int32) SqlTokenID.Addition:
				case (Int32) SqlTokenID.Subtraction:
				case (Int32) SqlTokenID.Multiplication:
				case (Int32) SqlTokenID.Division:
				case (Int32) SqlTokenID.Assign:
				case (Int32) SqlTokenID.Equal:
				case (Int32) SqlTokenID.ReallyEqual:
					return (this.HighlightingStyles["OperatorStyle"]);
				default:
					return (token.LexicalState.DefaultHighlightingStyle);
			}
		}

		/// <summary>
		/// Returns the string representation of a token ID.
		/// </summary>
		/// <param name="tokenID">The token ID for which to return the string.</param>
		/// <returns>A string representation of the token ID.</returns>
		public override String GetTokenString(Int32 tokenID)
		{
			// Check for reserved words
			if ((tokenID > 10) && (tokenID < 14))
                return SqlTokenID.GetTokenKey(tokenID).ToLower();
			else
			{
				// Handle non-reserved words
				switch (tokenID)
				{
                    case (Int32)SqlTokenID.DocumentEnd:
						return ("Document end");
                    case (Int32)SqlTokenID.Whitespace:
						return ("Whitespace");
                    case (Int32)SqlTokenID.LineTerminator:
						return ("Line terminator");
                    case (Int32)SqlTokenID.SingleLineComment:
						return ("Single-line comment");
                    case (Int32)SqlTokenID.DelimitedComment:
						return ("Multi-line comment");
                    case (Int32)SqlTokenID.NumberLiteral:
						return ("Number");
                    case (Int32)SqlTokenID.Identifier:
						return ("Identifier");
                    case (Int32)SqlTokenID.LeftBrace:
						return ("{");
                    case (Int32)SqlTokenID.RightBrace:
						return ("}");
                    case (Int32)SqlTokenID.LeftParenthesis:
						return ("(");
                    case (Int32)SqlTokenID.RightParenthesis:
						return (")");
                    case (Int32)SqlTokenID.Comma:
						return (",");
                    case (Int32)SqlTokenID.Semicolon:
						return (";");
                    case (Int32)SqlTokenID.Addition:
						return ("+");
                    case (Int32)SqlTokenID.Subtraction:
						return ("-");
                    case (Int32)SqlTokenID.Multiplication:
						return ("*");
                    case (Int32)SqlTokenID.Division:
						return ("/");
                    case (Int32)SqlTokenID.Assign:
						return ("=");
                    case (Int32)SqlTokenID.Equal:
						return ("==");
                    case (Int32)SqlTokenID.ReallyEqual:
						return ("!=");
					default:
						return (null);
				}
			}
		}

		/// <summary>
		/// Shows the member list.
		/// </summary>
		/// <param name="syntaxEditor">The <see cref="SyntaxEditor"/> for which the member list is shown.</param>
		/// <returns><b>true</b> if the member list is shown; otherwise, <b>false</b>.</returns>
		public override Boolean IntelliPromptCompleteWord(SyntaxEditor syntaxEditor)
		{
			// Implement word completion logic
			return this.ShowIntelliPromptMemberList(syntaxEditor, true);
		}

		/// <summary>
		/// Gets whether the syntax language supports showing an IntelliPrompt member list.
		/// </summary>
		/// <value><b>true</b> if IntelliPrompt member lists are supported; otherwise, <b>false</b>.</value>
		public override Boolean IntelliPromptMemberListSupported
		{
			get
			{
				return (true);
			}
		}

		/// <summary>
		/// Gets whether the syntax language supports showing IntelliPrompt parameter information.
		/// </summary>
		/// <value><b>true</b> if IntelliPrompt parameter information is supported; otherwise, <b>false</b>.</value>
		public override Boolean IntelliPromptParameterInfoSupported
		{
			get
			{
				return (true);
			}
		}

		/// <summary>
		/// Gets whether the syntax language supports showing IntelliPrompt quick info.
		/// </summary>
		/// <value><b>true</b> if IntelliPrompt quick info is supported; otherwise, <b>false</b>.</value>
		public override Boolean IntelliPromptQuickInfoSupported
		{
			get
			{
				return (true);
			}
		}

		/// <summary>
		/// Resets the LineCommentDelimiter property back to its default
		/// value, which is <c>//</c>.
		/// </summary>
		public override void ResetLineCommentDelimiter()
		{
			this.LineCommentDelimiter = "//";
		}

		/// <summary>
		/// Returns wheher the LineCommentDelimiter property has changed from
		/// its default value and needs to be serialized.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the LineCommentDelimiter property has changed from
		/// its default value and needs to be serialized; otherwise <b>false</b>.
		/// </returns>
		public override Boolean ShouldSerializeLineCommentDelimiter()
		{
			return (this.LineCommentDelimiter != "//");
		}

		protected override IMergableLexicalParser MergableLexicalParser
		{
			get
			{
				return this.lexicalParser;
			}
		}

		/// <summary>
		/// Fires the SyntaxEditorIntelliPromptMemberListItemDescriptionRequested event.
		/// </summary>
		/// <param name="syntaxEditor">The <see cref="SyntaxEditor"/> being handled.</param>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnSyntaxEditorIntelliPromptMemberListItemDescriptionRequested(SyntaxEditor syntaxEditor, EventArgs e)
		{
			// Get the selected member
			IntelliPromptMemberListItem memberListItem = syntaxEditor.IntelliPrompt.MemberList.SelectedItem;
			if (memberListItem == null)
				return;

			// Set the description based on the tag            
			if (memberListItem.Tag is Ast.FunctionDeclaration)
				memberListItem.Description = GetQuickInfoForFunctionDeclaration(syntaxEditor, (Ast.FunctionDeclaration)memberListItem.Tag, -1, false);
			else if (memberListItem.Tag is Ast.Identifier)
			{
				Ast.Identifier identifier = (Ast.Identifier)memberListItem.Tag;
				if ((identifier.ParentNode is Ast.FunctionDeclaration) && (identifier.ContextID == (Int32)SqlAstNodeContextID.ParameterName))
					memberListItem.Description = GetQuickInfoForFunctionParameter(syntaxEditor, identifier, false);
			}
			else if (memberListItem.ImageIndex == (Int32)ReflectionImage.Keyword)
				memberListItem.Description = GetQuickInfoForKeyword(syntaxEditor, memberListItem.Text);
		}

		/// <summary>
		/// Fires the SyntaxEditorIntelliPromptParameterInfoParameterIndexChanged event.
		/// </summary>
		/// <param name="syntaxEditor">The <see cref="SyntaxEditor"/> being handled.</param>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnSyntaxEditorIntelliPromptParameterInfoParameterIndexChanged(SyntaxEditor syntaxEditor, EventArgs e)
		{
			// Update the selected content
			if (UpdateParameterInfoSelectedText(syntaxEditor, true))
				syntaxEditor.IntelliPrompt.ParameterInfo.MeasureAndResize(syntaxEditor.IntelliPrompt.ParameterInfo.Bounds.Location);
		}

		/// <summary>
		/// Fires the SyntaxEditorKeyTyped event.
		/// </summary>
		/// <param name="syntaxEditor">The <see cref="SyntaxEditor"/> being handled.</param>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnSyntaxEditorKeyTyped(SyntaxEditor syntaxEditor, KeyTypedEventArgs e)
		{
			switch (e.KeyChar)
			{
				// Show parameter info
				case '(':
					// The caret sits after the typed "(". An offset above 1 leaves room for at
					// least a one-character name before it.
					if (syntaxEditor.Caret.Offset > 1)
					{
						// Show the parameter info
						this.ShowParameterInfoCore(syntaxEditor, syntaxEditor.Caret.Offset);
					}
					break;

				// Refresh parameter info
				case ')':
					if (syntaxEditor.Caret.Offset > 1)
					{
						this.ShowIntelliPromptParameterInfo(syntaxEditor);
					}
					break;

				// Show parameter info (if not open)
				case ',':
					if (!syntaxEditor.IntelliPrompt.ParameterInfo.Visible && (syntaxEditor.Caret.Offset > 1))
					{
						// Only commas typed in the default lexical state trigger the tooltip.
						if (syntaxEditor.SelectedView.GetCurrentToken().LexicalState == this.LexicalStates["DefaultState"])
							this.ShowIntelliPromptParameterInfo(syntaxEditor);
					}
					break;

				// Show member list if list of variables is supported
				case ':':
					// The member list is offered only when the host supplied variable names. An
					// empty list clears the member list without showing it.
					if (variableNames != null)
					{
						syntaxEditor.IntelliPrompt.MemberList.Clear();
						foreach (String variableName in variableNames)
							syntaxEditor.IntelliPrompt.MemberList.Add(new IntelliPromptMemberListItem(variableName, (Int32)ReflectionImage.Variable));
						if (variableNames.Count > 0)
							syntaxEditor.IntelliPrompt.MemberList.Show();
					}
					break;
				case ' ':
					// On a space the caret follows the space token, so two steps back land on the
					// word before the space. A keyword from TableKeyword there opens the table
					// list.
					TextStream stream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
					// At the very start of the document there is no previous token, and returning
					// here skips the Dispose below.
					if (!stream.GoToPreviousToken())
							return;
					// Navigate Token
					stream.GoToPreviousToken();
					if (stream.Token.ID == (Int32) SqlTokenID.TableKeyword)
					{
						syntaxEditor.IntelliPrompt.MemberList.Clear();
						if (arrTableName != null && arrTableName.Count > 0)
						{
							// Every entry must be an MTXDatabaseTableInfo, or the cast throws.
							// Types other than the three listed keep image 0.
							foreach (MTXDatabaseTableInfo tableInfo in arrTableName)
							{
								Int32 imageTag = 0;
								switch (tableInfo.TABLE_TYPE)
								{
									case "TABLE":
										imageTag = 0;
										break;
									case "VIEW":
										imageTag = 1;
										break;
									case "SYNOM":
										imageTag = 2;
										break;
								}
								string text = string.Empty;
								// TABLE_DESC must not be null. A blank or single-space description
								// shows the bare name. Otherwise the text looks like "ORDERS(Order
								// header)", while the inserted text stays TABLE_NAME.
								if (tableInfo.TABLE_DESC != string.Empty && tableInfo.TABLE_DESC.Length > 0 && tableInfo.TABLE_DESC != " ")
									text = string.Format("{0}({1})", tableInfo.TABLE_NAME, tableInfo.TABLE_DESC);
								else
									text = tableInfo.TABLE_NAME;
								syntaxEditor.IntelliPrompt.MemberList.Add(new IntelliPromptMemberListItem(text, imageTag, null, tableInfo.TABLE_NAME, null));
							}
							syntaxEditor.IntelliPrompt.MemberList.Show();
						}
					}
					stream.Dispose();
					break;
				case '*':
					break;
				case '+':
					break;
			}
		}

		/// <summary>
		/// Fires the SyntaxEditorViewMouseHover event.
		/// </summary>
		/// <param name="syntaxEditor">The <see cref="SyntaxEditor"/> being handled.</param>
		/// <param name="e">An <see cref="EditorViewMouseEventArgs"/> that contains the event data.</param>
		protected override void OnSyntaxEditorViewMouseHover(SyntaxEditor syntaxEditor, EditorViewMouseEventArgs e)
		{
			// If this is a token without a tooltip, show quick info for it
			if ((e.HitTestResult.Token != null) && (e.ToolTipText == null))
			{
				// Get quick info at the location
				Int32 offset = e.HitTestResult.Token.StartOffset;
				e.ToolTipText = GetQuickInfo(syntaxEditor, ref offset);
			}
		}

		/// <summary>
		/// Parses the <see cref="Document"/>'s automatic outlining.
		/// </summary>
		/// <param name="document">The <see cref="Document"/> being parsed.</param>
		/// <param name="parseTextRange">A <see cref="TextRange"/> that identifies the current parse text range.</param>
		/// <returns>A <see cref="TextRange"/> that indentifies the next parse text range.</returns>
		public override TextRange PerformAutomaticOutlining(Document document, TextRange parseTextRange)
		{
			// Outlining is skipped while a parse is queued, since the AST it would read is out of
			// date. A deleted range ends this pass.
			if (!SemanticParserService.HasPendingRequest(SemanticParserServiceRequest.GetParseHashKey(document, document)))
			{
				CollapsibleNodeOutliningParser outliningParser = new CollapsibleNodeOutliningParser();
				return (outliningParser.UpdateOutlining(document, parseTextRange, document.SemanticParseData as Ast.CompilationUnit));
			}
			return TextRange.Deleted;
		}

		/// <summary>
		/// Performs a semantic parse of a portion of a <see cref="Document"/>.
		/// </summary>
		/// <param name="document">The <see cref="Document"/> being parsed.</param>
		/// <param name="parseTextRange">A <see cref="TextRange"/> that identifies the current parse text range.</param>
		/// <param name="flags">Specifies the way a document will be parsed.</param>
		public override void PerformSemanticParse(Document document, TextRange parseTextRange, SemanticParseFlags flags)
		{
			// The document is both the hash key and the target, which matches the key WaitForParse
			// and HasPendingRequest build elsewhere.
			SemanticParserService.Parse(new SemanticParserServiceRequest(200, document, parseTextRange, flags, this, document));
		}

		protected override object PerformSemanticParse(MergableLexicalParserManager manager)
		{
			SqlRecursiveDescentLexicalParser lexicalParser = new SqlRecursiveDescentLexicalParser(this, manager);
			lexicalParser.InitializeTokens();
			SqlSemanticParser parser = new SqlSemanticParser(lexicalParser);
			parser.Parse();

            // Every dictionary function is added to the parsed unit as a declaration, using its
            // first overload's parameters. So completion and tooltips list all XML functions
            // whether or not the text uses them.
            foreach (FunctionInfos funInfos in this.dicFunction.Values)
			{
                // Throws when a Functions entry has no Function child, because the overload list
                // is then empty.
                FunctionInfo funInfo = funInfos.GetFunctionInfo()[0] as FunctionInfo;// 默认为第一个
				Ast.Identifier identifier = new IxriRia.SqlAddon.Ast.Identifier();
				identifier.Text = funInfos.Name;
				identifier.Description = funInfos.Description;
				// FunctionCount carries the overload total used for the "+N overload" text and for
				// switching ShowParameterInfoCore to multi-page mode.
				identifier.FunctionCount = funInfos.GetFunctionInfo().Count;
				Ast.FunctionDeclaration function = new IxriRia.SqlAddon.Ast.FunctionDeclaration();
				function.Name = identifier;
				parser.CompilationUnit.Functions.Add(function);
				if (funInfo.GetParamInfo() != null)
				{
					AstNodeList list = new AstNodeList(null);
					foreach (ParamInfo param in funInfo.GetParamInfo())
					{
						Ast.Identifier IParam = new IxriRia.SqlAddon.Ast.Identifier();
						IParam.Text = param.Name;
						IParam.Description = param.Description;
						list.Add(IParam);
					}
					function.Parameters.AddRange(list.ToArray());
				}
			}
			return parser.CompilationUnit;
		}

		/// <summary>
		/// Shows the member list.
		/// </summary>
		/// <param name="syntaxEditor">The <see cref="SyntaxEditor"/> for which the member list is shown.</param>
		/// <returns><b>true</b> if the member list is shown; otherwise, <b>false</b>.</returns>
		public override Boolean ShowIntelliPromptMemberList(SyntaxEditor syntaxEditor)
		{
			return this.ShowIntelliPromptMemberList(syntaxEditor, false);
		}

		/// <summary>
		/// Shows parameter information.
		/// </summary>
		/// <param name="syntaxEditor">The <see cref="SyntaxEditor"/> for which parameter information is shown.</param>
		/// <returns><b>true</b> if parameter information is shown; otherwise, <b>false</b>.</returns>
		public override Boolean ShowIntelliPromptParameterInfo(SyntaxEditor syntaxEditor)
		{
			// The search for the enclosing "(" looks back at most 500 characters from the caret,
			// which bounds its cost in long text.
			Int32 minOffset = Math.Max(0, syntaxEditor.Caret.Offset - 500);
			Int32 parameterInfoOffset = -1;

			// Find the enclosing parenthesis
			TextStream stream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
			stream.GoToCurrentTokenStart();

			Boolean parenthesisFound = false;
			while (stream.Offset > minOffset)
			{
				IToken token = stream.ReadTokenReverse();
				switch (token.ID)
				{
                    case (Int32)SqlTokenID.RightBrace:
                    case (Int32)SqlTokenID.RightParenthesis:						// Skip the matching parenthesis
						// A closing ")" or "}" is jumped over to its opening partner, so finished
						// inner calls like f(a, g(b)) do not stop the search.
						stream.GoToPreviousMatchingToken(token);
						break;
                    case (Int32)SqlTokenID.LeftParenthesis:
						// Parameter info is anchored just after "(", which is where
						// ShowParameterInfoCore expects its offset.
						parameterInfoOffset = token.EndOffset;      // offset after parenthesis to find token end
						parenthesisFound = true;
						break;
				}
				if (parenthesisFound)
				{
					break;
				}
			}

			if (parameterInfoOffset != -1)
			{
				return this.ShowParameterInfoCore(syntaxEditor, parameterInfoOffset);
			}

			return false;
		}

		/// <summary>
		/// Shows quick info.
		/// </summary>
		/// <param name="syntaxEditor">The <see cref="SyntaxEditor"/> for which quick info is shown.</param>
		/// <returns><b>true</b> if quick info is shown; otherwise, <b>false</b>.</returns>
		public override Boolean ShowIntelliPromptQuickInfo(SyntaxEditor syntaxEditor)
		{
			Int32 offset = syntaxEditor.Caret.Offset; 
			String text = GetQuickInfo(syntaxEditor, ref offset);
			// When the caret's token is past the start of the text, the lookup is redone one
			// character back. This finds a function name the caret has just been placed after. The
			// first result is then discarded.
			if (offset > 0)
			{
				offset = (syntaxEditor.Caret.Offset - 1);
				text = GetQuickInfo(syntaxEditor, ref offset);
			}
			if (text != null)
			{
				syntaxEditor.IntelliPrompt.QuickInfo.Show(offset, text);
				return (true);
			}
			return (false);
		}

		#endregion
	}
}
