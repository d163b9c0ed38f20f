#define TEST_MANIFEST

using System;
using System.IO;
using System.Collections;
using System.Xml;

namespace Prototypes
{
  public class Manifest
  {
    private string name;
    private ManifestType type;

    //----< map Type to its XML encoding >-------------------

    private string TypeXMLString(ManifestType type)
    {
      switch (type)
      {
        case Manifest.ManifestType.module:
          return ModString;
        case Manifest.ManifestType.program:
          return PrgString;
        case Manifest.ManifestType.system:
          return SysString;
        default:
          return "error";
      }
    }

    //----< store enum as a string to be returned >----------
 
    public static string TypeToString(ManifestType type)
    {
      switch (type)
      {
        case ManifestType.source:
          return "source";
        case ManifestType.document:
          return "document";
        case ManifestType.file:
          return "file";
        case ManifestType.module:
          return "module";
        case ManifestType.program:
          return "program";
        case ManifestType.system:
          return "system";
        case ManifestType.mark:
          return "mark";
        default:
          return "error";
      }
    }

    //----< convert a string to its enum value >-------------

    public static ManifestType StringToType(string str)
    {
      if (str == "source") return ManifestType.source;
      if (str == "document") return ManifestType.document;
      if (str == "file") return ManifestType.file;
      if (str == "module") return ManifestType.module;
      if (str == "program") return ManifestType.program;
      if (str == "system") return ManifestType.system;
      if (str == "mark") return ManifestType.mark;
      return ManifestType.error;
    }

    private XmlDocument doc = null;
    //----< constructor >------------------------------------
    //
    // Constructor opens file specified by its argument 
    // which becomes the Manifest's name
    // Manifest type is defined by the root node
    // Contents of Manifest are loaded into XmlDocument doc
    
    public Manifest(string fileName)
    {
      try
      {
        doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.Load(fileName);
        XmlElement root = doc.DocumentElement;
        name = fileName;
        type = StringToType(root.LocalName);
      }
      catch (Exception ex)
      {
        Console.Write("\n\n  {0}\n\n", ex.Message);
      }
    }

    //----< constructor >------------------------------------
    
    public Manifest(ManifestType type)  
    {
      this.type = type;
      name = "";
      doc = new XmlDocument();
      doc.InnerXml = TypeXMLString(type);
    }

    //----< save to file with name stored in name property >----

    public void Save()
    {
      if(name == "")
      {
        Console.Write("\n\n  Can't save as Manifest has no name");
      }
      else
      {
        string path = Path.Combine(Directory.GetCurrentDirectory(), name);
        doc.Save(path);
      }
    }

    //----< save to file with fileName >----------------------
    
    public void Save(string fileName)
    {
      name = fileName;
      string path = Path.Combine(Directory.GetCurrentDirectory(), fileName);
      doc.Save(path);
    }

    //----< clear references from Manifest >------------------
    
    public void Clear()
    {
      doc.InnerXml = TypeXMLString(type);
    }

    //----< access name >-------------------------------------

    public string Name()
    {
      return name;
    }

    //----< set name to fileName >----------------------------
    
    public void Name(string fileName)
    {
      name = fileName;
    }

    //----< display the name >--------------------------------
    
    void ShowName()
    {
      Console.Write("\n  Manifest name: {0}",name);
    }

    //----< access type >-------------------------------------

    public ManifestType Type()
    {
      return type;
    }

    //----< display the type >--------------------------------
    
    public void ShowType()
    {
      Console.Write("\n  type is {0}", TypeToString(type));
    }

    //----< show Manifest as XML string >---------------------
    
    public void ShowXML()
    {
      Console.Write("\n  {0}",doc.OuterXml);
    }

    //----< map ManifestType to its child section name >-----
    
    private string CollectionString(ManifestType type)
    {
      switch (type)
      {
        case ManifestType.source:
          return "srcs";
        case ManifestType.document:
          return "docs";
        case ManifestType.module:
          return "mods";
        case ManifestType.program:
          return "prgs";
        case ManifestType.mark:
          return "mark";
        default:
          return null;
      }
    }

    //----< map ManifestType to its XML element name >--------

    private string ElementString(ManifestType type)
    {
      switch (type)
      {
        case ManifestType.source:
          return "src";
        case ManifestType.document:
          return "doc";
        case ManifestType.module:
          return "mod";
        case ManifestType.program:
          return "prg";
        case ManifestType.mark:
          return "marked";
        default:
          return "error";
      }
    }

    //----< add a reference to Manifest XmlDocument doc >-----

    public void addRef(ManifestType type, string fileName)
    {
      string coll = CollectionString(type);
      string elem = ElementString(type);

      XmlNodeList refList = doc.GetElementsByTagName(coll);
      XmlElement docElem = doc.CreateElement(elem);
      refList.Item(refList.Count - 1).AppendChild(docElem);
      XmlText text = doc.CreateTextNode(fileName);
      refList.Item(refList.Count - 1).LastChild.AppendChild(text);
    }

    //----< return list of reference of specified type >------

    public ArrayList getRefs(ManifestType type)
    {
      ArrayList refList = new ArrayList();
		  string collectionStr;

      try
      {
        collectionStr = CollectionString(type);
        XmlNodeList xnl = doc.GetElementsByTagName(collectionStr);
        xnl = xnl[0].ChildNodes;
        for (int i = 0; i < xnl.Count; ++i)
          refList.Add(xnl[i].InnerText);
        return refList;
      }
      catch
      {
        Console.Write("\n\n  DOM search error in getRefs(ManifestType type)");
        return refList;
      }
    }

