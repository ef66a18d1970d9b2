using System.Activities;
using System.Activities.Expressions;
using System.Activities.Statements;
using Microsoft.VisualBasic.Activities;

namespace IXRIRIA.MATRIX6.WorkFlowCore.Activities
{
    /// <summary>
    /// Evaluates an expression text (Visual Basic syntax, as in the workflow designer) to a TResult.
    /// The input given to EvalWith is visible to the expression as the variable "value".
    /// </summary>
    public class ExpressionEvaluator<TInput, TResult>
    {
        private readonly string _expression;

        public ExpressionEvaluator(string expression)
        {
            _expression = expression;
        }

        public TResult EvalWith(TInput input)
        {
            var value = new Variable<TInput>("value", input);
            var wrapper = new DynamicActivity<TResult>
            {
                Implementation = () => new Sequence
                {
                    Variables = { value },
                    Activities = { new Assign<TResult> { To = new OutArgument<TResult>(new ArgumentReference<TResult>("Result")), Value = new InArgument<TResult>(new VisualBasicValue<TResult>(_expression)) } }
                }
            };
            return WorkflowInvoker.Invoke(wrapper);
        }
    }
}
