/// <summary>
/// Where a hit landed. Body (0) is any hit that is not on the head.
/// </summary>
public enum BodyPart
{
    Body = 0,
    Head,
}
