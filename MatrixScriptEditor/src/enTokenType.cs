/*
 * Token categories hidden from COM; Variable is pinned to 0 and the rest follow as 1, 2 and 3.
 */
using System.Runtime.InteropServices;


namespace MatrixScriptEditor {
    [ComVisible(false)]
    public enum enTokenType {
        Variable = 0,
        Operator, 
        Function,
        Constant
    }
}
