namespace Privotec.Context
{
    /// <summary>
    /// Handler of the host's watch-list change event.
    /// </summary>
    public delegate void SelfStockChangedEventHandler(object sender, SelfStockChangedEventArgs e);
}
