// Stand-in for Alto3dm.exe, the outside converter from Alias wire files to .3dm files.
// `Alto3dm.exe FUNCTION INPUT OUTPUT`: function 8 with an existing INPUT copies INPUT to OUTPUT and
// exits 0, as a wire file here is already in the text .3dm format of the Rhino stand-in; anything else
// exits 1.
using System.IO;

namespace Alto3dm
{
  public static class Program
  {
    public static int Main(string[] args)
    {
      if (args.Length != 3 || args[0] != "8" || !File.Exists(args[1]))
        return 1;
      File.Copy(args[1], args[2], true);
      return 0;
    }
  }
}
