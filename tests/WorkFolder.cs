using System;
using System.IO;
using System.Reflection;
using Xunit;

// Tests change the working folder and the console, which the whole process shares.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
  // Base of each test class: every test runs in a fresh temporary working folder, with what it
  // prints captured.
  public abstract class WorkFolder : IDisposable
  {
    private readonly string oldFolder = Directory.GetCurrentDirectory();
    private readonly TextWriter oldOut = Console.Out;
    private readonly StringWriter output = new StringWriter();
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;

    protected WorkFolder()
    {
      Directory.SetCurrentDirectory(folder);
      Console.SetOut(output);
    }
    protected string Output()
    {
      return output.ToString();
    }
    // Starts a program's Main as its start command does, and returns what it printed.
    protected string Run(Assembly program, params string[] args)
    {
      program.EntryPoint.Invoke(null, new object[] { args });
      return Output();
    }
    public void Dispose()
    {
      Console.SetOut(oldOut);
      Directory.SetCurrentDirectory(oldFolder);
      Directory.Delete(folder, true);
    }
  }
}
