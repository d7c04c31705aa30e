using UnityEngine;

namespace FontReplacer {
    /// <summary>
	/// Object or component that will ignore the font replacement process
	/// </summary>
    public class FontReplacementIgnore : MonoBehaviour {
    }
}
