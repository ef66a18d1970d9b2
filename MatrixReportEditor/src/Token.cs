/*
 * Holds one token of a parsed script: its text, its kind, its nesting depth and an optional
 * parameter list. The constructor can override the kind the caller passes in. Names in a fixed set
 * of operators and script keywords become Operator, and quoted names become Constant. Any other
 * name keeps the given kind. ContainVariableInParam looks a name up in the parameter list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace MatrixReportEditor
{
    [ComVisible(false)]
    public class Token
    {
        /// <summary>
        /// The stored Type is the passed t only when neither the keyword switch nor the quote test
        /// below applies.
        /// </summary>
        public Token(string name, enTokenType t, int depth)
        {
            Name = name;
            Type = t;
            Depth = depth;
            switch( Name ) //必须外加判断类型为了区分变量、常量或者操作符  
            { 
                // common operator
                case "=":
                case "!=":
                case "==":
                case ">":
                case "<":
                case ">=":
                case "<=":
                case ".":
                case ";":
                case "||":
                case "&&":
                
                //for js
                case "var":
                case "const":
                case "case":
                case "if":
                case "else":
                case "for":
                case "while":
                case "continue":
                case "break":
                case "switch":
                case "function":
                    Type = enTokenType.Operator;
                    break;
                 default:
                    // The length test keeps a lone quote character from counting as a constant. A
                    // name like "'abc'" becomes Constant, but a lone "'" keeps the type it was
                    // given.
                    if (Name.Length > 1 && (Name.Substring(0, 1) == "\"" || Name.Substring(0, 1) == "'"))
                    {
                        Type = enTokenType.Constant;
                    }
                    break;
            }

        }

        //判断某个变量是否是本函数的参数变量
        public bool ContainVariableInParam(string variableName)
        {
            // A token with no parameter list answers false instead of throwing.
            if (Params != null)
            {
                foreach (string p in Params)
                {
                    // The match is exact and case-sensitive, so "X" does not match "x".
                    if (p.Equals(variableName))
                        return true;
                }
            }
            
            return false;
        }


        // Members

        private string fName;
        private enTokenType fType;
        private int fDepth;
        private List<string> fParams;


        // Properties

        public string Name
        {
            get { return fName; }
            set { fName = value; }
        }

        public enTokenType Type
        {
            get { return fType; }
            set { fType = value; }
        }

        public int Depth
        {
            get { return fDepth; }
            set { fDepth = value; }
        }

        public List<string> Params
        {
            get { return fParams; }
            set { fParams = value; }
        }


        // Methods

        public override string ToString()
        {
            // For example, name "if" at depth 1 gives "if Operator [1] ", with a trailing space.
            return string.Format("{0} {1} [{2}] ", Name, Type, Depth);
        }
    }
}
