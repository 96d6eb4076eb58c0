/*
 * A cell of the ball grid: x is the column, y the row. Two cells are equal when both match.
 */
public struct VectorCoor
{
    public int x;
    public int y;

    public VectorCoor(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public static bool operator ==(VectorCoor a, VectorCoor b)
    {
        return a.x == b.x && a.y == b.y;
    }

    public static bool operator !=(VectorCoor a, VectorCoor b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        return obj is VectorCoor && this == (VectorCoor)obj;
    }

    public override int GetHashCode()
    {
        return x * 397 ^ y;
    }
}
