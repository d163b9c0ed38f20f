///////////////////////////////////////////////////////////////////
// Scanner.cs - Scans manifests for referenced files             //
// Ver 1.0                                                       //
// Language:      C#                                             //
///////////////////////////////////////////////////////////////////
/*
 *  File Operations:  Scan a manifest file, invoking called procedure for each file reference found.
 *  Checks for recursive references.  Allows for scanning of recursive manifest structures.
 * 
 *  For demonstration purposes, ScanProc displays the names of all files scanned,
 *  without regard for redundancy.
 * 
 *  Public Interface:
 *  ==================
 *  Scanner scanner = new Scanner();    // instance
 *  scanner.ManifestProcDelegate = ScanProc.proc;   // assign procedure to delegate
 *  scanner.Scan(fileName);   // scan top level manifest
 * 
 *  Build Process:
 *  ==============
 *  Required files
 *  - Scanner.cs, Manifest.cs
 *  Compiler Command:
 *  ------------------
 *  csc Scanner.cs Manifest.cs
 *  
 *  Maintenance:
 * ==============
 * Ver 1.0:  15 Apr 2012
 * - Initial release
 */

using System;
using System.Collections;
using System.IO;
using Prototypes;

namespace Prototypes
{
  class Scanner
  {
    public ManifestProc ManifestProcDelegate;
    public delegate void ManifestProc(Manifest.ManifestType type, string name);

    /// <summary>
    /// Keys are file names exactly as written in the manifests, so the same file reached through
    /// two different path spellings is scanned twice.
    /// </summary>
    private Hashtable visited;  // to guard against recursive references

    public Scanner()
    {
      this.visited = new Hashtable();
    }
    public void Scan(string fileName)
    {
      try
      {
        Manifest man = new Manifest(fileName);
        // A name is recorded before its references are followed, so a cycle such as A -> B -> A
        // stops at the second visit of A.
        if (visited.Contains(fileName))
          return;
        visited[fileName] = 1;
        if (ManifestProcDelegate != null) 
          ManifestProcDelegate(man.Type(), fileName);
        ArrayList refs = man.getRefs();
        // Plain files are reported before any nested manifest is scanned, so each manifest's files
        // are listed right after it.
        foreach (string f in refs)
        {
          if (f.IndexOf(".xml") < 0)
          {
            if (ManifestProcDelegate != null)
              ManifestProcDelegate(Manifest.ManifestType.file, f);
          }
        }
        foreach (string f in refs)
        {
          // Only names containing ".xml" past the first character are treated as manifests and
          // scanned recursively.
          if (f.IndexOf(".xml") > 0)
            Scan(f);
        }
      }
      catch (Exception ex)
      {
        // Any exception ends the scan of this manifest only. The caller's loop goes on with its
        // remaining references.
        Console.Write("\n\n  {0}\n\n", ex.Message);
      }
    }
  }
  class ScanProc  
  {
    public static void proc(Manifest.ManifestType type, string fileName)
    {
      Console.Write("\n  {0,7:G} : {1}", Manifest.TypeToString(type), fileName);
    }
  }
  class testScanner
  {
    [STAThread]
    static void Main(string[] args)
    {
      Console.Write("\n  Testing Scanner Module ");
      Console.Write("\n ========================\n");
      if (args.Length == 0)
      {
        Console.Write("\n  Usage: give the manifest file to scan as the first argument\n\n");
        return;
      }
      Scanner scanner = new Scanner();
      // Using += on a null delegate field creates the delegate, so this works on a fresh Scanner.
      scanner.ManifestProcDelegate += ScanProc.proc;
      scanner.Scan(args[0]);
      Console.Write("\n\n");
    }
  }
}
