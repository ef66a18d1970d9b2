using System;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.ParserGenerator;
using IxriRia.SqlAddon.Ast;



namespace IxriRia.SqlAddon {
	/// <summary>
	/// A class which serves as a user-customizable semantic parser.
	/// </summary>
	internal class SqlSemanticParser : RecursiveDescentSemanticParser {
		/// <summary>
		/// Short names so that the multimatch table below reads as a grid of true and false cells.
		/// </summary>
		private const bool Y = true;
		private const bool n = false;

		/// <summary>
		/// Indicates the sets of tokens which 'kick-off', i.e. belong to, a node in the abstract syntax tree.
		/// </summary>
		private static bool[,] multiMatchSets = {
			{n,n,n,n,n,n,n,n,n,Y,n,n,Y,Y,n,n,Y,n,n,n,n,Y,n,n,n,n,n,n,n,n,n},
			{n,n,n,n,n,n,n,n,n,Y,n,n,Y,Y,n,n,Y,n,n,n,n,Y,n,n,n,n,n,n,n,n,n},
		};
		/// <summary>
		/// This stays null until MatchCompilationUnit runs. ReportSyntaxError dereferences it, so
		/// errors can only be reported once parsing has begun.
		/// </summary>
		private IxriRia.SqlAddon.Ast.CompilationUnit compilationUnit = null;
		/// <summary>
		/// This is the current brace nesting depth. It is reset at the start of each parse and
		/// changed only in AdvanceToNext. MatchBlock compares against it to tell a block's own
		/// closing brace from a nested one.
		/// </summary>
		private int curlyBraceLevel = 0;

		/// <summary>
		/// Creates a new SqlSemanticParser instance.
		/// </summary>
		/// <param name="lexicalParser">An IParser implementation.</param>
		public SqlSemanticParser(IRecursiveDescentLexicalParser lexicalParser) : base(lexicalParser) {
		}

		/// <summary>
		/// Advances the lexer to the next token in the source and retrieves the new <see cref="IToken"/>.
		/// </summary>
		/// <returns>The new <see cref="IToken"/>.</returns>
		protected override IToken AdvanceToNext() {
			// Brace counting is done here so the depth changes for every token consumed through
			// this method, whichever match routine consumed it.
			IToken token = base.AdvanceToNext();

			// A language transition token is never counted, even if its ID equals a brace ID.
			if (!TokenIsLanguageChange(token)) {
				switch (token.ID) {
					case 16:
						curlyBraceLevel++;
						break;
					case 17:
						curlyBraceLevel--;
						break;
				}
			}

			return token;
		}
		/// <summary>
		/// Skips ahead toward the closing brace of the block opened at openCurlyBraceLevel. It
		/// never consumes a closing brace that belongs to that block or to an enclosing one.
		/// </summary>
		private void AdvanceToNextCloseCurlyBrace(int openCurlyBraceLevel, bool movePast) {
			while (!IsAtEnd) {
				AdvanceToNext(16, 17);
				if (TokenIs(LookAheadToken, 17)) {
					// The look-ahead closing brace would return the depth to the block's own
					// level, so it is left unconsumed for the caller.
					if (curlyBraceLevel <= openCurlyBraceLevel + 1) {
						// We cannot consume anything within the parent curly braces
						break;
					}
				}
				AdvanceToNext();
			}

			// When movePast is set, the block's closing brace is consumed, but only if it is
			// actually the next token.
			if ((movePast) && (TokenIs(LookAheadToken, 17))) AdvanceToNext();
		}




		#region Properties

		/// <summary>
		/// Gets the root node of the abstract syntax tree.
		/// </summary>
		/// <value>A <see cref="IxriRia.SqlAddon.Ast.CompilationUnit"/> instance.</value>
		public IxriRia.SqlAddon.Ast.CompilationUnit CompilationUnit
		{
			get { return compilationUnit; }
		}
		#endregion

		/// <summary>
		/// Reports a syntax error at the specified text range with the specified message.
		/// </summary>
		/// <param name="textRange">A <see cref="TextRange"/> indicating where the error occurred.</param>
		/// <param name="message">A message describing the error that occurred.</param>
		protected override void ReportSyntaxError(TextRange textRange, string message) {
			// Only the most recent error is compared. A second error at the same start offset is
			// dropped, which keeps recovery loops that fail repeatedly on one token from filling
			// the list.
			if (compilationUnit.SyntaxErrors.Count > 0) {
				if (((SyntaxError)compilationUnit.SyntaxErrors[compilationUnit.SyntaxErrors.Count - 1]).TextRange.StartOffset == textRange.StartOffset) return;
			}
			compilationUnit.SyntaxErrors.Add(new SyntaxError(textRange, message));
		}

