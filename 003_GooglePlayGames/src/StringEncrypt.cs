/*
 * Reversibly shifts the characters of a string. Encrypt prefixes the three characters of
 * VERSION_CODE and adds (i % 13) + 1 to the character at index i, so "ab" becomes "2.0bd". Decrypt
 * drops the first three characters without checking them and subtracts the same offsets.
 */
using UnityEngine;

public static class StringEncrypt
{
    enum OffsetMode
    {
        Encrypt,
        Decrypt
    }
    public const string VERSION_CODE = "2.0";

    public static string Encrypt(string data)
    {
        return Crypt(data, OffsetMode.Encrypt);
    }

    public static string Decrypt(string data)
    {
        return Crypt(data, OffsetMode.Decrypt);
    }

    private static string Crypt(string data, OffsetMode mode)
    {
        char[] chars = new char[0];
        if (mode == OffsetMode.Encrypt)
        {
            chars = new char[data.Length + 3];
            chars[0] = VERSION_CODE[0];
            chars[1] = VERSION_CODE[1];
            chars[2] = VERSION_CODE[2];
            for (int i = 0; i < data.Length; i++)
            {
                chars[i + 3] = CharOffset(data[i], (char)((i % 13) + 1), mode);
            }
        }
        else if (mode == OffsetMode.Decrypt)
        {
            // Input shorter than three characters gives a negative length and throws.
            chars = new char[data.Length - 3];
            for (int i = 0; i < data.Length - 3; i++)
            {
                chars[i] = CharOffset(data[i + 3], (char)((i % 13) + 1), mode);
            }
        }
        return new string(chars);
    }

    private static char CharOffset(char c, char offset, OffsetMode mode)
    {
        switch (mode)
        {
            case OffsetMode.Encrypt:
                // Char arithmetic wraps past U+FFFF, and the matching subtraction wraps back.
                c += offset;
                break;
            case OffsetMode.Decrypt:
                c -= offset;
                break;
        }
        return c;
    }
}
