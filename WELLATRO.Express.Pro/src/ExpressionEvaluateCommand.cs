using System;

namespace WELLATRO.Express.Pro
{
    /// <summary>
    /// Class defines methods for expression delayed execution.
    /// Implements design patterns "Command".
    /// </summary>
    public class ExpressionEvaluateCommand
    {
        private ExpressionTree m_oTree;
        private object m_oFunctionContext;
        private object[] m_Values;
        private bool m_bIsCaseSensitive;

        /// <summary>
        /// Values is stored by reference, so changes to the array before Execute are seen by the
        /// evaluation.
        /// </summary>
        internal ExpressionEvaluateCommand( ExpressionTree oExpTree, object[] Values, bool IsCaseSensitive, object FunctionContext)
        {
            m_oTree = oExpTree;
            m_Values = Values;
            m_bIsCaseSensitive = IsCaseSensitive;
            m_oFunctionContext = FunctionContext;
        }
        /// <summary>
        /// Executes inner expression tree.
        /// </summary>
        /// <returns>Result of expression execution</returns>
        public object Execute()
        {
            // Every call evaluates the tree again. No result is cached.
            return m_oTree.Evaluate(m_Values, m_bIsCaseSensitive, m_oFunctionContext);
        }


        /// <summary>
        /// Executes expression or returns value.
        /// </summary>
        /// <param name="oParam">Object to check</param>
        /// <returns>If "oParam" is task returns result of its execution, otherwise returns "oParam".</returns>
        public static object ExecuteIfNeeeded(object oParam)
        {
            // Unwraps only one level. A null or any non-command value is returned unchanged.
            if (oParam is ExpressionEvaluateCommand)
            {
                return ((ExpressionEvaluateCommand)oParam).Execute();
            }
            else
            {
                return oParam;
            }        
        }
    }
}
