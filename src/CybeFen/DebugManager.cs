/*
 * An empty component class in the CybeFen namespace, holding no members.
 */
using UnityEngine;

namespace CybeFen {
public class DebugManager : MonoBehaviour {
	
}

}
