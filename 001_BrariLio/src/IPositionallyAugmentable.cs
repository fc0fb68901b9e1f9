/*
 * Declares the same pair as IAugmentable; BARAugmentation satisfies both at once.
 */
using UnityEngine;

namespace BrariLio
{
	public interface IPositionallyAugmentable
	{
		void Augment(bool snap);
		void Deaugment(bool snap);
	}
}
