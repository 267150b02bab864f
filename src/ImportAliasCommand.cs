using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.DocObjects;
namespace ImportAlias
{
  /// <summary>
  /// Command registered by the plug-in. Running it does nothing and always reports success.
  /// </summary>
  public class ImportAliasCommand : Command
  {
    public ImportAliasCommand()
    {
      // Rhino only creates one instance of each command class defined in a
      // plug-in, so it is safe to store a refence in a static property.
      Instance = this;
    }

    ///<summary>The only instance of this command.</summary>
    public static ImportAliasCommand Instance
    {
      get; private set;
    }

    ///<returns>The command name as it appears on the Rhino command line.</returns>
    public override string EnglishName
    {
      get { return "ImportAliasCommand"; }
    }

    /// <summary>
    /// Has no effect on the document; the import work lives in the plug-in's ReadFile.
    /// </summary>
    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      return Result.Success;
    }
  }
}
