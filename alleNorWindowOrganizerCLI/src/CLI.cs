/*
 * Parses command-line switches into a window-title filter and a window command, finds a running
 * process whose main window title matches, and passes that window's handle to the organizer
 * controller. The run method drives the flow: it parses the switches, handles help requests, and
 * calls ValidateParams to fill the private fields. It then searches processes using those fields,
 * so validation must come first. Invalid input prints help and yields exit code 1, as does finding
 * no window; a completed move yields 0.
 */
using alleNor.CommonBL;
using alleNor.CommonBL.Exceptions;
using alleNor.WindowOrganizer;
using alleNor.WindowOrganizerCLI.Properties;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

namespace alleNor.WindowOrganizerCLI
{
    public class CLI
    {
        /// <summary>
        /// Switch name to value map; the keys read are "w", "c", "e", "v" and the help switches.
        /// </summary>
        private Dictionary<string, string> _params;

        private string _windowTitle;
        private bool _exactMatch;
        private WOCommand _command;
        /// <summary>
        /// Boxed screen number for MoveToMonitor; it stays null for every other command.
        /// </summary>
        private object _cmdArgs;
        private bool _verbose;

        /// <summary>
        /// Returns the process exit code that Main passes on.
        /// </summary>
        public int run(string[] args)
        {
            try
            {
                _params = Util.ParseParams(args);
                // Help takes priority, so no validation happens when a help switch is present.
                if (_params.ContainsKey("h") || _params.ContainsKey("?") || _params.ContainsKey("help"))
                {
                    ShowHelp();
                    return 0;
                }
                ValidateParams();
            }
            catch (DuplicateKeyException)
            {
                // A duplicate switch shows help without a message; other failures, such as a
                // missing switch or an unknown command name, print their message first.
                ShowHelp();
                return 1;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                ShowHelp();
                return 1;
            }

            // Lists every titled window and whether it would match, before any window is picked.
            if (_verbose)
            {
                Console.WriteLine("Found windows with non-empty titles [and whether it would match]");
                foreach (var proc in Process.GetProcesses().Where(x =>
                {
                    // As in the search below, a process whose title cannot be read is left out.
                    try
                    {
                        return !String.IsNullOrWhiteSpace(x.MainWindowTitle);
                    }
                    catch
                    {
                        return false;
                    }
                }))
                {
                    var title = proc.MainWindowTitle;
                    // Non-exact matching is a case-insensitive substring test, so the title
                    // "Untitled - Notepad" matches a search for "notepad".
                    bool match = _exactMatch ?
                        title == _windowTitle :
                        title.ToLowerInvariant().Contains(_windowTitle.ToLowerInvariant());
                    Console.WriteLine("    " + title + " [" + match + "]");
                }
            }

            // Takes the first match in process enumeration order; when several windows match, only
            // that one is moved.
            var p = Process.GetProcesses().FirstOrDefault(proc =>
            {
                // Some processes throw exceptions when access to their MainWindowTitle property is attempted
                // (because that won't work for non-GUI processes)
                try
                {
                    var title = proc.MainWindowTitle;
                    return _exactMatch ?
                        title == _windowTitle :
                        title.ToLowerInvariant().Contains(_windowTitle.ToLowerInvariant());
                }
                catch
                {
                    return false;
                }
            });
            if (p == null)
            {
                Console.WriteLine(Resources.ErrWindowNotFound_0, _windowTitle);
                return 1;
            }

            if (_verbose)
            {
                // The handle is printed as eight hex digits from its 32-bit value.
                Console.WriteLine("Moving window with title \"{0}\". Handle=0x{1:x8}, PID={2}, process name={3}",
                    p.MainWindowTitle, p.MainWindowHandle.ToInt32(), p.Id, p.ProcessName);
            }
            WOController.I.OrganizeWindow(p.MainWindowHandle, _command, _cmdArgs);
            return 0;
        }

        /// <summary>
        /// Requires "w" (title) and "c" (command); for "e" and "v", only their presence matters.
        /// </summary>
        private void ValidateParams()
        {
            // Title
            _params.TryGetValue("w", out _windowTitle);
            if (_windowTitle == null)
            {
                throw new KeyNotFoundException(Resources.ErrWindowTitleMissing);
            }

            // Command
            string cmd;
            _params.TryGetValue("c", out cmd);
            if (cmd == null)
            {
                throw new KeyNotFoundException(Resources.ErrCommandMissing);
            }
            // Command (screen)
            if (cmd.StartsWith("screen", true, CultureInfo.InvariantCulture))
            {
                _command = WOCommand.MoveToMonitor;
                string strArg = cmd.Substring(6).Trim();
                if (strArg == "")
                {
                    throw new Exception(Resources.ErrScreenNoMissing);
                }
                int n;
                if (!int.TryParse(strArg, out n))
                {
                    throw new Exception(string.Format(Resources.ErrScreenNoInvalid_0, strArg));
                }
                _cmdArgs = n;
            } // Command (remaining)
            else
            {
                // Any other command must name a WOCommand member, ignoring case; an unknown name
                // throws, and run catches it.
                _command = (WOCommand)Enum.Parse(typeof(WOCommand), cmd, true);
            }

            _exactMatch = _params.ContainsKey("e");
            _verbose = _params.ContainsKey("v");

            // Printed after parsing, so the summary shows the parsed command rather than the raw
            // text.
            if (_verbose)
            {
                Console.Write("Looking for a window with a title that ");
                Console.Write(_exactMatch ? "exact matches " : "contains ");
                Console.WriteLine(string.Format("\"{0}\" and move it to {1}.", _windowTitle, _command));
            }
        }

        private void ShowHelp()
        {
            Console.WriteLine(Resources.Help);
        }
    }
}
