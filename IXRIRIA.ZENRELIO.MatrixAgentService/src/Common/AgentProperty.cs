namespace IXRIRIA.ZENRELIO.MatrixAgentService.Common
{
    /// <summary>
    /// Plain settings holder with no validation: ports, process count and paths are stored as
    /// given, so range and existence checks fall to whoever reads them. The parameterless
    /// constructor leaves Service at its default value and both paths null.
    /// </summary>
    public class AgentProperty
    {
        /// <summary>
        /// サービス属性プロパティ
        /// </summary>
        public AgentService Service { get; set; }
        /// <summary>
        /// 端口番号属性プロパティ
        /// </summary>
        public int Port { get; set; }
        /// <summary>
        /// 端口番号属性プロパティ
        /// </summary>
        public int Port_SSL { get; set; }
        /// <summary>
        /// 最大起動数属性プロパティ
        /// </summary>
        public int ProcessCount { get; set; }
        /// <summary>
        /// ログのパス属性プロパティ
        /// </summary>
        public string LogPath { get; set; }
        /// <summary>
        /// 作業フォルダのパス属性プロパティ
        /// </summary>
        public string WorkPath { get; set; }
        /// <summary>
        /// サービスモード属性プロパティ
        /// </summary>
        public bool IsService { get; set; }
        /// <summary>
        /// Cross Browser
        /// </summary>
        public bool CrossBrowserSupport { get; set; }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public AgentProperty()
        {
        }
        /// <summary>
        /// サービス指定コンストラクタ
        /// </summary>
        public AgentProperty(AgentService service)
        {
            // Only Service is set here; every other setting keeps its type default until assigned.
            Service = service;
        }
    }
}