		#region Parse

		/// <summary>
		/// Parses the original source provided to this parser.
		/// </summary>
		public void Parse() {
			// MatchCompilationUnit builds a fresh tree and resets the brace depth, so each call
			// parses from scratch.
			MatchCompilationUnit();
		}
		#endregion

		#region Match Methods

		/// <summary>
		/// Matches against the CompilationUnit non-terminal.
		/// </summary>
		/// <returns><b>true</b> if a match was made; otherwise<b>false</b>.</returns>
		protected virtual bool MatchCompilationUnit() {
			// Reset parser operations
			curlyBraceLevel = 0;

			// Setup root node of abstract syntax tree
			compilationUnit = new IxriRia.SqlAddon.Ast.CompilationUnit();
			// The root node starts at the first significant token rather than at offset zero.
			compilationUnit.StartOffset = LookAheadToken.StartOffset;

			// With this flag, a run of unexpected tokens yields a single error instead of one per
			// token.
			bool lastCycleNoMatch = false;

			#region Your Implementation
			
			while (!IsAtEnd) {
				// Token 11 or 31 starts a declaration at this level, matching what
				// MatchFunctionDeclaration accepts in the same position.
				if (TokenIs(LookAheadToken, 11) || TokenIs(LookAheadToken, 31)) {
					lastCycleNoMatch = false;
					// Each call consumes at least the leading token 11 or 31, so this loop always makes
					// progress, even when the rest of the declaration fails.
					while (TokenIs(LookAheadToken, 11) || TokenIs(LookAheadToken, 31)) {
						MatchFunctionDeclaration();
					}
				}
				else {
					// Report an error and keep looking ahead
					if (!lastCycleNoMatch) {
						ReportSyntaxError("Function declaration expected.");
						lastCycleNoMatch = true;
					}
					// Unexpected tokens are skipped one at a time until a declaration start or the
					// end of the document.
					AdvanceToNext();
				}
			}
			#endregion
			
			// At this point the look-ahead is the document end token, so the unit spans to the end
			// of the source.
			compilationUnit.EndOffset = LookAheadToken.EndOffset;
			return true;
		}
		/// <summary>
		/// Matches against the FunctionDeclaration non-terminal.
		/// </summary>
		/// <returns><b>true</b> if a match was made; otherwise<b>false</b>.</returns>
		protected virtual bool MatchFunctionDeclaration() {
			// Setup FunctionDeclaration node
			FunctionDeclaration funcDecl = (FunctionDeclaration)new IxriRia.SqlAddon.Ast.FunctionDeclaration();
			funcDecl.StartOffset = LookAheadToken.StartOffset;


			#region Your Implementation
			
			Identifier funcNameNode;
			AstNodeList parameterList = null;
			
			// Match the literal "Function"
			if (!Match(11) && !Match(31)) {
                return false;
            }
			
			// Match the identifier node
			if (!MatchIdentifier(out funcNameNode)) {
				return false;
			}
			
			// Match the opening parenthesis
			if (!Match(18)) {
				return false;
			}
			
			// Advance the function declaration node and add it to the AST, since we are now confident a function was declared
			funcDecl.Name = funcNameNode;
			// The node is added before the parameters and body are parsed. A declaration that
			// fails later still appears in the tree with its name, but without parameters or body.
			compilationUnit.Functions.Add(funcDecl);
			
			// Match the parameter list, if there is one
			if (TokenIs(LookAheadToken, 9)) {
				// A parameter list is attempted only when an identifier follows the opening
				// parenthesis, so "f()" has no parameters.
				if (!MatchFunctionParameterList(out parameterList)) {
					return false;
				}
			}
			
			// Match the closing parenthesis
			Match(19);
			
			// Parameters are attached only after the whole list matched. If the list fails, the
			// method returns above and the node keeps no parameters.
			if (parameterList != null) funcDecl.Parameters.AddRange(parameterList.ToArray());
			
			// Match the statement block
			funcDecl.BlockStartOffset = LookAheadToken.StartOffset;

			// The result of MatchBlock is not checked. MatchBlock always assigns a BlockStatement
			// before trying to match, so the cast below never fails, even with no opening brace.
			Statement blockStatement;
			MatchBlock(out blockStatement);
			funcDecl.BlockStatement = (BlockStatement)blockStatement;
		
			// Token is the last consumed token, which is the closing brace when the block matched.
			// Both ends are therefore set from it.
			funcDecl.BlockEndOffset = Token.EndOffset;
			funcDecl.EndOffset = Token.EndOffset;
			
			#endregion
			
			return true;
		}
		/// <summary>
		/// Matches against the Identifier non-terminal.
		/// </summary>
		/// <param name="identifier">An Identifier node.</param>
		/// <returns><b>true</b> if a match was made; otherwise <b>false</b>.</returns>
		protected virtual bool MatchIdentifier(out Identifier identifier) {
			// On failure, identifier is null and nothing is consumed by this method.
			identifier = null;


			#region Your Implementation

			// Match an identifier
			if (!Match(9)) {
				return false;
			}
			else {
				// TokenText and Token now refer to the identifier that Match just consumed.
				identifier = new Identifier(TokenText, Token.TextRange);
			}
			
			#endregion
			
			return true;
		}
		/// <summary>
		/// Matches against the FunctionParameterList non-terminal.
		/// </summary>
		/// <param name="parameterList">A list of Identifiers that define the parameters for a function call.</param>
		/// <returns><b>true</b> if a match was made; otherwise <b>false</b>.</returns>
		protected virtual bool MatchFunctionParameterList(out AstNodeList parameterList) {
			// Setup AST node
			parameterList = new AstNodeList();
			Identifier identifier;
			
			
			#region Your Implementation
			
			// Match the first identifier
			if (!MatchIdentifier(out identifier)) {
				return false;
			}
			// At least one identifier is required; an empty list is handled by the caller not
			// calling this method.
			parameterList.Add(identifier);

			// Keep matching if there are more parameters, separated by commas
			while (TokenIs(LookAheadToken, 20)) {
				if (!Match(20)) {
					return false;
				}
				if (MatchIdentifier(out identifier)) {
					parameterList.Add(identifier);
				}
			}
			#endregion
			
			return true;
		}
		/// <summary>
		/// Returns false on a token that starts no known statement. MatchBlock then skips that
		/// token.
		/// </summary>
		protected virtual bool MatchStatement(out Statement statement) {
			statement = null;
			// The start is recorded before any token is consumed, so each statement's range covers
			// its first token.
			int startOffset = LookAheadToken.StartOffset;
			
			// Match an open curly brace, we have a block statement
			if (TokenIs(LookAheadToken, 16)) {
				if (!MatchBlock(out statement)) return false;
			}
			// Match a semicolon, we have an empty statement
			else if (TokenIs(LookAheadToken, 21)) {
				// Match the semicolon
				if (!Match(21)) return false;

				// Otherwise, create the AST node as an empty statement
				statement = new EmptyStatement(Token.TextRange);
			}
			else {
                // Match a variable declaration
                if (TokenIs(LookAheadToken, 12)) {
                    Identifier varNode = null;

                    if (!Match(12)) return false;
                    if (!MatchIdentifier(out varNode)) return false;
                    // The semicolon is optional here. Without it, the range ends at the
                    // identifier.
                    Match(21);
                    statement = new VariableDeclarationStatement(varNode, new TextRange(startOffset, Token.EndOffset));
                }
                else {
                    // Match an identifier/variable assignment
                    if (TokenIs(LookAheadToken, 9)) {
                        Identifier varNode = null;
                        Expression exprNode = null;

                        if (!MatchIdentifier(out varNode)) return false;
                        // An identifier must be followed by token 26. Otherwise the statement
                        // fails after the identifier has already been consumed.
                        if (!Match(26)) return false;
                        if (!MatchExpression(out exprNode)) return false;
                        // A missing semicolon is tolerated, and the range then ends at the
                        // expression.
                        Match(21);
                        statement = new AssignmentStatement(varNode, exprNode, new TextRange(startOffset, Token.EndOffset));
                    }
                    // Match a return statement
                    else if (TokenIs(LookAheadToken, 13)) {
                        Expression exprNode = null;

                        if (!Match(13)) return false;
                        if (!MatchExpression(out exprNode)) return false;
                        // As with assignments, the semicolon after a return expression is
                        // optional.
                        Match(21);
                        statement = new ReturnStatement(exprNode, new TextRange(startOffset, Token.EndOffset));
                    }
                    else return false;
                }
			}

			return true;
		}
		/// <summary>
		/// Matches against the block non-terminal.
		/// </summary>
		/// <param name="block">A statement block.</param>
		/// <returns><b>true</b> if a match was made; otherwise <b>false</b>.</returns>
		protected virtual bool MatchBlock(out Statement block) {
			// Setup AST node
			block = (Statement)new IxriRia.SqlAddon.Ast.BlockStatement();
			// The node is created before the opening brace is matched, so callers always receive a
			// BlockStatement, even on failure.
			block.StartOffset = LookAheadToken.StartOffset;

			Statement statement;

			// The depth is captured before the opening brace is consumed. Inside the block the
			// depth is this value plus one. For example, a function body opened at depth 0 is at
			// depth 1, and a nested block raises the depth to 2.
			int openCurlyBraceLevel = curlyBraceLevel;

			#region Your Implementation

			// Match the block start
			if (!Match(16)) {
				return false;
			}

			bool lastCycleNoMatch = false;

			// Match statements
			while (!IsAtEnd) {
				// Only a closing brace seen at the block's own depth ends it. A nested block's
				// closing brace is seen at a deeper level.
				if (TokenIs(LookAheadToken, 17) && curlyBraceLevel == openCurlyBraceLevel + 1) {
					break;
				}
				// Row 0 of the multimatch table decides whether a statement can start here; row 1
				// decides whether matching continues. The two rows are identical.
				if (IsInMultiMatchSet(0, LookAheadToken)) {
					lastCycleNoMatch = false;
					while (IsInMultiMatchSet(1, LookAheadToken)) {
						if (!MatchStatement(out statement)) {
							// After a failed statement, one token is skipped to guarantee
							// progress. A closing brace is kept so the depth test above can end
							// the block.
							if (!TokenIs(LookAheadToken, 17)) AdvanceToNext();
						}
						else {
							((BlockStatement)block).Statements.Add(statement);
						}
					}
				}
				else {
					// Report an error and keep looking ahead
					if (!lastCycleNoMatch) {
						// As in MatchCompilationUnit, a run of unexpected tokens yields one error.
						ReportSyntaxError("Statement expected.");
						lastCycleNoMatch = true;
					}
					AdvanceToNext();
				}
			}

			// Match the block end
			Match(17);
			#endregion

			// The end comes from the last consumed token, which is the closing brace when it was
			// present.
			block.EndOffset = Token.EndOffset;
			return true;
		}

