/// <summary>
/// Four directions between sub-rooms; Right is zero, Down is three.
/// </summary>
public enum SubRoomDirection
{
   Right,
   Left,
   Up,
   Down
}
