// Stand-in for Rhino, the CAD program that hosts the plug-in: the members that src/ calls, and Program,
// which does Rhino's part: `RhinoCommon.exe PLUGIN.rhp FILE...` reads each .3dm FILE itself, opens the first
// FILE through the plug-in, imports the others, runs its commands and prints the document.
// A .3dm file here is text, an item a line: `layer NAME`, or `brep FACES EDGE...`, where FACES has a
// letter a face (c closed, o open, x broken) and each EDGE lists the turns in degrees at its inner points.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.FileIO;
using Rhino.Geometry;
using Rhino.PlugIns;

namespace Rhino
{
  public static class Program
  {
    public static void Main(string[] args)
    {
      var doc = RhinoDoc.ActiveDoc = new RhinoDoc();
      Type[] types = Assembly.LoadFrom(args[0]).GetTypes();
      var plugIn = (FileImportPlugIn)Activator.CreateInstance(types.First(t => t.IsSubclassOf(typeof(FileImportPlugIn))));
      var commands = types.Where(t => t.IsSubclassOf(typeof(Command))).Select(t => (Command)Activator.CreateInstance(t)).ToList();
      for (int i = 1; i < args.Length; i++)
        Console.WriteLine(args[i] + ": " + (args[i].EndsWith(".3dm") ? RhinoDoc.ReadFile(args[i], null)
          : plugIn.Read(args[i], doc, new FileReadOptions { OpenMode = i == 1 })));
      foreach (var command in commands)
        Console.WriteLine(command.EnglishName + ": " + command.Run(doc));
      Console.WriteLine("layers: " + string.Join(" ", doc.Layers));
      foreach (var obj in doc.Objects)
        Console.WriteLine("brep " + obj.Geometry.Faces.Letters + " " + obj.Geometry.Edges.Turns.Count);
    }
  }

  public static class RhinoApp
  {
    public static void Write(string message)
    {
      Console.Write(message);
    }

    public static void WriteLine(string message)
    {
      Console.WriteLine(message);
    }

    public static void Wait()
    {
    }
  }

  public static class RhinoMath
  {
    public static double ToRadians(double degrees)
    {
      return degrees * Math.PI / 180;
    }
  }

  public class RhinoDoc
  {
    public static RhinoDoc ActiveDoc { get; set; }
    public LayerTable Layers { get; } = new LayerTable { "Default" };
    public ObjectTable Objects { get; } = new ObjectTable();
    public ViewTable Views { get; } = new ViewTable();

    public static bool ReadFile(string path, FileReadOptions options)
    {
      foreach (string line in File.ReadAllLines(path))
      {
        string[] words = line.Split(' ');
        if (words[0] == "layer")
          ActiveDoc.Layers.Add(line.Substring(6));
        else if (words[0] == "brep")
          ActiveDoc.Objects.Add(new BrepObject { Geometry = new Brep(words[1], words.Skip(2).Select(e => e.Split(',').Select(int.Parse).ToArray())) });
      }
      return true;
    }
  }
}

namespace Rhino.Commands
{
  public enum Result { Success }
  public enum RunMode { Interactive }

  public abstract class Command
  {
    public abstract string EnglishName { get; }
    protected abstract Result RunCommand(RhinoDoc doc, RunMode mode);

    internal Result Run(RhinoDoc doc)
    {
      return RunCommand(doc, RunMode.Interactive);
    }
  }
}

namespace Rhino.DocObjects
{
  public enum ObjectType { Brep }

  public class ObjectEnumeratorSettings
  {
    public ObjectType ObjectTypeFilter { get; set; }
  }

  public class LayerTable : List<string>
  {
    public void Delete(int index, bool quiet)
    {
      RemoveAt(index);
    }
  }

  public class ObjectTable : List<BrepObject>
  {
    public BrepObject[] GetObjectList(ObjectEnumeratorSettings settings)
    {
      return ToArray();
    }

    public void Replace(ObjRef objref, Brep brep)
    {
      objref.Object.Geometry = brep;
    }
  }

  public class ViewTable
  {
    public void Redraw()
    {
    }
  }

  public class RhinoObject
  {
    static uint next;

    public static uint NextRuntimeSerialNumber
    {
      get { return next; }
    }

    public uint RuntimeSerialNumber { get; } = next++;
  }

  public class BrepObject : RhinoObject
  {
    internal Brep Geometry;

    /// <summary>A copy of the object's brep: edits reach the document only through Replace.</summary>
    public Brep BrepGeometry
    {
      get { return new Brep(Geometry.Faces.Letters, Geometry.Edges.Turns); }
    }
  }

  public class ObjRef
  {
    internal BrepObject Object;

    public ObjRef(BrepObject obj)
    {
      Object = obj;
    }
  }
}

namespace Rhino.FileIO
{
  public class FileReadOptions
  {
    public bool OpenMode { get; set; }
  }
}

namespace Rhino.Geometry
{
  public class Brep
  {
    public Brep(string faces, IEnumerable<int[]> edges)
    {
      Faces = new BrepFaceList { Letters = faces };
      Edges = new BrepEdgeList { Turns = edges.ToList() };
    }

    public BrepFaceList Faces { get; }
    public BrepEdgeList Edges { get; }

    public bool IsSurface
    {
      get { return Faces.Letters.Length == 1; }
    }

    public bool IsValid
    {
      get { return !Faces.Letters.Contains('x'); }
    }

    public void Standardize()
    {
    }

    public void Compact()
    {
    }
  }

  public class BrepFaceList
  {
    internal string Letters;

    public void SplitClosedFaces(int count)
    {
      Letters = Letters.Replace("c", new string('o', count));
    }
  }

  public class BrepEdgeList
  {
    internal List<int[]> Turns;

    public int Count
    {
      get { return Turns.Count; }
    }

    /// <summary>Each turn sharper than the tolerance leaves the edge and adds a new edge.</summary>
    public bool SplitKinkyEdge(int edgeIndex, double kinkToleranceRadians)
    {
      int[] turns = Turns[edgeIndex];
      Turns[edgeIndex] = turns.Where(t => RhinoMath.ToRadians(t) <= kinkToleranceRadians).ToArray();
      for (int i = Turns[edgeIndex].Length; i < turns.Length; i++)
        Turns.Add(new int[0]);
      return turns.Length > Turns[edgeIndex].Length;
    }
  }
}

namespace Rhino.PlugIns
{
  public abstract class PlugIn
  {
    public string Name
    {
      get { return GetType().Assembly.GetName().Name; }
    }

    /// <summary>The file the named plug-in was loaded from (CodeBase, not a shadow copy).</summary>
    public static string PathFromName(string name)
    {
      Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == name);
      return new Uri(assembly.CodeBase).LocalPath;
    }
  }

  public abstract class FileImportPlugIn : PlugIn
  {
    protected abstract FileTypeList AddFileTypes(FileReadOptions options);
    protected abstract bool ReadFile(string filename, int index, RhinoDoc doc, FileReadOptions options);

    /// <summary>Reads the file only when its extension is among the plug-in's file types.</summary>
    internal bool Read(string filename, RhinoDoc doc, FileReadOptions options)
    {
      int index = AddFileTypes(options).Extensions.IndexOf(Path.GetExtension(filename).TrimStart('.'));
      return index >= 0 && ReadFile(filename, index, doc, options);
    }
  }

  public class FileTypeList
  {
    internal List<string> Extensions = new List<string>();

    public void AddFileType(string description, string extension)
    {
      Extensions.Add(extension);
    }
  }
}
