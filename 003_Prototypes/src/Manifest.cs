///////////////////////////////////////////////////////////////////
// Manifest.cs - Library for generating, manipulating, and       //
//               displaying XML Manifests                        //
// Ver 1.0                                                       //
// Language:      C#                                             //
///////////////////////////////////////////////////////////////////
/* 
 *  Implementation of a mini-package management system.  
 *   - list of sources, documents, modules (files: body and declaration)
 *   - list of other modules used and RI used
 *   - displaying, generating and saving manifests
 *   
 *  Public Interface:
 *  ==================
 *  Manifest manifest = new Manifest(ManifestType.module);   // create new empty manifest
 *  
 *  Manifest manifest = new Manifest(fileName);     // parse manifest in fileName, and load type and file names
 *  -------------------------------------------------------------------------------------------------------
 *  manifest.Name();                 // return name of this manifest
 *  manifest.Name(fileName);         // set name of this manifest as fileName, used by the following
 *  
 *  manifest.Save();                  // Save as with manifest's name
 *  manifest.Save(fileName);          // Save as specified fileName
 *  
 *  manifest.addRef(ManifestType, str);   // add reference from this manifest - add str to collection
 *  manifest.getRefs(ManifestType);      // retrieve collection of str for ManifestType
 *  manifest.getRefs();                 // from a system Manifest, get a list of referenced programs
 *                                      // from a program or module Manifest, get a list of modules
 *                                      // followed by sources and documents
 *  
 *  manifest.Clear();                // clear the contents and start a new XML Manifest
 *  
 *  manifest.ShowType();             // show type of this Manifest
 *  manifest.Type();                 // return type of this Manifest
 *  manifest.TypeToString(type);     // convert manifest type to string
 *  manifest.StringToType(str);      // convert string to manifest type
 *    valid types: document, source, module, program, system
 *    Module manifests contain source and documents, and module references
 *    Program manifests contain registry information, documents, modules (DLLs)
 *    A System manifest contains registry information, documents, and programs that make up the system
 *  
 *  manifest.ShowFiles(string[] strings);          // for displaying collection from getRefs()
 *  
 *  manifest.ShowXML();              // shows XML for debugging
 *  
 *  Maintenance:
 * ==============
 * Ver 1.0:  10 Feb 2012
 * - support program and system
 */

using System;
using System.IO;
using System.Collections;
using System.Xml;

namespace Prototypes
{
  public class Manifest
  {
    /// <summary>
    /// error comes first, so it is the default value of the type field. A manifest whose load fails
    /// keeps this type.
    /// </summary>
    public enum ManifestType { error, mark, source, document, file, module, program, system };

    private string name;
    private ManifestType type;
    private string TypeXMLString(ManifestType type)
    {
      string ret;
      switch (type)
      {
        case ManifestType.module:
          ret = ModString;
          break;
        case ManifestType.program:
          ret = PrgString;
          break;
        case ManifestType.system:
          ret = SysString;
          break;
        default:
          ret = "error";
          break;
      }
      return ret;
    }
    /// <summary>
    /// These templates give each kind its empty collections. addRef can only add to a collection
    /// that one of them, or a loaded file, provides.
    /// </summary>
    static private string ModString =
      "<module><RI></RI><mods></mods><srcs></srcs><docs></docs></module>";
    static private string PrgString =
      "<program><RI></RI><mods></mods><docs></docs></program>";
    static private string SysString =
      "<system><RI></RI><prgs></prgs><docs></docs></system>";
    public static string TypeToString(ManifestType type)
    {
      switch (type)
      {
        case ManifestType.source:
          return ("source");
        case ManifestType.document:
          return ("document");
        case ManifestType.file:
          return ("file");
        case ManifestType.module:
          return ("module");
        case ManifestType.program:
          return ("program");
        case ManifestType.system:
          return ("system");
        case ManifestType.mark:
          return ("mark");
        default:
          return ("error");
      }
    }
    public static ManifestType StringToType(string str)
    {
      if (str == "source")
        return ManifestType.source;
      if (str == "document")
        return ManifestType.document;
      if (str == "file")
        return ManifestType.file;
      if (str == "module")
        return ManifestType.module;
      if (str == "program")
        return ManifestType.program;
      if (str == "system")
        return ManifestType.system;
      if (str == "mark")
        return ManifestType.mark;
      return ManifestType.error;
    }
    private XmlDocument doc = null;

