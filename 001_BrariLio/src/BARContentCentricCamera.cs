using UnityEngine;
using System.Collections;
using System;

namespace BrariLio
{
    /// <summary>
    /// The Content Centric Camera positions a Camera at an "augmented" position.
    /// This position can be relative to an ARReference of the device, or
    /// HOWEVER you want it to augment.
    /// </summary>
    [AddComponentMenu("Studio!/Content-Centric Camera")]
    public class BARContentCentricCamera : MonoBehaviour, IPositionallyAugmentable
    {
        #region Variables

        // Public References
		public AugmentationTransition transition = AugmentationTransition.ALWAYS; // Does the transition occur instantly or smoothly?
		public UnityEngine.Transform augmentedTarget; // Target to place GameObject
        public UnityEngine.Transform nonARTarget; // Target to place non-AR GameObject

        public float snapDistance = 0.1f; // Distance to begin snapping
        public float timeOut = 1f; // Time before camera snaps instantly
        public float speed = 7f; // Speed of interpolation if not snapping

        // References
        private UnityEngine.Transform _transform; // The Transform of the camera.
        private UnityEngine.Transform _currTarget; // Desired target placement

        // Events
        public event Action<object> OnSnap;
        public event Action<object> BecameAugmented;
        public event Action<object> BecameDeaugmented;

        #endregion Variables

        #region Public Methods

		/// <summary>
		/// Returns true if moving to an augmented position.
		/// </summary>
		/// <value>augmented position.</value>
		public bool isAugmented
		{
			get { return augmented; }
		}

        /// <summary>
        /// Returns true if snapped to next target.
        /// </summary>
        public bool isSnapped
        {
            get { return snapped; }
        }

        void Awake()
		{
            _transform = transform;
		}

		/// <summary>
		/// Tells camera to move to an 'augmented' position.
		/// </summary>
		public void Augment()
		{
			Augment (false);
		}

		public void Augment(bool snap)
		{
			// Set before moving so that SnapTo raises the matching event.
			augmented = true;
			if (transition == AugmentationTransition.OnFound || transition == AugmentationTransition.ALWAYS) 
			{
				if(snap)
				{
					SnapTo (augmentedTarget);
				}
				else
				{
					MoveTo (augmentedTarget);
				}
			} 
			else 
			{
				// Any other transition mode jumps instantly, whatever snap says.
				SnapTo(augmentedTarget);
			}
		}

        /// <summary>
        /// Tells camera to move to a non-augmented position.
        /// </summary>
        public void Deaugment()
        {
            Deaugment(false);
        }

        public void Deaugment(bool snap)
        {
            augmented = false;
			if (transition == AugmentationTransition.OnLost || transition == AugmentationTransition.ALWAYS)
			{
				if(snap)
				{
					SnapTo (nonARTarget);
				}
				else
				{
					MoveTo (nonARTarget);
				}
			} 
			else 
			{
				SnapTo(nonARTarget);
			}
		}

		#endregion Public Methods

		private bool augmented = false;
		private bool snapped = false;
        private void SnapTo(UnityEngine.Transform target)
        {
			if(target != null)
			{
                _currTarget = target;
				_transform.position = target.position;
				_transform.rotation = target.rotation;
			}
            // Set before the events so that listeners see isSnapped as true.
            snapped = true;

			if(augmented && BecameAugmented != null)
			{
				BecameAugmented(this);
			}
			else if(!augmented && BecameDeaugmented != null)
			{
				BecameDeaugmented(this);
			}

            if (OnSnap != null)
            {
                OnSnap(this);
            }
        }

        private void MoveTo(UnityEngine.Transform target)
        {
            snapped = false;
            // Stops any earlier glide so that only the newest target is pursued.
            StopAllCoroutines();
            _currTarget = target;
            StartCoroutine(LerpToTransform(target));
        }

        /// <summary>
        /// Glides toward the target a fraction of the remaining gap each frame. It snaps once it is
        /// close enough or once timeOut seconds have passed, so the glide always ends in a snap and
        /// its events.
        /// </summary>
        private IEnumerator LerpToTransform(UnityEngine.Transform target)
        {
            bool lerp = true;

            float runningTime = Time.time;
            // Starting one frame back makes the first loop pass equal Time.time. With timeOut 1 at
            // 60 fps, that is about 60 frames before the forced snap.
            runningTime -= Time.deltaTime;
            float timeoutTime = Time.time + timeOut;

            // A null target cannot be interpolated, so it snaps at once; the snap still fires the
            // events.
            if (target == null)
            {
                lerp = false;
                SnapTo(target);
            }
            while (lerp)
            {
                runningTime += Time.deltaTime;
                if (runningTime >= timeoutTime)
                {
                    SnapTo(target);
                    lerp = false;
                    break;
                }

                // The factor is deltaTime * speed: at 60 fps and speed 7, about 0.117 of the
                // remaining gap per frame.
                _transform.position = Vector3.Lerp(_transform.position, target.position, Time.deltaTime * speed);
                _transform.rotation = Quaternion.Lerp(_transform.rotation, target.rotation, Time.deltaTime * speed);

                // Both checks must pass. Rotation is compared as Euler angles in degrees against
                // the same threshold as distance.
                if (Vector3.Distance(_transform.position, target.position) < snapDistance && Vector3.Distance(_transform.eulerAngles, target.eulerAngles) < snapDistance)
                {
                    SnapTo(target);
                    lerp = false;
                    break;
                }

                yield return 0;
            }

        }

        /// <summary>
        /// Runs after Update, so the camera follows the target's pose from the same frame.
        /// Following happens only while augmented and snapped.
        /// </summary>
        void LateUpdate()
        {
            if (snapped == false || augmented == false || _currTarget == null)
            {
                return;
            }

            _transform.position = _currTarget.position;
            _transform.rotation = _currTarget.rotation;
        }
    }
}
