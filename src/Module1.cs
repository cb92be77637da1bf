using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace XIPPort
{
	static partial class Module1
	{
		/// <summary>
		/// Reads Marshal.SizeOf(T) bytes at the current position into a new T.
		/// </summary>
		public static T ReadStruct<T>(BinaryReader br)
		{
			byte[] data = br.ReadBytes(Marshal.SizeOf(typeof(T)));
			GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
			try
			{
				return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
			}
			finally
			{
				handle.Free();
			}
		}

		/// <summary>
		/// romAddress false: offset is a file offset and the position stays after the struct.
		/// romAddress true: offset is a ROM address and the position is put back afterwards.
		/// </summary>
		public static T ReadStruct<T>(BinaryReader br, long offset, bool romAddress)
		{
			long position = br.BaseStream.Position;
			br.BaseStream.Seek(romAddress ? offset - RomLDR.G.ROMHDR.physfirst : offset, SeekOrigin.Begin);
			T t = ReadStruct<T>(br);
			if (romAddress)
			{
				br.BaseStream.Position = position;
			}
			return t;
		}

		public static string ReadString(BinaryReader br, long romAddress)
		{
			long position = br.BaseStream.Position;
			StringBuilder sb = new StringBuilder();
			br.BaseStream.Seek(romAddress - RomLDR.G.ROMHDR.physfirst, SeekOrigin.Begin);
			for (int ch = br.ReadByte(); ch != 0; ch = br.ReadByte())
			{
				sb.Append((char)ch);
			}
			br.BaseStream.Position = position;
			return sb.ToString();
		}
	}
}
