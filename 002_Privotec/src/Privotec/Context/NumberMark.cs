namespace Privotec.Context
{
    /// <summary>
    /// A number mark (0 to 8) on a security; equal when the numbers are equal.
    /// </summary>
    public record NumberMark(int Value);
}
