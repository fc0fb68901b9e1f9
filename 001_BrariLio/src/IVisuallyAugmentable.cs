/*
 * Contract for showing or hiding all renderers, or one by index.
 */
using UnityEngine;

namespace BrariLio
{
	public interface IVisuallyAugmentable
	{
		void HideSpecific(int id);
		void Hide();
		void ShowSpecific(int id);
		void Show();
	}
}
