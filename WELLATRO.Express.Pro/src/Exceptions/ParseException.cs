/*
 * Defines the exceptions the expression library raises, split into parse-time errors rooted at
 * ParseException and evaluation-time errors rooted at EvaluateException. Parse errors carry the
 * character position and the offending token when the code that throws them knows these.
 * Subclasses built without them report position -1 and an empty token. Every subclass takes its
 * message text from the ExceptionMessages resource class, and some fill in format arguments such
 * as a function name or a symbol. Evaluation errors keep their text in a private field and expose
 * it by overriding Message, not by passing it to the base constructor.
 */
using System;
using WELLATRO.Express.Pro.res;

namespace WELLATRO.Express.Pro.Exceptions
{
	#region Parsing Exceptions

	/// <summary>
	/// Base for errors tied to a place in the expression text; the position and token default to -1
	/// and an empty string, and that is what callers see when a shorter constructor is used.
	/// </summary>
	public class ParseException : ApplicationException
	{
		private int m_nPosition = -1;
		private string m_sToken = "";

		/// <summary>
		/// Used when both the position and the offending text are known, for example by
		/// UnknownFunctionException with the name it could not resolve.
		/// </summary>
		public ParseException(string sMessage, int nPos, string sToken) : base(sMessage) 
		{
			m_nPosition = nPos;
			m_sToken = sToken;
		}

		/// <summary>
		/// Leaves the token empty; the bracket errors use this form.
		/// </summary>
		public ParseException(string sMessage, int nPos) : base(sMessage) 
		{
			m_nPosition = nPos;
		}

		/// <summary>
		/// Leaves position at -1 and the token empty, so a handler must check
		/// InvalidCharacterPosition before using it as an index into the expression.
		/// </summary>
		public ParseException(string sMessage) : base(sMessage) 
		{}

		public virtual int InvalidCharacterPosition
		{
			get{ return m_nPosition; }
		}

		public virtual string InvalidToken
		{
			get{ return m_sToken; }
		}
	}

	/// <summary>
	/// Calls the parameterless ApplicationException constructor and keeps its own text, so only the
	/// Message override below reports the text passed in.
	/// </summary>
	public class EvaluateException : ApplicationException
	{
		private string m_sErrorMessage = ExceptionMessages.EvaluateException;

		public EvaluateException(string sMessage)
		{
			m_sErrorMessage = sMessage;
		}

		public override string Message
		{
			get{ return m_sErrorMessage; }
		}
	}

	/// <summary>
	/// Carries no position or token; its fixed resource text is exposed only through the Message
	/// override.
	/// </summary>
	public class DuplicateIdentifierException : ApplicationException
	{
		private string m_sErrorMessage = ExceptionMessages.DuplicateIdentifierException;

		public DuplicateIdentifierException()
		{}

		public override string Message
		{
			get{ return m_sErrorMessage; }
		}
	}

	public class InvalidIdentifierException : ApplicationException
	{
		private string m_sErrorMessage = ExceptionMessages.InvalidIdentifierException;

		public InvalidIdentifierException()
		{}

		public override string Message
		{
			get{ return m_sErrorMessage; }
		}
	}

	/// <summary>
	/// Stores the operator name and builds the message only when Message is read.
	/// </summary>
	public class PrecedenceNotFoundException : ApplicationException
	{
		private string m_sErrorMessage = ExceptionMessages.PrecedenceNotFoundException;
		private string m_sOperatorName = "";

		public PrecedenceNotFoundException(string sOperatorName)
		{
			m_sOperatorName = sOperatorName;
		}

		/// <summary>
		/// Formatted on every read: the operator name fills placeholder {0} of the resource
		/// template, so a template that referenced {1} or higher would make each read throw a
		/// FormatException.
		/// </summary>
		public override string Message
		{
			get{ return string.Format(m_sErrorMessage, m_sOperatorName); }
		}
	}

