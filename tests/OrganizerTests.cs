using System;
using System.Drawing;
using Xunit;

namespace alleNor.WindowOrganizer.Tests
{
    public class OrganizerTests
    {
        [Fact]
        public void AllDisplaysRunLeftToRightWithTheirAreas()
        {
            Desktop.Use();
            var displays = Display.AllDisplays;

            Assert.Equal(2, displays.Length);
            Assert.Equal(Rectangle.FromLTRB(-1280, 0, 0, 1024), displays[0].Bounds);
            Assert.False(displays[0].Primary);
            Assert.Equal(Rectangle.FromLTRB(0, 0, 1920, 1080), displays[1].Bounds);
            Assert.Equal(Rectangle.FromLTRB(0, 0, 1920, 1040), displays[1].WorkingArea);
            Assert.True(displays[1].Primary);
            Assert.Equal(displays[1].Bounds, Display.PrimaryDisplay.Bounds);
        }

        [Fact]
        public void DisplaysAreEqualByMonitor()
        {
            Desktop.Use();
            var first = Display.AllDisplays;
            var again = Display.AllDisplays;

            Assert.True(first[0].Equals(again[0]));
            Assert.Equal(first[0].GetHashCode(), again[0].GetHashCode());
            Assert.False(first[0].Equals(again[1]));
        }

        [Fact]
        public void MovesKeepTheOffsetInTheWorkingArea()
        {
            Desktop.Use("window 1 100 100 900 700");

            WOController.I.OrganizeWindow((IntPtr)1, WOCommand.MoveToMonitor, 1);
            Assert.Equal("window 1 -1180 100 -380 700", Desktop.Window(1));

            WOController.I.OrganizeWindow((IntPtr)1, WOCommand.MoveToMonitor, 2);
            Assert.Equal("window 1 100 100 900 700", Desktop.Window(1));
        }

        [Fact]
        public void WindowsThatStickOutArePulledInside()
        {
            Desktop.Use(
                "window 1 1000 600 1900 1050",
                "window 2 100 0 1600 500",
                "window 3 100 2000 500 2300");

            WOController.I.OrganizeWindow((IntPtr)1, WOCommand.MoveToMonitor, 1);
            Assert.Equal("window 1 -900 574 0 1024", Desktop.Window(1));

            // Wider than the target: it stays at the working area's left edge.
            WOController.I.OrganizeWindow((IntPtr)2, WOCommand.MoveToMonitor, 1);
            Assert.Equal("window 2 -1280 0 220 500", Desktop.Window(2));

            // Off every display, as a minimized window: it moves from the primary display.
            WOController.I.OrganizeWindow((IntPtr)3, WOCommand.MoveToMonitor, 1);
            Assert.Equal("window 3 -1180 724 -780 1024", Desktop.Window(3));
        }
    }
}
