// Test helper: writes the simplest valid BSDIFF40 patch (one control entry) turning old into new.
using System;
using System.IO;
using ICSharpCode.SharpZipLib.BZip2;

public static class BsDiffMaker
{
	public static byte[] Make(byte[] oldData, byte[] newData)
	{
		// Only the first common bytes get a diff and the rest of new goes to extra, so old 60 and
		// new 85 bytes give control (60, 25, 0); a shorter new leaves extra empty.
		int common = Math.Min(oldData.Length, newData.Length);
		byte[] ctrl = new byte[24];
		offtout(common, ctrl, 0);
		offtout(newData.Length - common, ctrl, 8);
		offtout(0, ctrl, 16);
		byte[] diff = new byte[common];
		for (int i = 0; i < common; i++)
			diff[i] = (byte)(newData[i] - oldData[i]);
		byte[] extra = new byte[newData.Length - common];
		Array.Copy(newData, common, extra, 0, extra.Length);

		byte[] c = bz(ctrl), d = bz(diff), e = bz(extra);
		MemoryStream patch = new MemoryStream();
		byte[] header = new byte[32];
		System.Text.Encoding.ASCII.GetBytes("BSDIFF40").CopyTo(header, 0);
		offtout(c.Length, header, 8);
		offtout(d.Length, header, 16);
		offtout(newData.Length, header, 24);
		patch.Write(header, 0, 32);
		patch.Write(c, 0, c.Length);
		patch.Write(d, 0, d.Length);
		patch.Write(e, 0, e.Length);
		return patch.ToArray();
	}

	static byte[] bz(byte[] data)
	{
		MemoryStream m = new MemoryStream();
		// IsStreamOwner false keeps m open when the bzip2 stream is disposed, and disposing writes
		// the final block before ToArray reads m.
		using (BZip2OutputStream s = new BZip2OutputStream(m) { IsStreamOwner = false })
			s.Write(data, 0, data.Length);
		return m.ToArray();
	}

	static void offtout(long x, byte[] b, int at)
	{
		// Sign and magnitude, little-endian: -5 gives 05 00 00 00 00 00 00 80.
		long y = Math.Abs(x);
		for (int i = 0; i < 8; i++) { b[at + i] = (byte)(y & 0xFF); y >>= 8; }
		if (x < 0) b[at + 7] |= 0x80;
	}
}
