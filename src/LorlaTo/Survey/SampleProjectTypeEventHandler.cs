/*
 * Callback signature for events that carry a SampleProjectTypeEventArgs payload.
 */
namespace LorlaTo.Survey
{
    public delegate void SampleProjectTypeEventHandler(object sender, SampleProjectTypeEventArgs args);
}
