// Stand-in for the patcher's modified bsdiff.net BinaryPatchUtility: applies a BSDIFF40 patch as a coroutine.
using System;
using System.Collections;
using System.IO;
using ICSharpCode.SharpZipLib.BZip2;

namespace BsDiff
{
	public static class BinaryPatchUtility
	{
		public static IEnumerator Apply(Stream input, Func<Stream> openPatchStream, Stream output)
		{
			byte[] header = new byte[32];
			using (Stream p = openPatchStream())
				readAll(p, header, 32);
			if (System.Text.Encoding.ASCII.GetString(header, 0, 8) != "BSDIFF40")
				throw new InvalidOperationException("Corrupt patch: bad header.");
			long ctrlLen = offtin(header, 8), diffLen = offtin(header, 16), newSize = offtin(header, 24);
			if (ctrlLen < 0 || diffLen < 0 || newSize < 0)
				throw new InvalidOperationException("Corrupt patch: bad lengths.");

			MemoryStream oldMem = new MemoryStream();
			input.CopyTo(oldMem);
			byte[] old = oldMem.ToArray();

			using (Stream ctrl = open(openPatchStream, 32))
			using (Stream diff = open(openPatchStream, 32 + ctrlLen))
			using (Stream extra = open(openPatchStream, 32 + ctrlLen + diffLen))
			{
				byte[] triple = new byte[24];
				byte[] buf = new byte[65536];
				long newPos = 0, oldPos = 0;
				while (newPos < newSize)
				{
					readAll(ctrl, triple, 24);
					long add = offtin(triple, 0), copy = offtin(triple, 8), seek = offtin(triple, 16);
					if (add < 0 || copy < 0 || newPos + add + copy > newSize)
						throw new InvalidOperationException("Corrupt patch: bad control entry.");

					for (long done = 0; done < add; )
					{
						int n = (int)Math.Min(buf.Length, add - done);
						readAll(diff, buf, n);
						for (int i = 0; i < n; i++)
						{
							long o = oldPos + done + i;
							if (o >= 0 && o < old.Length)
								buf[i] += old[o];
						}
						output.Write(buf, 0, n);
						done += n;
					}
					newPos += add;
					oldPos += add;

					for (long done = 0; done < copy; )
					{
						int n = (int)Math.Min(buf.Length, copy - done);
						readAll(extra, buf, n);
						output.Write(buf, 0, n);
						done += n;
					}
					newPos += copy;
					oldPos += seek;
					yield return null;
				}
			}
		}

		static Stream open(Func<Stream> openPatchStream, long offset)
		{
			Stream s = openPatchStream();
			try
			{
				s.Seek(offset, SeekOrigin.Begin);
				return new BZip2InputStream(s);
			}
			catch (Exception e)
			{
				s.Dispose();
				throw new InvalidOperationException("Corrupt patch: " + e.Message);
			}
		}

		static void readAll(Stream s, byte[] buf, int count)
		{
			int got = 0;
			try
			{
				while (got < count)
				{
					int n = s.Read(buf, got, count - got);
					if (n <= 0)
						break;
					got += n;
				}
			}
			catch (Exception e) when (!(e is InvalidOperationException))
			{
				throw new InvalidOperationException("Corrupt patch: " + e.Message);
			}
			if (got < count)
				throw new InvalidOperationException("Corrupt patch: truncated.");
		}

		// bsdiff's sign-magnitude little-endian int64
		static long offtin(byte[] b, int at)
		{
			long y = b[at + 7] & 0x7F;
			for (int i = 6; i >= 0; i--)
				y = y * 256 + b[at + i];
			return (b[at + 7] & 0x80) != 0 ? -y : y;
		}
	}
}