	/// <summary>
	/// Has no position: InvalidCharacterPosition reads -1 and InvalidToken is empty.
	/// </summary>
	public class EmptyExpressionException : ParseException
	{
		public EmptyExpressionException() : base(ExceptionMessages.EmptyExpressionException)
		{}
	}

	public class MissingSymbolException : ParseException
	{
		/// <summary>
		/// The symbol goes into the message text only; position stays -1 and InvalidToken stays
		/// empty, so a handler must read the symbol from Message.
		/// </summary>
		public MissingSymbolException(char cSymbol) : base(string.Format(ExceptionMessages.MissingSymbolException, cSymbol))
		{}
	}

	/// <summary>
	/// Records where the imbalance was detected but no token; the square-bracket variant below
	/// behaves the same way.
	/// </summary>
	public class UnbalancedParenthesesException : ParseException
	{
		public UnbalancedParenthesesException(int nPos) : base(ExceptionMessages.UnbalancedParenthesesException, nPos)
		{}
	}

	public class UnbalancedSquareBracketsException : ParseException
	{
		public UnbalancedSquareBracketsException(int nPos) : base(ExceptionMessages.UnbalancedSquareBracketsException, nPos)
		{}
	}

	public class WrongArgumentsNumberException : ParseException
	{
		private string m_sNameFunction = "";
		private int m_nArgumentCount = -1;

		/// <summary>
		/// The function name and the count fill the template's {0} and {1} and are also kept as
		/// properties, so a handler need not parse the message; name "max" with count 3 gives
		/// NameFunction "max" and InvalidArgumentCount 3.
		/// </summary>
		public WrongArgumentsNumberException(int nPos, string sNameFunction,int nArgumentCount) : base
			(string.Format(ExceptionMessages.WrongArgumentsNumberException, sNameFunction, nArgumentCount), nPos)
		{
			m_sNameFunction = sNameFunction;
			m_nArgumentCount = nArgumentCount;
		}

		public string NameFunction
		{
			get{ return m_sNameFunction; }
		}
		public int InvalidArgumentCount
		{
			get{ return m_nArgumentCount; }
		}
	}

	public class UnknownVariablesException : ParseException
	{
		private UnknownIdentifiers m_cUnknownVariables;

		/// <summary>
		/// Internal, so only library code creates it; it reports no position and instead returns
		/// the whole collection of unresolved names through UnknownVariables.
		/// </summary>
		internal UnknownVariablesException(UnknownIdentifiers BuffUnknownVariable) : base(ExceptionMessages.UnknownVariablesException)
		{
			m_cUnknownVariables = BuffUnknownVariable;
		}

		public UnknownIdentifiers UnknownVariables
		{
			get{ return m_cUnknownVariables; }
		}
	}

	/// <summary>
	/// Reports one name with its position, unlike UnknownVariablesException above, which carries a
	/// collection and no position.
	/// </summary>
	public class UnknownVariableException : ParseException
	{
		public UnknownVariableException(int nPos, string sToken) : base(ExceptionMessages.UnknownVariableException, nPos, sToken)
		{}
	}

	public class UnknownFunctionException : ParseException
	{
		public UnknownFunctionException(int nPos, string sToken) : base(ExceptionMessages.UnknownFunctionException, nPos, sToken)
		{}
	}

	public class UnexpectedSymbolException : ParseException
	{
		/// <summary>
		/// The single offending character becomes a one-character string so it fits the base token
		/// field.
		/// </summary>
		public UnexpectedSymbolException(int nPos, char cToken) : base(ExceptionMessages.UnexpectedSymbolException, nPos, cToken.ToString())
		{}
	}

	public class InvalidCharacterInStringException : ParseException
	{
		public InvalidCharacterInStringException(int nPos, string sToken) : base(ExceptionMessages.InvalidCharacterInStringException, nPos, sToken)
		{}
	}

	public class InvalidOperatorLocationException : ParseException
	{
		public InvalidOperatorLocationException(int nPos, string sToken) : base(ExceptionMessages.InvalidOperatorLocationException, nPos, sToken)
		{}
	}

