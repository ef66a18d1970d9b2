/*
 * Bridges script in a hosted web page to the C# host. The page calls the public methods of this
 * COM-visible object, and each method packs a command code and its data into a CommandArgs.
 * RaiseOnCommand then hands that CommandArgs to the handlers subscribed to OnCommand. Module is
 * set beforehand and copied into the load-complete command. Code, Message and Parameters are plain
 * stored properties that either side can read or write.
 */
using IXRIRIA.Trace;
using PeldeVia.Check.Model;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace PeldeVia.Check
{
    /// <summary>
    /// 로컬 브라우져에서 호출하는 C#의 인터페이스 정의
    /// </summary>
    [ComVisible(true)]
    public class BrowserBroker
    {
        public delegate void OnCommandDel(CommandArgs args);
        public event OnCommandDel OnCommand;

        /// <summary>
        /// Invokes the subscribed handlers synchronously on the caller's thread. With no
        /// subscriber, the command is simply dropped.
        /// </summary>
        public void RaiseOnCommand(CommandArgs args)
        {
            if (OnCommand != null)
            {
                OnCommand(args);
            }
        }

        private string _code;
        [ComVisible(true)]
        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        private enModuleType _module;
        [ComVisible(true)]
        public enModuleType Module
        {
            get { return _module; }
            set { _module = value; }
        }

        private string _message;
        [ComVisible(true)]
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        private List<object> _parameters;
        [ComVisible(true)]
        public List<object> Parameters
        {
            get { return _parameters; }
            set { _parameters = value; }
        }

        /// <summary>
        /// 생성자
        /// </summary>
        public BrowserBroker()
        {

        }

        /// <summary>
        ///  (HTML, JavaScript) loadComplete 호출시 C#에서는
        ///  browser.Document.InvokeScript() 함수 호출이 가능
        /// </summary>
        /// <param name="result">로딩 성공여부</param>
        public void OnLoadComplete(bool result)
        {
            // Any exception in building or raising the command is swallowed here, including one
            // thrown by an OnCommand handler, so it never propagates back into the page script.
            try { 
            CommandArgs args = new CommandArgs(enChkCommand.cmdLoadComplete, "", "");
            args.Result = result;
            args.Module = Module;
            RaiseOnCommand(args);
            }
            catch (Exception )
            { 
            }
        }

        public void ThisClose()
        {
            CommandArgs args = new CommandArgs(enChkCommand.cmdClose, "", "");
            RaiseOnCommand(args);
        }

        public void Recover(enCheckStep checkstep)
        {
            // The other commands have no such try, so a handler's exception from Close, Recover,
            // Save or Help reaches the script caller.
            CommandArgs args = new CommandArgs(enChkCommand.cmdRecover, "", "");
            args.CheckStep = checkstep;
            RaiseOnCommand(args);
        }

        public void Save()
        {
            CommandArgs args = new CommandArgs(enChkCommand.cmdSave, "", "");
            RaiseOnCommand(args);
        }


        public void Help(enCheckStep checkstep)
        {
            CommandArgs args = new CommandArgs(enChkCommand.cmdHelp, "", "");
            args.CheckStep  = checkstep;
            RaiseOnCommand(args);
        }
    }
}
