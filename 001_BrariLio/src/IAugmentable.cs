/*
 * Contract for moving into or out of the augmented pose, optionally snapping.
 */
using UnityEngine;

namespace BrariLio
{
	public interface IAugmentable
	{
		void Augment(bool snap);
		void Deaugment(bool snap);
	}
}