		//----< return list of all references>--------------------

		public ArrayList getRefs()
		{
			ArrayList refList = new ArrayList();
			XmlNodeList xnl;
			int i;
			if(type == ManifestType.system) 
			{
				xnl = doc.GetElementsByTagName("prg");
				if(xnl.Count > 0)
				{
					for (i = 0; i < xnl.Count; ++i)
						refList.Add(xnl[i].InnerText);
				}
			}
			if(type == ManifestType.program || type == ManifestType.module)
			{
				xnl = doc.GetElementsByTagName("mod");
				if(xnl.Count > 0)
				{
					for(i=0; i<xnl.Count; ++i)
						refList.Add(xnl[i].InnerText);
				}
			}
			xnl = doc.GetElementsByTagName("src");
			if(xnl.Count > 0)
			{
				for(i=0; i<xnl.Count; ++i)
					refList.Add(xnl[i].InnerText);
			}
			xnl = doc.GetElementsByTagName("doc");
			if(xnl.Count > 0)
			{
				for(i=0; i<xnl.Count; ++i)
					refList.Add(xnl[i].InnerText);
			}
			return refList;
		}
    //----< show the array of strings files >-----------------
    
    public void ShowFiles(string[] files)
    {
      foreach (string file in files)
        Console.Write("\n    {0}", file);
    }

    //----< show the list of strings files >------------------
    
    public void ShowFiles(ArrayList files)
    {
      foreach (string file in files)
        Console.Write("\n    {0}", file);
    }

    //----< define XML strings for various type of Manifests >-

    private static string ModString = "<module><RI></RI><mods></mods><srcs></srcs><docs></docs></module>";
    private static string PrgString = "<program><RI></RI><mods></mods><docs></docs></program>";
    private static string SysString = "<system><RI></RI><prgs></prgs><docs></docs></system>";

    //----< test stub >----------------------------------------

#if(TEST_MANIFEST)

    [STAThread]
    static void Main(string[] args)
    {
			Console.Write("\n  Testing Manifest Class ");
			Console.Write("\n ========================\n");

      Console.Write("\n  Creating New Module ");
      Console.Write("\n ---------------------\n");

      Manifest modF = new Manifest(Manifest.ManifestType.module);
      modF.Name("test1.1.mod.xml");
      modF.ShowXML();
      Console.WriteLine();
      modF.ShowName();
      modF.ShowType();

      modF.addRef(Manifest.ManifestType.module,"test2.1.mod.xml");
      modF.addRef(Manifest.ManifestType.source, "test.1.cs");
      modF.addRef(Manifest.ManifestType.source, "AssemblyInfo.cs");
      Console.Write("\n  Modules:");
      modF.ShowFiles(modF.getRefs(Manifest.ManifestType.module));
      Console.Write("\n  Source Code Files:");
      modF.ShowFiles(modF.getRefs(Manifest.ManifestType.source));
      modF.addRef(Manifest.ManifestType.document, "DOC_test.1.txt");
      Console.Write("\n  Documentation Files:");
      modF.ShowFiles(modF.getRefs(Manifest.ManifestType.document));
      Console.WriteLine();
      modF.ShowXML();
      modF.Save();
      Console.Write("\n\n");

      Console.Write("\n  Creating New Program ");
      Console.Write("\n ----------------------\n");

      Manifest prgF = new Manifest(Manifest.ManifestType.program);
      prgF.Clear();
      prgF.Save("test.1.prg.xml");

      prgF.ShowName();
      prgF.ShowType();
      prgF.addRef(Manifest.ManifestType.module, "test1.1.mod.xml");
      prgF.addRef(Manifest.ManifestType.module, "test2.1.mod.xml");
      prgF.addRef(Manifest.ManifestType.module, "test3.1.mod.xml");
      prgF.addRef(Manifest.ManifestType.document, "DOC_test2.1.txt");
      Console.Write("\n  Modules:");
      prgF.ShowFiles(prgF.getRefs(Manifest.ManifestType.module));
      Console.Write("\n  Documentation Files:");
      prgF.ShowFiles(prgF.getRefs(Manifest.ManifestType.document));
      Console.WriteLine();
      prgF.ShowXML();
      prgF.Save("test.1.prg.xml");
      Console.Write("\n\n");

      Console.Write("\n  Wrapping Existing Program ");
      Console.Write("\n ---------------------------\n");

      Manifest prgF2 = new Manifest("test.1.prg.xml");
      prgF2.Save("test3.1.prg.xml");
      prgF2.ShowName();
      prgF2.ShowType();
      Console.Write("\n  All Files:");
      prgF2.ShowFiles(prgF2.getRefs());
      Console.WriteLine();
      prgF2.ShowXML();
      Console.Write("\n\n");

      Console.Write("\n  Wrapping Existing Module ");
      Console.Write("\n --------------------------\n");

      Manifest modF2 = new Manifest("test1.1.mod.xml");
      modF2.addRef(Manifest.ManifestType.source, "scanner.2.cs");
      modF2.addRef(Manifest.ManifestType.source, "manifest.2.cs");
      modF2.Save("test2.1.mod.xml");
      modF2.ShowName();
      modF2.ShowType();
      modF2.Save("test3.1.mod.xml");
      modF2.ShowName();
      modF2.ShowType();
      Console.Write("\n  All Files:");
      modF2.ShowFiles(modF2.getRefs());
      Console.WriteLine();
      modF2.ShowXML();
      Console.Write("\n\n");
    }
#endif

    public enum ManifestType
    { 
      error,
      mark,
      source,
      document,
      file,
      module,
      program,
      system
    }
  }
}
