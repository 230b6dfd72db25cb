// Argument of the DataEventHandlerFunction delegate (Definitions.cs); no member is read.
public class CEvent
{
}
