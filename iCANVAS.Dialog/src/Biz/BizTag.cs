/*
 * Describes a unit of work by its enBizJobType kind plus an optional binding object, node and
 * execute key. The three constructors set progressively more of these, and anything not passed
 * stays null until its property is assigned.
 */
namespace iCANVAS.Dialog.Biz
{
    public enum enBizJobType
    {
        AllTableSelect,
        RefreshFolder,
        Search,
        SubNodeRead,
        SubItemsRead,
        ReadServerOptions,
        ReadDefaultFolderAuthority
    }

    public class BizTag
    {
        #region 생성자
        public BizTag(enBizJobType jobType) { JobType = jobType; }
        public BizTag(enBizJobType jobType, object bindingObject, object node)
        {
            JobType = jobType;
            BindingObject = bindingObject;
            Node = node;
        }

        /// <summary>
        /// The only constructor that sets ExecuteKey; the other two leave it null.
        /// </summary>
        public BizTag(enBizJobType jobType, object bindingObject, object node, string executeKey)
        {
            JobType = jobType;
            BindingObject = bindingObject;
            Node = node;
            ExecuteKey = executeKey;
        }
        #endregion

        public string ExecuteKey { get; set; }
        public enBizJobType JobType { get; set; }
        public object BindingObject { get; set; }
        public object Node { get; set; }
        
    }
}
