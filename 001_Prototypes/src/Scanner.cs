/*
 * Package Operations: (implements test Main()
 * ------------
 * Uses Manifest to determine structure of file system directories
 * beginning at root source directory.
 *
 * Required Files:
 * ---------------
 * Manifest.cs
 *
 * Build Commands (either one):
 * - csc Manifest.cs ManifestManager.cs
 * - devenv Scanner.sln
 */
using System;

namespace Prototypes
{
  using System.Collections;

  class Scanner
  {
    public delegate void ManifestProc(Manifest.ManifestType type, string name);
    public ManifestProc ManifestProcDelegate;

    public void Scan(string fileName)
    {
      try
      {
        // A manifest that fails to load still yields an object, reported with type error and an
        // empty document.
        Manifest manifest = new Manifest(fileName);
        if (ManifestProcDelegate != null)
          ManifestProcDelegate(manifest.Type(), fileName);
        ArrayList files = manifest.getRefs();
        // A reference containing ".xml" after its first character is treated as a nested manifest
        // and scanned recursively; anything else is reported as a plain file.
        foreach(string file in files)
          if (file.IndexOf(".xml") > 0)
            Scan(file);
          else
            if (ManifestProcDelegate != null)
              ManifestProcDelegate(Manifest.ManifestType.file, file);
      }
      catch (Exception ex)
      {
        // Any failure is written out and swallowed, so one bad reference ends only its own branch
        // and the rest of the walk continues.
        Console.Write("\n\n  {0}\n\n",ex.Message);
      }
    }

    static void proc(Manifest.ManifestType type, string fileName)
    {
      // Pads the kind name to seven characters so the file names line up.
      Console.Write("\n  {0,7:G} : {1}", Manifest.TypeToString(type), fileName);
    }

    [STAThread]
    static void Main(string[] args)
    {
      Console.Write("\n  Testing Scanner Module ");
      Console.Write("\n ========================\n");

      Scanner paths = new Scanner();
      // The delegate field may stay null; Scan checks it before each call.
      paths.ManifestProcDelegate += new ManifestProc(proc);
      paths.Scan("test.1.prg.xml");
      Console.Write("\n\n");
    }
  }
}
