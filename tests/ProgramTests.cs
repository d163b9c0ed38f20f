/*
 * Runs the Main of three prototype builds in the temporary working folder and checks the files or
 * printed output they leave. Refs flattens a saved manifest into one comparable line. The scanner
 * tests first write small manifests. They then compare only the tail of the printout, where the
 * indented tree appears.
 */
extern alias P1;
extern alias P2;
extern alias P3;

using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
  public class ProgramTests : WorkFolder
  {
    /// <summary>
    /// Each alias's assembly is found through its Manifest type, so Run can invoke that assembly's
    /// entry point.
    /// </summary>
    static readonly Assembly Scanner1 = typeof(P1::Prototypes.Manifest).Assembly;
    static readonly Assembly Manifest2 = typeof(P2::Prototypes.Manifest).Assembly;
    static readonly Assembly Scanner3 = typeof(P3::Prototypes.Manifest).Assembly;

    // The references a saved manifest holds, as "tag=file", in document order.
    static string Refs(string fileName)
    {
      // Children of the root are lists such as mods, and their children are the references, so
      // <module><srcs><src>a.cs</src></srcs></module> gives "module: src=a.cs".
      XElement root = XDocument.Load(fileName).Root;
      return root.Name + ": " + string.Join(" ",
        root.Elements().SelectMany(c => c.Elements()).Select(e => e.Name + "=" + e.Value));
    }

    [Fact]
    public void Manifest2MainSavesAndReopensManifests()
    {
      Run(Manifest2);
      string prg = "program: mod=test1.1.mod.xml mod=test2.1.mod.xml mod=test3.1.mod.xml doc=DOC_test2.1.txt";
      string mod = "module: mod=test2.1.mod.xml src=test.1.cs src=AssemblyInfo.cs";
      Assert.Equal(mod + " doc=DOC_test.1.txt", Refs("test1.1.mod.xml"));
      Assert.Equal(prg, Refs("test.1.prg.xml"));
      Assert.Equal(prg, Refs("test3.1.prg.xml"));
      // Loading by full path and saving unchanged must leave the file identical.
      new P2::Prototypes.Manifest(Path.GetFullPath("test3.1.prg.xml")).Save();
      Assert.Equal(prg, Refs("test3.1.prg.xml"));
      string more = mod + " src=scanner.2.cs src=manifest.2.cs doc=DOC_test.1.txt";
      Assert.Equal(more, Refs("test2.1.mod.xml"));
      Assert.Equal(more, Refs("test3.1.mod.xml"));
    }

    [Fact]
    public void Scanner1ScansTheProgramInTheWorkingFolder()
    {
      File.WriteAllText("test.1.prg.xml",
        "<program><mods><mod>m.mod.xml</mod></mods><docs><doc>p.txt</doc></docs></program>");
      File.WriteAllText("m.mod.xml",
        "<module><srcs><src>m.cs</src></srcs><docs><doc>m.txt</doc></docs></module>");
      // With no arguments this scanner still finds test.1.prg.xml, and the program's own doc p.txt
      // comes after its modules' files.
      Assert.EndsWith("\n  program : test.1.prg.xml\n   module : m.mod.xml\n     file : m.cs"
        + "\n     file : m.txt\n     file : p.txt\n\n", Run(Scanner1));
    }

    [Fact]
    public void Scanner3ScansEachManifestOnceWithItsFilesFirst()
    {
      File.WriteAllText("top.prg.xml", "<program><mods><mod>a.mod.xml</mod><mod>b.mod.xml</mod></mods>"
        + "<docs><doc>p.txt</doc></docs></program>");
      File.WriteAllText("a.mod.xml", "<module><mods><mod>b.mod.xml</mod></mods><srcs><src>a.cs</src></srcs></module>");
      File.WriteAllText("b.mod.xml", "<module><mods><mod>a.mod.xml</mod></mods><srcs><src>b.cs</src></srcs></module>");
      // This scanner lists a manifest's files before its modules, and a and b, which name each
      // other, print once each.
      Assert.EndsWith("\n  program : top.prg.xml\n     file : p.txt\n   module : a.mod.xml\n     file : a.cs"
        + "\n   module : b.mod.xml\n     file : b.cs\n\n", Run(Scanner3, "top.prg.xml"));
    }

    [Fact]
    public void ScannersReportAManifestThatFailsToLoadAndGoOn()
    {
      File.WriteAllText("test.1.prg.xml",
        "<program><mods><mod>gone.mod.xml</mod><mod>m.mod.xml</mod></mods></program>");
      File.WriteAllText("m.mod.xml", "<module><srcs><src>m.cs</src></srcs></module>");
      // The missing module becomes an error line and scanning goes on, with the same tail from
      // both scanners.
      string after = "\n\n    error : gone.mod.xml\n   module : m.mod.xml\n     file : m.cs\n\n";
      Assert.EndsWith(after, Run(Scanner1));
      Assert.EndsWith(after, Run(Scanner3, "test.1.prg.xml"));
    }
  }
}
