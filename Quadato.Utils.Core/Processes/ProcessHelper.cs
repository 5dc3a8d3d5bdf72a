using System;
using System.Diagnostics;

namespace Quadato.Utils.Core.Processes
{
  /// <summary>
  /// Helper class to simplify process handling.
  /// </summary>
  public static class ProcessHelper
  {
    /// <summary>
    /// Executes a process with the specified arguments and must return 0 in order to be successful.
    /// </summary>
    /// <param name="executablePath">Path to executable to run (must be non-empty)</param>
    /// <param name="arguments">Arguments for executable (must be non-empty)</param>
    /// <param name="waitForIdleAndExit">Indicates whether to wait for process to go idle and exit</param>
    /// <returns>the exit code (or -1 if the process was not started or not waited for)</returns>
    /// <exception cref="System.ArgumentException">If <paramref name="executablePath"/>
    /// or <paramref name="arguments"/> is not at least one character long.</exception>
    public static int ExecuteProcess(
      string executablePath,
      string arguments,
      bool waitForIdleAndExit)
    {
      if (string.IsNullOrEmpty(executablePath) == true)
      {
        throw new ArgumentException("null or empty");
      }

      if (string.IsNullOrEmpty(arguments) == true)
      {
        throw new ArgumentException("null or empty", "arguments");
      }

      ProcessStartInfo psi = new ProcessStartInfo();
      psi.FileName = executablePath;
      psi.Arguments = arguments;
      // Without the shell, FileName must be an executable. Documents are not opened through file
      // associations.
      psi.UseShellExecute = false;

      // A start failure surfaces as an exception from Process.Start, not as -1. The process
      // object is disposed when the method returns.
      using (Process process = Process.Start(psi))
      if (process != null && waitForIdleAndExit)
      {
        // WaitForInputIdle needs a process with a message loop. A console program makes it throw
        // InvalidOperationException; it has no idle state to wait for, so only its exit is awaited.
        try
        {
          process.WaitForInputIdle();
        }
        catch (InvalidOperationException)
        {
        }
        process.WaitForExit();

        return process.ExitCode;    
      }

      // Also returned when not waiting for the process.
      return -1;
    }
  }
}
