// Replacement for the Windows CE image compressor, a Windows library that cannot be had here.
// It uses a small LZ77-style format of its own, not the Windows one: "CZ", the original length
// (4 bytes), then groups of a flag byte and up to eight items, each a literal byte (flag bit 0)
// or a match (flag bit 1) of two bytes: 12 bits of distance - 1 and 4 bits of length - 3.
// step and pageSize are taken as the callers give them and not used.
using System;

namespace XIPPort
{
	static unsafe partial class Module1
	{
		/// <summary>
		/// Returns the compressed length, or -1 when it would not fit in dstLen.
		/// </summary>
		public static int CECompress(IntPtr src, uint srcLen, IntPtr dst, uint dstLen, uint step, uint pageSize)
		{
			byte* s = (byte*)src, d = (byte*)dst;
			int[] head = new int[0x10000], prev = new int[srcLen];
			uint i = 0, o = 6, flags = 0;
			int bit = 8, best, dist, n, len, p, k;

			if (srcLen == 0)
			{
				return 0;
			}
			if (dstLen < 6)
			{
				return -1;
			}
			for (k = 0; k < head.Length; k++)
			{
				head[k] = -1;
			}
			d[0] = (byte)'C';
			d[1] = (byte)'Z';
			*(uint*)(d + 2) = srcLen;
			while (i < srcLen)
			{
				if (bit == 8)
				{
					if (o >= dstLen)
					{
						return -1;
					}
					flags = o++;
					d[flags] = 0;
					bit = 0;
				}
				best = 0;
				dist = 0;
				if (i + 3 <= srcLen)
				{
					for (p = head[Hash(s + i)], n = 0; p >= 0 && i - p <= 4096 && n < 64; p = prev[p], n++)
					{
						for (len = 0; len < 18 && i + len < srcLen && s[p + len] == s[i + len]; len++)
						{
						}
						if (len > best)
						{
							best = len;
							dist = (int)i - p;
						}
					}
				}
				if (best >= 3)
				{
					if (o + 2 > dstLen)
					{
						return -1;
					}
					d[flags] |= (byte)(1 << bit);
					d[o++] = (byte)((dist - 1) >> 4);
					d[o++] = (byte)((dist - 1) << 4 | (best - 3));
				}
				else
				{
					if (o >= dstLen)
					{
						return -1;
					}
					best = 1;
					d[o++] = s[i];
				}
				bit++;
				for (; best > 0; best--, i++)
				{
					if (i + 3 <= srcLen)
					{
						prev[i] = head[Hash(s + i)];
						head[Hash(s + i)] = (int)i;
					}
				}
			}
			return (int)o;
		}

		/// <summary>
		/// Returns the decompressed length, or -1 when src is not in this format or would not fit.
		/// </summary>
		public static int CEDecompress(IntPtr src, uint srcLen, IntPtr dst, uint dstLen, uint skip, uint step, uint pageSize)
		{
			byte* s = (byte*)src, d = (byte*)dst;
			uint i = 6, o = 0, len, dist, n;
			int flags = 0, bit = 8;

			if (srcLen == 0)
			{
				return 0;
			}
			if (srcLen < 6 || s[0] != 'C' || s[1] != 'Z' || (len = *(uint*)(s + 2)) > dstLen)
			{
				return -1;
			}
			while (o < len)
			{
				if (bit == 8)
				{
					if (i >= srcLen)
					{
						return -1;
					}
					flags = s[i++];
					bit = 0;
				}
				if ((flags >> bit++ & 1) == 0)
				{
					if (i >= srcLen)
					{
						return -1;
					}
					d[o++] = s[i++];
					continue;
				}
				if (i + 2 > srcLen)
				{
					return -1;
				}
				dist = (uint)(s[i] << 4 | s[i + 1] >> 4) + 1;
				n = (uint)(s[i + 1] & 15) + 3;
				i += 2;
				if (dist > o || o + n > len)
				{
					return -1;
				}
				for (; n > 0; n--, o++)
				{
					d[o] = d[o - dist];
				}
			}
			return i == srcLen ? (int)len : -1;
		}

		static int Hash(byte* s)
		{
			return (s[0] << 8 ^ s[1] << 4 ^ s[2]) & 0xFFFF;
		}
	}
}
