/*
 * Describes a file-dialog filter as a description plus a set of extensions, and checks whether a
 * path's extension is in that set.
 */
using Almeto.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UIInteractionService.Interfaces
{
  public struct FileFilter
  {
    public IEnumerable<string> Extensions { get; private set; }
    public string Description { get; private set; }

    public FileFilter(IEnumerable<string> extensions, string description)
      : this()
    {
      if (extensions == null)
        throw new ArgumentNullException("extensions", "Deve ser setado ao menos uma extensão de arquivo!");

      Extensions = extensions;
      Description = description;
    }

    public FileFilter(string extension, string description) : this(extension.ToIEnumerable(), description) { }

    public bool Valid(string path)
    {
      var ext = Path.GetExtension(path);

      // Path.GetExtension keeps the leading dot and == is case-sensitive, so ".txt" matches
      // "a.txt" but not "a.TXT", and "txt" matches nothing.
      return Extensions.Any(m => m == ext);
    }

    /// <summary>
    /// The description comes first so the extensions can be a params list.
    /// </summary>
    public static FileFilter Create(string description, params string[] extensions)
    {
      return new FileFilter(extensions, description);
    }
  }
}
