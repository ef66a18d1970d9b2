/*
 * Presents a base item as a permission subject: its Id and Name are reused unchanged as the
 * subject code and name. A selected type, stored separately, maps to a short type code. The
 * constructors only pass id and name to the base. The type must be assigned afterwards, or it
 * keeps the enum's default value.
 */
namespace IxriRia.Meta.UserControl
{
    /// <summary>
    /// 权限设置中被选择的对象（用户、部门或用户组）
    /// </summary>
    public class AuthSelectedItem : IxriRia.Meta.Base.BaseItem
    {
        /// <summary>
        /// Backs SelectedType and is the only input SubjectCode reads.
        /// </summary>
        private enAuthSelectedItemType FSelectedType;

        /// <summary>
        /// 构造一个对象的实现。
        /// </summary>
        public AuthSelectedItem()
        {
        }
        /// <summary>
        /// 构造一个对象的实现。
        /// </summary>
        /// <param name="id"></param>
        public AuthSelectedItem(string id)
            : base(id)
        {
        }
        /// <summary>
        /// 构造一个对象的实现。
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        public AuthSelectedItem(string id, string name)
            : base(id, name)
        {
        }

        /// <summary>
        /// 定义选择的类型
        /// </summary>
        public enAuthSelectedItemType SelectedType
        {
            get { return FSelectedType; }
            set { FSelectedType = value; }
        }
        /// <summary>
        /// 定义已被选择的编码
        /// </summary>
        public string AuthSubjectCode {
            get {
                // Read-only alias of the base Id, so the subject code changes whenever the Id
                // does.
                return base.Id;
            }
        }
        /// <summary>
        /// 定义已被选择的名称
        /// </summary>
        public string AuthSubjectName
        {
            get
            {
                return base.Name;
            }
        }

        /// <summary>
        /// 权限主体的类型编码，如：U0、O0、G0
        /// </summary>
        public string SubjectCode {
            get {
                // Only User and Dept are tested. Every other value, including undefined enum
                // values, falls through to "G0".
                if (FSelectedType == enAuthSelectedItemType.User) return "U0";
                else if (FSelectedType == enAuthSelectedItemType.Dept) return "O0";
                else return "G0";
            }
        }
    }
}
