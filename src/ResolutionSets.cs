/*
 * Static tables of screen resolutions grouped by aspect ratio. Each entry holds width in x and
 * height in y, and each table runs from smallest to largest. The arrays are public and writable,
 * so any caller can change them.
 */
using UnityEngine;

public static class ResolutionSets
{
    /// <summary>
    /// Twelve 4:3 sizes from 800×600 to 2048×1536; each width divided by its height is 4/3, e.g.
    /// 1024/768.
    /// </summary>
    public static Vector2[] mode4_3 = new Vector2[12]
    {
        new Vector2(800, 600),
        new Vector2(960, 720),
        new Vector2(1024, 768),
        new Vector2(1152, 864),
        new Vector2(1280, 960),
        new Vector2(1400, 1050),
        new Vector2(1440, 1080),
        new Vector2(1600, 1200),
        new Vector2(1792, 1344),
        new Vector2(1856, 1392),
        new Vector2(1920, 1440),
        new Vector2(2048, 1536)
    };

    /// <summary>
    /// Eleven sizes from 960×540 to 3840×2160. Some are only near 16:9, e.g. 1366×768 is about
    /// 1.779 against 1.778.
    /// </summary>
    public static Vector2[] mode16_9 = new Vector2[11]
    {
        new Vector2(960, 540),
        new Vector2(1024, 600),
        new Vector2(1136, 640),
        new Vector2(1280, 720),
        new Vector2(1366, 768),
        new Vector2(1600, 900),
        new Vector2(1776, 1000),
        new Vector2(1920, 1080),
        new Vector2(2560, 1440),
        new Vector2(3200, 1800),
        new Vector2(3840, 2160)
    };

    /// <summary>
    /// Eleven sizes from 768×480 to 2880×1800, each exactly 16:10, e.g. 1280/800 = 1.6.
    /// </summary>
    public static Vector2[] mode16_10 = new Vector2[11]
    {
        new Vector2(768, 480),
        new Vector2(1024, 640),
        new Vector2(1152, 720),
        new Vector2(1280, 800),
        new Vector2(1440, 900),
        new Vector2(1680, 1050),
        new Vector2(1920, 1200),
        new Vector2(2048, 1280),
        new Vector2(2304, 1440),
        new Vector2(2560, 1600),
        new Vector2(2880, 1800)
    };
}
