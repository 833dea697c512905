// Stand-in for the TouchKit gesture library: a small set of gesture recognizers fed once a frame, before Update,
// with the host's fingers (Host.Touches, screen pixels). Every registered recognizer sees the same touches, so
// several gestures can be recognized at once.
using System;
using System.Collections.Generic;
using UnityEngine;

// A rectangle in screen pixels; x and y are its lower left corner.
public struct TKRect
{
    public float x;
    public float y;
    public float width;
    public float height;

    public TKRect(float x, float y, float width, float height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }

    internal bool Contains(Vector2 point)
    {
        return point.x >= x && point.x <= x + width && point.y >= y && point.y <= y + height;
    }
}

internal enum TKGestureState
{
    Idle,
    Possible,
    Recognized,
    Failed
}

public abstract class TKAbstractGestureRecognizer
{
    // A tap is shorter than this, a long press at least this long (seconds).
    internal const double holdSeconds = 0.5;
    // A tap or long press whose finger moves this far from where it landed fails (pixels).
    internal const float allowedMovement = 20f;

    // When set, a gesture may only start inside this frame.
    public TKRect? boundaryFrame;

    internal TKGestureState state;
    internal Vector2 location;
    internal Vector2 startLocation;
    // The number of fingers down at the previous frame.
    internal int lastCount;
    // A recognizer added while fingers are down ignores them until they are all lifted.
    internal bool waitForLift;

    // Where the gesture is now: the finger, or the centroid of the fingers for multi-touch gestures.
    public Vector2 touchLocation()
    {
        return location;
    }

    public Vector2 startTouchLocation()
    {
        return startLocation;
    }

    internal void Attach(int fingersDown)
    {
        state = TKGestureState.Idle;
        lastCount = 0;
        waitForLift = fingersDown > 0;
    }

    internal void Step(List<Vector2> touches, double now)
    {
        if (waitForLift)
        {
            waitForLift = touches.Count > 0;
            return;
        }
        Process(touches, now);
        lastCount = touches.Count;
    }

    internal abstract void Process(List<Vector2> touches, double now);

    // Lifted fingers end a gesture: back to idle; true when it had been recognized, so its complete event is due.
    internal bool EndsRecognized()
    {
        bool recognized = state == TKGestureState.Recognized;
        state = TKGestureState.Idle;
        return recognized;
    }

    internal bool StartsInside(Vector2 point)
    {
        return boundaryFrame == null || boundaryFrame.Value.Contains(point);
    }

    // Whether a finger that landed at startTime has been down holdSeconds by now (with a margin for the clock's
    // float steps, so 25 frames of 0.02 s make half a second).
    internal static bool HeldLong(double startTime, double now)
    {
        return now - startTime >= holdSeconds - 1e-4;
    }

    internal static Vector2 Centroid(List<Vector2> touches)
    {
        float x = 0f;
        float y = 0f;
        foreach (Vector2 touch in touches)
        {
            x += touch.x;
            y += touch.y;
        }
        return new Vector2(x / touches.Count, y / touches.Count);
    }

    internal static float Distance(Vector2 a, Vector2 b)
    {
        float dx = b.x - a.x;
        float dy = b.y - a.y;
        return (float)Math.Sqrt(dx * dx + dy * dy);
    }
}

// One finger down and up again before it would be a long press, moving less than allowedMovement; recognized on
// release.
public class TKTapRecognizer : TKAbstractGestureRecognizer
{
    private double startTime;

    public event Action<TKTapRecognizer> gestureRecognizedEvent;

    internal override void Process(List<Vector2> touches, double now)
    {
        switch (state)
        {
            case TKGestureState.Idle:
                if (lastCount == 0 && touches.Count == 1 && StartsInside(touches[0]))
                {
                    state = TKGestureState.Possible;
                    startTime = now;
                    startLocation = location = touches[0];
                }
                break;
            case TKGestureState.Possible:
                if (touches.Count == 0)
                {
                    state = TKGestureState.Idle;
                    if (gestureRecognizedEvent != null)
                        gestureRecognizedEvent(this);
                }
                else if (touches.Count > 1 || HeldLong(startTime, now) || Distance(startLocation, touches[0]) >= allowedMovement)
                {
                    state = TKGestureState.Failed;
                }
                else
                {
                    location = touches[0];
                }
                break;
            default:
                if (touches.Count == 0)
                    state = TKGestureState.Idle;
                break;
        }
    }
}

// One finger held for holdSeconds without moving allowedMovement: recognized then, complete on release.
public class TKLongPressRecognizer : TKAbstractGestureRecognizer
{
    private double startTime;

    public event Action<TKLongPressRecognizer> gestureRecognizedEvent;
    public event Action<TKLongPressRecognizer> gestureCompleteEvent;

