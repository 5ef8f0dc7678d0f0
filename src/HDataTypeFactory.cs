using System;

/// <summary>
/// Keys and helpers for the masked number slots (HIntSlot, HFloatSlot): values are stored XORed
/// with a fresh random key at a random ring position.
/// </summary>
public static class HDataTypeFactory
{
    private static readonly Random _random = new Random();

    public const int ValueArraySize = 4;

    /// <summary>
    /// A random start position, never negative.
    /// </summary>
    public static int RandomValueIndex
    {
        get
        {
            return _random.Next(0, ValueArraySize);
        }
    }

    public static byte ByteXORKey
    {
        get
        {
            return (byte)_random.Next(1, 256);
        }
    }

    public static int IntXORKey
    {
        get
        {
            return _random.Next(1, int.MaxValue);
        }
    }

    /// <summary>
    /// The float's bits with every byte XORed with the key.
    /// </summary>
    public static uint GetFloatEncValue(float value, byte key)
    {
        return BitConverter.SingleToUInt32Bits(value) ^ KeyMask(key);
    }

    public static float GetFloatDecValue(uint value, byte key)
    {
        return BitConverter.UInt32BitsToSingle(value ^ KeyMask(key));
    }

    private static uint KeyMask(byte key)
    {
        return (uint)(key | key << 8 | key << 16 | key << 24);
    }
}
