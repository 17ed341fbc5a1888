namespace Privotec.Core.DataModel.Business
{
    /// <summary>
    /// The value of one field of a security, as the quote data carries it.
    /// </summary>
    public class FieldValue
    {
        public object value { get; set; }
    }
}
