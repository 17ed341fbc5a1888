/*
 * Value type of a quote field: a number or text.
 */
namespace Privotec.Core
{
    public enum FieldDataType
    {
        Double,
        String
    }
}
