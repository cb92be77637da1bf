/*
 * Describes the records of a Windows CE ROM image as byte-packed classes that Module1.ReadStruct
 * can read straight from the image, and turns each into a text under OUT/ and back. Writing goes
 * through WriteFields, which lists public fields by reflection one per line. Reading goes through
 * ReadSections, which splits a text into title-started sections of label and value, and SetFields,
 * which parses them back. Fields that hold ROM addresses can be written as P+ offsets from
 * G.ROMHDR.physfirst and are rebuilt from it, so the right header must sit in G before any other
 * record is written or read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace XIPPort
{
	/// <summary>
	/// The records of a Windows CE ROM image and their texts under OUT.
	/// </summary>
	class RomLDR
	{
		/// <summary>
		/// Shared by every method here and by Module1.ReadStruct and ReadString: its physfirst
		/// turns ROM addresses into file offsets and P+ offsets back into addresses.
		/// </summary>
		public static class G
		{
			// The header of the image being worked on.
			public static ROMHDR ROMHDR = new ROMHDR();
		}

		/// <summary>
		/// Sequential layout with Pack = 1 leaves no padding between fields, so the marshalled size
		/// equals the bytes the record takes in the image, and ReadStruct reads exactly that many.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class PARTHDR
		{
			/// <summary>
			/// The marshaller reads these 64 bytes inline; the array is made at that length because
			/// SetFields fills its elements in place and WriteFields writes it as one run of 128
			/// hex digits.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 0x40)]
			public byte[] bReserved = new byte[0x40];
			public uint dwSignature;
			public uint dwRomHdrVA;
			public uint dwRomHdrAddress;

			public void WriteToText()
			{
				WriteText("OUT/PARTHDR.txt", "  PARTHDR:", this);
			}

			public void ReadFromText(string path)
			{
				// The text's title line opens section 0, and all its field lines belong to it.
				SetFields(this, ReadSections(path)[0]);
			}
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class ROMHDR
		{
			/// <summary>
			/// 17 uints, 2 ushorts and 3 uints: 68 + 4 + 12 = 84 bytes with Pack = 1.
			/// </summary>
			public const uint RomSize = 84;
			public uint dllfirst, dlllast, physfirst, physlast, ModulesCount, ulRAMStart, ulRAMFree, ulRAMEnd, ulCopyEntries, ulCopyOffset, ulProfileLen, ulProfileOffset, FilesCount, ulKernelFlags, ulFSRamPercent, ulDrivglobStart, ulDrivglobLen;
			public ushort usCPUType, usMiscFlags;
			public uint pExtensions, ulTrackingStart, ulTrackingLen;

			public void WriteToText()
			{
				// These three hold ROM addresses and are written as P+ offsets; with physfirst
				// 0x80000000 an ulCopyOffset of 0x8000E000 becomes P+0000E000, while a zero one
				// stays a plain 00000000.
				WriteText("OUT/ROMHDR.txt", "  ROMHDR:", this, "ulCopyOffset", "ulProfileOffset", "pExtensions");
			}

			public void ReadFromText(string path)
			{
				// P+ positions are read against this header's own physfirst.
				G.ROMHDR = this;
				SetFields(this, ReadSections(path)[0]);
			}
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class TOCentry
		{
			/// <summary>
			/// 4 + 8 + 5 * 4 = 32 bytes.
			/// </summary>
			public const uint RomSize = 32;
			public uint dwFileAttributes;
			public ulong ftTime;
			public uint nFileSize, NameOffset, E32Offset, O32Offset, ulLoadOffset;

			/// <summary>
			/// ROM address of this module's i-th o32 record, the records lying back to back 24
			/// bytes apart: i = 2 gives O32Offset + 0x30.
			/// </summary>
			public uint this[int i]
			{
				get { return O32Offset + (uint)i * o32_rom.RomSize; }
			}

			public void WriteToText(string name)
			{
				WriteText("OUT/MODULES/" + name + ".txt", "  Module name: " + name, this, "NameOffset", "E32Offset", "O32Offset");
			}

			public void ReadFromText(string path)
			{
				SetFields(this, ReadSections(path)[0]);
			}
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class FILESentry
		{
			/// <summary>
			/// 4 + 8 + 4 * 4 = 28 bytes.
			/// </summary>
			public const uint RomSize = 28;
			public uint dwFileAttributes;
			public ulong ftTime;
			public uint nRealFileSize, nCompFileSize, NameOffset, ulLoadOffset;

			/// <summary>
			/// With a reader, the stored bytes are written as OUT/FILES/name as well.
			/// </summary>
			public void WriteToText(string name, BinaryReader reader)
			{
				if (reader != null)
				{
					// The stored bytes are taken as they are, nCompFileSize of them from
					// ulLoadOffset, without decompressing.
					File.WriteAllBytes("OUT/FILES/" + name, ReadData(reader, ulLoadOffset, nCompFileSize));
				}
				// Label writes NameOffset under lpszFileName in this text; both it and
				// ulLoadOffset are written as P+ offsets.
				WriteText("OUT/FILES/" + name + ".imageinfo.txt", string.Format("  File name: {0}", name), this, "NameOffset", "ulLoadOffset");
			}

			public void ReadFromText(string path)
			{
				SetFields(this, ReadSections(path)[0]);
			}
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class e32_rom
		{
			/// <summary>
			/// The fields before unit take 36 bytes, the 18 uints of unit add 72, and subsys with
			/// pad add 4, giving 112.
			/// </summary>
			public const uint RomSize = 112;
			public ushort objcnt, imageflags;
			public uint entryrva, vbase;
			public ushort subsysmajor, subsysminor;
			public uint stackmax, vsize, sect14rva, sect14size, timestamp;
			// Pairs of rva and size: EXP, IMP, RES, EXC, SEC, FIX, DEB, IMD, MSP.
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 18)]
			public uint[] unit = new uint[18];
			public ushort subsys;
			public ushort pad;

			/// <summary>
			/// Writes OUT/MODULES/name/imageinfo.txt. With a reader, the copy entries are taken from
			/// the image and each region's stored bytes are written as S000, S001, ... too.
			/// </summary>
			public void WriteToText(string name, o32_rom[] o32s, BinaryReader reader, Dictionary<string, COPYentry> copyEntries = null)
			{
				string dir = "OUT/MODULES/" + name + "/";
				int i;
				COPYentry copy;

				Directory.CreateDirectory(dir);
				if (reader != null)
				{
					// The dictionary passed in is replaced: with a reader the copy entries come
					// only from the image, and without one the caller's dictionary supplies them.
					copyEntries = new Dictionary<string, COPYentry>();
					for (uint c = 0; c < G.ROMHDR.ulCopyEntries; c++)
					{
						// Copy entries lie 16 bytes apart from the ROM address ulCopyOffset; the
						// true flag reads each by ROM address and puts the reader back, so the
						// scan leaves its position unchanged.
						copy = Module1.ReadStruct<COPYentry>(reader, G.ROMHDR.ulCopyOffset + c * COPYentry.RomSize, true);
						for (i = 0; i < o32s.Length; i++)
						{
							// An entry belongs to the region whose realaddr is its destination and
							// is keyed by that region's file name, such as name/S001, which
							// ReadFromText rebuilds the same way.
							if (copy.ulDest == o32s[i].realaddr)
							{
								copyEntries[name + "/S" + i.ToString("000")] = copy;
							}
						}
					}
					for (i = 0; i < o32s.Length; i++)
					{
						// Each region's psize stored bytes from dataptr, exactly as the image
						// holds them.
						File.WriteAllBytes(dir + "S" + i.ToString("000"), ReadData(reader, o32s[i].dataptr, o32s[i].psize));
					}
				}

				using (TextWriter tw = File.CreateText(dir + "imageinfo.txt"))
				{
					tw.WriteLine("  e32_rom: " + name);
					WriteFields(tw, this);
					for (i = 0; i < o32s.Length; i++)
					{
						tw.WriteLine("  o32_rom: " + i);
						// dataptr is written as a P+ offset; a COPYentry section follows the o32
						// it belongs to, and ReadFromText relies on that order.
						WriteFields(tw, o32s[i], "dataptr");
						if (copyEntries.TryGetValue(name + "/S" + i.ToString("000"), out copy))
						{
							tw.WriteLine("  COPYentry:");
							// ulSource is an address in the image and is written as P+; ulDest
							// stays plain.
							WriteFields(tw, copy, "ulSource");
						}
					}
				}
			}

			/// <summary>
			/// Reads OUT/MODULES/name/imageinfo.txt into this object and returns the o32s; the copy
			/// entries found are added, keyed by the region's file (name/S001).
			/// </summary>
			public o32_rom[] ReadFromText(string name, Dictionary<string, COPYentry> copyEntries)
			{
				List<Dictionary<string, string>> sections = ReadSections("OUT/MODULES/" + name + "/imageinfo.txt");
				List<o32_rom> o32s = new List<o32_rom>();

				// Section 0 is the e32 record; each later section is an o32 or a copy entry, told
				// apart by its title line, which ReadSections keeps as a key (the title "
				// COPYentry:" gives the key COPYentry).
				SetFields(this, sections[0]);
				for (int i = 1; i < sections.Count; i++)
				{
					if (sections[i].ContainsKey("COPYentry"))
					{
						COPYentry copy = new COPYentry();
						SetFields(copy, sections[i]);
						// A copy entry goes to the o32 read just before it: for sections e32, o32
						// 0, o32 1, COPYentry the key is name/S001.
						copyEntries[name + "/S" + (o32s.Count - 1).ToString("000")] = copy;
					}
					else
					{
						o32_rom o32 = new o32_rom();
						SetFields(o32, sections[i]);
						o32s.Add(o32);
					}
				}
				return o32s.ToArray();
			}

			public string ToString(string name)
			{
				return string.Format("e32 {0} vbase {1:X8} vsize {2:X8}", name, vbase, vsize);
			}
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class o32_rom
		{
			/// <summary>
			/// Six uints: 24 bytes.
			/// </summary>
			public const uint RomSize = 24;
			public uint vsize, rva, psize, dataptr, realaddr, flags;

			// The bytes the region's data takes in the image.
			public uint DataSize
			{
				get { return psize; }
			}

			public string ToString(string name, int index)
			{
				return string.Format("o32 {0} S{1:000} realaddr {2:X8} vsize {3:X8} flags {4:X8}", name, index, realaddr, vsize, flags);
			}
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class COPYentry
		{
			public const uint RomSize = 16;
			public uint ulSource, ulDest, ulCopyLen, ulDestLen;
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class Chain_Header
		{
			public uint next_chain_info;
			public uint length_full_info;

			public uint ROMSize
			{
				get { return length_full_info; }
			}

			/// <summary>
			/// Writes the header passed in rather than this object; next_chain_info is written as
			/// P+, and each record follows under its own numbered title.
			/// </summary>
			public void WriteTextChain(Chain_Header header, info_ch[] infos)
			{
				using (TextWriter tw = File.CreateText("OUT/CHAIN_INFORMATION.txt"))
				{
					tw.WriteLine("  Chain_Header:");
					WriteFields(tw, header, "next_chain_info");
					for (int i = 0; i < infos.Length; i++)
					{
						tw.WriteLine("  info_ch: " + i);
						WriteFields(tw, infos[i]);
					}
				}
			}

			/// <summary>
			/// Reads OUT/CHAIN_INFORMATION.txt into this header and returns its records.
			/// </summary>
			public info_ch[] ReadTextChain(string path)
			{
				List<Dictionary<string, string>> sections = ReadSections(path);
				// Section 0 is the header, so there is one record for each later section.
				info_ch[] infos = new info_ch[sections.Count - 1];

				SetFields(this, sections[0]);
				for (int i = 0; i < infos.Length; i++)
				{
					infos[i] = new info_ch();
					SetFields(infos[i], sections[i + 1]);
				}
				return infos;
			}
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class info_ch
		{
			public uint pvAddr, dwMaxLength;
			public ushort usOrder, usFlags;
			public uint dwReserved;
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class Record_Data
		{
			public int recstartaddres, reclen, recchksum;
		}

		/// <summary>
		/// Seeks to the file offset romAddress - physfirst, reads, and restores the position; with
		/// physfirst 0x80000000, address 0x80003900 reads from offset 0x3900. Near the end of the
		/// stream ReadBytes returns fewer bytes than asked.
		/// </summary>
		static byte[] ReadData(BinaryReader reader, uint romAddress, uint length)
		{
			long position = reader.BaseStream.Position;
			reader.BaseStream.Seek(romAddress - G.ROMHDR.physfirst, SeekOrigin.Begin);
			byte[] data = reader.ReadBytes((int)length);
			reader.BaseStream.Position = position;
			return data;
		}

		// Add as file labels the name position lpszFileName.
		static string Label(object o, FieldInfo f)
		{
			// Shared by WriteFields and SetFields, so the label a field is written under is also
			// the key it is read back from.
			return o is FILESentry && f.Name == "NameOffset" ? "lpszFileName" : f.Name;
		}

		static void WriteText(string path, string title, object o, params string[] positions)
		{
			using (TextWriter tw = File.CreateText(path))
			{
				tw.WriteLine(title);
				WriteFields(tw, o, positions);
			}
		}

		/// <summary>
		/// One field a line; a nonzero field named in positions is written as P+ its offset from physfirst.
		/// </summary>
		static void WriteFields(TextWriter tw, object o, params string[] positions)
		{
			// Fields are written in the order reflection returns them; SetFields looks values up
			// by label, so reading does not depend on that order.
			foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				object v = f.GetValue(o);
				string label = Label(o, f) + ":";
				if (v is uint[])
				{
					uint[] unit = (uint[])v;
					for (int i = 0; i < unit.Length; i++)
					{
						// Each element gets its own line, labelled by field name and index (unit0
						// to unit17); the label is padded to 23 columns so the value starts at
						// column 26 after the three leading spaces.
						tw.WriteLine(string.Format("   {0,-23}{1:X8}", f.Name + i + ":", unit[i]));
					}
				}
				else if (v is byte[])
				{
					// The whole array as one run of hex digits, two per byte.
					tw.WriteLine(string.Format("   {0,-23}{1}", label, BitConverter.ToString((byte[])v).Replace("-", "")));
				}
				else if (Array.IndexOf(positions, f.Name) >= 0 && (uint)v != 0)
				{
					tw.WriteLine(string.Format("   {0,-21}P+{1:X8}", label, (uint)v - G.ROMHDR.physfirst));
				}
				else
				{
					// ulong fields such as ftTime take 16 hex digits; uint and ushort fields take
					// 8.
					tw.WriteLine(string.Format("   {0,-23}{1:X" + (v is ulong ? 16 : 8) + "}", label, v));
				}
			}
		}

		/// <summary>
		/// The sections of a text: each title line starts one, each line "label: value" adds to it.
		/// </summary>
		static List<Dictionary<string, string>> ReadSections(string path)
		{
			List<Dictionary<string, string>> sections = new List<Dictionary<string, string>>();
			foreach (string line in File.ReadAllLines(path))
			{
				int colon = line.IndexOf(':');
				if (colon < 0)
				{
					continue;
				}
				// Field lines start with three spaces and title lines with fewer, so each title
				// opens a new section; lines without a colon are skipped.
				if (!line.StartsWith("   "))
				{
					sections.Add(new Dictionary<string, string>());
				}
				// The key is the trimmed text before the first colon and the value the trimmed
				// rest: a title "  o32_rom: 3" is stored as key o32_rom with value 3. A repeated
				// label keeps its last value.
				sections[sections.Count - 1][line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
			}
			return sections;
		}

		static void SetFields(object o, Dictionary<string, string> d)
		{
			foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.FieldType == typeof(uint[]))
				{
					// The array from the field initializer is filled in place from keys name0,
					// name1 and on, so its length sets how many keys must be present.
					uint[] unit = (uint[])f.GetValue(o);
					for (int i = 0; i < unit.Length; i++)
					{
						unit[i] = Convert.ToUInt32(d[f.Name + i], 16);
					}
					continue;
				}
				// Every other field must have its label in the section, or the lookup throws.
				string s = d[Label(o, f)];
				if (f.FieldType == typeof(byte[]))
				{
					// Two hex digits per byte, written into the existing array.
					byte[] bytes = (byte[])f.GetValue(o);
					for (int i = 0; i < bytes.Length; i++)
					{
						bytes[i] = Convert.ToByte(s.Substring(i * 2, 2), 16);
					}
				}
				else if (s.StartsWith("P+"))
				{
					// The offset is added to the current header's physfirst: P+00003500 with
					// physfirst 0x80000000 gives 0x80003500.
					f.SetValue(o, G.ROMHDR.physfirst + Convert.ToUInt32(s.Substring(2), 16));
				}
				else
				{
					// Parsed as 64-bit hex, then converted to the field's type, so one path serves
					// ushort, uint and ulong fields; a value too large for the field throws.
					f.SetValue(o, Convert.ChangeType(Convert.ToUInt64(s, 16), f.FieldType));
				}
			}
		}
	}
}
