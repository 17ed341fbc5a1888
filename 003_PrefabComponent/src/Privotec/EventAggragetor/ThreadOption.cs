namespace Privotec.EventAggragetor
{
    /// <summary>
    /// The thread a subscriber is called on.
    /// </summary>
    public enum ThreadOption
    {
        /// <summary>The thread that publishes.</summary>
        PublisherThread,
        /// <summary>The synchronization context (the UI thread) the subscription was made on.</summary>
        UIThread,
        /// <summary>A thread-pool thread.</summary>
        BackgroundThread
    }
}
