using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.ParserGenerator;

namespace IxriRia.SqlAddon {
	/// <summary>
	/// Filters raw tokens from the mergable lexer before the semantic parser sees them.
	/// </summary>
	internal class SqlRecursiveDescentLexicalParser : MergableRecursiveDescentLexicalParser {

		/// <summary>
		/// Initializes a new instance of the <see cref="SqlRecursiveDescentLexicalParser"/> class.
		/// </summary>
		/// <param name="language">A <see cref="SqlSyntaxLanguage"/>.</param>
		/// <param name="manager">A <see cref="MergableLexicalParserManager"/>.</param> 
		public SqlRecursiveDescentLexicalParser(SqlSyntaxLanguage language, MergableLexicalParserManager manager) : base(language, manager) {}

		/// <summary>
		/// Gets the next token in the source.
		/// </summary>
		/// <returns>The next <see cref="IToken"/> in the source.</returns>
		protected override IToken GetNextTokenCore() {
			IToken token = null;
			int startOffset = TextBufferReader.Offset;
			
			// Continue while there are more tokens
			while (!IsAtEnd) {
				// If the parser has not hit the end, get the next token
				token = Manager.GetNextToken(); 

				// Always return if we are in the default lexical state
				if (token.LexicalState == Language.DefaultLexicalState) {
					// In the default state, token IDs 4 to 7 are dropped and every other token is
					// returned.
					switch (token.ID) {
						case 4:
						case 5:
						case 6:
						case 7:
							break; //Do nothing and let it keep looking
						default:
							return token;
					}	
				}
				// Otherwise only return if this is a language transition token
				else if (token.HasFlag(LexicalParseFlags.LanguageStart)) {
					// Outside the default state, only a token that starts another language is
					// passed on; all others are dropped.
					return token;
				}
				
				// Otherwise, build the next token and keep looking...
				startOffset = TextBufferReader.Offset;
			}

			// The end token takes the lexical state of the last returned token, or the default
			// state if none has been returned yet.
			if (Token != null) return Language.CreateDocumentEndToken(startOffset, Token.LexicalState);
			else return Language.CreateDocumentEndToken(startOffset, Language.DefaultLexicalState);
		}
	}
}
