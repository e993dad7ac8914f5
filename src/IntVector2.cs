/// <summary>
/// A cell coordinate or a neighbour offset on the editor grid.
/// </summary>
[System.Serializable]
public struct IntVector2
{
	public int x;
	public int y;

	/// <summary>
	/// Marks an item that holds no grid slot.
	/// </summary>
	public static readonly IntVector2 invalid = new IntVector2(int.MinValue, int.MinValue);

	public IntVector2(int x, int y) {
		this.x = x;
		this.y = y;
	}

	/// <summary>
	/// Turns a neighbour offset in place by a multiple of 45 degrees, counterclockwise for a positive
	/// angle as Quaternion.AngleAxis(angle, Vector3.forward) does; any other offset stays as it is.
	/// </summary>
	public void Rotate(int angle) {
		if (System.Math.Max(System.Math.Abs(x), System.Math.Abs(y)) != 1) {
			return;
		}
		int steps = ((angle / 45) % 8 + 8) % 8;
		for (int i = 0; i < steps; i++) {
			// One step along the ring of eight neighbours: (1, 0) -> (1, 1) -> (0, 1) -> ...
			int turned_x = System.Math.Sign(x - y);
			y = System.Math.Sign(x + y);
			x = turned_x;
		}
	}

	public static IntVector2 operator +(IntVector2 a, IntVector2 b) {
		return new IntVector2(a.x + b.x, a.y + b.y);
	}

	public static IntVector2 operator -(IntVector2 a) {
		return new IntVector2(-a.x, -a.y);
	}

	public static bool operator ==(IntVector2 a, IntVector2 b) {
		return a.x == b.x && a.y == b.y;
	}

	public static bool operator !=(IntVector2 a, IntVector2 b) {
		return !(a == b);
	}

	public override bool Equals(object other) {
		return other is IntVector2 && this == (IntVector2)other;
	}

	public override int GetHashCode() {
		return x * 31 + y;
	}
}
