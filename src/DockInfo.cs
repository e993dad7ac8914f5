/// <summary>
/// The eight sides of a grid cell, what may dock on each, and the neighbour offset of each side.
/// </summary>
public static class DockInfo
{
	public enum Type { None, Block };

	public enum Direction { TopLeft, Top, TopRight, Right, BottomRight, Bottom, BottomLeft, Left };

	/// <summary>
	/// The neighbour offsets, in the order of Direction.
	/// </summary>
	public static readonly IntVector2[] offsets = new IntVector2[]
	{
		new IntVector2(-1, 1),
		new IntVector2(0, 1),
		new IntVector2(1, 1),
		new IntVector2(1, 0),
		new IntVector2(1, -1),
		new IntVector2(0, -1),
		new IntVector2(-1, -1),
		new IntVector2(-1, 0)
	};

	/// <summary>
	/// An offset that is no neighbour gives a value outside the eight directions.
	/// </summary>
	public static Direction GetDirectionFromOffset(IntVector2 offset) {
		return (Direction)System.Array.IndexOf(offsets, offset);
	}
}
