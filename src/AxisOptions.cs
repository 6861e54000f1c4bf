/// <summary>
/// Options for which axis to use
/// </summary>
public enum AxisOptions
{
	/// <summary>
	/// Both is 0, the default for an unset field. Reordering changes the meaning of stored
	/// integers.
	/// </summary>
	Both, Horizontal, Vertical
}
