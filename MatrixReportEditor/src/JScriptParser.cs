/*
 * Works out what an editor prompt should show for the script text before the caret: an API class,
 * an event, a method's parameter list or a list of enum values. parseTokens is the shared
 * tokenizer. It drops comments, folds each (...) or [...] group into a Params list on the token
 * before it, and returns a stack whose top is the last token in the text. The public methods pop
 * from that stack to collect a dotted chain such as a.b.c. They resolve its head through
 * APIDocument as a class or an event, or else through findClass, which searches earlier text for
 * the assignment or function parameter that introduced the name, and then walk the rest of the
 * chain member by member. Every public method logs exceptions through LogManager and returns null
 * instead of throwing.
 */
namespace MatrixReportEditor
{
    using System;
    using System.Runtime.InteropServices;
    using ActiproSoftware.SyntaxEditor;
    using System.Collections.Generic;
    using System.Collections.Specialized;

    /// <summary>
    /// ComVisible(false) keeps this class out of COM type export even when its assembly is marked
    /// COM visible.
    /// </summary>
    [ComVisible(false)]
    public class JScriptParser : IScriptParser
    {


        /// <summary>
        /// Gives the help target at the caret. The full chain resolved by getPromptMember wins.
        /// Failing that, a bare main event name returns its Event, and a member access 'owner.name'
        /// falls back to resolving the owner's chain.
        /// </summary>
        public ISupoortPromptMemberListService getHelpInfo(APIDocument api, Document doc, int offset)
        {
            try
            {
                ISupoortPromptMemberListService member = getPromptMember(api, doc, offset);
                if (member != null) return member;

                // The text is tokenized again because getPromptMember built and consumed its own
                // stack.
                string str = doc.GetSubstring(0, offset - 1);
                if (string.IsNullOrEmpty(str)) return null;

                Stack<Token> tokens = parseTokens(str);
                if (tokens.Count < 1) return null;
                Token token = tokens.Pop();
                // An operator at the caret, such as '.' or '(', leaves no name to give help on.
                if (token.Type == enTokenType.Operator) return null;
                Event e = api.getMainEvent(token.Name);
                if (e != null)
                {
                    return e;
                }

                // With a single token in the text this Pop throws, and the catch below logs it and
                // returns null.
                token = tokens.Pop();

                // Only a member access gets the second try. The remaining stack now ends at the
                // owner, so for 'a.b.c' getPromptMember resolves a.b.
                if (token.Name.Equals("."))
                {
                    member = getPromptMember(api, doc, offset, tokens);
                    if (member != null) return member;
                }

                return null;
            }
            catch (Exception ex)
            {
                // The entry is logged under the getPromptMember tag, so failures here and in
                // getPromptMember share one label.
                LogManager.WriteLog("JScriptParser.getPromptMember", ex);
                return null;
            }
        }


        //获取提示可用的属性和方法列表
        public ISupoortPromptMemberListService getPromptMember(APIDocument api, Document doc, int offset)
        {
            // Passing null makes the overload below tokenize the document text itself.
            return getPromptMember(api, doc, offset, null);
        }

