using System;
using IXRIRIA;

namespace PeldeVia.Check.Model
{
    /// <summary>
    /// 체크 플러그인용 베이스 클래스
    /// </summary>
    public class CheckPlugInBase : ICheckerController
    {
        IXRIRIA.Trace.enCheckCategory _category;   //체크카테고리(SVR,ECA,PCA)
        string _code;                               //코드
        string _name;                               //이름
        string _description;                        //상세설명
        bool _isRecoverable;                        //체크 수행 후 복구 가능 여부
        IXRIRIA.Trace.enCheckStep _chkStep;       // 서버체크 중 상세 스텝
        string _errorCode;
        /// <summary>
        /// On check complete event - 체크 완료 후 이벤트
        /// </summary>
        public event OnCommandDel OnCheckComplete;
        /// <summary>
        /// On recover complete event - 복구 완료 후 이벤트
        /// </summary>
        public event OnCommandDel OnRecoverComplete;
        /// <summary>
        /// On check start event - 진행사항 Step을 표시하는 이벤트
        /// </summary>
        public event OnCommandDel OnCheckStart;
        /// <summary>
        /// On recover complete - 복구 완료 되었음을 알림
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void RaiseRecoverComplete(CheckPlugInBase sender, CheckEventArgs args)
        {
            // With no subscribers the event is null, so raising it does nothing instead of
            // throwing. The sender is passed in by the caller and need not be this instance.
            if (OnRecoverComplete != null)
                OnRecoverComplete(sender, args);
        }
        /// <summary>
        /// Check Complete 되었음을 알림
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void RaiseCheckComplete(CheckPlugInBase sender, CheckEventArgs args)
        {
            // Raising with no subscribers is skipped, so a check can finish without anyone
            // listening.
            if (OnCheckComplete != null)
                OnCheckComplete(sender, args);
        }
        /// <summary>
        /// Check Start - 현재 체크 진행 중인 아이템의 이름을 알림
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void RaiseCheckStart(CheckPlugInBase sender, CheckEventArgs args)
        {
            
                // With no subscribers the start notice is dropped; the check itself is not
                // affected.
                if (OnCheckStart != null)
                    OnCheckStart(sender, args);
        }
        /// <summary>
        /// Check step
        /// </summary>
        public IXRIRIA.Trace.enCheckStep CheckStep
        {
            get
            {
                return _chkStep;
            }
            set
            {
                _chkStep = value;
            }
        }
        /// <summary>
        /// Starts as an empty string, not null; see the constructor.
        /// </summary>
        public string ErrorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }
        /// <summary>
        /// Check item code
        /// </summary>
        public string Code { get { return _code; } set { _code = value; } }
        /// <summary>
        /// Check item name
        /// </summary>
        public string Name { get { return _name; } set { _name = value; } }
        public string Description { get { return _description; } set { _description = value; } }
        /// <summary>
        /// check category
        /// </summary>
        public IXRIRIA.Trace.enCheckCategory Category { get { return _category; } set { _category = value; } }
        /// <summary>
        /// 복구 가능한지에 대한 속성
        /// </summary>
        public bool IsRecoverable { get { return _isRecoverable; } set { _isRecoverable = value; } }

        /// <summary>
        /// 체크 결과 메시지
        /// </summary>
        public string CheckResultMessage { get; set; }
        /// <summary>
        /// 체크 결과 보고서 dataset 등에서 갖고 있어야 할 정보 키
        /// </summary>
        public object Tag { get; set; }


        /// 체크 결과 : 체크 성공이면 true, 실패이면 false
        public bool CheckResult { get; set; }
        /// <summary>
        /// Until assigned, Module holds the enum's zero value.
        /// </summary>
        public IXRIRIA.Trace.enModuleType Module { get; set; }
        /// <summary>
        /// Constructor
        /// </summary>
        public CheckPlugInBase()
        {
            // Description, Name and ErrorCode start as empty strings so readers never see null.
            // Code, CheckResultMessage and Tag are left null until set.
            this.Description = string.Empty;
            this.Name = string.Empty;
            // An item is not recoverable unless a subclass or caller turns this on.
            this.IsRecoverable = false;
            ErrorCode = string.Empty;
        }
        /// <summary>
        /// On command delegate - type of events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public delegate void OnCommandDel(CheckPlugInBase sender, CheckEventArgs args);
        /// <summary>
        /// create instance of check item
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static object CreateInstance(Type type)
        {
            // Passing true lets a check item with a non-public parameterless constructor still be
            // created. A type with no parameterless constructor throws instead, and the caller
            // must cast the returned object.
            return Activator.CreateInstance(type, true);
        }
        /// <summary>
        /// 체크 메소드
        /// </summary>
		public virtual void Check(){}
        /// <summary>
        /// 복구 메소드
        /// </summary>
		public virtual void Recover(){}
    }
}
