namespace Privotec.Context
{
    /// <summary>
    /// Holder of the converters that turn values into text, colours and axis ticks.
    /// </summary>
    public interface IDisplaySchemeManager : IPrivotecInterface
    {
        DisplayScheme.IColorKeyConverter ColorKeyConverter { get; }
        DisplayScheme.IFieldTextConverter FieldTextConverter { get; }
    }
}
