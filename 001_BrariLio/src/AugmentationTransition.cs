using UnityEngine;

namespace BrariLio
{
	public enum AugmentationTransition
	{
		NONE = 0,
		/// <summary>
		/// The values are bit flags, so ALWAYS contains both OnFound and OnLost.
		/// </summary>
		OnFound = 1 << 1,
		OnLost = 1 << 2,
		ALWAYS = OnFound | OnLost
		// Bitfield Enum to allow for flexbile assignment in the inspector!
	}
}
