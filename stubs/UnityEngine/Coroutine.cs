// Stand-in for UnityEngine's yield instructions: Coroutine, YieldInstruction, WaitForSeconds, WaitForFixedUpdate, WaitForEndOfFrame.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// A running coroutine: what it waits for, and who waits for it.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal object waitFor;
		internal float resumeAt;
		internal int yieldFrame;
		internal Coroutine waiter;
	}
}