	public class OperatorNotSupportedInTrialVersionException : ParseException
	{
		public OperatorNotSupportedInTrialVersionException(int nPos) : base(ExceptionMessages.OperatorNotSupportedInTrialVersionException, nPos)
		{}
	}

	public class FunctionNotSupportedInTrialVersionException : ParseException
	{
		public FunctionNotSupportedInTrialVersionException(int nPos) : base(ExceptionMessages.FunctionNotSupportedInTrialVersionException, nPos)
		{}
	}

	public class InvalidTermLocationException : ParseException
	{
		public InvalidTermLocationException(int nPos, string sToken) : base(ExceptionMessages.InvalidTermLocationException, nPos, sToken)
		{}
	}

	public class InvalidFunctionLocationException : ParseException
	{
		public InvalidFunctionLocationException(int nPos, string sToken) : base(ExceptionMessages.InvalidFunctionLocationException, nPos, sToken)
		{}
	}

	public class InvalidDateException : ParseException
	{
		public InvalidDateException(int nPos, string sToken) : base(ExceptionMessages.InvalidDateException, nPos, sToken)
		{}
	}

	public class InvalidNumberException : ParseException
	{
		public InvalidNumberException(int nPos, string sToken) : base(ExceptionMessages.InvalidNumberException, nPos, sToken)
		{}
	}

	public class InvalidArgumentTypeException : ParseException
	{
		private int m_nIndex = -1;

		/// <summary>
		/// Besides the position, records which argument had the wrong type in InvalidArgumentIndex;
		/// the token stays empty.
		/// </summary>
		public InvalidArgumentTypeException(int nPos, int nIndex) : base(ExceptionMessages.InvalidArgumentTypeException, nPos)
		{
			m_nIndex = nIndex;
		}

		public int InvalidArgumentIndex
		{
			get{ return m_nIndex; }
		}
	}

	public class IndexingNotSupportedException : ParseException
	{
		/// <summary>
		/// The token is used twice: it is formatted into the message and also kept as InvalidToken.
		/// </summary>
		public IndexingNotSupportedException(int nPos, string sToken) : base(string.Format(ExceptionMessages.IndexingNotSupportedException, sToken), nPos, sToken)
		{}
	}

	public class IndexedVariableIsRequiredException : ParseException
	{
		public IndexedVariableIsRequiredException(int nPos, string sToken) : base(ExceptionMessages.IndexedVariableIsRequiredException, nPos, sToken)
		{}
	}

	#endregion

	#region Evaluation Exceptions

	/// <summary>
	/// Each evaluation error below passes fixed resource text to EvaluateException and carries no
	/// position or operand value, so callers can tell them apart only by type.
	/// </summary>
	public class DivisionByZeroException : EvaluateException
	{
		public DivisionByZeroException() : base(ExceptionMessages.DivisionByZeroException)
		{}
	}

	public class ACosOutOfBoundsException : EvaluateException
	{
		public ACosOutOfBoundsException() : base(ExceptionMessages.ACosOutOfBoundsException)
		{}
	}

	public class ACotOfZeroException : EvaluateException
	{
		public ACotOfZeroException() : base(ExceptionMessages.ACotOfZeroException)
		{}
	}

	public class ACscOutOfBoundsException : EvaluateException
	{
		public ACscOutOfBoundsException() : base(ExceptionMessages.ACscOutOfBoundsException)
		{}
	}

	public class ASecOutOfBoundsException : EvaluateException
	{
		public ASecOutOfBoundsException() : base(ExceptionMessages.ASecOutOfBoundsException)
		{}
	}

	public class ASinOutOfBoundsException : EvaluateException
	{
		public ASinOutOfBoundsException() : base(ExceptionMessages.ASinOutOfBoundsException)
		{}
	}

	public class InfiniteCotException : EvaluateException
	{
		public InfiniteCotException() : base(ExceptionMessages.InfiniteCotException)
		{}
	}

	public class InfiniteHCotException : EvaluateException
	{
		public InfiniteHCotException() : base(ExceptionMessages.InfiniteHCotException)
		{}
	}

