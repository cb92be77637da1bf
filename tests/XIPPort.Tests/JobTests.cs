using System;
using System.IO;
using System.Linq;
using Xunit;

namespace XIPPort.Tests
{
	public class JobTests
	{
		static string Line(string label, uint value)
		{
			return string.Format("   {0,-23}{1:X8}", label + ":", value);
		}

		static string Position(string label, uint offset)
		{
			return string.Format("   {0,-21}P+{1:X8}", label + ":", offset);
		}

		static string Info(App app, string module)
		{
			return File.ReadAllText(app.Path("OUT/MODULES/" + module + "/imageinfo.txt"));
		}

		static string O32(App app, string module, int index)
		{
			return Info(app, module).Split(new[] { "o32_rom: " }, StringSplitOptions.None)[index + 1];
		}

		static uint Field(string text, string label)
		{
			return Convert.ToUInt32(text.Split('\n').First(l => l.Trim().StartsWith(label + ":")).Substring(26).Trim(), 16);
		}

		// The region's bytes as the module holds them, decompressed where they are stored so.
		static byte[] Region(App app, string module, int index)
		{
			byte[] stored = File.ReadAllBytes(app.Path("OUT/MODULES/" + module + "/S" + index.ToString("000")));
			return (Field(O32(app, module, index), "flags") & 0x2000) != 0 ? App.Decompress(stored, 0x10000) : stored;
		}

		static byte[] Patched(int module, int region, params uint[] words)
		{
			byte[] data = TestImage.Data(module, region);
			for (int i = 0; i < words.Length; i += 2)
			{
				BitConverter.GetBytes(words[i + 1]).CopyTo(data, (int)words[i]);
			}
			return data;
		}

		static string Tree(App app)
		{
			return string.Join("\n", Directory.GetFiles(app.Path("OUT"), "*", SearchOption.AllDirectories).OrderBy(p => p, StringComparer.Ordinal)
				.Select(p => p.Substring(app.Dir.Length) + " " + Convert.ToBase64String(File.ReadAllBytes(p))));
		}

		static App Dumped()
		{
			App app = new App();
			app.Click("button1_Click", TestImage.Save(app, "test.nb0"));
			return app;
		}

		[Fact]
		public void DumpNb0WritesEveryItemOfTheImage()
		{
			App app = Dumped();

			Assert.Equal("dump .nb0 OK!!!", app["label2"].Text);
			Assert.Contains(Line("dwSignature", 0x43454345), File.ReadAllText(app.Path("OUT/PARTHDR.txt")));
			string romhdr = File.ReadAllText(app.Path("OUT/ROMHDR.txt"));
			Assert.Contains(Line("physlast", 0x80010000), romhdr);
			Assert.Contains(Position("ulCopyOffset", 0xE000), romhdr);
			Assert.Contains(Position("E32Offset", 0x1500), File.ReadAllText(app.Path("OUT/MODULES/a.dll.txt")));
			for (int i = 0; i < TestImage.Names.Length; i++)
			{
				for (int r = 0; r < TestImage.Regions[i].Length / 4; r++)
				{
					Assert.Equal(TestImage.Data(i, r), Region(app, TestImage.Names[i], r));
				}
			}
			Assert.Equal(0x3500u, Field(O32(app, "c.dll", 1), "ulSource"));
			Assert.Equal(0x8C100000u, Field(O32(app, "c.dll", 1), "ulDest"));
			Assert.Equal(TestImage.Text(0x30), File.ReadAllBytes(app.Path("OUT/FILES/data.bin")));
			Assert.Contains(Position("lpszFileName", 0x1240), File.ReadAllText(app.Path("OUT/FILES/readme.txt.imageinfo.txt")));
			string chain = File.ReadAllText(app.Path("OUT/CHAIN_INFORMATION.txt"));
			Assert.Contains(Position("next_chain_info", 0xF000), chain);
			Assert.Contains(Line("pvAddr", 0x80200000), chain);
		}

		[Fact]
		public void Nb0ToBinAndBackGiveTheSameImageAndDumpBinTheSameOut()
		{
			App app = new App();
			string nb0 = TestImage.Save(app, "test.nb0");

			app.Click("button16_Click", nb0, app.Path("test.bin"));
			app.Click("button15_Click", app.Path("test.bin"));
			Assert.Equal(File.ReadAllBytes(nb0), File.ReadAllBytes(app.Path("test.bin.nb0")));

			app.Click("button17_Click", app.Path("test.bin"));
			string fromBin = Tree(app);
			app.Click("button1_Click", nb0);
			Assert.Equal(Tree(app), fromBin);

			// A changed data byte fails the record's checksum.
			byte[] bin = File.ReadAllBytes(app.Path("test.bin"));
			bin[0x2000]++;
			File.WriteAllBytes(app.Path("bad.bin"), bin);
			app.Click("button15_Click", app.Path("bad.bin"));
			Assert.Equal(new[] { "Ошибка контрольной суммы!" }, app.Messages);
		}

