// Stand-in for the EasyTouch plug-in (global namespace): the gesture events the game subscribes to, raised by the
// host through EasyTouch.Swipe.
using UnityEngine;

/// <summary>What a gesture event reports.</summary>
public class Gesture
{
    public int touchCount;
    public Vector2 startPosition;
    public Vector2 position;
    public Vector2 swipeVector;
    public float swipeLength;
    public EasyTouch.SwipeDirection swipe;
}

/// <summary>The gesture events.</summary>
public static class EasyTouch
{
    public enum SwipeDirection
    {
        None, Left, Right, Up, Down, UpLeft, UpRight, DownLeft, DownRight, Other
    }

    public delegate void SwipeStartHandler(Gesture gesture);
    public delegate void SwipeHandler(Gesture gesture);
    public delegate void SwipeEndHandler(Gesture gesture);
    public delegate void SimpleTap2FingersHandler(Gesture gesture);

    public static event SwipeStartHandler On_SwipeStart;
    public static event SwipeHandler On_Swipe;
    public static event SwipeEndHandler On_SwipeEnd;
    public static event SimpleTap2FingersHandler On_SimpleTap2Fingers;

    /// <summary>
    /// A one-finger swipe from one screen point to another: raises On_SwipeStart, On_Swipe (one move to the end
    /// point) and On_SwipeEnd, the last two with the swipe's vector, length and direction.
    /// </summary>
    public static void Swipe(Vector2 from, Vector2 to)
    {
        Vector2 vector = to - from;
        var start = new Gesture { touchCount = 1, startPosition = from, position = from, swipe = SwipeDirection.None };
        if (On_SwipeStart != null) On_SwipeStart(start);

        var move = new Gesture
        {
            touchCount = 1, startPosition = from, position = to, swipeVector = vector, swipeLength = vector.magnitude, swipe = Direction(vector)
        };
        if (On_Swipe != null) On_Swipe(move);

        var end = new Gesture
        {
            touchCount = 1, startPosition = from, position = to, swipeVector = vector, swipeLength = vector.magnitude, swipe = Direction(vector)
        };
        if (On_SwipeEnd != null) On_SwipeEnd(end);
    }

    /// <summary>The eight-way direction of a vector (45-degree sectors); None for a zero vector.</summary>
    private static SwipeDirection Direction(Vector2 v)
    {
        if (v.x == 0 && v.y == 0) return SwipeDirection.None;
        double angle = System.Math.Atan2(v.y, v.x) * 180 / System.Math.PI;
        int sector = (int)System.Math.Round(angle / 45) & 7;
        switch (sector)
        {
            case 0: return SwipeDirection.Right;
            case 1: return SwipeDirection.UpRight;
            case 2: return SwipeDirection.Up;
            case 3: return SwipeDirection.UpLeft;
            case 4: return SwipeDirection.Left;
            case 5: return SwipeDirection.DownLeft;
            case 6: return SwipeDirection.Down;
            default: return SwipeDirection.DownRight;
        }
    }
}
