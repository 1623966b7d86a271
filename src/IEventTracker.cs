/// <summary>
/// An analytics back end that EventTracker fans events out to
/// </summary>
public interface IEventTracker
{
    void Log(string eventName);
    void Log(string eventName, string[] keyVals, bool timed);
}
