using System.Web;

namespace BaseUtilsNew
{
    /// <summary>
    /// 反射器的信息
    /// </summary>
    public struct ReverserInfo
    {
        /// <summary>
        /// 排序的名称
        /// </summary>
        public string name;
        /// <summary>
        /// 排序的方向
        /// </summary>
        public Direction direction;
        /// <summary>
        /// 自定义参数的来源
        /// </summary>
        public Target target;
        /// <summary>
        /// 前后顺序
        /// </summary>
        public enum Direction
        {
            /// <summary>
            /// 升序
            /// </summary>
            ASC,
            /// <summary>
            /// 降序
            /// </summary>
            DESC
        }

        /// <summary>
        /// 自定义参数的来源
        /// </summary>
        public enum Target
        {
            /// <summary>
            /// 来自用户
            /// </summary>
            CUSTOMER,
            /// <summary>
            /// 来自表单
            /// </summary>
            FORM,
            /// <summary>
            /// 来自表字段
            /// </summary>
            FIELD,
            /// <summary>
            /// 来自服务端
            /// </summary>
            SERVER

        }

    }
}
