// Stand-in for the UnityEngine.EventSystems namespace, which PatchApplier imports but does not use.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
}
