// Stand-in for Unity's UnityEngine.Texture, Texture2D, TextureFormat, Material and WWW (engine not available here):
// textures keep their pixels as 8-bit RGBA in memory (row 0 at the bottom, as the engine stores them); EncodeToPNG
// writes a real PNG and LoadImage reads one back. No renderer: ReadPixels finds a blank (black) screen.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// <summary>
	/// Only two of Unity's texture formats are here, and their numbers match Unity's.
	/// </summary>
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		byte[] data;

		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height)
			: this(width, height, TextureFormat.RGBA32, true)
		{
		}

		/// <summary>
		/// The mipmap argument is ignored and no mip levels are kept, whereas Unity builds a mip
		/// chain when it is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.format = format;
			Allocate(width, height);
		}

		void Allocate(int w, int h)
		{
			width = Math.Max(0, w);
			height = Math.Max(0, h);
			data = new byte[width * height * 4];
			if (format == TextureFormat.RGB24)
			{
				for (int i = 3; i < data.Length; i += 4)
				{
					data[i] = 255;
				}
			}
		}

		public Color GetPixel(int x, int y)
		{
			if (data.Length == 0)
			{
				return Color.clear;
			}
			// Out-of-range coordinates are always clamped to the nearest edge pixel, whereas Unity
			// handles them according to the texture's wrap mode.
			int i = (Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)) * 4;
			return new Color(data[i] / 255f, data[i + 1] / 255f, data[i + 2] / 255f, data[i + 3] / 255f);
		}

		public void SetPixel(int x, int y, Color c)
		{
			if (x < 0 || y < 0 || x >= width || y >= height)
			{
				return;
			}
			int i = (y * width + x) * 4;
			data[i] = ToByte(c.r);
			data[i + 1] = ToByte(c.g);
			data[i + 2] = ToByte(c.b);
			data[i + 3] = format == TextureFormat.RGB24 ? (byte)255 : ToByte(c.a);
		}

		static byte ToByte(float f)
		{
			return (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255f);
		}

		// Row by row from the bottom left.
		public Color[] GetPixels()
		{
			Color[] result = new Color[width * height];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = GetPixel(i % width, i / width);
			}
			return result;
		}

		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length < width * height)
			{
				throw new ArgumentException("Array size must be at least width*height");
			}
			for (int i = 0; i < width * height; i++)
			{
				SetPixel(i % width, i / width, colors[i]);
			}
		}

		// Pixels live in memory only, so there is nothing to upload.
		public void Apply()
		{
		}

		// Copies a screen area into the texture at (destX, destY); with no renderer the screen is black.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			int w = (int)source.width, h = (int)source.height;
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					SetPixel(destX + x, destY + y, Color.black);
				}
			}
		}

		public byte[] EncodeToPNG()
		{
			byte[] raw = new byte[(width * 4 + 1) * height];
			for (int row = 0; row < height; row++)
			{
				// Filter type 0 (none); the PNG's first row is the texture's top row.
				Buffer.BlockCopy(data, (height - 1 - row) * width * 4, raw, row * (width * 4 + 1) + 1, width * 4);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			WriteInt(header, 0, width);
			WriteInt(header, 4, height);
			header[8] = 8;
			header[9] = 6;
			WriteChunk(png, "IHDR", header);
			MemoryStream packed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
			{
				z.Write(raw, 0, raw.Length);
			}
			WriteChunk(png, "IDAT", packed.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		// Reads an 8-bit, non-interlaced PNG (grey, grey+alpha, RGB or RGBA; filters 0-4) and takes its size and pixels.
		public bool LoadImage(byte[] bytes)
		{
			// Data that is not a PNG, such as a JPG, returns false here, whereas Unity's LoadImage
			// also reads JPG.
			if (bytes == null || bytes.Length < 8 || bytes[0] != 137 || bytes[1] != 80 || bytes[2] != 78 || bytes[3] != 71)
			{
				return false;
			}
			int w = 0, h = 0, colorType = 0, pos = 8;
			MemoryStream idat = new MemoryStream();
			while (pos + 8 <= bytes.Length)
			{
				int length = ReadInt(bytes, pos);
				string type = System.Text.Encoding.ASCII.GetString(bytes, pos + 4, 4);
				if (length < 0 || pos + 12 + length > bytes.Length)
				{
					return false;
				}
				if (type == "IHDR")
				{
					w = ReadInt(bytes, pos + 8);
					h = ReadInt(bytes, pos + 12);
					colorType = bytes[pos + 17];
					if (bytes[pos + 16] != 8 || bytes[pos + 20] != 0 || (colorType != 0 && colorType != 2 && colorType != 4 && colorType != 6))
					{
						return false;
					}
				}
				else if (type == "IDAT")
				{
					idat.Write(bytes, pos + 8, length);
				}
				else if (type == "IEND")
				{
					break;
				}
				pos += 12 + length;
			}
			if (w <= 0 || h <= 0)
			{
				return false;
			}
			int channels = colorType == 0 ? 1 : colorType == 2 ? 3 : colorType == 4 ? 2 : 4;
			int stride = w * channels;
			byte[] raw = new byte[(stride + 1) * h];
			try
			{
				idat.Position = 0;
				using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
				{
					z.ReadExactly(raw, 0, raw.Length);
				}
			}
			catch (Exception)
			{
				return false;
			}
			byte[] prev = new byte[stride];
			byte[] line = new byte[stride];
			format = TextureFormat.RGBA32;
			Allocate(w, h);
			for (int row = 0; row < h; row++)
			{
				int filter = raw[row * (stride + 1)];
				for (int i = 0; i < stride; i++)
				{
					int a = i >= channels ? line[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
					int predictor = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? Paeth(a, b, c) : 0;
					line[i] = (byte)(raw[row * (stride + 1) + 1 + i] + predictor);
				}
				int dest = (h - 1 - row) * w * 4;
				for (int x = 0; x < w; x++, dest += 4)
				{
					int s = x * channels;
					bool grey = channels < 3;
					data[dest] = line[s];
					data[dest + 1] = grey ? line[s] : line[s + 1];
					data[dest + 2] = grey ? line[s] : line[s + 2];
					data[dest + 3] = channels == 2 ? line[s + 1] : channels == 4 ? line[s + 3] : (byte)255;
				}
				byte[] swap = prev;
				prev = line;
				line = swap;
			}
			return true;
		}

		static int Paeth(int a, int b, int c)
		{
			int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
		}

		static int ReadInt(byte[] b, int at)
		{
			return BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(at, 4));
		}

		static void WriteInt(byte[] b, int at, int value)
		{
			BinaryPrimitives.WriteInt32BigEndian(b.AsSpan(at, 4), value);
		}

		static void WriteChunk(Stream s, string type, byte[] body)
		{
			byte[] chunk = new byte[body.Length + 12];
			WriteInt(chunk, 0, body.Length);
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
			Buffer.BlockCopy(body, 0, chunk, 8, body.Length);
			WriteInt(chunk, body.Length + 8, (int)Crc32(chunk, 4, body.Length + 4));
			s.Write(chunk, 0, chunk.Length);
		}

		static uint[] crcTable;

		// CRC-32 of PNG chunks (polynomial 0xEDB88320), over the type and the data.
		static uint Crc32(byte[] b, int offset, int count)
		{
			if (crcTable == null)
			{
				uint[] table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++)
					{
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					}
					table[n] = c;
				}
				crcTable = table;
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = offset; i < offset + count; i++)
			{
				crc = crcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
			}
			return crc ^ 0xFFFFFFFFu;
		}
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);
		public int renderQueue { get; set; } = 2000;
	}

	// A download; only file:// addresses are read (there is no network here), at once.
	public class WWW : IDisposable
	{
		public WWW(string url)
		{
			this.url = url;
			bytes = new byte[0];
			if (url == null || !url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				error = "Only file:// addresses can be read here: " + url;
				return;
			}
			try
			{
				bytes = File.ReadAllBytes(url.Substring(7));
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public string url { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }

		// A new texture each time, decoded from the bytes.
		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D(2, 2);
				tex.LoadImage(bytes);
				return tex;
			}
		}

		public void Dispose()
		{
			bytes = new byte[0];
		}
	}
}
