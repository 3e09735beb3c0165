/*
 * Returns the text after the first "variable=" up to any '&' or '?', trimmed, so
 * "a=1&origin=ads&b=2" gives "ads" for "origin". A missing variable fails on the index and returns
 * a single space.
 */
using System;
using UnityEngine;

public static class URLUtils
{
    public static string GetQueryValue(string data, string variable)
    {
        try
        {
            string[] value1List = data.Split(new string[] { variable + "=" }, StringSplitOptions.None);
            string[] value2List = value1List[1].Split(new char[] { '&' });
            string[] value3List = value2List[0].Split(new char[] { '?' });
            return value3List[0].Trim();
        }
        catch (Exception e)
        {
            Debug.LogError("An error has occured while parsing link " + data + " : " + e.Message);
            return " ";
        }
    }
}
