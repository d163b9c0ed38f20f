/*
 * Package Operations: 
 * ------------
 * Builds a DOMDocument containing a module or program manifest which
 * may hold references to source, doc, module, and program files.  
 * Included in reference list are the file name and the file's 
 * Reference Interval.
 *
 * Required Files:
 * ---------------
 * Manifest.cs, ManifestManager.cs
 *
 * Build Commands (either one):
 * - csc Manifest.cs ManifestManager.cs
 * - devenv Scanner.sln
 */
using System;
using System.Xml;

namespace Prototypes
{
  using System.Collections;
  using System.IO;
  // lets you create empty xmldoc and ask type
  public class Manifest
  {
    /// <summary>
    /// Holds the file name given to the loading constructor or to Name(string). It stays empty for
    /// manifests built from a type, and Save() refuses to write while it is empty.
    /// </summary>
    private string name;
    /// <summary>
    /// Set from the root element's name on load, so a root of &lt;program&gt; gives program and an
    /// unknown root gives error. It chooses the skeleton that Clear restores and which tags
    /// getRefs() collects.
    /// </summary>
    private ManifestType type;

    /// <summary>
    /// Because error is listed first, default(ManifestType) is error.
    /// </summary>
    public enum ManifestType {error, source, document, file, module, program, system};
    // functions
    public static string TypeToString(ManifestType type)
    {
      // Returns the same words that StringToType accepts and that the skeleton root elements use;
      // error and any unlisted value give "error".
      switch (type)
      {
        case ManifestType.source:  return "source";
        case ManifestType.document:  return "document";
        case ManifestType.file:  return "file";
        case ManifestType.module:  return "module";
        case ManifestType.program:  return "program";
        case ManifestType.system:  return "system";
        default: return "error";
      }
    }
    public static ManifestType StringToType(string str)
    {
      // The comparison is exact and case-sensitive, so "Module" or null falls through to error.
      if (str == "source")     return ManifestType.source;
      if (str == "document")   return ManifestType.document;
      if (str == "file")       return ManifestType.file;
      if (str == "module")     return ManifestType.module;
      if (str == "program")    return ManifestType.program;
      if (str == "system")     return ManifestType.system;
      return ManifestType.error;
    }

    // ctors

    public Manifest(string fileName)
    {
      try {
        doc = new XmlDocument();
        // With no resolver, Load does not fetch external resources such as a DTD named by the
        // file.
        doc.XmlResolver = null;
        doc.Load(fileName);
        XmlElement root = doc.DocumentElement;
        name = fileName;
        // LocalName drops any namespace prefix, so a root of <x:module> still reads as module.
        type = StringToType(root.LocalName);
      }
      catch (Exception ex) {
        // Load errors are only written to the console and not rethrown, so the caller still gets a
        // Manifest object when the file could not be read.
        Console.Write("\n\n  {0}\n\n",ex.Message);
      }
    }
    
    // will accept "module", "program", or "system"
    public Manifest(ManifestType type)
    {
      this.type = type;
      name = "";
      doc = new XmlDocument();
      // Starts from the empty skeleton for the type, as given by TypeXMLString.
      doc.InnerXml = TypeXMLString(type);
    }
    // overloaded functions

