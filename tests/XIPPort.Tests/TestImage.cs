using System;
using System.IO;
using System.Linq;
using System.Text;

namespace XIPPort.Tests
{
	/// <summary>
	/// A small .nb0 made for the tests: an exe at 0x00010000 (its region holds the extensions and
	/// the chain header), a.dll wholly in Slot 0, b.dll in slot 1 with one region in Slot 0, c.dll
	/// with a region in RAM that a copy entry fills, two files and two chain records. The dlls carry
	/// base relocation blocks; a.dll and b.dll have compressed regions.
	/// </summary>
	static class TestImage
	{
		public const uint Phys = 0x80000000;
		public static readonly string[] Names = { "nk.exe", "a.dll", "b.dll", "c.dll" };
		public static readonly uint[] Vbase = { 0x00010000, 0x01F00000, 0x03F00000, 0x03E00000 };
		static readonly uint[] Vsize = { 0x2000, 0x3000, 0x4000, 0x3000 };
		// Per module: rva, vsize, realaddr, flags of each region.
		public static readonly uint[][] Regions =
		{
			new uint[] { 0x1000, 0x1000, 0x00011000, 0x60000020 },
			new uint[] { 0x1000, 0x1000, 0x01F01000, 0x60000020, 0x2000, 0x800, 0x01F02000, 0xC0002040 },
			new uint[] { 0x1000, 0x1000, 0x03F01000, 0x60000020, 0x2000, 0x1000, 0x01E00000, 0xC0002040, 0x3000, 0x100, 0x03F03000, 0x42000040 },
			new uint[] { 0x1000, 0x1000, 0x03E01000, 0x60000020, 0x2000, 0x1000, 0x8C100000, 0xC0000040 },
		};
		// Per module: unit FIX rva and size.
		static readonly uint[][] Fix = { new uint[] { 0, 0 }, new uint[] { 0x2000, 12 }, new uint[] { 0x3000, 24 }, new uint[] { 0, 0 } };
		public static readonly string[] Files = { "readme.txt", "data.bin" };

		/// <summary>
		/// The bytes of a region as the module holds them (decompressed): text, with 32-bit words
		/// at the given offsets.
		/// </summary>
		public static byte[] Data(int module, int region)
		{
			uint[][][] words =
			{
				new[] { new uint[] { 40, Phys + 0x2040, 0x5C, Phys + 0xF000, 0x60, 0x20 } },
				new[] { new uint[] { 0x10, 0x01F01100, 0x20, 0x01F02040, 0x30, 0x01F01100 }, new uint[] { 0, 0x1000, 4, 12, 8, 0x30203010 } },
				new[] { new uint[] { 0x10, 0x03F01080, 0x14, 0x01E00010, 0x30, 0x03F01080 }, new uint[] { 8, 0x03F01000 }, new uint[] { 0, 0x1000, 4, 12, 8, 0x30143010, 12, 0x2000, 16, 12, 20, 0x3008 } },
				new[] { new uint[] { 0x10, 0x03E01010 }, new uint[] { 0, 0x11223344 } },
			};
			int[][] sizes = { new[] { 0x100 }, new[] { 0x200, 0x100 }, new[] { 0x100, 0x100, 0x20 }, new[] { 0x80, 0x40 } };
			byte[] data = Text(sizes[module][region]);
			uint[] w = words[module][region];
			for (int i = 0; i < w.Length; i += 2)
			{
				BitConverter.GetBytes(w[i + 1]).CopyTo(data, (int)w[i]);
			}
			return data;
		}

		public static byte[] Text(int length)
		{
			return Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("region data of a test image. ", length / 29 + 1))).Take(length).ToArray();
		}

		public static void Put(byte[] data, int at, params uint[] values)
		{
			for (int i = 0; i < values.Length; i++)
			{
				BitConverter.GetBytes(values[i]).CopyTo(data, at + i * 4);
			}
		}

		public static byte[] Build()
		{
			byte[] img = new byte[0x10000];
			Action<int, uint[]> w = (at, v) => Put(img, at, v);
			int name = 0x1200, data = 0x2000, i, r;

			w(0x40, new uint[] { 0x43454345, Phys + 0x1000, 0x1000 });
			w(0x1000, new uint[] { 0x00011000, 0x03F04000, Phys, Phys + 0x10000, 4, 0x8C000000, 0x8C200000, 0x8D000000, 1, Phys + 0xE000, 0, 0, 2, 0, 0, 0, 0, 0x000201C2, Phys + 0x2000, 0, 0 });
			for (i = 0; i < Names.Length; i++, name += 0x10)
			{
				int e32 = 0x1400 + i * 0x100, count = Regions[i].Length / 4;
				Encoding.ASCII.GetBytes(Names[i]).CopyTo(img, name);
				w(0x1054 + i * 32, new uint[] { 7, 0x01D00000, 0x01D00000, 0x1000, Phys + (uint)name, Phys + (uint)e32, Phys + (uint)e32 + 112, (uint)i * 0x10000 });
				uint[] unit = new uint[18];
				unit[10] = Fix[i][0];
				unit[11] = Fix[i][1];
				w(e32, new uint[] { (uint)count | 0x010E0000, 0x1000, Vbase[i], 4, 0x10000, Vsize[i], 0, 0, 0x5F000000 }.Concat(unit).Concat(new uint[] { 9 }).ToArray());
				for (r = 0; r < count; r++)
				{
					uint[] o = Regions[i].Skip(r * 4).ToArray();
					byte[] stored = (o[3] & 0x2000) != 0 ? App.Compress(Data(i, r)) : Data(i, r);
					stored.CopyTo(img, data);
					w(e32 + 112 + r * 24, new uint[] { o[1], o[0], (uint)stored.Length, Phys + (uint)data, o[2], o[3] });
					if (o[2] == 0x8C100000)
					{
						w(0xE000, new uint[] { Phys + (uint)data, o[2], (uint)stored.Length, o[1] });
					}
					data += 0x300;
				}
			}
			for (i = 0; i < Files.Length; i++, name += 0x10, data += 0x100)
			{
				Encoding.ASCII.GetBytes(Files[i]).CopyTo(img, name);
				Text(0x50 - i * 0x20).CopyTo(img, data);
				w(0x10D4 + i * 28, new uint[] { 0x20, 0x01D00000, 0x01D00000, 0x50 - (uint)i * 0x20, 0x50 - (uint)i * 0x20, Phys + (uint)name, Phys + (uint)data });
			}
			w(0xF000, new uint[] { 0x80100000, 0x10000, 0x00020001, 0, 0x80200000, 0x20000, 0x00010002, 0 });
			return img;
		}

		public static string Save(App app, string file)
		{
			File.WriteAllBytes(app.Path(file), Build());
			return app.Path(file);
		}
	}
}
