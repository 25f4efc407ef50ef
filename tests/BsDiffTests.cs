/*
 * Checks that a patch built by BsDiffMaker, once BinaryPatchUtility.Apply is stepped to its end,
 * turns the old bytes into exactly the new ones.
 */
using System.Collections;
using System.IO;
using System.Text;
using BsDiff;
using Xunit;

public class BsDiffTests
{
	[Fact]
	public void AppliesAMadePatch()
	{
		byte[] oldData = Encoding.ASCII.GetBytes("Luna's Wandering Stars 0.7.9.9 data: planets, moons, golds.");
		// New is longer than old, so the patch has both a diff and an extra block.
		byte[] newData = Encoding.ASCII.GetBytes("Luna's Wandering Stars 0.8.0.0 data: planets, moons, golds, comets and a new world.");
		byte[] patch = BsDiffMaker.Make(oldData, newData);

		MemoryStream output = new MemoryStream();
		IEnumerator run = BinaryPatchUtility.Apply(new MemoryStream(oldData), () => new MemoryStream(patch), output);
		while (run.MoveNext()) { }

		Assert.Equal(newData, output.ToArray());
	}
}