    public void Save()
    {
      if (name == "")
      {
        Console.Write("\n\n  Can't save as Manifest has no name");
        return;
      }
      // A relative name is taken from the current directory; a name holding a full path is kept.
      string FullPath = Path.Combine(Directory.GetCurrentDirectory(), name);
      doc.Save(FullPath);
    }
    public void Save(string fileName)
    {
      // Path.Combine returns fileName unchanged when it is already a rooted path.
      string FullPath = Path.Combine(Directory.GetCurrentDirectory(), fileName);
      doc.Save(FullPath);
    }
    public void Clear()  // wipes out all old refs, leaving empty doc
    {
      // Replaces the whole document with a fresh skeleton, which also empties the RI element.
      doc.InnerXml = TypeXMLString(type);
    }
    public string Name()
    {
      return name;
    }
    public void Name(string fileName)
    {
      name = fileName;
    }
    private void ShowName()
    {
      Console.Write("\n  Manifest name: {0}", name);
    }
    public ManifestType Type()
    {
      return type;
    }
    public void ShowType()
    {
      Console.Write("\n  type is {0}", TypeToString(type));
    }
    public void ShowXML()
    {
      Console.Write("\n  {0}", doc.OuterXml);
    }
    private string CollectionString(ManifestType type)
    {
      switch (type)
      {
        case ManifestType.source:    return "srcs";
        case ManifestType.document:  return "docs";
        case ManifestType.module:    return "mods";
        case ManifestType.program:   return "prgs";
        default: return null;
      }
    }
    private string ElementString(ManifestType type)
    {
      switch (type)
      {
        case ManifestType.source:    return "src";
        case ManifestType.document:  return "doc";
        case ManifestType.module:    return "mod";
        case ManifestType.program:   return "prg";
        default: return null;
      }
    }
    public void addRef(ManifestType type, string fileName)
    {
      // Container tags are plural and element tags singular, so each reference sits as <src>
      // inside <srcs>.
      string CollString = CollectionString(type);
      string ElemString = ElementString(type);
      // GetElementsByTagName searches the whole document, so the new reference goes into the last
      // container carrying that tag.
      XmlNodeList nodeList = doc.GetElementsByTagName(CollString);
      XmlElement newElem = doc.CreateElement(ElemString);
      // For example, addRef(module, "a.mod.xml") on a program manifest appends
      // <mod>a.mod.xml</mod> inside <mods>.
      nodeList.Item(nodeList.Count-1).AppendChild(newElem);
      XmlText newText = doc.CreateTextNode(fileName);
      // text of the new element
      nodeList.Item(nodeList.Count-1).LastChild.AppendChild(newText);
    }
    public string[] getRefs(ManifestType type)
    {
      string CollString = CollectionString(type);
      XmlNodeList nodeList = doc.GetElementsByTagName(CollString);
      // Only the first matching container is read, and each child's InnerText becomes one entry of
      // the array.
      nodeList = nodeList[0].ChildNodes;
      string[] list = new string[nodeList.Count];
      for(int i=0; i<nodeList.Count; i++)
        list[i] = nodeList[i].InnerText;
      return list;
    }
    /// <summary>
    /// Collects references in a fixed order: prg entries for a system manifest, mod entries for a
    /// program manifest, then all src and all doc entries. A program manifest holding one mod and
    /// one doc gives [mod, doc]. mod entries of a module manifest are not included.
    /// </summary>
    public ArrayList getRefs()
    {
      ArrayList list = new ArrayList();
      XmlNodeList nodeList;
      if (type == ManifestType.system)
      {
        nodeList = doc.GetElementsByTagName("prg");
        if (nodeList.Count > 0)
        {
          for (int i=0; i<nodeList.Count; i++)
            list.Add(nodeList[i].InnerText);
        }
      }
      if (type == ManifestType.program)
      {
        nodeList = doc.GetElementsByTagName("mod");
        if (nodeList.Count > 0)
        {
          for (int i=0; i<nodeList.Count; i++)
            list.Add(nodeList[i].InnerText);
        }
      }
      // src and doc elements are gathered for every type, from anywhere in the document.
      nodeList = doc.GetElementsByTagName("src");
      if (nodeList.Count > 0)
      {
        for (int i=0; i<nodeList.Count; i++)
          list.Add(nodeList[i].InnerText);
      }
      nodeList = doc.GetElementsByTagName("doc");
      if (nodeList.Count > 0)
      {
        for (int i=0; i<nodeList.Count; i++)
          list.Add(nodeList[i].InnerText);
      }
      return list;
    }
    // ShowFiles operates on string or ArrayList

    public void ShowFiles(string[] files)
    {
      foreach(string file in files)
        Console.Write("\n    {0}", file);
    }
    public void ShowFiles(ArrayList files)
    {
      foreach(string file in files)
        Console.Write("\n    {0}", file);
    }
    // private function

    // Create manifests of all types.  ModString shown here:
    // <module>
    //   <RI></RI>
    //   <mods></mods>
    //   <srcs></srcs>
    //   <docs></docs>
    // </module>
    static string ModString = "<module><RI></RI><mods></mods><srcs></srcs><docs></docs></module>";
    /// <summary>
    /// The program skeleton has no srcs container, and the system skeleton has prgs in place of
    /// mods.
    /// </summary>
    static string PrgString = "<program><RI></RI><mods></mods><docs></docs></program>";
    static string SysString = "<system><RI></RI><prgs></prgs><docs></docs></system>";

    /// <summary>
    /// Only module, program and system have skeletons; any other type yields the text "error".
    /// </summary>
    private string TypeXMLString(ManifestType type)
    {
      if (type == ManifestType.module)  return ModString;
      if (type == ManifestType.program) return PrgString;
      if (type == ManifestType.system)  return SysString;
      else return "error";
    }
    /// <summary>
    /// Both constructors assign this before any other member reads it.
    /// </summary>
    XmlDocument doc = null;
  }
}