    /// <summary>
    /// On any failure the message is printed and the object is still built, with name null and type
    /// error. The XmlDocument is then empty, so getRefs() returns an empty list.
    /// </summary>
    public Manifest(string fileName)
    {
      try
      {
        doc = new XmlDocument();
        // With no resolver, external resources such as DTDs referenced by the file are not
        // fetched.
        doc.XmlResolver = null;
        doc.Load(fileName);
        XmlElement root = doc.DocumentElement;
        name = fileName;
        // The root element's tag decides the type. An unknown tag maps to error.
        type = Manifest.StringToType(root.LocalName);
      }
      catch (Exception ex)
      {
        Console.Write("\n\n  {0}\n\n", ex.Message);
      }
    }
    public Manifest(ManifestType type)
    {
      this.type = type;
      name = "";
      doc = new XmlDocument();
      // For a type without a template this sets the text "error", which is not well-formed XML, so
      // XmlDocument throws.
      doc.InnerXml = TypeXMLString(type);
    }
    public void Save()        // Save with Manifest's name
    {
      if (name == "")
      {
        Console.Write("\n\n  Can't save as Manifest has no name");
        return;
      }
      // A relative name is joined to the current directory. For example, "a.xml" becomes
      // "<cwd>/a.xml", so the result depends on where the process is running. A full path is kept.
      string fullPath = Path.Combine(Directory.GetCurrentDirectory(), name);
      doc.Save(fullPath);
    }
    public void Save(string fileName)
    {
      // The name is updated before saving, so later calls to Save() reuse this file name even if
      // this save throws.
      name = fileName;    // from now on, Save Manifest with this name
      string fullPath = Path.Combine(Directory.GetCurrentDirectory(), fileName);
      doc.Save(fullPath);
    }
    public void Clear()
    {
      // Clear rebuilds the document from the template for the current type, dropping every
      // reference added or loaded.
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
    private string CollectionString(ManifestType type)  // xml tag for the list of referenced files under the given ManifestType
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
          // No template contains a "mark" collection. Adding a mark requires a loaded document
          // that has one.
          return "mark";
        default:
          return null;
      }
    }
    private string ElementString(ManifestType type)  // xml tag for the files, which is enclosed by the collection tag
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
    public void addRef(ManifestType type, string fileName)
    {
      // For types with no collection tag (file, system, error), CollectionString returns null, and
      // the lookup below cannot find a target.
      string collectionTag = CollectionString(type);
      string elementTag = ElementString(type);
      XmlNodeList list = doc.GetElementsByTagName(collectionTag);
      XmlElement child = doc.CreateElement(elementTag);
      // There must be at least one element with the collection tag. If there is none, Item(-1)
      // returns null and AppendChild throws. With several, the last one in document order receives
      // the reference.
      list.Item(list.Count - 1).AppendChild(child);
      XmlText txt = doc.CreateTextNode(fileName);
      // LastChild here is the element appended just above, so the file name becomes its text.
      list.Item(list.Count - 1).LastChild.AppendChild(txt);
    }
    public ArrayList getRefs(ManifestType type)
    // returns string array of referenced files 
    // based on ManifestType, returns list of files in the collection
    // as defined by the ManifestType 
    {
      ArrayList strs = new ArrayList();
      try
      {
        string collectionTag = CollectionString(type);
        XmlNodeList nodeList = doc.GetElementsByTagName(collectionTag);
        // Only the first matching collection is read. When there is none, nodeList[0] is null, and
        // the resulting exception is caught so an empty list comes back.
        nodeList = nodeList[0].ChildNodes;  // get the first collectionTag's child list
        for (int i = 0; i < nodeList.Count; ++i)
          strs.Add(nodeList[i].InnerText);
        return strs;
      }
      catch
      {
        Console.Write("\n\n  DOM search error in getRefs(ManifestType type)");
        return strs;
      }
    }
    /// <summary>
    /// Results are ordered as programs (system) or modules (program or module), then sources, then
    /// documents. Tags are searched across the whole document, so nested matches anywhere are
    /// included.
    /// </summary>
    public ArrayList getRefs()
    // doesn't do validation of node types so can't make any assumption about types and positions of nodes
    {
      ArrayList strs = new ArrayList();
      if (type == ManifestType.system)
      {
        XmlNodeList prgList = doc.GetElementsByTagName("prg");
        if (prgList.Count > 0)
          for (int i = 0; i < prgList.Count; ++i)
            strs.Add(prgList[i].InnerText);
      }
      if (type == ManifestType.program || type == ManifestType.module)
      {
        XmlNodeList modList = doc.GetElementsByTagName("mod");
        if (modList.Count > 0)
          for (int i = 0; i < modList.Count; ++i)
            strs.Add(modList[i].InnerText);
      }      
      // Sources and documents are collected for every type, including error, so an unrecognised
      // manifest can still yield references.
      XmlNodeList srcList = doc.GetElementsByTagName("src");
      if (srcList.Count > 0)
        for (int i = 0; i < srcList.Count; ++i)
          strs.Add(srcList[i].InnerText);
      XmlNodeList docList = doc.GetElementsByTagName("doc");
      if (docList.Count > 0)
        for (int i = 0; i < docList.Count; ++i)
          strs.Add(docList[i].InnerText);      
    
      return strs;
    }
    
    public void ShowFiles(string[] files)
    {
      foreach (string file in files)
        Console.Write("\n    {0}", file);
    }
    public void ShowFiles(ArrayList files)
    {
      foreach (string file in files)
        Console.Write("\n    {0}", file);
    }
  }  
}
