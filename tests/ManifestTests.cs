/*
 * Checks two builds of the Manifest class, loaded side by side through extern aliases, against the
 * same cases: adding, listing, saving, reloading and clearing references, a file that fails to
 * load, and saving with no name. Each test runs in a fresh working folder, so relative names land
 * there and printed messages come back through Output. The builds differ in getRefs() with no
 * type: version 1 leaves module references out of the list, version 3 keeps them.
 */
extern alias P1;
extern alias P3;

using System.Collections;
using System.IO;
using System.Linq;
using Xunit;
using M1 = P1::Prototypes.Manifest;
using M3 = P3::Prototypes.Manifest;
using T1 = P1::Prototypes.Manifest.ManifestType;
using T3 = P3::Prototypes.Manifest.ManifestType;

namespace Tests
{
  public class ManifestTests : WorkFolder
  {
    static string Join(IEnumerable refs)
    {
      // refs is non-generic, so Cast<object> lets string.Join take it, and an ordered list
      // compares as one string such as "a.cs a.txt".
      return string.Join(" ", refs.Cast<object>());
    }

    [Fact]
    public void Manifest1TakesListsSavesLoadsAndClearsReferences()
    {
      M1 mod = new M1(T1.module);
      mod.addRef(T1.module, "n.mod.xml");
      mod.addRef(T1.source, "a.cs");
      mod.addRef(T1.document, "a.txt");
      Assert.Equal(new[] { "a.cs" }, mod.getRefs(T1.source));
      // n.mod.xml is absent here although getRefs(T1.module) returns it after reloading.
      Assert.Equal("a.cs a.txt", Join(mod.getRefs()));
      mod.Name("m.mod.xml");
      mod.Save();
      // Saving under another name writes a copy without renaming the manifest, as the next
      // assertion shows.
      mod.Save("copy.mod.xml");
      Assert.Equal("m.mod.xml", mod.Name());
      M1 loaded = new M1("copy.mod.xml");
      Assert.Equal(T1.module, loaded.Type());
      Assert.Equal(new[] { "n.mod.xml" }, loaded.getRefs(T1.module));
      Assert.Equal("a.cs a.txt", Join(new M1("m.mod.xml").getRefs()));
      M1 full = new M1(Path.GetFullPath("m.mod.xml"));
      full.addRef(T1.source, "b.cs");
      full.Save();
      // b.cs comes out after a.cs and before a.txt, so references are listed grouped by type
      // rather than in the order they were added.
      Assert.Equal("a.cs b.cs a.txt", Join(new M1("m.mod.xml").getRefs()));
      loaded.Clear();
      Assert.Empty(loaded.getRefs());

      M1 prg = new M1(T1.program);
      prg.addRef(T1.module, "m.mod.xml");
      prg.addRef(T1.document, "p.txt");
      Assert.Equal("m.mod.xml p.txt", Join(prg.getRefs()));
      M1 sys = new M1(T1.system);
      sys.addRef(T1.program, "p.prg.xml");
      sys.addRef(T1.document, "s.txt");
      Assert.Equal("p.prg.xml s.txt", Join(sys.getRefs()));
    }

    [Fact]
    public void Manifest3TakesListsSavesLoadsAndClearsReferences()
    {
      M3 mod = new M3(T3.module);
      mod.addRef(T3.module, "n.mod.xml");
      mod.addRef(T3.source, "a.cs");
      mod.addRef(T3.document, "a.txt");
      Assert.Equal("a.cs", Join(mod.getRefs(T3.source)));
      Assert.Equal("n.mod.xml a.cs a.txt", Join(mod.getRefs()));
      // In this version Save(name) also becomes the manifest's name.
      mod.Save("m.mod.xml");
      Assert.Equal("m.mod.xml", mod.Name());
      M3 loaded = new M3("m.mod.xml");
      Assert.Equal(T3.module, loaded.Type());
      Assert.Equal("n.mod.xml a.cs a.txt", Join(loaded.getRefs()));
      M3 full = new M3(Path.GetFullPath("m.mod.xml"));
      full.addRef(T3.source, "b.cs");
      full.Save();
      Assert.Equal("n.mod.xml a.cs b.cs a.txt", Join(new M3("m.mod.xml").getRefs()));
      loaded.Clear();
      Assert.Empty(loaded.getRefs());

      M3 prg = new M3(T3.program);
      // A program manifest made this way has no source list, so the call returns empty and prints
      // a search error instead of throwing.
      Assert.Empty(prg.getRefs(T3.source));
      Assert.Contains("DOM search error in getRefs(ManifestType type)", Output());
      M3 sys = new M3(T3.system);
      sys.addRef(T3.program, "p.prg.xml");
      sys.addRef(T3.document, "s.txt");
      Assert.Equal("p.prg.xml s.txt", Join(sys.getRefs()));
    }

    [Fact]
    public void AFileThatFailsToLoadGivesAnErrorManifestWithNoReferences()
    {
      M1 one = new M1("gone.xml");
      Assert.Equal(T1.error, one.Type());
      Assert.Empty(one.getRefs());
      M3 three = new M3("gone.xml");
      Assert.Equal(T3.error, three.Type());
      Assert.Empty(three.getRefs());
    }

    [Fact]
    public void SaveWithNoNameWritesNothing()
    {
      new M1(T1.module).Save();
      new M3(T3.system).Save();
      // Split gives one more piece than the message occurs, so 2 means exactly one message per
      // manifest.
      Assert.Equal(2, Output().Split("Can't save as Manifest has no name").Length - 1);
      Assert.Empty(Directory.GetFileSystemEntries("."));
    }
  }
}