		/// <summary>
		/// This is the lowest-precedence entry point. Precedence rises through additive and
		/// multiplicative to primary, so in "a + b * c" the product becomes the right operand of
		/// the addition.
		/// </summary>
		protected virtual bool MatchExpression(out Expression expression) {
			if (!MatchEqualityExpression(out expression)) return false;

			return true;
		}
		protected virtual bool MatchEqualityExpression(out Expression expression) {
			// The start is captured before the left operand, so each binary node's range covers
			// both operands.
			int startOffset = LookAheadToken.StartOffset;
			Expression expr2;

			if (!MatchAdditiveExpression(out expression)) return false;

			// Loop as long as we keep finding another additive
			while ((TokenIs(LookAheadToken, 27)) || (TokenIs(LookAheadToken, 28))) {
				// Find the operator
				OperatorType opType = OperatorType.None;
				if (TokenIs(LookAheadToken, 27)) {
					if (!Match(27)) return false;
					opType = OperatorType.Equality;
				}
				else if (TokenIs(LookAheadToken, 28)) {
					if (!Match(28)) return false;
					opType = OperatorType.Inequality;
				}
				else return false;

				// Match another expression
				if (!MatchEqualityExpression(out expr2)) return false;

				// Build the resulting expression
				expression = new BinaryExpression(opType, expression, expr2, new TextRange(startOffset, Token.EndOffset));
			}

			return true;
		}
		protected virtual bool MatchAdditiveExpression(out Expression expression) {
			// The start is captured before the left operand so the range spans the whole binary
			// expression.
			int startOffset = LookAheadToken.StartOffset;
			Expression expr2;

			if (!MatchMultiplicativeExpression(out expression)) return false;

			// Loop as long as we keep finding another additive
			while ((TokenIs(LookAheadToken, 22)) || (TokenIs(LookAheadToken, 23))) {
				// Find the operator
				OperatorType opType = OperatorType.None;
				if (TokenIs(LookAheadToken, 22)) {
					if (!Match(22)) return false;
					opType = OperatorType.Addition;
				}
				else if (TokenIs(LookAheadToken, 23)) {
					if (!Match(23)) return false;
					opType = OperatorType.Subtraction;
				}
				else return false;

				// Match another additive
				if (!MatchAdditiveExpression(out expr2)) return false;

				// Build the resulting expression
				expression = new BinaryExpression(opType, expression, expr2, new TextRange(startOffset, Token.EndOffset));
			}

			return true;
		}
		protected virtual bool MatchMultiplicativeExpression(out Expression expression) {
			// The start is captured before the left operand so the range spans the whole binary
			// expression.
			int startOffset = LookAheadToken.StartOffset;
			Expression expr2;

			if (!MatchPrimaryExpression(out expression)) return false;

			// Loop as long as we keep finding another multiplicative
			while ((TokenIs(LookAheadToken, 24)) || (TokenIs(LookAheadToken, 25))) {
				// Find the operator
				OperatorType opType = OperatorType.None;
				if (TokenIs(LookAheadToken, 24)) {
					if (!Match(24)) return false;
					opType = OperatorType.Multiplication;
				}
				else if (TokenIs(LookAheadToken, 25)) {
					if (!Match(25)) return false;
					opType = OperatorType.Division;
				}
				else return false;

				// Match another multiplicative
				if (!MatchMultiplicativeExpression(out expr2)) return false;

				// Build the resulting expression
				expression = new BinaryExpression(opType, expression, expr2, new TextRange(startOffset, Token.EndOffset));
			}

			return true;
		}

