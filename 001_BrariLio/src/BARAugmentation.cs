/*
 * Moves an object between two anchor transforms, augmentedTarget when tracked and nonARTarget when
 * not, and turns its renderers on or off. Augment and Deaugment either jump to the target at once
 * (SnapTo) or start LerpToTransform. That coroutine eases toward the target each frame and snaps
 * once the object is close enough or timeOut seconds have passed. A snap raises BecameAugmented or
 * BecameDeaugmented, then OnSnap. While snapped and augmented, LateUpdate copies the target's pose
 * every frame so the object follows a moving marker.
 */
using UnityEngine;
using System.Collections;
using System;

namespace BrariLio
{
	[AddComponentMenu("Dalvaren!/Augmentation")]
	public class BARAugmentation : MonoBehaviour, IAugmentable, IPositionallyAugmentable, IVisuallyAugmentable {
	
		public Renderer[] renderers;
		private Transform _transform;
		public Transform augmentedTarget;
		public Transform nonARTarget;
		private Transform _currTarget;
	
		#region Events
	
		public event Action<object> OnSnap;
		public event Action<object> BecameAugmented;
		public event Action<object> BecameDeaugmented;
	
		#endregion
	
		/// <summary>
		/// Picks which directions animate; a direction the setting leaves out always snaps,
		/// whatever snap argument is passed.
		/// </summary>
		public AugmentationTransition transition = AugmentationTransition.ALWAYS;
	
		public float snapDistance= 0.1f;
		public float timeOut = 1f;
		public float speed = 7f;
	
		private bool augmented = false;
		private bool snapped = false;
		private bool lerp = false;
	
		private void Awake()
		{
			_transform = transform;
	
			if(renderers.Length < 1)
			{
				Debug.LogWarning("Augmentation has no referenced renderers. Hide() / Show() methods will not work.");
			}
		}
	
		// Show() and Hide() must use the renderer's enabled field
		// Not the gameobject's active field
		// as you'll want to receive events at time of lost
	
		public void Show()
		{
			if(renderers.Length < 1)
				Debug.LogWarning("Augmentation has no referenced renderers!");

			foreach(Renderer r in renderers)
				r.enabled = true;
		}
	
		public void ShowSpecific(int index)
		{
			// The index is not checked, so an index outside renderers throws
			// IndexOutOfRangeException.
			renderers[index].enabled = true;
		}
	
		public void Hide()
		{
			if(renderers.Length < 1)
				Debug.LogWarning("Augmentation has no referenced renderers!");

			foreach(Renderer r in renderers)
				r.enabled = false;
		}
	
		public void HideSpecific(int index)
		{
			renderers[index].enabled = false;
		}
	
		public void Augment()
		{
			Augment(false);
		}
	
		public void Augment(bool snap)
		{
			augmented = true;
	
			// Compared with ==, so only OnFound and ALWAYS animate on augment; NONE and OnLost
			// take the snap branch.
			if(transition == AugmentationTransition.OnFound || transition == AugmentationTransition.ALWAYS)
			{
				if(snap)
					SnapTo(augmentedTarget);
				else
					MoveTo(augmentedTarget);
			}
			else
			{
				SnapTo(augmentedTarget);
			}
		}
	
		public void Deaugment()
		{
			Deaugment(false);
		}
	
		public void Deaugment(bool snap)
		{
			augmented = false;
	
			if(transition == AugmentationTransition.OnLost || transition == AugmentationTransition.ALWAYS)
			{
				if(snap)
					SnapTo(nonARTarget);
				else
					MoveTo(nonARTarget);
			}
			else
			{
				SnapTo(nonARTarget);
			}
		}
	
		public bool isAugmented
		{
			get { return augmented; }
		}
	
		public bool isSnapped
		{
			get { return snapped; }
		}
	
		private void SnapTo(Transform target)
		{
			// Clearing lerp makes a running LerpToTransform loop exit at its next check, since
			// SnapTo does not stop coroutines itself.
			lerp = false;
			snapped = true;
	
			_currTarget = target;
	
			_transform.position = target.position;
			_transform.rotation = target.rotation;
	
			if(augmented && BecameAugmented != null)
			{
				BecameAugmented(this);
			}
			else if(!augmented && BecameDeaugmented != null)
			{
				BecameDeaugmented(this);
			}
	
			if(OnSnap != null)
				OnSnap(this);
		}
	
		private void MoveTo(Transform target)
		{
			snapped = false;
	
			// Stopping all coroutines cancels any move still running, so at most one lerp drives
			// the transform.
			StopAllCoroutines();
			_currTarget = target;
			StartCoroutine("LerpToTransform", target);
		}
	
		private IEnumerator LerpToTransform(Transform target)
		{
			lerp = true;
	
			// The start is set one frame back so the first deltaTime added lands near Time.time.
			// With Time.time 5, deltaTime 0.016 and timeOut 1, it starts at 4.984, is 5.0 on the
			// first pass, and snaps once it reaches 6.0.
			float runningTime = Time.time;
			runningTime -= Time.deltaTime;
	
			float timeoutTime = Time.time + timeOut;
	
			while(lerp)
			{
				runningTime += Time.deltaTime;
	
				if(runningTime >= timeoutTime)
				{
					SnapTo(target);
					lerp = false;
					break;
				}
	
				// The factor deltaTime*speed moves a fixed share of the remaining gap each frame,
				// about 0.117 at 60 fps with speed 7. The gap never reaches exactly zero, so the
				// snap check below ends the move.
				_transform.position = Vector3.Lerp(_transform.position, target.position, Time.deltaTime * speed);
				_transform.rotation = Quaternion.Lerp(_transform.rotation, target.rotation, Time.deltaTime * speed);
	
				// The same snapDistance is used for the position distance and for the distance
				// between the Euler-angle vectors.
				if(Vector3.Distance(_transform.position, target.position) < snapDistance && Vector3.Distance(_transform.eulerAngles, target.eulerAngles) < snapDistance)
				{
					SnapTo(target);
					lerp = false;
					break;
				}
				yield return 0;
			}
		}
	
		private void LateUpdate()
		{
			// Only an augmented, snapped object follows its target; at nonARTarget it stays where
			// it snapped.
			if(!snapped || !augmented)
				return;
	
			_transform.position = _currTarget.position;
			_transform.rotation = _currTarget.rotation;
		}
	}
}
