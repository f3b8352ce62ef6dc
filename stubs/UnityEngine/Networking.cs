// Part of the Unity engine stand-in: the namespace ABManager imports. Nothing in it is used; a
// namespace is only seen through a type in it.
namespace UnityEngine.Networking
{
	class NetworkingNamespace { }
}