		protected virtual bool MatchPrimaryExpression(out Expression expression) {
			expression = null;
			int startOffset = LookAheadToken.StartOffset;

			if (TokenIs(LookAheadToken, 8)) {
				if (!Match(8)) return false;

				// A literal outside the Int32 range, such as "3000000000", is reported as an error.
				int numberValue;
				if (!int.TryParse(TokenText, out numberValue)) {
					ReportSyntaxError("Number out of range.");
					return false;
				}
				expression = new NumberExpression(numberValue, Token.TextRange);
			}
			// Match an identifier
			else if (TokenIs(LookAheadToken, 9)) {
				if (!Match(9)) return false;

				// Match a simple variable name
				if (!TokenIs(LookAheadToken, 18)) {
					// Without a following "(", the identifier is a plain name.
					expression = new SimpleName(TokenText, Token.TextRange);
					return true;
				}
				else {
					// This node is built before "(" is matched, because TokenText and Token still
					// refer to the function name only until the next Match.
					expression = new FunctionAccessExpression(new Identifier(TokenText, Token.TextRange));

					AstNodeList parameterList = null;

					if (!Match(18)) return false;
					// Arguments are parsed only if the next token can start an expression, so
					// "f()" has no arguments.
					if ((TokenIs(LookAheadToken, 18)) || (TokenIs(LookAheadToken, 9)) || (TokenIs(LookAheadToken, 8))) {
						if (!MatchFunctionArgumentList(out parameterList)) return false;
					}
					// The closing parenthesis of a call is optional, unlike the one in a grouped
					// expression below.
					Match(19);
					if (parameterList != null) ((FunctionAccessExpression)expression).Parameters.AddRange(parameterList.ToArray());

					// The range is set last, so it runs from the name to the final consumed token.
					expression.TextRange = new TextRange(startOffset, Token.EndOffset);
				}
			}
			// Match a grouped expression
			else if (TokenIs(LookAheadToken, 18)) {
				if (!Match(18)) return false;
				if (!MatchExpression(out expression)) return false;
				// A grouped expression fails if its closing parenthesis is missing.
				if (!Match(19)) return false;

				expression = new ParenthesizedExpression(expression, new TextRange(startOffset, Token.EndOffset));
			}
			else return false;

			return true;
		}
		protected virtual bool MatchFunctionArgumentList(out AstNodeList argumentList) {
			// Setup AST node
			argumentList = new AstNodeList();
			Expression expression;


			// Match the first argument
			if (!MatchExpression(out expression)) return false;
			argumentList.Add(expression);

			// As with parameters, a comma not followed by a valid expression adds nothing, and the
			// loop continues while commas follow.
			while (TokenIs(LookAheadToken, 20)) {
				if (!Match(20)) {
					return false;
				}
				if (MatchExpression(out expression)) {
					argumentList.Add(expression);
				}
			}

			return true;
		}
		#endregion
		

		#region Semantic Parser Infrastructure

		/// <summary>
		/// Gets a two-dimensional array of multimatch sets.
		/// </summary>
		/// <value>An array describing the token IDs that are within a multimatch set with multimatch set begin tokens along the horizontal dimension and multimatch tokens along the vertical dimension.</value>
		protected override bool[,] MultiMatchSets { get { return multiMatchSets; } }
		#endregion


	}
}
