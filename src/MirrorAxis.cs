/// <summary>
/// Four mirroring directions, positive and negative X and Y, with fixed integer values.
/// </summary>
public enum MirrorAxis{X = 0, Y = 1, MinusX = 2, MinusY = 3};
