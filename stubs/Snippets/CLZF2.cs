// Stand-in for the CLZF2 LZF compression snippet: the same calls, handed on to DEFLATE (System.IO.Compression), not LZF format.
using System.IO;
using System.IO.Compression;

public static class CLZF2
{
    public static byte[] Compress(byte[] inputBytes)
    {
        using (var output = new MemoryStream())
        {
            using (var deflate = new DeflateStream(output, CompressionLevel.Optimal, true))
                deflate.Write(inputBytes, 0, inputBytes.Length);
            return output.ToArray();
        }
    }

    public static byte[] Decompress(byte[] inputBytes)
    {
        using (var input = new MemoryStream(inputBytes))
        using (var deflate = new DeflateStream(input, CompressionMode.Decompress))
        using (var output = new MemoryStream())
        {
            deflate.CopyTo(output);
            return output.ToArray();
        }
    }
}