    internal override void Process(List<Vector2> touches, double now)
    {
        switch (state)
        {
            case TKGestureState.Idle:
                if (lastCount == 0 && touches.Count == 1 && StartsInside(touches[0]))
                {
                    state = TKGestureState.Possible;
                    startTime = now;
                    startLocation = location = touches[0];
                }
                break;
            case TKGestureState.Possible:
                if (touches.Count == 0)
                {
                    state = TKGestureState.Idle;
                }
                else if (touches.Count > 1 || Distance(startLocation, touches[0]) >= allowedMovement)
                {
                    state = TKGestureState.Failed;
                }
                else
                {
                    location = touches[0];
                    if (HeldLong(startTime, now))
                    {
                        state = TKGestureState.Recognized;
                        if (gestureRecognizedEvent != null)
                            gestureRecognizedEvent(this);
                    }
                }
                break;
            case TKGestureState.Recognized:
                if (touches.Count == 0)
                {
                    state = TKGestureState.Idle;
                    if (gestureCompleteEvent != null)
                        gestureCompleteEvent(this);
                }
                else
                {
                    location = touches[0];
                }
                break;
            default:
                if (touches.Count == 0)
                    state = TKGestureState.Idle;
                break;
        }
    }
}

// A one-finger drag. Recognized when the finger lands inside the frame (so the first event carries the start
// point) and again on every frame it moves; complete when lifted; failed when it lands outside the frame.
public class TKTouchPadRecognizer : TKAbstractGestureRecognizer
{
    public event Action<TKTouchPadRecognizer> gestureRecognizedEvent;
    public event Action<TKTouchPadRecognizer> gestureCompleteEvent;
    public event Action<TKTouchPadRecognizer> gestureFailedEvent;

    public TKTouchPadRecognizer(TKRect frame)
    {
        boundaryFrame = frame;
    }

    internal override void Process(List<Vector2> touches, double now)
    {
        switch (state)
        {
            case TKGestureState.Idle:
                if (lastCount == 0 && touches.Count == 1)
                {
                    startLocation = location = touches[0];
                    if (StartsInside(touches[0]))
                    {
                        state = TKGestureState.Recognized;
                        if (gestureRecognizedEvent != null)
                            gestureRecognizedEvent(this);
                    }
                    else
                    {
                        state = TKGestureState.Failed;
                        if (gestureFailedEvent != null)
                            gestureFailedEvent(this);
                    }
                }
                break;
            case TKGestureState.Recognized:
                if (touches.Count == 0)
                {
                    state = TKGestureState.Idle;
                    if (gestureCompleteEvent != null)
                        gestureCompleteEvent(this);
                }
                else if (touches[0] != location)
                {
                    location = touches[0];
                    if (gestureRecognizedEvent != null)
                        gestureRecognizedEvent(this);
                }
                break;
            default:
                if (touches.Count == 0)
                    state = TKGestureState.Idle;
                break;
        }
    }
}

// Two fingers. deltaScale is the change since the last frame of the fingers' distance divided by their distance at
// the start; recognized on each frame it changes, complete when fewer than two fingers remain.
public class TKPinchRecognizer : TKAbstractGestureRecognizer
{
    private float startDistance;
    private float previousDistance;

    public float deltaScale;

    public event Action<TKPinchRecognizer> gestureRecognizedEvent;
    public event Action<TKPinchRecognizer> gestureCompleteEvent;

    internal override void Process(List<Vector2> touches, double now)
    {
        if (touches.Count < 2)
        {
            if (EndsRecognized() && gestureCompleteEvent != null)
                gestureCompleteEvent(this);
            return;
        }

        float distance = Distance(touches[0], touches[1]);
        if (state == TKGestureState.Idle)
        {
            startLocation = location = Centroid(touches);
            startDistance = previousDistance = distance;
            state = StartsInside(location) ? TKGestureState.Possible : TKGestureState.Failed;
            return;
        }
        if (state == TKGestureState.Failed)
            return;

        location = Centroid(touches);
        if (touches.Count != lastCount)
        {
            previousDistance = distance;
        }
        else if (distance != previousDistance)
        {
            deltaScale = startDistance > 0f ? (distance - previousDistance) / startDistance : 0f;
            previousDistance = distance;
            state = TKGestureState.Recognized;
            if (gestureRecognizedEvent != null)
                gestureRecognizedEvent(this);
        }
    }
}

// minimumNumberOfTouches or more fingers moving together. deltaTranslation is the movement of their centroid since
// the last frame (pixels); recognized on each frame it moves once the centroid has moved minimumDistance (pixels)
// from where it started; complete when fewer fingers remain.
public class TKPanRecognizer : TKAbstractGestureRecognizer
{
    private readonly float minimumDistance;
    private Vector2 previousLocation;

    public int minimumNumberOfTouches = 1;
    public Vector2 deltaTranslation;

    public event Action<TKPanRecognizer> gestureRecognizedEvent;
    public event Action<TKPanRecognizer> gestureCompleteEvent;

    public TKPanRecognizer(float minimumDistance)
    {
        this.minimumDistance = minimumDistance;
    }

