using System;
using System.IO;
using System.Linq;
using Xunit;

// Console output and the stand-in desktop are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace alleNor.WindowOrganizer.Tests
{
    /// <summary>
    /// A desktop file of the user32 stand-in, written for one test: a 1280x1024 display left of a
    /// primary 1920x1080 one whose working area leaves 40 pixels at the bottom.
    /// </summary>
    internal static class Desktop
    {
        public static void Use(params string[] windows)
        {
            var path = Path.Combine(Path.GetTempPath(), "alleNorWindowOrganizer.Tests.desktop.txt");
            File.WriteAllLines(path, new[]
            {
                "monitor 0 0 1920 1080 0 0 1920 1040 1",
                "monitor -1280 0 0 1024 -1280 0 0 1024 0",
            }.Concat(windows));
            Environment.SetEnvironmentVariable("USER32_DESKTOP", path);
        }

        public static string Window(int handle) =>
            File.ReadAllLines(Environment.GetEnvironmentVariable("USER32_DESKTOP"))
                .Single(line => line.StartsWith("window " + handle + " "));
    }
}
