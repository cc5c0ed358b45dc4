/// <summary>
/// State of a UI object, passed by StateChangedEvent (Message.cs); no state is used yet.
/// </summary>
public enum EnumObjectState
{
}

/// <summary>
/// A message passed by MessageEvent (Message.cs); it carries nothing yet.
/// </summary>
public class Message
{
}
