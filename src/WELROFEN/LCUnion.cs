using System.Runtime.InteropServices;

namespace WELROFEN
{
  /// <summary>
  /// Two floats that share their bytes with two uints, so LCFloat can mask a float bit by bit.
  /// </summary>
  [System.Serializable]
  [StructLayout(LayoutKind.Explicit)]
  public struct LCUnion
  {
    [FieldOffset(0)] public float unionFloat;
    [FieldOffset(0)] public uint unionUInt;
    [FieldOffset(4)] public float unionFloat2;
    [FieldOffset(4)] public uint unionUInt2;
  }
}
