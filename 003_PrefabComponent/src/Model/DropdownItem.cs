/*
 * Dropdown entry pairing a display name with an arbitrary object.
 */
using PrefabComponent.Base;

namespace PrefabComponent.Model
{
    public class DropdownItem : BaseModel
    {
        public string Name { get; set; }
        public object Tag { get; set; }
    }
}
