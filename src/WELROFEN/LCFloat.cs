/*
 * Holds a float only in scrambled form: construction draws a random non-zero key and stores the
 * value transformed through LCUnion's integer fields with bitwise NOT and XOR against that key,
 * and every read decrypts. Implicit conversions let it stand in for float. Arithmetic operators
 * decrypt both sides, compute in float and wrap the result in a new LCFloat.
 */
using UnityEngine;

using WELROFEN;



namespace WELROFEN
{
  [System.Serializable]
  public struct LCFloat
  {
    #region Declarations

    LCUnion securityKey;
    LCUnion securityValue;

    #endregion


    #region Constructors

    public LCFloat(float normalValue)
    {
      securityKey = new LCUnion();
      securityValue = new LCUnion();

      // Retries until the key's unionFloat is non-zero, because a zero there is how
      // IsGeneraSecurityKey recognises a default, keyless struct.
      while(securityKey.unionFloat == 0f)
      {
        securityKey.unionFloat  = Random.value;
        securityKey.unionFloat2 = Random.value;
      }

      securityValue.unionFloat = Encrypt(normalValue, securityKey);
    }

    #endregion


    #region Genera Security Key

    private void GeneraSecurityKey()
    {
      while(securityKey.unionFloat == 0f)
      {
        securityKey.unionFloat  = Random.value;
        securityKey.unionFloat2 = Random.value;
      }
    }

    private bool IsGeneraSecurityKey()
    {
      return !(securityKey.unionFloat == 0f);
    }

    #endregion


    #region Closures

    private static float Encrypt(float normalValue, LCUnion securityKey)
    {
      LCUnion EncryptValue = new LCUnion();
      EncryptValue.unionFloat = normalValue;
      // Decrypt undoes these steps: ~w ^ k gives back v from w = ~(v ^ k), and ~(w2 ^ k2) gives
      // back v2 from w2 = ~v2 ^ k2.
      EncryptValue.unionUInt = ~(EncryptValue.unionUInt ^ securityKey.unionUInt);
      EncryptValue.unionUInt2 = ~EncryptValue.unionUInt2 ^ securityKey.unionUInt2;

      return EncryptValue.unionFloat;
    }

    private static float Decrypt(float encryptValue, LCUnion securityKey)
    {
      LCUnion DecryptValue = new LCUnion();
      DecryptValue.unionFloat = encryptValue;
      DecryptValue.unionUInt = ~DecryptValue.unionUInt ^ securityKey.unionUInt;
      DecryptValue.unionUInt2 = ~(DecryptValue.unionUInt2 ^ securityKey.unionUInt2);

      return DecryptValue.unionFloat;
    }

    #endregion


    #region Cast / Covers

    public override string ToString()
    {
      return ((float)this).ToString();
    }

    public override bool Equals(object obj)
    {
      if(!(obj is LCFloat))
      {
        return false;
      }

      // Equals uses float.Equals, which treats NaN as equal to NaN, while == uses float ==, under
      // which NaN is unequal to itself.
      return ((float)this).Equals((float)(LCFloat)obj);
    }

    public override int GetHashCode()
    {
      return ((float)this).GetHashCode();
    }

    public static implicit operator float(LCFloat lcValue)
    {
      // A default LCFloat, such as an unassigned field, has a zero key and reads as 0.
      if(lcValue.IsGeneraSecurityKey() == false)
      {
        lcValue.GeneraSecurityKey();
        return (float)0;
      }

      return Decrypt(lcValue.securityValue.unionFloat, lcValue.securityKey);
    }

    public static implicit operator LCFloat(float normalValue)
    {
       return new LCFloat(normalValue);
    }

    #endregion


    #region Operator Overloading

    /// <summary>
    /// Every result gets a fresh random key, so equal numbers are usually stored with different
    /// bits; comparisons always go through the decrypted floats.
    /// </summary>
    public static LCFloat operator + (LCFloat lcValueA, LCFloat lcValueB)
    {
      return new LCFloat((float)lcValueA + (float)lcValueB);
    }

    public static LCFloat operator - (LCFloat lcValueA, LCFloat lcValueB)
    {
      return new LCFloat((float)lcValueA - (float)lcValueB);
    }

    public static LCFloat operator * (LCFloat lcValueA, LCFloat lcValueB)
    {
      return new LCFloat((float)lcValueA * (float)lcValueB);
    }

    public static LCFloat operator / (LCFloat lcValueA, LCFloat lcValueB)
    {
      return new LCFloat((float)lcValueA / (float)lcValueB);
    }

    public static LCFloat operator ++ (LCFloat lcValueA)
    {
      return new LCFloat((float)lcValueA + 1f);
    }

    public static LCFloat operator -- (LCFloat lcValueA)
    {
      return new LCFloat((float)lcValueA - 1f);
    }

    public static bool operator == (LCFloat lcValueA, LCFloat lcValueB)
    {
      return ((float)lcValueA == (float)lcValueB);
    }

    public static bool operator != (LCFloat lcValueA, LCFloat lcValueB)
    {
      return ((float)lcValueA != (float)lcValueB);
    }
    #endregion
  }
}
