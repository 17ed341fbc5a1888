/*
 * Empty BaseModel subclass with no members; its constructor only calls the base one.
 */
using PrefabComponent.Base;

namespace PrefabComponent.Model
{
    public class HkHot24HModel : BaseModel
    {
        #region 构造函数
        public HkHot24HModel() : base()
        {
        }
        #endregion
    }
}
