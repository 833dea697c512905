/*
 * Drives a run from text commands. Run splits a line on spaces and picks its action by the first
 * word: frame or time waits, touch gestures, UI clicks and toggles, key presses, or printing
 * Show's text. Gestures write screen-pixel positions into Host.Touches and step frames, so each
 * set of touches is seen for at least one frame. Each gesture ends with the touches cleared and
 * two more frames. Clicks and toggles print a note when nothing happened, then step one frame.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>The device's input: touches in screen pixels, UI presses, keys; and the screen's stand-in (show).</summary>
public static class Device
{
    /// <summary>
    /// The number of interpolation steps in a drag, pinch or pan.
    /// </summary>
    const int MoveFrames = 10;

    public static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            case "frames": Host.Frames(int.Parse(w[1])); break;
            case "wait": Host.Seconds(F(w[1])); break;
            case "tap": Tap(F(w[1]), F(w[2])); break;
            case "drag": Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4])); break;
            case "pinch": Pinch(F(w[1])); break;
            case "pan": Pan(F(w[1]), F(w[2])); break;
            case "click": Report(Host.Click(w[1]), "click", w[1]); Host.Frame(); break;
            // Only the word "on" switches on; any other word switches off.
            case "toggle": Report(Host.SetToggle(w[1], w[2] == "on"), "toggle", w[1]); Host.Frame(); break;
            case "key": Host.PressKey(Enum.Parse<KeyCode>(w[1])); Host.Frame(); break;
            case "show": Console.WriteLine(Host.Show(w[1])); break;
            default: throw new FormatException("unknown command " + w[0]);
        }
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse the same on any machine's locale.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Report(bool done, string what, string name)
    {
        if (!done) Console.WriteLine("(no " + what + ": " + name + " is not there, not active or not interactable)");
    }

    public static void Tap(float x, float y)
    {
        Host.Touches.Clear();
        Host.Touches.Add(new Vector2(x, y));
        Host.Frames(2);
        Host.Touches.Clear();
        Host.Frames(2);
    }

    public static void Drag(float x1, float y1, float x2, float y2)
    {
        Host.Touches.Clear();
        Host.Touches.Add(new Vector2(x1, y1));
        Host.Frame();
        // Starting at 1 skips the start point, which the frame before already showed, and i = 10
        // lands exactly on the end: (0,0) to (100,0) moves 10 px a frame.
        for (int i = 1; i <= MoveFrames; i++)
        {
            Host.Touches[0] = Vector3.Lerp(new Vector2(x1, y1), new Vector2(x2, y2), i / (float)MoveFrames);
            Host.Frame();
        }
        Host.Touches.Clear();
        Host.Frames(2);
    }

    /// <summary>Two fingers about the screen's centre whose distance grows or shrinks by scale.</summary>
    public static void Pinch(float scale)
    {
        Vector2 c = new Vector2(Host.ScreenWidth / 2f, Host.ScreenHeight / 2f);
        const float d = 150f;
        // From 0 to 10 gives 11 frames; each finger's distance from the centre goes from 150 to
        // 150 × scale, so scale 2 ends with the fingers 600 px apart.
        for (int i = 0; i <= MoveFrames; i++)
        {
            float half = d * Mathf.Lerp(1f, scale, i / (float)MoveFrames);
            Host.Touches.Clear();
            Host.Touches.Add(c - new Vector2(half, 0));
            Host.Touches.Add(c + new Vector2(half, 0));
            Host.Frame();
        }
        Host.Touches.Clear();
        Host.Frames(2);
    }

    /// <summary>Two fingers that move together by (dx, dy).</summary>
    public static void Pan(float dx, float dy)
    {
        Vector2 c = new Vector2(Host.ScreenWidth / 2f, Host.ScreenHeight / 2f);
        for (int i = 0; i <= MoveFrames; i++)
        {
            // The offset grows in tenths up to (dx, dy), while the fingers stay 200 px apart.
            Vector2 o = new Vector2(dx, dy) * (i / (float)MoveFrames);
            Host.Touches.Clear();
            Host.Touches.Add(c + o - new Vector2(100, 0));
            Host.Touches.Add(c + o + new Vector2(100, 0));
            Host.Frame();
        }
        Host.Touches.Clear();
        Host.Frames(2);
    }
}
