using System;
using System.Data;
using System.Threading;
using System.Windows.Forms;

using IxriRia.Meta.Base;

using IxriRia.Meta.Const;
using IxriRia.Meta.Doc;

using IxriRia.Meta.Util;
using QB.Diagramming.Core;

using MatrixCoreLib;

namespace IxriRia.Meta.Biz
{
    /// <summary>
    /// <pre>
    /// 클래스명 : IxriRia.Meta.Biz.CoreBatchExecuter
    ///  설     명 : Core Object 배치 실행기
    /// </pre>
    /// </summary>
    public class CoreBatchExecuter
    {

        private BaseGlobal FGlobal;
        private bool FWaiting = false;
        private ReturnPacket _returnPacket = null;

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="global">전역변수셋</param>
        public CoreBatchExecuter(BaseGlobal global)
        {
            FGlobal = global;
        }


        /// <summary>
        /// 처리 요청
        /// </summary>
        /// <param name="packet">처리 요청 패킷</param>
        /// <param name="wait">처리 완료시까지 대기여부</param>
        public void Execute(ReturnPacket packet, bool wait)
        {
            _returnPacket = packet;
            FWaiting = wait;

            // A packet that already carries an error is not waited on, and Execute returns at
            // once.
            if (string.IsNullOrEmpty(packet.ErrorMessage))
            {
                // The loop ends only when the completion handler clears FWaiting or the user
                // cancels. DoEvents keeps the message pump running so those events and the cancel
                // flag can change while waiting.
                while (FWaiting)
                {

                    if (FGlobal.ProgressBar.Canceled)
                    {
                        // Cancels every outstanding core request, not only this packet's, and
                        // hides the progress bar before throwing to the caller.
                        FGlobal.CoreConnection.CancelAll();
                        FGlobal.ProgressBar.HideProgressBar();
                        throw new UserCancelException(FGlobal.ReourceHelper.GetString("STATUS_USER_JOB_CANCEL"));
                    }
                    else
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                }
                System.Threading.Thread.Sleep(100);
            }
        }
        /// <summary>
        /// Starts receiving the core connection's completions (before the requests are sent).
        /// </summary>
        public void BeginTrans()
        {
            FGlobal.CoreConnection.OnExecuteComplete += CoreConnection_OnExecuteComplete;
        }

        /// <summary>
        /// Stops receiving the core connection's completions.
        /// </summary>
        public void EndTrans()
        {
            FGlobal.CoreConnection.OnExecuteComplete -= CoreConnection_OnExecuteComplete;
        }

        /// <summary>
        /// 현재 처리 중인 요청을 취소시킨다.
        /// </summary>
        public void Cancel()
        {
            // Requires a prior Execute; the cancel targets that packet's service code.
            FGlobal.CoreConnection.Cancel(_returnPacket.ServiceCode, false);
        }

        #region << 내부 이벤트 처리 핸들러 >>
        /// <summary>
        /// 처리 완료 이벤트 처리기
        /// </summary>
        /// <param name="code">처리 코드</param>
        /// <param name="tag">처리 태그</param>
        /// <param name="wParam">wParamp 값</param>
        /// <param name="lParam">Lparam 값</param>
        private void CoreConnection_OnExecuteComplete(enRequestType code, object tag, int wParam, object lParam)
        {
            // Completions that arrive before any Execute are ignored.
            if (_returnPacket != null)
            {
                BizReturnType bType = BizFactory.GetReturnPacket(code, tag, wParam, lParam, _returnPacket, FGlobal);
                // ReciveNone means the request is not finished, so waiting continues.
                if (bType != BizReturnType.ReciveNone)//현재 코드 처리가 완료될때까지 대기
                {
                    FWaiting = false;
                }
            }
        }
        #endregion
    }
}
