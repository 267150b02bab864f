/*
 * Adds Alias wire files as an import type to Rhino by running an external converter that writes a
 * temporary 3dm file. Rhino then reads that file into the document, and the new Brep objects get
 * edge and face cleanup. ReadFile first records the next object serial number, then runs the
 * converter through ProcessHelper. After reading the file it post-processes only objects numbered
 * from that point on, so existing geometry is left alone.
 */
using System;
using System.IO;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.FileIO;
using Rhino.Geometry;
using Rhino.PlugIns;

namespace ImportAlias
{
  public class ImportAliasPlugIn : Rhino.PlugIns.FileImportPlugIn
  {
    public ImportAliasPlugIn()
    {
      ImportAliasPlugIn.Instance = this;
    }

    ///<summary>Gets the only instance of the ImportAliasPlugIn plug-in.</summary>
    public static ImportAliasPlugIn Instance
    {
      get; private set;
    }

    protected override Rhino.PlugIns.FileTypeList AddFileTypes(Rhino.FileIO.FileReadOptions options)
    {
      Rhino.PlugIns.FileTypeList rc = new Rhino.PlugIns.FileTypeList();
      rc.AddFileType("Alias wire file (*.wire)", "wire");
      return rc;
    }

    protected override bool ReadFile(string filename, int index, RhinoDoc doc, Rhino.FileIO.FileReadOptions options)
    {
      bool success = false;
      // Objects created by this import get serial numbers at or above this value, which the check
      // in the Brep loop relies on.
      uint firstSerialNumber = RhinoObject.NextRuntimeSerialNumber;

      var path = Path.GetTempPath() + "altorh.3dm";

      // The converter must sit in the same folder as the plug-in file, because its path comes from
      // swapping the plug-in file name.
      string altoFullPath = Rhino.PlugIns.PlugIn.PathFromName(Name).Replace(Name + ".rhp", "Alto3dm.exe");
      int altoAppFunction = 8;

      // Every argument is quoted so that paths containing spaces reach the converter as single
      // arguments.
      string sArgument = "\"" + altoAppFunction + "\" \"" + filename + "\" \"" + path + "\"";

      int exitCode = ProcessHelper.RunAndWait(altoFullPath, sArgument);

      if (exitCode == 0)
      {
        success = RhinoDoc.ReadFile(path, options);

        File.Delete(path);
      }
      else
      {
        RhinoApp.Write("Unknown Error\n");
        // A nonzero exit code, including the -1 that RunAndWait returns on failure, ends the
        // import with false and leaves the document untouched.
        return success;
      }

      if(options.OpenMode)
        doc.Layers.Delete(0, true);

      ObjectEnumeratorSettings objsettings = new ObjectEnumeratorSettings();
      objsettings.ObjectTypeFilter = ObjectType.Brep;
      foreach(var obj in doc.Objects.GetObjectList(objsettings))
      {
        if((obj as BrepObject) != null && obj.RuntimeSerialNumber >= firstSerialNumber)
        {
          var brep = (obj as BrepObject).BrepGeometry;

          if(brep != null && !brep.IsSurface)
          {
            // The edge count is read once, so only edges that existed before splitting are
            // visited.
            for (int edgeId = 0, edgeCount = brep.Edges.Count; edgeId < edgeCount; edgeId++)
            {
              brep.Edges.SplitKinkyEdge(edgeId, RhinoMath.ToRadians(1.0));
            }
            brep.Standardize();
            brep.Compact();

            // Split closed faces
            brep.Faces.SplitClosedFaces(2);

            // An invalid result is dropped and the original imported object stays in the document.
            if (brep.IsValid)
            {
              var objref = new ObjRef(obj);
              doc.Objects.Replace(objref, brep);
            }
          }
        }
      }

      doc.Views.Redraw();

      return success;
    }
  }
}