        /// <summary>
        /// Finds the class or event whose members should be listed for the dotted chain ending at
        /// the caret. When tokenList is given, that stack is consumed instead of parsing the text,
        /// which is how getHelpInfo resolves an owner chain. The result is a class, an Event, a
        /// control class or null.
        /// </summary>
        public ISupoortPromptMemberListService getPromptMember(APIDocument api, Document doc, int offset, Stack<Token> tokenList)
        {
            try
            {
                string str;
                if (tokenList == null)
                {
                    // Tokenizes the text up to offset - 1; the stack top is the token nearest the
                    // caret.
                    str = doc.GetSubstring(0, offset - 1);
                    if (string.IsNullOrEmpty(str)) return null;
                    tokenList = parseTokens(str);
                }
                if (tokenList.Count < 1) return null;

                Token tempToken = tokenList.Pop();
                string currentToken = tempToken.Name;
                // A caret right after an operator has no chain to resolve.
                if (tempToken.Type == enTokenType.Operator) return null;

                // fullPath is built so that its top is the head of the chain: for 'a.b.c', c is
                // pushed first, then b, then a.
                Stack<Token> fullPath = new Stack<Token>();
                fullPath.Push(tempToken);


                 // Walks backwards while each preceding token is '.', pushing the name before it.
                 // The first non-dot token ends the walk and is popped without being put back, so
                 // findClass later sees only the text before it. A '.' with nothing before it
                 // makes Pop throw, which the catch turns into null.
                 while (tokenList.Count > 0)
                 {
                     tempToken = tokenList.Pop();
                     if (tempToken.Name == ".")
                     {
                         fullPath.Push(tokenList.Pop());
                     }
                     else
                     {
                             break;
                     }
                 }
                // The head of the chain is tried first as a class name known to the API.
                tempToken = fullPath.Pop();
                Class cls = api.getClass(tempToken.Name, null);
                //是类
                if (cls != null)
                {
                    // Each remaining name is resolved as a member of the class found so far,
                    // through the Token overload of getClass. A null stops the walk, and that null
                    // is returned.
                    while (fullPath.Count > 0)
                    {
                        tempToken = fullPath.Pop();
                        cls = api.getClass(tempToken, cls);
                        if (cls == null) break;
                    }
                    return cls;
                }
                //不是类
                //找到上下文关系
                findClass(api, tokenList,fullPath, tempToken.Name);
                //根据findClass的结果再次查找
                if (fullPath.Count < 1)
                {
                    // The head is not a class, findClass found no origin for it and the chain had
                    // no further names, so the head is looked up as a control name.
                    return api.getControlClass(tempToken.Name);
                }
                // findClass has pushed the head's origin above the rest of the chain, so after
                // 'var x = a.b;' the chain x.c becomes a, b, c. Each pass pops one root candidate.
                // A class walks the remaining names as members. A main event with more names
                // passes the next name to getParamDataType and walks on from the class named by
                // that type. Anything else is dropped, and the next name is tried.
                while (fullPath.Count > 0)
                {
                    //规则出栈
                    tempToken = fullPath.Pop();
                    cls = api.getClass(tempToken.Name, null);
                    if (cls != null)
                    {
                        while (fullPath.Count > 0)
                        {
                            tempToken = fullPath.Pop();
                            cls = api.getClass(tempToken, cls);
                            if (cls == null) break;
                        }
                        return cls;
                    }
                    //根据事件查询内部变量
                    Event e = api.getMainEvent(tempToken.Name);
                    if (e != null)
                    {
                        // An event with nothing after it is itself the result.
                        if (fullPath.Count == 0)
                        {
                            return e;
                        }
                        else
                        {
                            
                            tempToken = fullPath.Pop();
                            // The next name is typed through the event's parameters, and the class
                            // named by that type starts the member walk.
                            string p = e.getParamDataType(tempToken.Name);
                            cls = api.getClass(p, null);
                            while (fullPath.Count > 0)
                            {
                                tempToken = fullPath.Pop();
                                cls = api.getClass(tempToken, cls);
                                if (cls == null) break;
                            }
                            return cls;

                        }
                    }
                    if (fullPath.Count < 1)
                    {
                        break;
                    }
                }
                // Reached only when no candidate resolved; the last popped name is looked up as a
                // control.
                return api.getControlClass(tempToken.Name);
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("JScriptParser.getPromptMember", ex);
                return null;
            }
        }

        /// <summary>
        /// 读取一个方法的参数
        /// </summary>
        private StringCollection readMethodParams(Class cls, string methodName)
        {
            // Starts empty so callers get an empty collection, not null, when cls is null or has
            // no method of that name.
            StringCollection retList= new StringCollection();
            
            if (cls != null)
            {
                // Equals compares ordinally and case-sensitively, and only the first method with
                // the name is read, so later overloads are never consulted.
                foreach (Method item in cls.Methods)
                {
                    if (item.Name.Equals(methodName))
                    {
                        retList = item.getMethodParams();
                        break;
                    }
                }
            }
            return retList;
        }