	public class InfiniteCscException : EvaluateException
	{
		public InfiniteCscException() : base(ExceptionMessages.InfiniteCscException)
		{}
	}

	public class InfiniteHCscException : EvaluateException
	{
		public InfiniteHCscException() : base(ExceptionMessages.InfiniteHCscException)
		{}
	}

	public class LnNegNumberException : EvaluateException
	{
		public LnNegNumberException() : base(ExceptionMessages.LnNegNumberException)
		{}
	}

	public class LnZeroException : EvaluateException
	{
		public LnZeroException() : base(ExceptionMessages.LnZeroException)
		{}
	}

	public class Log10NegNumberException : EvaluateException
	{
		public Log10NegNumberException() : base(ExceptionMessages.Log10NegNumberException)
		{}
	}

	public class Log10ZeroException : EvaluateException
	{
		public Log10ZeroException() : base(ExceptionMessages.Log10ZeroException)
		{}
	}

	public class LogBaseEq1Exception : EvaluateException
	{
		public LogBaseEq1Exception() : base(ExceptionMessages.LogBaseEq1Exception)
		{}
	}

	public class LogNegBaseException : EvaluateException
	{
		public LogNegBaseException() : base(ExceptionMessages.LogNegBaseException)
		{}
	}

	public class LogZeroBaseException : EvaluateException
	{
		public LogZeroBaseException() : base(ExceptionMessages.LogZeroBaseException)
		{}
	}

	public class LogNegNumberException : EvaluateException
	{
		public LogNegNumberException() : base(ExceptionMessages.LogNegNumberException)
		{}
	}

	public class LogZeroException : EvaluateException
	{
		public LogZeroException() : base(ExceptionMessages.LogZeroException)
		{}
	}

	public class InfiniteSecException : EvaluateException
	{
		public InfiniteSecException() : base(ExceptionMessages.InfiniteSecException)
		{}
	}

	public class InfiniteHSecException : EvaluateException
	{
		public InfiniteHSecException() : base(ExceptionMessages.InfiniteHSecException)
		{}
	}

	public class SqrtNegNumberException : EvaluateException
	{
		public SqrtNegNumberException() : base(ExceptionMessages.SqrtNegNumberException)
		{}
	}

	public class InfiniteTanException : EvaluateException
	{
		public InfiniteTanException() : base(ExceptionMessages.InfiniteTanException)
		{}
	}

	public class InfiniteHTanException : EvaluateException
	{
		public InfiniteHTanException() : base(ExceptionMessages.InfiniteHTanException)
		{}
	}

	public class InvalidArgumentException : EvaluateException
	{
		public InvalidArgumentException() : base(ExceptionMessages.InvalidArgumentException)
		{}
	}

	/// <summary>
	/// Inside this namespace the name binds to this class rather than
	/// System.ArgumentOutOfRangeException, so code that imports both namespaces must qualify it,
	/// and a catch for the System type does not catch this one.
	/// </summary>
	public class ArgumentOutOfRangeException : EvaluateException
	{
		public ArgumentOutOfRangeException() : base(ExceptionMessages.ArgumentOutOfRangeException)
		{}
	}

	public class InvalidParameterCountException : EvaluateException
	{
		public InvalidParameterCountException() : base(ExceptionMessages.InvalidParameterCountException)
		{}
	}

	public class InvalidCollectionTypeException : EvaluateException
	{
		public InvalidCollectionTypeException() : base(ExceptionMessages.InvalidCollectionTypeException)
		{}
	}

	public class IndexOutOfBoundsException : EvaluateException
	{
		public IndexOutOfBoundsException() : base(ExceptionMessages.IndexOutOfBoundsException)
		{}
	}

	/// <summary>
	/// Derives from ApplicationException, not EvaluateException, so a catch for EvaluateException
	/// does not handle it.
	/// </summary>
	public class NonLinearExpression : ApplicationException
	{
		public NonLinearExpression() : base(ExceptionMessages.NonLinearExpression)
		{}
	}
	#endregion
}
