// Replaces the server's art: blank placeholder PNGs of any size, and QR codes (QRCoder) for panorama and store links.
using System.IO.Compression;
using QRCoder;

static class Png
{
	static readonly Dictionary<(int, int), byte[]> _blank = new();
	static readonly uint[] _crc = Enumerable.Range(0, 256).Select(n => { uint c = (uint)n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; return c; }).ToArray();

	public static byte[] Qr(string text)
	{
		var m = new QRCodeGenerator().CreateQrCode(text, QRCodeGenerator.ECCLevel.M).ModuleMatrix;
		return Encode(m.Count * 8, m.Count * 8, (x, y) => m[y / 8][x / 8] ? (byte)0 : (byte)255);
	}

	public static byte[] Blank(int w, int h)
	{
		lock (_blank) return _blank.TryGetValue((w, h), out var png) ? png : _blank[(w, h)] = Encode(w, h, (x, y) => 0xE0);
	}

	static byte[] Encode(int w, int h, Func<int, int, byte> grey)
	{
		var raw = new byte[(w * 3 + 1) * h];
		for (int y = 0; y < h; y++) for (int x = 0; x < w * 3; x++) raw[y * (w * 3 + 1) + 1 + x] = grey(x / 3, y);
		var z = new MemoryStream();
		using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw);
		var ms = new MemoryStream();
		ms.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
		var hdr = new byte[13];
		BE(hdr, 0, (uint)w); BE(hdr, 4, (uint)h); hdr[8] = 8; hdr[9] = 2;
		Chunk(ms, "IHDR", hdr); Chunk(ms, "IDAT", z.ToArray()); Chunk(ms, "IEND", Array.Empty<byte>());
		return ms.ToArray();
	}

	static void BE(byte[] b, int i, uint v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }

	static void Chunk(Stream s, string type, byte[] data)
	{
		var b = new byte[data.Length + 12];
		BE(b, 0, (uint)data.Length);
		for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
		data.CopyTo(b, 8);
		uint crc = 0xFFFFFFFF;
		for (int i = 4; i < data.Length + 8; i++) crc = _crc[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
		BE(b, data.Length + 8, crc ^ 0xFFFFFFFF);
		s.Write(b);
	}
}
