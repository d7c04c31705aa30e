/// <summary>
/// What a SplineWalker does at the end of its path: stop, start over, or turn back.
/// </summary>
public enum SplineWalkerMode
{
    Once,
    Loop,
    PingPong
}
