using System;
using System.Diagnostics;

namespace Quadato.Utils.Core.Diagnostics
{
    public static class StackTraceFormatter
    {
        /// <summary>
        /// This method will output current code location, format:
        /// [QUADATO.Bluemark.Cut:line 137]    d:\VisualStudio Projects\Bluemark\src\Bluemark\ApplicationFramework\Commands\Cut\CutCommand.cs(137)
        /// You cannot run this from release version transprecessed build!
        /// </summary>
        /// <param name="location">Current file and line of code that is running</param>
        /// <param name="caller">Name of the calling function</param>
        /// <param name="address">Address of the running code</param>
        /// <returns>False means failed, e.g. you're calling this from release build</returns>
        public static bool GetCurrentExecutionLocation(out string location, out string caller, out string address)
        {
            caller = "";
            address = "";
            
            // Skips this method's own frame, so frame 0 is the caller. File info requires
            // available symbol files, otherwise ":line" is missing and false is returned.
            StackTrace stack = new StackTrace(1, true /*means fileinfo */);

            // Stack Trace Converter - change format to narrow string :)
            location = stack.ToString();
            string[] lines = location.Split(new char[] {'\r', '\n'});
            location = lines.Length > 0 ? lines[0] : location;

            int line = location.LastIndexOf(":line ");
            if (line == -1)
                return false;

            // Finds a drive-letter path. The character before ":\\" is the drive, so both the file
            // name and caller start relative to full - 1.
            int full = location.IndexOf(":\\");
            if (full== -1)
                return false;

            string lineNumber = location.Substring(line + ":line ".Length);
            // Spans from the drive letter up to the character before ":line". For example, full =
            // 40 and line = 70 give a substring from 39 of length 31.
            string fileName = location.Substring(full - 1, line - full + 1);

            caller = location.Substring(0, full-2);
            address = string.Format("   {0}({1})", fileName, lineNumber);

            return true;
        }
    }
}
