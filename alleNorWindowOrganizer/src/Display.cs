using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace alleNor.WindowOrganizer
{
	/// <summary>
	/// Wrapper for <see cref="Screen"/> that primarily enhances behavior of a display's <see cref="WorkingArea"/> property.
	/// </summary>
	public class Display : IEquatable<Screen>
	{
		/// <summary>
		/// The monitor handle is the identity used by Equals and GetHashCode.
		/// </summary>
		private readonly IntPtr _hMonitor;
		private static Display[] _displays = null;
		private static Display _primaryDisplay = null;
		/// <summary>
		/// Resolved once for the whole type and reused by every Equals(Screen) call.
		/// </summary>
		private static readonly FieldInfo _screenHMonitorField = typeof(Screen).GetField("hmonitor", BindingFlags.Instance | BindingFlags.NonPublic);

		[DllImport("user32.dll")]
		private static extern bool EnumDisplayMonitors(IntPtr hdc, IntPtr lprcClip, MonitorEnumDelegate lpfnEnum, IntPtr dwData);

		[DllImport("user32.dll")]
		private static extern bool GetMonitorInfo(IntPtr hmon, ref MonitorInfo mi);

		private delegate bool MonitorEnumDelegate(IntPtr hMonitor, IntPtr hdcMonitor, ref Rect lprcMonitor, IntPtr dwData);

		internal struct Rect
		{
			public readonly int left;
			public readonly int top;
			public readonly int right;
			public readonly int bottom;

			public Rectangle ToRectangle() => Rectangle.FromLTRB(this.left, this.top, this.right, this.bottom);
			public override string ToString() => $"(x,y): ({this.left},{this.top}) -> ({this.right},{this.bottom})";
		}

		private const int MONITORINFOF_PRIMARY = 1;
		private struct MonitorInfo
		{
			public uint size;
			public Rect monitor;
			public Rect work;
			public readonly uint flags;
		}

		private Display(IntPtr hMonitor) => this._hMonitor = hMonitor;

		/// <summary>
		/// Indicates whether this represents the primary display.
		/// </summary>
		public bool Primary { get; private set; }
		/// <summary>
		/// Represents the display bounds, in virtual-screen coordinates.
		/// </summary>
		public Rectangle Bounds { get; private set; }
		/// <summary>
		/// Represents the portion of the screen not obscured by the system taskbar or by application desktop toolbars.
		/// </summary>
		public Rectangle WorkingArea { get; private set; }

		/// <summary>
		/// Gets an array of all displays on the system.
		/// </summary>
		public static Display[] AllDisplays
		{
			get
			{
				// note: always regenerate this shared array when the monitor count has changed
				if (_displays != null && SystemInformation.MonitorCount != _displays.Length)
				{
					_displays = null;
					_primaryDisplay = null;
				}
				return _displays ?? (_displays = GetAllDisplays());
			}
		}

		/// <summary>
		/// Gets the primary display.
		/// </summary>
		public static Display PrimaryDisplay
		{
			get
			{
				// Reading AllDisplays first rebuilds the list if the monitor count changed, so the
				// primary display returned is never left over from an earlier layout. If no
				// monitor reports the primary flag, this returns null.
				_ = AllDisplays;
				return _primaryDisplay;
			}
		}

		/// <summary>
		/// Returns a <see cref="T:Display"/> array of all the displays on the system.
		/// </summary>
		/// <remarks>
		/// This code is based on the article <see href="http://msdn.microsoft.com/en-us/library/dd145071.aspx"/> albeit without the
		/// dependency on <see href="http://www.pinvoke.net">P/Invoke</see> library that was mentioned in the comments.
		/// </remarks>
		private static Display[] GetAllDisplays()
		{
			var list = new List<Display>();
			EnumDisplayMonitors(IntPtr.Zero, IntPtr.Zero, (IntPtr hMonitor, IntPtr hdcMonitor, ref Rect lprcMonitor, IntPtr dwData) =>
			{
				// note: use a new structure for every iteration
				var mi = default(MonitorInfo);
				// GetMonitorInfo reads size to know which structure layout it was given, so it
				// must be set before every call.
				mi.size = (uint)Marshal.SizeOf(mi);
				if (GetMonitorInfo(hMonitor, ref mi))
				{
					var display = new Display(hMonitor)
					{
						Primary = (mi.flags & MONITORINFOF_PRIMARY) != 0,
						Bounds = mi.monitor.ToRectangle(),
						WorkingArea = mi.work.ToRectangle()
					};
					list.Add(display);
					// Set inside the callback, so the primary display always comes from the same
					// enumeration as the array being built.
					if (display.Primary) _primaryDisplay = display;
				}
				// return true to continue enumeration
				return true;
			},

			IntPtr.Zero);
			// Sorted by the working area's left edge, so displays run left to right. Two displays
			// with equal left edges keep enumeration order, because OrderBy is stable.
			return list.OrderBy(x => x.WorkingArea.Left).ToArray();
		}

		/// <summary>
		/// Determines whether the display represents the same monitor as the specified <see cref="Screen"/>.
		/// </summary>
		public bool Equals(Screen other)
		{
			if (other == null) return false;
			// Matches the native monitor handle read from a private field of Screen, not the
			// bounds. Two monitors with identical bounds therefore stay distinct.
			return _hMonitor == (IntPtr)_screenHMonitorField.GetValue(other);
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		public override bool Equals(object obj) => (obj as Display)?._hMonitor == this._hMonitor || this.Equals(obj as Screen);

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		public override int GetHashCode() => this._hMonitor.ToInt32();
	}
}
