/*
 * Classifies tokens as variables, operators, functions or constants; hidden from COM.
 */
using System.Runtime.InteropServices;

namespace iCanvasDesigner.Models.API
{
    [ComVisible(false)]
    public enum enTokenType
    {
        Variable,
        Operator,
        Function,
        Constant,
    }
}
