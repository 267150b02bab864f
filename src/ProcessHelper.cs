/*
 * Starts a program with no window and waits for it to exit, returning its exit code. An empty
 * filename, or any exception while starting or waiting, gives -1, and an exception's message goes
 * to the Rhino command line.
 */
using System;
using System.Diagnostics;

using Rhino;

namespace ImportAlias
{
  public static class ProcessHelper
  {
    public static int RunAndWait(string filename, string arguments)
    {
      if (string.IsNullOrEmpty(filename))
      {
        return -1;
      }

      Process process = null;
      int exitCode = -1;
      try
      {
        process = new Process();
        process.StartInfo.FileName = filename;
        process.StartInfo.Arguments = arguments;
        process.StartInfo.CreateNoWindow = true;
        process.StartInfo.UseShellExecute = false;
        process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

        process.Start();
        // Waiting in 200 ms steps with RhinoApp.Wait between them lets Rhino keep handling its own
        // events while the program runs.
        while (!process.HasExited)
        {
          process.WaitForExit(200);
          RhinoApp.Wait();
        }

        exitCode = process.ExitCode;
      }
      catch (Exception e)
      {
        RhinoApp.WriteLine(e.Message);
      }
      finally
      {
        if (process != null)
        {
          process.Close();
          process.Dispose();
        }
      }

      return exitCode;
    }
  }
}
