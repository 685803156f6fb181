/*
 * Reads, writes, checks and deletes files by bare name under the app's persistent data folder.
 * Load and save failures from IOException are logged through LCDebug and reported as null or false
 * instead of thrown.
 */
using System.IO;
using UnityEngine;

namespace WELROFEN
{
  /// <summary>
  /// Files by name in the device's storage, Application.persistentDataPath.
  /// </summary>
  public class LCStorage
  {
    private LCStorage(){ }

    private static string GetPath(string filename)
    {
      return Path.Combine(Application.persistentDataPath, filename);
    }

    /// <summary>
    /// The file's bytes, or null when it is absent or can't be read.
    /// </summary>
    public static byte[] LoadToBytes(string filename)
    {
      try
      {
        // An absent file gives null, the same as a failed read, so callers cannot tell the two
        // apart.
        return File.Exists(GetPath(filename)) ? File.ReadAllBytes(GetPath(filename)) : null;
      }
      catch(IOException e)
      {
        LCDebug.CoreLogError("LCStorage.LoadToBytes : " + filename + " : " + e.Message);
        return null;
      }
    }

    public static bool SaveFromBytes(byte[] bytes, string filename)
    {
      try
      {
        // CreateDirectory makes the folder when it is missing and does nothing when it exists, so
        // the first save on a fresh install still has a folder to write into.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllBytes(GetPath(filename), bytes);
        return true;
      }
      catch(IOException e)
      {
        LCDebug.CoreLogError("LCStorage.SaveFromBytes : " + filename + " : " + e.Message);
        return false;
      }
    }

    public static bool IsExist(string filename)
    {
      return File.Exists(GetPath(filename));
    }

    public static bool Remove(string filename)
    {
      if(!IsExist(filename)) return false;
      File.Delete(GetPath(filename));
      return true;
    }
  }
}
