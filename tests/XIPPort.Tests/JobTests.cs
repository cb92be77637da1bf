/*
 * Tests that drive the main form end to end through App, each in a fresh folder and most starting
 * from a dump of the image TestImage.Save writes. They check the texts and files under OUT/, the
 * images written back, and the messages and labels the form shows, against the values TestImage
 * builds. The helpers read the dumped texts by their fixed columns: every value starts at column
 * 26, plain or after P+, and a region counts as compressed when bit 0x2000 of its o32 flags is
 * set.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace XIPPort.Tests
{
	public class JobTests
	{
		/// <summary>
		/// Matches a plain field line of WriteFields: label and colon padded to 23 columns, then
		/// eight hex digits.
		/// </summary>
		static string Line(string label, uint value)
		{
			return string.Format("   {0,-23}{1:X8}", label + ":", value);
		}

		/// <summary>
		/// Matches a position line: the label is padded to 21 so P+ and the offset end where a
		/// plain value does.
		/// </summary>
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
			// Piece 0 is the e32 part before the first o32, hence index + 1; each piece also holds
			// the COPYentry lines following its o32, which is how ulSource and ulDest are found.
			return Info(app, module).Split(new[] { "o32_rom: " }, StringSplitOptions.None)[index + 1];
		}

		static uint Field(string text, string label)
		{
			// Skipping 26 characters drops three spaces and a 23-column label, or on a position
			// line the 21-column label and P+, so ulSource written as P+00003500 gives 0x3500. The
			// colon keeps unit1 from matching unit10.
			return Convert.ToUInt32(text.Split('\n').First(l => l.Trim().StartsWith(label + ":")).Substring(26).Trim(), 16);
		}

		// The region's bytes as the module holds them, decompressed where they are stored so.
		static byte[] Region(App app, string module, int index)
		{
			byte[] stored = File.ReadAllBytes(app.Path("OUT/MODULES/" + module + "/S" + index.ToString("000")));
			// 0x10000 bounds the decompressed size.
			return (Field(O32(app, module, index), "flags") & 0x2000) != 0 ? App.Decompress(stored, 0x10000) : stored;
		}

		static byte[] Patched(int module, int region, params uint[] words)
		{
			// Words come in pairs of byte offset and value: Patched(2, 0, 0x10, 0x03A01080) puts
			// 0x03A01080 at byte 0x10 of module 2's region 0.
			byte[] data = TestImage.Data(module, region);
			for (int i = 0; i < words.Length; i += 2)
			{
				BitConverter.GetBytes(words[i + 1]).CopyTo(data, (int)words[i]);
			}
			return data;
		}

		static string Tree(App app)
		{
			// Every file under OUT with its path relative to the folder and its bytes in base64,
			// in ordinal order, so two trees compare equal only file for file and byte for byte.
			return string.Join("\n", Directory.GetFiles(app.Path("OUT"), "*", SearchOption.AllDirectories).OrderBy(p => p, StringComparer.Ordinal)
				.Select(p => p.Substring(app.Dir.Length) + " " + Convert.ToBase64String(File.ReadAllBytes(p))));
		}

		static App Dumped()
		{
			App app = new App();
			// The one file dialog is answered with the saved image.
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
			// ulCopyOffset is dumped as its offset from physfirst.
			Assert.Contains(Position("ulCopyOffset", 0xE000), romhdr);
			Assert.Contains(Position("E32Offset", 0x1500), File.ReadAllText(app.Path("OUT/MODULES/a.dll.txt")));
			for (int i = 0; i < TestImage.Names.Length; i++)
			{
				for (int r = 0; r < TestImage.Regions[i].Length / 4; r++)
				{
					Assert.Equal(TestImage.Data(i, r), Region(app, TestImage.Names[i], r));
				}
			}
			// The copy entry is attached to c.dll's region 1, the region whose realaddr is its
			// destination.
			Assert.Equal(0x3500u, Field(O32(app, "c.dll", 1), "ulSource"));
			Assert.Equal(0x8C100000u, Field(O32(app, "c.dll", 1), "ulDest"));
			// A file's stored bytes are dumped as they are.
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

			// The first dialog picks the .nb0, the second names the .bin to write.
			app.Click("button16_Click", nb0, app.Path("test.bin"));
			// Converting back writes the result next to the input with .nb0 appended.
			app.Click("button15_Click", app.Path("test.bin"));
			Assert.Equal(File.ReadAllBytes(nb0), File.ReadAllBytes(app.Path("test.bin.nb0")));

			// Dumping the .bin and then the .nb0 into the same OUT/ must give the same tree.
			app.Click("button17_Click", app.Path("test.bin"));
			string fromBin = Tree(app);
			app.Click("button1_Click", nb0);
			Assert.Equal(Tree(app), fromBin);

			// A changed data byte fails the record's checksum.
			byte[] bin = File.ReadAllBytes(app.Path("test.bin"));
			bin[0x2000]++;
			File.WriteAllBytes(app.Path("bad.bin"), bin);
			app.Click("button15_Click", app.Path("bad.bin"));
			// The message box text is recorded; it is the only message so far.
			Assert.Equal(new[] { "Ошибка контрольной суммы!" }, app.Messages);

			// A file of another format is refused at once: nothing is written, and OUT/ stays.
			File.WriteAllBytes(app.Path("text.bin"), TestImage.Text(0x1000));
			app.Click("button15_Click", app.Path("text.bin"));
			app.Click("button17_Click", app.Path("text.bin"));
			Assert.False(File.Exists(app.Path("text.bin.nb0")));
			// The tree from the .bin dump is still in place.
			Assert.Equal(fromBin, Tree(app));
			Assert.Equal(new[] { "Ошибка контрольной суммы!", "Ошибка! Файл неизвестного формата", "Ошибка! Файл неизвестного формата" }, app.Messages);
		}

		[Fact]
		public void OpenModuleFolderTellsEachCaseAndFillsTheBoxes()
		{
			App app = Dumped();

			// Each module opened shows one message, four in all, checked in order below.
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

			// The rebuilt image must match the one TestImage.Build gives, byte for byte.
			app.Click("button3_Click", app.Path("w.nb0"));
			Assert.Equal(TestImage.Build(), File.ReadAllBytes(app.Path("w.nb0")));

			app.Click("button18_Click", app.Path("w.bin"));
			app.Click("button15_Click", app.Path("w.bin"));
			// The .bin written from OUT/ converts back to the same image, and no _.nb0 is left in
			// the folder.
			Assert.Equal(TestImage.Build(), File.ReadAllBytes(app.Path("w.bin.nb0")));
			Assert.False(File.Exists(app.Path("_.nb0")));
		}

		[Fact]
		public void ReallocPPlacesAnAddedFileAndDropsADeletedModule()
		{
			App app = Dumped();
			File.WriteAllBytes(app.Path("new.txt"), TestImage.Text(0x2000));

			// new.txt is added as a file and a.dll deleted by its text; everything is reallocated
			// before the image is written and dumped anew.
			app.Click("button9_Click", app.Path("new.txt"));
			app.Click("button21_Click", app.Path("OUT/MODULES/a.dll.txt"));
			Assert.False(Directory.Exists(app.Path("OUT/MODULES/a.dll")));
			app.Click("button7_Click");
			app.Click("button3_Click", app.Path("p.nb0"));
			app.Click("button1_Click", app.Path("p.nb0"));

			// The added file is stored compressed, so its dumped bytes are decompressed before
			// comparing; readme.txt is stored as it is.
			Assert.Equal(TestImage.Text(0x2000), App.Decompress(File.ReadAllBytes(app.Path("OUT/FILES/new.txt")), 0x2000));
			Assert.Equal(TestImage.Text(0x50), File.ReadAllBytes(app.Path("OUT/FILES/readme.txt")));
			Assert.False(File.Exists(app.Path("OUT/MODULES/a.dll.txt")));
			// Index 1, a.dll, was deleted; the other modules keep their data.
			foreach (int i in new[] { 0, 2, 3 })
			{
				for (int r = 0; r < TestImage.Regions[i].Length / 4; r++)
				{
					Assert.Equal(TestImage.Data(i, r), Region(app, TestImage.Names[i], r));
				}
			}
			// The copy entry still copies its region's data.
			Assert.Equal(Field(O32(app, "c.dll", 1), "dataptr"), Field(O32(app, "c.dll", 1), "ulSource"));

			// Each physical map line must start at or after the end of the one before, so no two
			// items overlap; characters 0 to 7 hold the start and 11 to 18 the end.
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

			// Each physical line gives start, end, length and item; a gap is listed as NUL, as
			// from 0x110C to 0x1200, length 0xF4.
			string[] physical = File.ReadAllLines(app.Path("OUT/MAP_PHYSICAL.txt"));
			Assert.Equal("00000000 - 00001000 L00001000 PartHdr", physical[0]);
			Assert.Equal("0000110c - 00001200 L000000f4 NUL", physical[2]);
			Assert.Contains("00003900 - 00003930 L00000030 filedata data.bin", physical);
			Assert.Contains("0000e000 - 0000e010 L00000010 CopyEntry", physical);
			// The last gap runs from 0xF020 up to 0x10000: 0xFE0 bytes.
			Assert.EndsWith("0000f020 - 00010000 L00000fe0 NUL", physical.Last());
			string[] virtualMap = File.ReadAllLines(app.Path("OUT/MAP_VIRTUAL.txt"));
			// Eight region lines sorted by address, from 0x00011000 up to 0x8C100000.
			Assert.Equal(8, virtualMap.Length);
			Assert.Equal("00011000 - 00012000 L00001000 o32 nk.exe S000 realaddr 00011000 vsize 00001000 flags 60000020", virtualMap[0]);
			Assert.StartsWith("01e00000 - 01e01000 L00001000 o32 b.dll S001", virtualMap[1]);
			Assert.StartsWith("8c100000", virtualMap[7]);
		}

		// A 32-bit PE at image base 0x03A00000 with a section for each of the given raw bytes.
		static byte[] Pe(params byte[][] sections)
		{
			// Headers take the first 0x400 bytes and the sections' data follows in order.
			byte[] pe = new byte[0x400 + sections.Sum(s => s.Length)];
			Action<int, uint[]> w = (at, v) => TestImage.Put(pe, at, v);
			// e_lfanew at 0x3C points to the PE signature at 0x80; the file header gives machine
			// 0x14C, the section count in the high half, and an optional header of 0xE0 bytes.
			w(0x3C, new uint[] { 0x80 });
			w(0x80, new uint[] { 0x4550, 0x14C | (uint)sections.Length << 16, 0x5F5E1000, 0, 0, 0x210200E0, 0x10B });
			// From the entry point on: entry 0x1010, image base 0x03A00000, section alignment
			// 0x1000, file alignment 0x200, and an image size of one page per section plus one,
			// 0x3000 for two sections.
			w(0x98 + 16, new uint[] { 0x1010, 0, 0, 0x03A00000, 0x1000, 0x200, 4, 0, 0x00140004, 0, (uint)(sections.Length + 1) * 0x1000, 0x400, 0, 9, 0x10000 });
			// Data directories: imports at 0x2000 (0x28 bytes) and base relocations at 0x3000
			// (0x10 bytes), which the test finds in unit2 and unit10 of the e32 record.
			w(0x98 + 96, new uint[] { 0, 0, 0x2000, 0x28, 0, 0, 0, 0, 0, 0, 0x3000, 0x10 });
			for (int i = 0, data = 0x400; i < sections.Length; data += sections[i].Length, i++)
			{
				// Section headers start at 0x178, right after the optional header, 40 bytes each;
				// from byte 8 on come sizes, virtual address (i + 1) * 0x1000, raw data offset and
				// flags 0x60000020.
				w(0x178 + i * 40 + 8, new uint[] { (uint)sections[i].Length, (uint)(i + 1) * 0x1000, (uint)sections[i].Length, (uint)data, 0, 0, 0, 0x60000020 });
				sections[i].CopyTo(pe, data);
			}
			return pe;
		}

		[Fact]
		public void AddAsModuleTakesThePeHeadersAndCompressedSections()
		{
			App app = Dumped();
			byte[][] sections = { TestImage.Text(0x600), TestImage.Text(0x200) };
			File.WriteAllBytes(app.Path("x.dll"), Pe(sections));

			app.Click("button11_Click", app.Path("x.dll"));

			Assert.Equal("x.dll add as module", app["label24"].Text);
			string info = Info(app, "x.dll");
			Assert.Contains(Line("vbase", 0x03A00000), info);
			Assert.Contains(Line("vsize", 0x3000), info);
			Assert.Contains(Line("entryrva", 0x1010), info);
			Assert.Contains(Line("unit2", 0x2000), info);
			Assert.Contains(Line("unit10", 0x3000), info);
			// Region 1 sits at vbase + 0x2000, its section's virtual address.
			Assert.Equal(0x03A02000u, Field(O32(app, "x.dll", 1), "realaddr"));
			// The section's flags 0x60000020 plus 0x2000, the bit Region reads as compressed.
			Assert.Equal(0x60002020u, Field(O32(app, "x.dll", 1), "flags"));
			app.OpenModule("x.dll");
			Assert.Contains("не имеет регионов в Slot_0", app.Messages.Last());

			app.Click("button7_Click");
			app.Click("button3_Click", app.Path("x.nb0"));
			app.Click("button1_Click", app.Path("x.nb0"));
			// After reallocating, writing and dumping again, everything before the first dataptr
			// line, the e32 record and the first o32 up to it, is unchanged.
			Assert.Equal(info.Split(new[] { "dataptr" }, 0)[0], Info(app, "x.dll").Split(new[] { "dataptr" }, 0)[0]);
			for (int i = 0; i < sections.Length; i++)
			{
				Assert.Equal(sections[i], Region(app, "x.dll", i));
			}

			// A section that does not compress: its message, and nothing is added.
			byte[] noise = new byte[0x400];
			// Random bytes with a fixed seed, so the second section cannot be compressed and every
			// run behaves the same.
			new Random(1).NextBytes(noise);
			File.WriteAllBytes(app.Path("y.dll"), Pe(sections[0], noise));
			app.Click("button11_Click", app.Path("y.dll"));
			Assert.Equal("Ошибка компрессии региона. Модуль не будет добавлен", app.Messages.Last());
			Assert.False(Directory.Exists(app.Path("OUT/MODULES/y.dll")) || File.Exists(app.Path("OUT/MODULES/y.dll.txt")));
		}

		static void AssertMovedB(App app)
		{
			Assert.Equal(0x03A00000u, Field(Info(app, "b.dll"), "vbase"));
			// Regions 0 and 2 follow the new vbase while region 1 goes to the Slot_0 address typed
			// into textBox2; words in regions 0 and 1 that held old addresses are patched to new
			// ones, and region 2 is unchanged.
			Assert.Equal(new[] { 0x03A01000u, 0x01C00000u, 0x03A03000u }, Enumerable.Range(0, 3).Select(r => Field(O32(app, "b.dll", r), "realaddr")));
			Assert.Equal(Patched(2, 0, 0x10, 0x03A01080, 0x14, 0x01C00010), Region(app, "b.dll", 0));
			Assert.Equal(Patched(2, 1, 8, 0x03A01000), Region(app, "b.dll", 1));
			Assert.Equal(TestImage.Data(2, 2), Region(app, "b.dll", 2));
		}

		[Fact]
		public void ModuleRelocMovesRegionsAndFixesUpTheirAddresses()
		{
			App app = Dumped();
			app.OpenModule("b.dll");
			// textBox1 takes the new base and textBox2 the new Slot_0 address, both in hex without
			// 0x.
			app["textBox1"].Text = "3A00000";
			app["textBox2"].Text = "1C00000";

			app.Click("button8_Click");
			AssertMovedB(app);

			// The move must also survive a reallocation, a rewrite and a fresh dump.
			app.Click("button7_Click");
			app.Click("button3_Click", app.Path("m.nb0"));
			app.Click("button1_Click", app.Path("m.nb0"));
			AssertMovedB(app);
		}

		[Fact]
		public void RelocOnTopSlotsMovesAModuleToTheTopOfSlot1AndScanSeesIt()
		{
			App app = Dumped();
			// The scan shows two values in label14 and label19; after a.dll moves they change.
			app.Click("button4_Click");
			Assert.Equal(new[] { "1ffc000", "1ffd000" }, new[] { app["label14"].Text, app["label19"].Text });

			app.Click("button10_Click", app.Path("OUT/MODULES/a.dll.txt"));

			// a.dll moves to 0x03FF0000, and the two addresses in its region 0 follow it.
			Assert.Equal(0x03FF0000u, Field(Info(app, "a.dll"), "vbase"));
			Assert.Equal(Patched(1, 0, 0x10, 0x03FF1100, 0x20, 0x03FF2040), Region(app, "a.dll", 0));
			Assert.Equal(TestImage.Data(1, 1), Region(app, "a.dll", 1));
			app.Click("button4_Click");
			Assert.Equal(new[] { "1ffe000", "1ffb000" }, new[] { app["label14"].Text, app["label19"].Text });
			app.OpenModule("a.dll");
			Assert.Contains("не имеет регионов в Slot_0", app.Messages.Last());
		}

		[Fact]
		public void ReallocVMovesAModuleThatOverlapsAnEarlierOneAndSetsTheDllRange()
		{
			App app = Dumped();
			app.OpenModule("b.dll");
			app["textBox1"].Text = "3E00000";
			app.Click("button8_Click");

			// With b.dll's base set to 0x3E00000, c.dll goes to 0x03FF0000, its second region
			// stays at 0x8C100000, and the DLL range is set in the ROM header.
			app.Click("button12_Click");

			Assert.Equal(0x03E00000u, Field(Info(app, "b.dll"), "vbase"));
			Assert.Equal(0x03FF0000u, Field(Info(app, "c.dll"), "vbase"));
			Assert.Equal(new[] { 0x03FF1000u, 0x8C100000u }, Enumerable.Range(0, 2).Select(r => Field(O32(app, "c.dll", r), "realaddr")));
			string romhdr = File.ReadAllText(app.Path("OUT/ROMHDR.txt"));
			Assert.Contains(Line("dllfirst", 0x01E00000), romhdr);
			Assert.Contains(Line("dlllast", 0x03FF2000), romhdr);
		}

		[Fact]
		public void CompressThenDecompressGivesTheFileBack()
		{
			App app = new App();
			File.WriteAllBytes(app.Path("t.txt"), TestImage.Text(0x3000));
			TestImage.Save(app, "i.nb0");

			foreach (string name in new[] { "t.txt", "i.nb0" })
			{
				// Compressing writes into OUT/COMPRESSFILES and decompressing into
				// OUT/DECOMPRESSFILES, under the same name.
				app.Click("button14_Click", app.Path(name));
				app.Click("button13_Click", app.Path("OUT/COMPRESSFILES/" + name));
				Assert.Equal(File.ReadAllBytes(app.Path(name)), File.ReadAllBytes(app.Path("OUT/DECOMPRESSFILES/" + name)));
			}
			// Repetitive text compresses to under a quarter of its 0x3000 bytes.
			Assert.True(new FileInfo(app.Path("OUT/COMPRESSFILES/t.txt")).Length < 0x3000 / 4);

			// A failure leaves a module of the same name alone.
			Directory.CreateDirectory(app.Path("OUT/MODULES/t.txt"));
			Directory.CreateDirectory(app.Path("sub"));
			File.WriteAllBytes(app.Path("sub/t.txt"), Enumerable.Range(0, 256).Select(b => (byte)b).ToArray());
			// t.txt itself is not compressed, so decompressing fails; 256 different bytes give the
			// compressor no repeat to match, so compressing fails too. Both leave
			// OUT/MODULES/t.txt in place.
			app.Click("button13_Click", app.Path("t.txt"));
			app.Click("button14_Click", app.Path("sub/t.txt"));
			Assert.True(Directory.Exists(app.Path("OUT/MODULES/t.txt")));
			Assert.Equal(new[] { "Ошибка декомпрессии региона. Модуль не будет добавлен", "Ошибка компрессии региона. Модуль не будет добавлен" }, app.Messages);
		}

		[Fact]
		public void WriteZerosToEndPadsToTheTypedOrTheSourceSize()
		{
			App app = new App();
			File.WriteAllBytes(app.Path("f.bin"), TestImage.Text(1000));
			File.WriteAllBytes(app.Path("src.bin"), new byte[8000]);

			app["textBox10"].Text = "4096";
			// Padding 1000 bytes to 4096 adds 3096 zeros.
			app.Click("button5_Click", app.Path("f.bin"));
			byte[] padded = File.ReadAllBytes(app.Path("f.bin"));
			Assert.Equal(TestImage.Text(1000).Concat(new byte[3096]), padded);
			app["textBox10"].Text = "100";
			// A size below the file's length shows an error and leaves the file at 4096 bytes.
			app.Click("button5_Click", app.Path("f.bin"));
			Assert.Equal(4096, new FileInfo(app.Path("f.bin")).Length);
			((System.Windows.Forms.CheckBox)app["checkBox3"]).Checked = true;
			// With checkBox3 set, the size comes from the first file picked, 8000 bytes, which
			// then also shows in textBox10.
			app.Click("button5_Click", app.Path("src.bin"), app.Path("f.bin"));
			Assert.Equal(padded.Concat(new byte[8000 - 4096]), File.ReadAllBytes(app.Path("f.bin")));

			Assert.Equal("8000", app["textBox10"].Text);
			// One message per run; the second is the size error.
			Assert.Equal(3, app.Messages.Count);
			Assert.Contains("Ошибка! Заданный размер", app.Messages[1]);
		}

		[Fact]
		public void DeleteFileRemovesItsDataAndDescription()
		{
			App app = Dumped();

			// Deleting by the description removes both readme.txt and its description, leaving
			// only data.bin's pair.
			app.Click("button22_Click", app.Path("OUT/FILES/readme.txt.imageinfo.txt"));

			Assert.Equal(new[] { "data.bin", "data.bin.imageinfo.txt" }, Directory.GetFiles(app.Path("OUT/FILES")).Select(Path.GetFileName).OrderBy(n => n));
			Assert.Equal("readme.txt.imageinfo.txt delete OK!", app["label24"].Text);
		}
	}
}