		[Fact]
		public void OpenModuleFolderTellsEachCaseAndFillsTheBoxes()
		{
			App app = Dumped();

			app.OpenModule("nk.exe");
			Assert.False(app["textBox1"].Enabled);
			app.OpenModule("a.dll");
			Assert.Equal("1f00000", app["textBox1"].Text.ToLower());
			app.OpenModule("c.dll");
			Assert.Equal("8c100000", app["textBox4"].Text.ToLower());
			Assert.False(app["textBox1"].Enabled);
			app.OpenModule("b.dll");
			Assert.Equal("3f00000", app["textBox1"].Text.ToLower());
			Assert.Equal("1e00000", app["textBox2"].Text.ToLower());
			Assert.Equal("2000", app["label13"].Text);
			Assert.Equal("4000", app["label12"].Text);
			Assert.Equal("3", app["label8"].Text);

			Assert.Equal(4, app.Messages.Count);
			Assert.Contains("не нуждается в реалокации", app.Messages[0]);
			Assert.Contains("полностью размещен в Slot_0", app.Messages[1]);
			Assert.Contains("релочится в RAM", app.Messages[2]);
			Assert.Contains("имеет 1 регион в Slot_0", app.Messages[3]);
		}

		[Fact]
		public void WriteNb0RebuildsTheImageAndWriteBinTheSameAsBin()
		{
			App app = Dumped();

			app.Click("button3_Click", app.Path("w.nb0"));
			Assert.Equal(TestImage.Build(), File.ReadAllBytes(app.Path("w.nb0")));

			app.Click("button18_Click", app.Path("w.bin"));
			app.Click("button15_Click", app.Path("w.bin"));
			Assert.Equal(TestImage.Build(), File.ReadAllBytes(app.Path("w.bin.nb0")));
			Assert.False(File.Exists(app.Path("_.nb0")));
		}

		[Fact]
		public void ReallocPPlacesAnAddedFileAndDropsADeletedModule()
		{
			App app = Dumped();
			File.WriteAllBytes(app.Path("new.txt"), TestImage.Text(0x2000));

			app.Click("button9_Click", app.Path("new.txt"));
			app.Click("button21_Click", app.Path("OUT/MODULES/a.dll.txt"));
			Assert.False(Directory.Exists(app.Path("OUT/MODULES/a.dll")));
			app.Click("button7_Click");
			app.Click("button3_Click", app.Path("p.nb0"));
			app.Click("button1_Click", app.Path("p.nb0"));

			Assert.Equal(TestImage.Text(0x2000), App.Decompress(File.ReadAllBytes(app.Path("OUT/FILES/new.txt")), 0x2000));
			Assert.Equal(TestImage.Text(0x50), File.ReadAllBytes(app.Path("OUT/FILES/readme.txt")));
			Assert.False(File.Exists(app.Path("OUT/MODULES/a.dll.txt")));
			foreach (int i in new[] { 0, 2, 3 })
			{
				for (int r = 0; r < TestImage.Regions[i].Length / 4; r++)
				{
					Assert.Equal(TestImage.Data(i, r), Region(app, TestImage.Names[i], r));
				}
			}
			// The copy entry still copies its region's data.
			Assert.Equal(Field(O32(app, "c.dll", 1), "dataptr"), Field(O32(app, "c.dll", 1), "ulSource"));

			app.Click("button2_Click");
			uint end = 0;
			foreach (string line in File.ReadAllLines(app.Path("OUT/MAP_PHYSICAL.txt")))
			{
				Assert.True(Convert.ToUInt32(line.Substring(0, 8), 16) >= end, line);
				end = Convert.ToUInt32(line.Substring(11, 8), 16);
			}
		}

		[Fact]
		public void WriteMapsListsItemsInOrderWithGapsAndRegionsByAddress()
		{
			App app = Dumped();

			app.Click("button2_Click");

			string[] physical = File.ReadAllLines(app.Path("OUT/MAP_PHYSICAL.txt"));
			Assert.Equal("00000000 - 00001000 L00001000 PartHdr", physical[0]);
			Assert.Equal("0000110c - 00001200 L000000f4 NUL", physical[2]);
			Assert.Contains("00003900 - 00003930 L00000030 filedata data.bin", physical);
			Assert.Contains("0000e000 - 0000e010 L00000010 CopyEntry", physical);
			Assert.EndsWith("0000f020 - 00010000 L00000fe0 NUL", physical.Last());
			string[] virtualMap = File.ReadAllLines(app.Path("OUT/MAP_VIRTUAL.txt"));
			Assert.Equal(8, virtualMap.Length);
			Assert.Equal("00011000 - 00012000 L00001000 o32 nk.exe S000 realaddr 00011000 vsize 00001000 flags 60000020", virtualMap[0]);
			Assert.StartsWith("01e00000 - 01e01000 L00001000 o32 b.dll S001", virtualMap[1]);
			Assert.StartsWith("8c100000", virtualMap[7]);
		}
	}
}
