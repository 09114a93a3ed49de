/*
 * Holds an integer grid coordinate that can be copied, compared by value with null handled, and
 * checked against the floor bounds in Define.
 */
using UnityEngine;

[System.Serializable]
public class Position
{
    public int X;
    public int Y;

    public Position()
    {
        X = Y = 0;
    }

    public Position(int x, int y)
    {
        X = x;
        Y = y;
    }

    /// <summary>
    /// Compares against raw coordinates, so callers need not build a Position just to test it.
    /// </summary>
    public bool Equal(int x, int y)
    {
        return X == x && Y == y;
    }

    public Position Clone()
    {
        // Both fields are ints, so the memberwise copy is fully independent of the original.
        return (Position)MemberwiseClone();
    }

    public static bool operator ==(Position l, Position r)
    {
        // ReferenceEquals is used because a null test with == here would call this operator again.
        if (ReferenceEquals(l, null) && ReferenceEquals(r, null))
        {
            return true;
        }
        if (ReferenceEquals(l, null) || ReferenceEquals(r, null))
        {
            return false;
        }
        return l.X == r.X && l.Y == r.Y;
    }

    public static bool operator !=(Position l, Position r)
    {
        if (ReferenceEquals(l, null) && ReferenceEquals(r, null))
        {
            return false;
        }
        if (ReferenceEquals(l, null) || ReferenceEquals(r, null))
        {
            return true;
        }
        return l.X != r.X || l.Y != r.Y;
    }

    /// <summary>
    /// Upper bounds are exclusive, so with FLOOR_X of 14, X runs 0 to 13.
    /// </summary>
    public bool IsValid()
    {
        return X >= 0 && X < Define.FLOOR_X && Y >= 0 && Y < Define.FLOOR_Y;
    }
}
