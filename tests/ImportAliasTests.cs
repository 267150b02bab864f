using System;
using System.IO;
using System.Linq;
using Xunit;

namespace ImportAlias.Tests
{
  public class ImportAliasTests
  {
    /// <summary>Runs the start on the given files and returns what it printed.</summary>
    static string Run(params string[] files)
    {
      var output = new StringWriter();
      TextWriter console = Console.Out;
      Console.SetOut(output);
      try
      {
        Rhino.Program.Main(new[] { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImportAlias.rhp") }.Concat(files).ToArray());
      }
      finally
      {
        // Restoring in finally keeps a throwing Main from leaving later tests writing into this
        // test's writer.
        Console.SetOut(console);
      }
      return output.ToString();
    }

    static string Wire(string text, string extension = ".wire")
    {
      // A fresh Guid name keeps calls apart, and the extension decides whether Main reads the file
      // itself (.3dm) or passes it to the plug-in.
      string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);
      File.WriteAllText(path, text);
      return path;
    }

    [Fact]
    public void OpensAndImportsWireFilesAndCleansTheirBreps()
    {
      string a = Wire("layer Wheels\nbrep ccoo 0,45,0 2 0\nbrep o 90\nbrep cxo 30\n");
      string b = Wire("layer Trim\nbrep oc 10,20\n");
      string m = Wire("brep cc 5\n", ".3dm");
      // Only multi-face, valid breps from wire files change: "oc 10,20" ends as "ooo 3".
      Assert.Equal(a + ": True\n" + m + ": True\n" + b + ": True\nImportAliasCommand: Success\nlayers: Wheels Trim\n"
        + "brep oooooo 5\nbrep o 1\nbrep cxo 1\nbrep cc 1\nbrep ooo 3\n", Run(a, m, b));
      Assert.False(File.Exists(Path.GetTempPath() + "altorh.3dm"));
    }

    [Fact]
    public void ReportsAFailedConversionAndReadsNothing()
    {
      string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wire");
      // A missing input prints the error before its False, and the document keeps only "Default".
      Assert.Equal("Unknown Error\n" + missing + ": False\nImportAliasCommand: Success\nlayers: Default\n", Run(missing));
    }
  }
}