        //获取方法参数列表
        public StringCollection getPromptParameters(APIDocument api, Document doc, int offset)
        {
            // Expects the text before the offset to end in 'owner.method', as in 'a.b.run'. Here
            // run becomes the method name, a.b is resolved to a class the way getPromptMember does
            // it, and the parameters of run on that class are returned. Null comes back when the
            // text has another shape or nothing resolves.
            try
            {
                // Reads up to offset, one character further than getPromptMember reads.
                string str = doc.GetSubstring(0, offset);
                if (string.IsNullOrEmpty(str)) return null;

                Stack<Token> tokens = parseTokens(str);
                if (tokens.Count < 1) return null;

                Token token = tokens.Pop();
                string name = token.Name;
                if (tokens.Count < 1) return null;
                token = tokens.Pop();
                // Without a '.' before the name there is no owner to look the method up on.
                if (!token.Name.Equals(".")) return null;

                if (tokens.Count < 1) return null;
                token = tokens.Pop();

                // topToken holds the owner chain with its head on top, as fullPath does in
                // getPromptMember.
                Stack<Token> topToken = new Stack<Token>();
                topToken.Push(token);
                
                 // The non-dot token that ends this walk is discarded, leaving findClass only the
                 // text before it.
                 while (tokens.Count > 0)
                 {
                     token = tokens.Pop();
                     if (token.Name == ".")
                     {
                         topToken.Push(tokens.Pop());
                     }
                     else
                     {
                             break;
                     }
                 }
                token = topToken.Pop();

                //变量是类
                Class cls = api.getClass(token.Name,null);
                if (cls != null)
                {
                    while (topToken.Count > 0)
                    {
                        token = topToken.Pop();
                        cls = api.getClass(token, cls);
                        if (cls == null) break;
                    }
                    if (cls != null)
                    {
                        // readMethodParams returns an empty collection rather than null when the
                        // class lacks the method.
                        return readMethodParams(cls, name);
                    }
                }
                else
                {
                    //查找上下文关系
                    findClass(api, tokens, topToken, token.Name);
                    // findClass stacks the owner's origin above the rest of the chain. An empty
                    // stack means a single unknown owner with no origin found.
                    if (topToken.Count < 1) return null;
                    token = topToken.Pop();
                    cls = api.getClass(token.Name, null);
                    if (cls != null)
                    {
                        while (topToken.Count > 0)
                        {
                            token = topToken.Pop();
                            cls = api.getClass(token, cls);
                            if (cls == null) break;
                        }
                        if (cls != null)
                        {
                            return readMethodParams(cls, name);
                        }
                    }
                    // If no class resolved, the last popped name is tried as a main event. Unlike
                    // getPromptMember, no further roots are tried, so anything else ends in null.
                    Event e = api.getMainEvent(token.Name);
                    if (e != null)
                    {
                        if (topToken.Count == 0)
                        {
                            // An event alone has no method to read parameters from.
                            return null;
                        }
                        else
                        {
                            token = topToken.Pop();
                            // The next name is typed through the event's parameters, and the
                            // member walk continues from that class.
                            string p = e.getParamDataType(token.Name);
                            cls = api.getClass(p, null);
                            while (topToken.Count > 0)
                            {
                                token = topToken.Pop();
                                cls = api.getClass(token, cls);
                                if (cls == null) break;
                            }
                            if (cls != null)
                            {
                                return readMethodParams(cls, name);
                            }
                        }
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("JScriptParser.getPromptParameters", ex);
                return null;
            }

        }
        public ISupoortPromptMemberListService getEnumValues(APIDocument api, Document doc, int offset)
        {
            // Finds the enum choices for the value being typed: either the right side of an
            // assignment or comparison on 'owner.member', or an argument of 'owner.method(...)'.
            // It reduces the tail of the text to a member name plus a zero-based argument index,
            // paramDepth, then resolves the owner chain as the other methods do and asks
            // api.getEnums for the list. paramDepth stays -1 when no call argument is involved.
            try
            {
                string str = doc.GetSubstring(0, offset);
                if (string.IsNullOrEmpty(str)) return null;
                Stack<Token> tokens = parseTokens(str);
                if (tokens.Count < 1) return null;

                bool hasParam = false;
                Token token = tokens.Pop();
                int paramDepth = -1;
                // A trailing ',' means at least the second argument is being typed; the scan below
                // adds one for each further comma.
                if (token.Name == ",")
                {
                    hasParam = true;
                    paramDepth = 1;
                }
                else if (token.Name == "(")
                {
                    // A trailing '(' means the first argument, index 0.
                    hasParam = true;
                    paramDepth = 0;
                }
                else if (token.Name == "=" || token.Name == "==" || token.Name == "!=")
                {
                    //变量 = 或 变量 == 或 变量 != 无参数
                    if (tokens.Count > 0) token = tokens.Pop();
                }
                else
                {
                    //找到理解上下文关系
                    if (token.Type == enTokenType.Operator)
                    {
                        // After any other operator, such as in 'a.b + ', the nearest earlier
                        // Variable token becomes the name. '.' is an operator too, so 'x.a.'
                        // yields the name a.
                        while (tokens.Count > 0)
                        {
                            token = tokens.Pop();
                            if (token.Type == enTokenType.Variable)
                            {
                                break;
                            }
                        }
                    }
                }

                if (hasParam)
                {
                    // For '(' the method name sits right before it.
                    if (token.Name == "(")
                    {
                        if (tokens.Count > 0) token = tokens.Pop();
                    }
                    else
                    {
                        // For ',' the scan goes back to the opening '(', adding one per extra
                        // comma. 'a.f(x, y, ' ends with name f and paramDepth 2, the third
                        // argument. Commas inside an already closed inner call were folded away by
                        // parseTokens and are not counted.
                        while (tokens.Count > 0)
                        {
                            token = tokens.Pop();
                            if (token.Name == "(")
                            {
                                if (tokens.Count > 0) token = tokens.Pop();
                                break;
                            }
                            else if (token.Name.Equals(","))
                            {
                                paramDepth++;
                            }

                        }
                    }
                }

                // name is now the member whose values are wanted. It is the token before '=', '=='
                // or '!=', the method before the open argument list, the nearest name before
                // another operator, or the last token itself when that was a name.
                string name = token.Name;

                if (tokens.Count < 1) return null;
                token = tokens.Pop();
                // A member needs an owner; without a '.' before name there is nothing to look it
                // up on.
                if (!token.Name.Equals(".")) return null;

                if (tokens.Count < 1) return null;
                token = tokens.Pop();
                Stack<Token> topToken = new Stack<Token>();
                topToken.Push(token);
                 // Same backward walk as in getPromptParameters; the token that ends it is
                 // discarded.
                 while (tokens.Count > 0)
                 {
                     token = tokens.Pop();
                     if (token.Name == ".")  topToken.Push(tokens.Pop());
                         else  break;
                 }
                token = topToken.Pop();
                Class cls = api.getClass(token.Name, null);
               //变量是类
                if (cls != null)
                {
                    while (topToken.Count > 0)
                    {
                        token = topToken.Pop();
                        cls = api.getClass(token, cls);
                        if (cls == null) break;
                    }
                    if (cls != null)
                    {
                        // getEnums receives the resolved class, the member name and the argument
                        // index.
                        return api.getEnums(cls, name, paramDepth);
                    }
                }
                else
                {
                    //查找上下文
                    findClass(api, tokens, topToken, token.Name);
                    // An empty stack here means the single owner name had no origin that findClass
                    // could find.
                    if (topToken.Count < 1) return null;
                    token = topToken.Pop();
                    cls = api.getClass(token.Name, null);
                    if (cls != null)
                    {
                        while (topToken.Count > 0)
                        {
                            token = topToken.Pop();
                            cls = api.getClass(token, cls);
                            if (cls == null) break;
                        }
                        if (cls != null)
                        {
                            return api.getEnums(cls, name, paramDepth);
                        }
                    }
                    // If no class resolved, the last popped name is tried as a main event, whose
                    // parameter types can start the member walk.
                    Event e = api.getMainEvent(token.Name);
                    if (e != null)
                    {
                        if (topToken.Count == 0)
                        {
                            return null;
                        }
                        else
                        {
                            token = topToken.Pop();
                            string p = e.getParamDataType(token.Name);
                            cls = api.getClass(p, null);
                            while (topToken.Count > 0)
                            {
                                token = topToken.Pop();
                                cls = api.getClass(token, cls);
                                if (cls == null) break;
                            }
                            if (cls != null)
                            {
                                return api.getEnums(cls, name, paramDepth);
                            }
                        }
                    }
                }


                return null;
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("JScriptParser.getEnumValues", ex);
                return null;
            }
        }

        /// <summary>
        /// Searches the tokens before a chain, newest first, for where variableName came from, and
        /// pushes that origin onto fullPath above what is already there. For an assignment
        /// 'variableName = a.b' it pushes b then a, and recurses on a unless a is a known class. A
        /// right side that is empty or only null sends the search further back for the same name. A
        /// token whose parameters contain the name, per ContainVariableInParam, can also be the
        /// origin. If no origin is found, nothing is pushed.
        /// </summary>
        private void findClass(APIDocument api, Stack<Token> tokenList, Stack<Token> fullPath, string variableName)
        {
            Stack<Token> tempTokens = new Stack<Token>();
            while (tokenList.Count > 0)
            {
                // Tokens come off in reverse text order. tempTokens collects them so that its top
                // is the token that followed the current one in the text.
                Token token = tokenList.Pop();
                if (token.Name.Equals(variableName))
                {
                    if (tempTokens.Count > 0)
                    {
                        // Only a name directly followed by '=' counts as an assignment; '==' or
                        // '+=' are different token names and do not match.
                        token = tempTokens.Peek();
                        if (token.Type == enTokenType.Operator)
                        {
                            if (token.Name.Equals("="))
                            {
                                tempTokens.Pop();
                                // eqStr takes the right side's names, alternating name, '.', name,
                                // until the first separator other than '.'. The literal null is
                                // skipped, so 'x = null;' yields an empty eqStr.
                                Stack<Token> eqStr = new Stack<Token>();
                                bool variable = true;
                                while (tempTokens.Count > 0)
                                {
                                    token = tempTokens.Pop();
                                    if (variable)
                                    {
                                        if (!token.Name.Equals("null"))
                                        {
                                            eqStr.Push(token);
                                        }
                                    }
                                    else
                                    {
                                        if (!token.Name.Equals("."))
                                        {
                                            break;
                                        }
                                    }
                                    variable = !variable;
                                }
                                // Popping eqStr reverses it, so the right side's head ends up on
                                // top. 'x = a.b' leaves a, then b, above the names already in
                                // fullPath.
                                while (eqStr.Count > 0)
                                {
                                    fullPath.Push(eqStr.Pop());
                                }
                                if (fullPath.Count > 0)
                                {
                                    token = fullPath.Peek();
                                    // A known class ends the search. Otherwise the head is popped
                                    // and its own origin is searched for further back in the text.
                                    if (api.getClass(token.Name, null) != null) return;
                                    token = fullPath.Pop();
                                    findClass(api, tokenList, fullPath, token.Name);
                                }
                                else
                                {
                                    // An empty right side sends the search further back for an
                                    // earlier assignment of the same name.
                                    findClass(api, tokenList, fullPath, variableName);
                                }
                                // Whatever the recursion found, this level is done.
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // parseTokens attaches each group's argument names to the token before its
                    // '(', so a function or call token can be checked here for the variable as a
                    // parameter.
                    if (token.ContainVariableInParam(variableName))
                    {
                        if (token.Name.Equals("function"))
                        {
                            // For 'function' the origin is the nearest Variable token before it,
                            // skipping operators such as '='. In 'btn.onClick = function(e)' that
                            // is onClick.
                            while (tokenList.Count > 0)
                            {
                                token = tokenList.Pop();
                                if (token.Type == enTokenType.Variable)
                                {
                                    fullPath.Push(token);
                                    return;
                                }
                            }
                        }
                        else if (api.getMainEvent(token.Name) != null)
                        {
                            // A token named after a main event is itself the origin, so the caller
                            // resolves it as that event.
                            fullPath.Push(token);
                            return;
                        }
                    }
                }
                // Tokens that did not settle the search are kept, so later matches can check what
                // followed them.
                tempTokens.Push(token);
            }

        }

        /// <summary>
        /// Splits text at every character that is not a letter, digit, '_' or '$'. Each such
        /// character closes a run even when the run is empty, so 'a+b' gives a and b, while '+a'
        /// gives an empty string and a. A trailing empty run is not added.
        /// </summary>
        private List<string> getVariables(string Tocken)
        {
            char[] chars = Tocken.ToCharArray();
            List<string> v = new List<string>();
            string s = string.Empty;
            for (int i = 0; i < chars.Length; i++)
            {
                if (variableMember(chars[i]))
                {
                    s += chars[i];
                }
                else
                {
                    v.Add(s);
                    s = string.Empty;
                }
            }
            if (!string.IsNullOrEmpty(s)) v.Add(s);
            return v;
        }

        private bool variableMember(char c)
        {
            // IsLetterOrDigit accepts Unicode letters and digits, not only ASCII ones.
            if (char.IsLetterOrDigit(c)) return true;
            if (c == '_') return true;
            if (c == '$') return true;
            return false;
        }
       

        //拆分成Token
        private Stack<string> parseScript(string script)
        {
            // Splits script into raw text tokens on a string stack, last token on top. It uses
            // much the same comment and quote rules as parseTokens but keeps ')', ']' and '}' as
            // ordinary tokens instead of folding groups, and it treats '%' as a plain
            // one-character token.
            Stack<string> tj = new Stack<string>();
            try
            {
                string s = "";
                char[] chars = script.ToCharArray();
                int i = 0;
                // comment is true inside any comment, and singlecomment tells whether it is a '//'
                // comment. string1 and string2 mark being inside a double- or single-quoted
                // literal.
                bool comment = false;
                bool string1 = false;
                bool string2 = false; ;
                bool singlecomment = false;
                while (i < chars.Length)
                {
                    // Past the end the lookahead reads as a space, which matches none of the
                    // pairings below.
                    char nextChar = i < chars.Length - 1 ? chars[i + 1] : ' ';
                    char next2Char = i < chars.Length - 2 ? chars[i + 2] : ' ';
                    switch (chars[i])
                    {
                        case '&':
                            if (!comment)
                            {
                                if (!string.IsNullOrEmpty(s)) tj.Push(s);
                                // '&&' becomes one token and its second character is skipped; a
                                // single '&' stands alone.
                                if (nextChar == '&')
                                {
                                    tj.Push(chars[i] + "&");
                                    i++;
                                }
                                else tj.Push(chars[i].ToString());
                                s = "";
                            }
                            break;
                        case '|':
                            if (!comment)
                            {
                                if (!string.IsNullOrEmpty(s)) tj.Push(s);
                                if (nextChar == '|')
                                {
                                    tj.Push(chars[i] + "|");
                                    i++;
                                }
                                else tj.Push(chars[i].ToString());
                                s = "";
                            }
                            break;
                        case '+':
                        case '-':
                        case '=':
                        case '!':
                        case ':':
                        case '<':
                        case '>':
                            if (!comment)
                            {
                                if (!string.IsNullOrEmpty(s)) tj.Push(s);
                                // A following '=' or '+' joins the operator, so '==', '<=', '+='
                                // and '++' are single tokens, while '===' splits into '==' and
                                // '='.
                                if (nextChar == '=' || nextChar == '+')
                                {
                                    tj.Push(chars[i] + nextChar.ToString());
                                    i++;
                                }
                                else tj.Push(chars[i].ToString());
                                s = "";
                            }
                            break;
                        case '*':
                            if (!comment)
                            {
                                if (!string.IsNullOrEmpty(s)) tj.Push(s);
                                tj.Push("*");
                                s = "";
                            }
                            //星号
                            if(singlecomment)
                            {
                                // Inside a '//' comment a '*' changes nothing; only a line break
                                // ends that comment.
                                break;

                            }
                            if(comment)
                            if (nextChar == '/')
                            {
                                comment = false;
                                i++;
                            }
                            

                            break;
                        case '/':
                            if (!comment && !string1 && !string2)
                            {
                                if (nextChar == '/')
                                {
                                    comment = true;
                                    singlecomment = true;

                                }
                                else if (nextChar == '*')
                                {
                                    comment = true;
                                    singlecomment = false;
                                }
                                if (!comment)
                                {
                                    if (!string.IsNullOrEmpty(s)) tj.Push(s);
                                    tj.Push(chars[i].ToString());
                                    s = "";
                                }

                            }
                            else if (!comment)
                            {
                                // Inside a literal a '/' is plain text.
                                s += chars[i];
                            }
                            break;
                        case ',':
                        case ';':
                        case '.':
                        case '%':
                        case '(':
                        case ')':
                        case '[':
                        case ']':
                        case '{':
                        case '}':
                            if (!comment)
                            {
                                if (!string.IsNullOrEmpty(s)) tj.Push(s);
                                tj.Push(chars[i].ToString());
                                s = "";
                            }
                            break;
                        case '\n':
                        case '\r':
                            // A line break ends a '//' comment, but a block comment stays open
                            // across lines.
                            if (comment && singlecomment)
                            {
                                comment = false;
                            }
                            if (!comment)
                            {
                                if (!string.IsNullOrEmpty(s)) tj.Push(s);
                                s = "";
                            }
                            break;
                        case '"':
                            if (!comment)
                            {
                                // An opening quote starts collecting the literal, quote included,
                                // and the closing quote pushes it whole. Spaces inside are kept,
                                // so "a b" stays one token. A double quote inside a single-quoted
                                // literal is just text.
                                if (!string2)
                                {
                                    //双引号
                                    string1 = !string1;
                                    s += chars[i];
                                    if (!string1)
                                    {
                                        if (!string.IsNullOrEmpty(s)) tj.Push(s);
                                        s = "";
                                    }
                                }
                                else s += chars[i];
                            }
                            break;
                        case '\'':
                            if (!comment)
                            {
                                if (!string1)
                                {
                                    //单引号
                                    string2 = !string2;
                                    s += chars[i];
                                    if (!string2)
                                    {
                                        if (!string.IsNullOrEmpty(s)) tj.Push(s);
                                        s = "";
                                    }
                                }
                                else
                                {
                                    s += chars[i];
                                }
                            }
                            break;
                        case ' ':
                        case '\t':
                            if (!comment)
                            {
                                // Whitespace separates tokens except inside a literal, where it is
                                // kept as text.
                                if (string1 || string2) s += chars[i];
                                else
                                {
                                    if (!string.IsNullOrEmpty(s)) tj.Push(s);
                                    s = "";
                                }
                            }
                            break;
                        default:
                            if (!comment) s += chars[i];
                            break;
                    }
                    i++;
                }
                // Text still pending at the end, such as a name being typed at the caret, becomes
                // the top token.
                if (!string.IsNullOrEmpty(s)) tj.Push(s);

                return tj;
            }
            catch
            {
                // On an exception the tokens gathered so far are returned.
                return tj;
            }
        }

        private Stack<Token> parseTokens(string script)
        {
            // Does the same scan but builds Token objects: collected text becomes Variable tokens,
            // punctuation becomes Operator tokens, and each token records the brace nesting level.
            // ')' and ']' are never pushed. Each folds its group into the token before the opener,
            // so 'f(a, g(b))' leaves f with Params a and g, and g keeps Params b.
            Stack<Token> tj = new Stack<Token>();
            try
            {
                string s = "";
                // level counts open braces. '{' carries the outer level and '}' the inner one
                // because each is pushed before level changes: in '{a}' the '{' is 0, and a and
                // '}' are 1.
                int level = 0;
                char[] chars = script.ToCharArray();
                int i = 0;
                bool comment = false;
                bool string1 = false;
                bool string2 = false; ;
                bool singlecomment = false;
                while (i < chars.Length)
                {
                    char nextChar = i < chars.Length - 1 ? chars[i + 1] : ' ';
                    char next2Char = i < chars.Length - 2 ? chars[i + 2] : ' ';
                    switch (chars[i])
                    {
                        case '&':
                            if (!comment)
                            {
                                if (!string.IsNullOrEmpty(s)) tj.Push(new Token(s, enTokenType.Variable, level));
                                if (nextChar == '&')
                                {
                                    tj.Push(new Token(chars[i] + "&", enTokenType.Operator, level));
                                    i++;
                                }
                                else tj.Push(new Token(chars[i].ToString(), enTokenType.Operator, level));
                                s = "";
                            }
                            break;
                        case '|':
                            if (!comment)
                            {
                                if (!string.IsNullOrEmpty(s)) tj.Push(new Token(s, enTokenType.Variable, level));
                                if (nextChar == '|')
                                {
                                    tj.Push(new Token(chars[i] + "|", enTokenType.Operator, level));
                                    i++;
                                }
                                else tj.Push(new Token(chars[i].ToString(), enTokenType.Operator, level));
                                s = "";
                            }
                            break;
                        case '+':
                        case '-':
                        case '=':
                        case '!':
                        // Here '%' is an operator and can pair with '=' as '%='.
                        case '%':
                        case ':':
                        case '<':
                        case '>':
                            if (!comment)
                            {
                                if (!string.IsNullOrEmpty(s)) tj.Push(new Token(s, enTokenType.Variable, level));
                                if (nextChar == '=' || nextChar == '+')
                                {
                                    tj.Push(new Token(chars[i] + nextChar.ToString(), enTokenType.Operator, level));
                                    i++;
                                }
                                else tj.Push(new Token(chars[i].ToString(), enTokenType.Operator, level));
                                s = "";
                            }
                            break;
                        case ',':
                        case ';':
                        case '.':
                        case '(':
                        case '[':
                            if (!comment)
                            {
                                if (!string.IsNullOrEmpty(s)) tj.Push(new Token(s, enTokenType.Variable, level));
                                // '(' and '[' stay on the stack only until their closer folds them
                                // away.
                                tj.Push(new Token(chars[i].ToString(), enTokenType.Operator, level));
                                s = "";
                            }
                            break;
                        case '\r':
                        case '\n':

                            // Block comments keep going across line breaks; only a '//' comment
                            // ends here.
                            if (comment && singlecomment)
                            {
                                comment = false;
                            }
                            if (!comment)
                            {
                                if (!string.IsNullOrEmpty(s)) tj.Push(new Token(s, enTokenType.Variable, level));
                                s = "";
                            }
                            break;
                        case '/':
                            if (!comment && !string1 && !string2)
                            {
                                if (nextChar == '/')
                                {
                                    comment = true;
                                    singlecomment = true;
                                }
                                else if (nextChar == '*')
                                {
                                    comment = true;
                                    singlecomment = false;
                                }
                                if (!comment)
                                {
                                    if (!string.IsNullOrEmpty(s)) tj.Push(new Token(s, enTokenType.Variable, level));
                                    tj.Push(new Token(chars[i].ToString(), enTokenType.Operator, level));
                                    s = "";
                                }

                            }
                            else if (!comment)
                            {
                                s += chars[i];
                            }
                            break;
                        case '\'':
                            if (!comment)
                            {
                                if (!string1)
                                {
                                    //单引号
                                    string2 = !string2;
                                    s += chars[i];
                                    if (!string2)
                                    {
                                        if (!string.IsNullOrEmpty(s)) tj.Push(new Token(s, enTokenType.Variable, level));
                                        s = "";
                                    }
                                }
                                else
                                {
                                    s += chars[i];
                                }
                            }
                            break;
                        case '"':
                            if (!comment)
                            {
                                if (!string2)
                                {
                                    //双引号
                                    string1 = !string1;
                                    s += chars[i];
                                    if (!string1)
                                    {
                                        if (!string.IsNullOrEmpty(s)) tj.Push(new Token(s, enTokenType.Variable, level));
                                        s = "";
                                    }
                                }
                                else s += chars[i];
                            }
                            break;
                        case ')':
                            if (!comment)
                            {
                                // Pending text is flushed first so the last argument is included
                                // in the group.
                                if (!string.IsNullOrEmpty(s)) tj.Push(new Token(s, enTokenType.Variable, level));
                                List<string> v = new List<string>();
                                // depth starts at 1 for this ')' and falls to 0 at its matching
                                // '('. With no '(' on the stack the loop simply empties it.
                                int depth = 1;
                                while (tj.Count > 0)
                                {
                                    Token t = tj.Pop();
                                    if (t.Name == ")")
                                    {
                                        depth++;
                                    }
                                    else if (t.Name == "(")
                                    {
                                        depth--;
                                        if (depth <= 0)
                                        {
                                            // The token before '(' gets the names in text order,
                                            // since v was filled in reverse. If '(' was the first
                                            // token, Peek on the emptied stack throws and the
                                            // catch returns what is left.
                                            t = tj.Peek();
                                            t.Params = new List<string>();
                                            for (int j = v.Count - 1; j >= 0; j--)
                                            {
                                                t.Params.Add(v[j]);
                                            }
                                            break;
                                        }
                                    }
                                    // Operators such as ',' are dropped, so only names and
                                    // literals reach Params.
                                    if (t.Type != enTokenType.Operator) v.Add(t.Name);

                                }
                                s = "";
                            }
                            break;
                        case ']':
                            if (!comment)
                            {
                                // Brackets fold the same way, so 'a[i]' leaves a with Params i.
                                if (!string.IsNullOrEmpty(s)) tj.Push(new Token(s, enTokenType.Variable, level));
                                List<string> v = new List<string>();
                                int depth = 1;
                                while (tj.Count > 0)
                                {
                                    Token t = tj.Pop();
                                    if (t.Name == "]")
                                    {
                                        depth++;
                                    }
                                    else if (t.Name == "[")
                                    {
                                        depth--;
                                        if (depth <= 0)
                                        {
                                            t = tj.Peek();
                                            t.Params = new List<string>();
                                            for (int j = v.Count - 1; j >= 0; j--)
                                            {
                                                t.Params.Add(v[j]);
                                            }
                                            break;
                                        }
                                    }
                                    if (t.Type != enTokenType.Operator) v.Add(t.Name);
                                }
                                s = "";
                            }
                            break;

                        case '*':
                            if (!comment)
                            {
                                if (!string.IsNullOrEmpty(s)) tj.Push(new Token(s, enTokenType.Variable, level));
                                tj.Push(new Token(chars[i].ToString(), enTokenType.Operator, level));
                                s = "";
                            }
                            
                            // A '*' followed by '/' closes only a block comment, skipping the '/'.
                            if (comment)
                            {
                                if (!singlecomment)
                                    if (nextChar == '/')
                                    {

                                        comment = false;
                                        i++;
                                    }
                            }
                            break;
                        case ' ':
                        case '\t':
                            if (!comment)
                            {
                                // Whitespace inside a literal is kept; elsewhere it only ends the
                                // pending token.
                                if (string1 || string2) s += chars[i];
                                else
                                {
                                    if (!string.IsNullOrEmpty(s)) tj.Push(new Token(s, enTokenType.Variable, level));
                                    s = "";
                                }
                            }
                            break;
                        case '{':
                        case '}':
                            if (!comment)
                            {
                                if (!string.IsNullOrEmpty(s)) tj.Push(new Token(s, enTokenType.Variable, level));
                                tj.Push(new Token(chars[i].ToString(), enTokenType.Operator, level));

                                s = "";
                                if (chars[i] == '{') level++;
                                else level--;
                            }
                            break;

                        default:
                            // Any character not handled above, such as letters, digits, '_' and
                            // '$', extends the pending text.
                            if (!comment) s += chars[i];
                            break;
                    }
                    i++;
                }

                // The partial name at the caret ends up as the top token, which the public methods
                // pop first.
                if (!string.IsNullOrEmpty(s)) tj.Push(new Token(s, enTokenType.Variable, level));
                return tj;
            }
            catch
            {
                // On an exception the partly built stack is returned, so callers may get fewer
                // tokens than the text holds.
                return tj;
            }
        }

    }
}
