// Stand-in for the NativeShare plug-in (the phone's share sheet), a plain stand-in written for this
// project: the share prints one line with the prefix "[share] ".
using System;

public static class NativeShare
{
  public static void ShareImage(string subject, string text, string chooser, string path)
  {
    Console.WriteLine("[share] " + OneLine(subject) + " | " + OneLine(text) + " | " + OneLine(chooser) + " | " + OneLine(path));
  }

  private static string OneLine(string s) =>
    (s ?? "").Replace("\r", "\\r").Replace("\n", "\\n");
}
