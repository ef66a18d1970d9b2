/*
 * Defines an exception that carries an error code along with its message text.
 */
using System;
using System.Web;

namespace IXRIRIA.ZENRELIO.Core.Util
{
    /// <summary>
    /// エラーコード付きのException
    /// </summary>
    public class MTXException : Exception
    {
        /// <summary>
        /// Backs Message; the base constructor gets no message, so the text is kept only here.
        /// </summary>
        protected string _message = null;
        public enErrorCode ErrorCode { get; set; }
        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public override string Message
        {
            get
            {
                // Returns null when null was passed in, instead of the base default text.
                return _message;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="errorCode">エラーコード</param>
        /// <param name="message">エラーメッセージ</param>
        public MTXException(enErrorCode errorCode, string message)
        {
            this.ErrorCode = errorCode;
            this._message = message;
        }
    }
}
