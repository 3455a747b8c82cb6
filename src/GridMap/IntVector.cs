using System;

namespace GridMap
{
    /// <summary>
    /// Integer pair, used as the key of ground blocks.
    /// </summary>
    public struct IntVector2 : IEquatable<IntVector2>
    {
        public int x;
        public int y;

        public IntVector2(int _x, int _y)
        {
            x = _x;
            y = _y;
        }

        public bool Equals(IntVector2 other) { return x == other.x && y == other.y; }

        public override bool Equals(object obj) { return obj is IntVector2 && Equals((IntVector2)obj); }

        public override int GetHashCode() { return x * 397 ^ y; }

        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    /// <summary>
    /// Grid coordinate: x and z on the ground, y the height level (-1 is the floor).
    /// </summary>
    public struct IntVector3
    {
        public static readonly IntVector3 Zero = new IntVector3(0, 0, 0);

        public int x;
        public int y;
        public int z;

        public IntVector3(int _x, int _y, int _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        public static IntVector3 operator +(IntVector3 a, IntVector3 b)
        {
            return new IntVector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }
}
