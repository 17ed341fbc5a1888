/*
 * Plain key/value string pair; both strings start empty rather than null.
 */
namespace PrefabComponent.Model
{
    public class KeyValueModel
    {
        public string Key { get; set; } = string.Empty;
        public string Value { get; set; } = string.Empty;
    }
}
