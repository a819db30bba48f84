// Replaces the tik4net package (not served by the NuGet registry here) for this repository: only the members its callers use.
using System.Text;

namespace tik4net.Api;

/// <summary>RouterOS API framing: a word is its encoded length then its UTF-8 bytes; a sentence ends with an empty word.</summary>
public static class ApiWordCodec
{
    public static void WriteSentence(Stream stream, IEnumerable<string> words)
    {
        using MemoryStream buffer = new MemoryStream();
        foreach (string word in words)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(word);
            WriteLength(buffer, bytes.Length);
            buffer.Write(bytes);
        }
        buffer.WriteByte(0);
        stream.Write(buffer.ToArray());
        stream.Flush();
    }

    /// <summary>Reads one sentence; null when the stream ends before it starts.</summary>
    public static List<string>? ReadSentence(Stream stream)
    {
        List<string> words = new List<string>();
        while (true)
        {
            int first = stream.ReadByte();
            if (first < 0)
            {
                if (words.Count == 0)
                {
                    return null;
                }
                throw new EndOfStreamException("Connection closed inside a sentence.");
            }
            int length = ReadLength(stream, first);
            if (length == 0)
            {
                return words;
            }
            byte[] bytes = new byte[length];
            stream.ReadExactly(bytes);
            words.Add(Encoding.UTF8.GetString(bytes));
        }
    }

    private static void WriteLength(Stream stream, int length)
    {
        if (length < 0x80)
        {
            stream.WriteByte((byte)length);
        }
        else if (length < 0x4000)
        {
            WriteBytes(stream, (uint)length | 0x8000, 2);
        }
        else if (length < 0x200000)
        {
            WriteBytes(stream, (uint)length | 0xC00000, 3);
        }
        else if (length < 0x10000000)
        {
            WriteBytes(stream, (uint)length | 0xE0000000, 4);
        }
        else
        {
            stream.WriteByte(0xF0);
            WriteBytes(stream, (uint)length, 4);
        }
    }

    private static void WriteBytes(Stream stream, uint value, int count)
    {
        for (int shift = (count - 1) * 8; shift >= 0; shift -= 8)
        {
            stream.WriteByte((byte)(value >> shift));
        }
    }

    private static int ReadLength(Stream stream, int first)
    {
        if ((first & 0x80) == 0)
        {
            return first;
        }
        if ((first & 0xC0) == 0x80)
        {
            return (int)ReadBytes(stream, (uint)(first & 0x3F), 1);
        }
        if ((first & 0xE0) == 0xC0)
        {
            return (int)ReadBytes(stream, (uint)(first & 0x1F), 2);
        }
        if ((first & 0xF0) == 0xE0)
        {
            return (int)ReadBytes(stream, (uint)(first & 0x0F), 3);
        }
        // Any first byte from 0xF0 up is taken as a four-byte length here, including the values
        // from 0xF8 up that the RouterOS API keeps for control bytes.
        return (int)ReadBytes(stream, 0, 4);
    }

    private static uint ReadBytes(Stream stream, uint value, int count)
    {
        for (int i = 0; i < count; i++)
        {
            int next = stream.ReadByte();
            if (next < 0)
            {
                throw new EndOfStreamException("Connection closed inside a word length.");
            }
            value = (value << 8) | (uint)next;
        }
        return value;
    }
}
