// Stand-in for Unity's engine services: the log, the application and screen the host sets,
// typed input, PlayerPrefs kept in a file, JsonUtility, assets (sprites, textures with PNG bytes,
// fonts, text), screenshots and WWW downloads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception e)
        {
            Console.WriteLine("Exception: " + e);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Here this is a temp-folder path that the host may overwrite, while Unity's is a
        /// read-only property chosen per platform.
        /// </summary>
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
        public static bool s_bQuitRequested;

        public static void OpenURL(string strUrl)
        {
            // The URL is only printed and nothing is opened, unlike Unity, which hands it to the
            // platform.
            Console.WriteLine("[open url] " + strUrl);
        }

        public static void Quit()
        {
            // Only a flag for the host is set, while Unity ends the player.
            Console.WriteLine("[quit]");
            s_bQuitRequested = true;
        }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool multiTouchEnabled;
        public static List<KeyCode> s_keysUp = new List<KeyCode>();

        public static bool GetKeyUp(KeyCode key)
        {
            return s_keysUp.Contains(key);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                }
                return s_values;
            }
        }

        static void Set(string strKey, string strValue)
        {
            Values[strKey] = strValue;
            Directory.CreateDirectory(Application.persistentDataPath);
            // Every set writes the whole file at once, while Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(s_values, Formatting.Indented));
        }

        public static void SetInt(string strKey, int nValue)
        {
            Set(strKey, nValue.ToString());
        }

        public static int GetInt(string strKey, int nDefault = 0)
        {
            string strValue;
            int nValue;
            return Values.TryGetValue(strKey, out strValue) && int.TryParse(strValue, out nValue) ? nValue : nDefault;
        }

        public static void SetString(string strKey, string strValue)
        {
            Set(strKey, strValue);
        }

        public static string GetString(string strKey, string strDefault = "")
        {
            string strValue;
            return Values.TryGetValue(strKey, out strValue) ? strValue : strDefault;
        }

    }

    public static class JsonUtility
    {
        class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type type = objectType; type != null && type != typeof(object) && type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (Object.IsSerialized(field))
                        {
                            members.Add(field);
                        }
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (contract.DefaultCreator == null)
                {
                    contract.DefaultCreator = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(objectType);
                }
                return contract;
            }
        }

        public static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, s_settings);
        }

        public static T FromJson<T>(string strJson)
        {
            return JsonConvert.DeserializeObject<T>(strJson, s_settings);
        }

        public static void FromJsonOverwrite(string strJson, object target)
        {
            JsonConvert.PopulateObject(strJson, target, s_settings);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.name = texture == null ? "sprite" : texture.name;
            return sprite;
        }
    }

    public enum TextureFormat
    {
        RGB24,
        RGBA32
    }

    public enum FilterMode
    {
        Point,
        Bilinear
    }

    public class Texture2D : Object
    {
        public int width;
        public int height;
        public FilterMode filterMode;
        byte[] m_bytes;

        public Texture2D(int nWidth, int nHeight, TextureFormat format = TextureFormat.RGBA32, bool bMipChain = false)
        {
            // The format and mip chain are ignored and no pixels are kept, so EncodeToPNG then
            // gives a black image of this size.
            width = nWidth;
            height = nHeight;
        }

        public bool LoadImage(byte[] data)
        {
            // Only data with the PNG signature letters is accepted, and the width and height are
            // read big-endian from the IHDR header at bytes 16 to 23; Unity also decodes JPG.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
            {
                return false;
            }
            m_bytes = data;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }

        public byte[] EncodeToPNG()
        {
            // Loaded bytes come back unchanged, otherwise a black PNG, while Unity encodes the
            // texture's current pixels.
            return m_bytes ?? BlankPng(width, height);
        }

        /// <summary>
        /// A PNG of the given size whose pixels are all black (no renderer draws here).
        /// </summary>
        public static byte[] BlankPng(int nWidth, int nHeight)
        {
            MemoryStream raw = new MemoryStream();
            for (int y = 0; y < nHeight; y++)
            {
                raw.WriteByte(0);
                raw.Write(new byte[nWidth * 3], 0, nWidth * 3);
            }
            MemoryStream compressed = new MemoryStream();
            using (System.IO.Compression.ZLibStream zlib = new System.IO.Compression.ZLibStream(compressed, System.IO.Compression.CompressionLevel.Optimal, true))
            {
                raw.Position = 0;
                raw.CopyTo(zlib);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteInt(header, 0, nWidth);
            WriteInt(header, 4, nHeight);
            header[8] = 8;
            header[9] = 2;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(byte[] buffer, int nOffset, int nValue)
        {
            buffer[nOffset] = (byte)(nValue >> 24);
            buffer[nOffset + 1] = (byte)(nValue >> 16);
            buffer[nOffset + 2] = (byte)(nValue >> 8);
            buffer[nOffset + 3] = (byte)nValue;
        }

        static void WriteChunk(Stream stream, string strType, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            WriteInt(chunk, 0, data.Length);
            for (int i = 0; i < 4; i++)
            {
                chunk[4 + i] = (byte)strType[i];
            }
            Array.Copy(data, 0, chunk, 8, data.Length);
            uint nCrc = 0xffffffff;
            for (int i = 4; i < data.Length + 8; i++)
            {
                nCrc ^= chunk[i];
                for (int k = 0; k < 8; k++)
                {
                    nCrc = (nCrc & 1) != 0 ? 0xedb88320 ^ (nCrc >> 1) : nCrc >> 1;
                }
            }
            WriteInt(chunk, data.Length + 8, (int)~nCrc);
            stream.Write(chunk, 0, chunk.Length);
        }
    }

    public class Font : Object
    {
    }

    public class TextAsset : Object
    {
        public string text;

        public TextAsset(string strText)
        {
            text = strText;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// The body is empty, so nothing is freed, while Unity unloads the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object asset)
        {
        }
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string strFileName)
        {
            string strPath = Path.IsPathRooted(strFileName) ? strFileName : Path.Combine(Application.persistentDataPath, strFileName);
            Directory.CreateDirectory(Path.GetDirectoryName(strPath));
            // The file is a black PNG at an eighth of the screen size (135 by 240 for 1080 by
            // 1920), while Unity saves the rendered frame at full resolution.
            File.WriteAllBytes(strPath, Texture2D.BlankPng(Screen.width / 8, Screen.height / 8));
            Console.WriteLine("[screenshot] " + strPath);
        }
    }

    public class WWW : CustomYieldInstruction
    {
        static readonly System.Net.Http.HttpClient s_client = new System.Net.Http.HttpClient();
        System.Threading.Tasks.Task<byte[]> m_download;

        public WWW(string strUrl)
        {
            url = strUrl;
            if (strUrl.StartsWith("file://"))
            {
                m_download = System.Threading.Tasks.Task.Run(() => File.ReadAllBytes(new Uri(strUrl).LocalPath));
            }
            else
            {
                m_download = s_client.GetByteArrayAsync(strUrl);
            }
        }

        public string url;
        public bool isDone { get { return m_download.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { return !isDone ? null : (m_download.IsFaulted ? m_download.Exception.InnerException.Message : null); } }
        public byte[] bytes { get { return isDone && !m_download.IsFaulted ? m_download.Result : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            texture.LoadImage(bytes);
        }
    }
}
