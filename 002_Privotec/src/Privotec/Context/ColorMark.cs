namespace Privotec.Context
{
    /// <summary>
    /// A colour mark on a security, named by its brush key; equal when the keys are equal.
    /// </summary>
    public record ColorMark(string ColorResource);
}