    internal override void Process(List<Vector2> touches, double now)
    {
        if (touches.Count == 0 || touches.Count < minimumNumberOfTouches)
        {
            if (EndsRecognized() && gestureCompleteEvent != null)
                gestureCompleteEvent(this);
            return;
        }

        Vector2 centroid = Centroid(touches);
        if (state == TKGestureState.Idle)
        {
            startLocation = location = previousLocation = centroid;
            state = StartsInside(centroid) ? TKGestureState.Possible : TKGestureState.Failed;
            return;
        }
        if (state == TKGestureState.Failed)
            return;

        location = centroid;
        if (touches.Count != lastCount)
        {
            previousLocation = centroid;
        }
        else if (centroid != previousLocation)
        {
            deltaTranslation = new Vector2(centroid.x - previousLocation.x, centroid.y - previousLocation.y);
            previousLocation = centroid;
            if (state == TKGestureState.Possible && Distance(startLocation, centroid) >= minimumDistance)
                state = TKGestureState.Recognized;
            if (state == TKGestureState.Recognized && gestureRecognizedEvent != null)
                gestureRecognizedEvent(this);
        }
    }
}

// Two fingers turning. deltaRotation is the turn since the last frame in degrees, positive clockwise on the screen;
// recognized on each frame it turns once the total turn reaches minimumRotationToRecognize, complete when fewer than
// two fingers remain.
public class TKRotationRecognizer : TKAbstractGestureRecognizer
{
    private float previousAngle;
    private float totalRotation;

    public float deltaRotation;
    public float minimumRotationToRecognize;

    public event Action<TKRotationRecognizer> gestureRecognizedEvent;
    public event Action<TKRotationRecognizer> gestureCompleteEvent;

    internal override void Process(List<Vector2> touches, double now)
    {
        if (touches.Count < 2)
        {
            if (EndsRecognized() && gestureCompleteEvent != null)
                gestureCompleteEvent(this);
            return;
        }

        float angle = Angle(touches[0], touches[1]);
        if (state == TKGestureState.Idle)
        {
            startLocation = location = Centroid(touches);
            previousAngle = angle;
            totalRotation = 0f;
            state = StartsInside(location) ? TKGestureState.Possible : TKGestureState.Failed;
            return;
        }
        if (state == TKGestureState.Failed)
            return;

        location = Centroid(touches);
        if (touches.Count != lastCount)
        {
            previousAngle = angle;
        }
        else if (angle != previousAngle)
        {
            // The angle grows counter-clockwise, so the clockwise turn is previous minus current, in -180..180.
            float turn = previousAngle - angle;
            turn = (float)(((turn % 360.0 + 540.0) % 360.0) - 180.0);
            deltaRotation = turn;
            totalRotation += turn;
            previousAngle = angle;
            if (state == TKGestureState.Possible && Math.Abs(totalRotation) >= minimumRotationToRecognize)
                state = TKGestureState.Recognized;
            if (state == TKGestureState.Recognized && gestureRecognizedEvent != null)
                gestureRecognizedEvent(this);
        }
    }

    private static float Angle(Vector2 from, Vector2 to)
    {
        return (float)(Math.Atan2(to.y - from.y, to.x - from.x) * 180.0 / Math.PI);
    }
}

// Holds the registered recognizers on an object named and tagged "TouchKit", made when first needed; they go
// with it when it is destroyed (a scene load) and on the host's world reset.
public class TouchKit : MonoBehaviour
{
    private static TouchKit shared;

    private readonly List<TKAbstractGestureRecognizer> recognizers = new List<TKAbstractGestureRecognizer>();

    // The host's screen size in pixels.
    public Vector2 designTimeResolution;

    static TouchKit()
    {
        Host.BeforeUpdate += Step;
        Host.WorldReset += Clear;
    }

    public static TouchKit instance
    {
        get
        {
            if (shared == null)
            {
                GameObject go = new GameObject("TouchKit");
                go.tag = "TouchKit";
                shared = go.AddComponent<TouchKit>();
                shared.designTimeResolution = new Vector2(Host.ScreenWidth, Host.ScreenHeight);
            }
            return shared;
        }
    }

    public static void addGestureRecognizer(TKAbstractGestureRecognizer recognizer)
    {
        recognizer.Attach(Host.Touches.Count);
        instance.recognizers.Add(recognizer);
    }

    public static void removeGestureRecognizer(TKAbstractGestureRecognizer recognizer)
    {
        if (shared != null)
            shared.recognizers.Remove(recognizer);
    }

    public static void removeAllGestureRecognizers()
    {
        if (shared != null)
            shared.recognizers.Clear();
    }

    // Each frame before Update: every recognizer still registered reads the same fingers. Recognizers added by an
    // event handler start on the next frame. Times are real (unscaled) time, so gestures also work while paused.
    private static void Step()
    {
        if (shared == null || !shared.enabled || !shared.gameObject.activeInHierarchy)
            return;
        List<Vector2> touches = new List<Vector2>(Host.Touches);
        double now = Time.realtimeSinceStartup;
        foreach (TKAbstractGestureRecognizer recognizer in shared.recognizers.ToArray())
        {
            if (shared != null && shared.recognizers.Contains(recognizer))
                recognizer.Step(touches, now);
        }
    }

    private static void Clear()
    {
        shared = null;
    }
}
