/*
 * Keeps one of several BARAugmentations visible at a time and tracks its index. It steps forward
 * or back with wraparound, or jumps to a given index. Every move hides the current entry before
 * showing the new one.
 */
using UnityEngine;

namespace BrariLio
{
	[AddComponentMenu("Dalvaren!/Augmentation Swapper")]
	public class BARAugmentationSwapper : MonoBehaviour {
	
		public BARAugmentation[] augmentations;
	
		private int _currentIndex = 0;
		
		public bool hideAllOnAwake = false;
	
		public int current
		{
			get { return _currentIndex; }
		}
	
		private void Awake()
		{
			if(augmentations.Length < 1)
				Debug.LogWarning("No Augmentations referenced!");
	
			if(hideAllOnAwake)
			{
				// Starts at 1 so element 0, the initial current index, stays visible.
				for(int i = 1; i < augmentations.Length; i++)
				{
					augmentations[i].Hide();
				}
			}
		}
	
		/// <summary>
		/// Hides all supplied augmentations.
		/// </summary>
		public void HideAll()
		{
			foreach(BARAugmentation ag in augmentations)
				ag.Hide();
		}
	
		/// <summary>
		/// Shows all supplied augmentations.
		/// </summary>
		public void ShowAll()
		{
			foreach(BARAugmentation ag in augmentations)
				ag.Show();
		}
	
		public void MoveNext()
		{
			// With an empty array this indexing throws before the wraparound is reached.
			augmentations[_currentIndex].Hide();
			// Mathf.Repeat wraps the index: with 3 entries, 2 + 1 becomes 0.
			_currentIndex = (int)Mathf.Repeat(_currentIndex + 1, augmentations.Length); // move to next index and loop around if needed
	
			augmentations[_currentIndex].Show();
		}
	
		public void MovePrev()
		{
			augmentations[_currentIndex].Hide();
			// Going back from 0 gives Repeat(-1, 3), which is 2.
			_currentIndex = (int)Mathf.Repeat(_currentIndex - 1, augmentations.Length); // move to previous index and loop around if needed
	
			augmentations[_currentIndex].Show();
		}
	
		public void MoveTo(int index)
		{
			// An out-of-range index is logged and ignored, so the current index is unchanged;
			// passing the current index hides it and shows it again.
			if(index < 0 || index >= augmentations.Length)
			{
				Debug.LogWarning("Specified index is out of scope! You should check your array and the index you are trying to reference.");
				return;
			}
	
			augmentations[_currentIndex].Hide();
			_currentIndex = index;
			augmentations[_currentIndex].Show();
		}
	}
}
