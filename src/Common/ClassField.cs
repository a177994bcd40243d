/*
 * Carries one entity property's value together with a type marker;
 * Reflection.ReaderAutoMapper(BaseEntity) creates one per property, setting cType to "DT" for
 * DateTime and DateTime? properties and to an empty string for all others.
 */
namespace BRARORIA.Common
{
    /// <summary>
    /// 实体属性的类型标记和值（cType 为 "DT" 时是日期）
    /// </summary>
    public class ClassField
    {
        private string _cType;
        private object _field;

        /// <summary>
        /// 类型标记
        /// </summary>
        public string cType
        {
            get
            {
                return _cType;
            }
            set
            {
                _cType = value;
            }
        }

        /// <summary>
        /// 属性的值
        /// </summary>
        public object Field
        {
            get
            {
                return _field;
            }
            set
            {
                _field = value;
            }
        }
    }
}
