/*
 * Declares SaveDelegate, a callback type that takes no arguments and returns nothing.
 */
namespace MatrixScriptEditor {
    public delegate void SaveDelegate();
}
