using System;
using System.Runtime.InteropServices;

namespace OS_LandaTor_Dalteto
{
    /// <summary>
    /// Sequential layout marshals X then Y as two 32-bit ints, matching the native POINT.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int X;
        public int Y;
    }

    /// <summary>
    /// POINT and MINMAXINFO are used to correctly set sizes for our own WindowChrome...
    /// This fixes issues with the app window being too large when MainWindow is maximized.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MINMAXINFO
    {
        public POINT PointReserved;
        public POINT PointMaxSize;
        public POINT PointMaxPosition;
        public POINT PointMinTrackSize;
        public POINT PointMaxTrackSize;
    }

    /// <summary>
    /// Undocked is 0, so it is the default position.
    /// </summary>
    public enum WindowDockPosition
    {
        Undocked,
        Left,
        Right,
        TopBottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    /// <summary>
    /// Flags to be used with MonitorFromWindow
    /// </summary>
    public enum MonitorOptions : uint
    {
        /// <summary>
        /// With this flag MonitorFromWindow returns a null handle when the window touches no
        /// monitor.
        /// </summary>
        MONITOR_DEFAULTTONULL = 0x00000000,
        MONITOR_DEFAULTTOPRIMARY = 0x00000001,
        MONITOR_DEFAULTTONEAREST = 0x00000002,
    }
}
