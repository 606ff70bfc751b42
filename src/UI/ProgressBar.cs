/*
 * Draws a segmented progress bar whose lit segments follow a progress value held between 0 and 1.
 * On enable, segments are gathered from the bar's active children. When none exist, or when a
 * different count is requested, CreateSegments replaces them with instances of the prefab, 10 by
 * default. SegmentsOn is converted into a fraction and applied through the same path as Progress,
 * which rounds the fraction back to a count of lit segments. Only bars whose Id is
 * CampaignProgress respond to ProgressBarUpdateEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Events = BRIREVAN.Events;

namespace BRIREVAN.UI {
	/// <summary>
	/// Progress bar 
	/// </summary>
	public class ProgressBar : Events.EventHandler {

		//--------------------------------------------------------------------------------
		// Private
		//

        public ProgressBarId Id;
        public GameObject segmentPrefab;
        public Color segmentColorOn = new Color(1,1,1,1);
		public Color segmentColorOff = new Color(1,1,1,0.2f);
        /// <summary>
        /// The serialized value shows in the inspector, but segments are lit only when the value
        /// passes through SetProgress.
        /// </summary>
        [Range(0, 1), SerializeField]
		float progress;

		List<ProgressBarSegment> segments = new List<ProgressBarSegment>();


		//--------------------------------------------------------------------------------
		// Properties
		//

        public float Progress {
            get {
				return GetProgress();
            }
            set {
				SetProgress(value);
            }
        }

        public int SegmentsOn {
            get {
				return GetSegmentsOn();
            }
            set {
				SetSegmentsOn(value);
            }
        }

        public int SegmentCount {
            get {
				return GetSegmentCount();
            }
            set {
				SetSegmentCount(value);
            }
        }

        int GetSegmentCount() {
			return segments.Count;
        }

        void SetSegmentCount(int value) {
			if (segments.Count != value) {
				CreateSegments(value);
			}
        }

        int GetSegmentsOn() {
            int segmentOn = 0;
            foreach (ProgressBarSegment segment in segments) {
                if (segment.On) {
                    segmentOn++;
                }
            }
            return segmentOn;
        }

        void SetSegmentsOn(int value) {
			if (segments.Count == 0) {
				CreateSegments();
			}

			// For example, 3 of 8 gives 0.375, which SetProgress turns back into 3 lit segments.
			// Values above the count are clamped, so every segment lights.
			Progress = (float)value/(float)SegmentCount;
        }

		float GetProgress() {
			return progress;
        }

        void SetProgress(float value) {
			if (segments.Count == 0) {
				CreateSegments();
			}

			int segmentCount = SegmentCount;
			progress = Mathf.Clamp(value, 0, 1);
			// Math.Round rounds halves to the even number. With 10 segments, progress 0.25 gives
			// 2.5, which becomes 2 lit segments, while 0.35 gives 3.5, which becomes 4.
			int segmentsOn = (int)Math.Round(progress*segmentCount);

			for (int i = 0; i < segmentCount; i++) {
				segments[i].On = i < segmentsOn;
			}
        }


		// ------------------------------------------------------------------------
		// MonoBehaviour lifecycle
		//

		protected override void OnEnable() {
			base.OnEnable();

			// Cleared first because OnEnable can run more than once. Without true, inactive child
			// segments are not collected.
			segments.Clear();
			ProgressBarSegment[] pbs = transform.GetComponentsInChildren<ProgressBarSegment>();
			foreach(ProgressBarSegment p in pbs) {
				segments.Add(p);
			}
		}


		// ------------------------------------------------------------------------
		// Event.EventHandler implementation
		//

        public override void SubscribeEvents() {
            // Events
			Events.AddListener<Events.UI.ProgressBarUpdateEvent>(OnProgressBarUpdate);
        }
        public override void UnsubscribeEvents() {
			// Events
			Events.RemoveListener<Events.UI.ProgressBarUpdateEvent>(OnProgressBarUpdate);
        }

		void OnProgressBarUpdate(Events.UI.ProgressBarUpdateEvent e) {
            if (Id == ProgressBarId.CampaignProgress) {
                // The count is set before SegmentsOn so that segments are rebuilt first and the
                // lit count is worked out against the new total.
                SegmentCount = e.SegmentCount;
                SegmentsOn = e.SegmentsOn;
            }
        }

		// ------------------------------------------------------------------------
		// Utilities
		//
		void CreateSegments(int segmentCount = 10) {
			for (int i = 0; i < segments.Count; i++) {
				// Existing segments are destroyed immediately so that the new list is the only set
				// of children tracked.
				DestroyImmediate(segments[i].gameObject);
			}
			segments.Clear();

			for (int i = 0; i < segmentCount; i++) {
				GameObject segment = Instantiate(segmentPrefab);
				segment.name = "ProgressBarSegment";
				// SetParent keeps world placement by default, so local rotation and scale are
				// reset afterwards to match the bar.
				segment.transform.SetParent(transform);
				segment.transform.localRotation = Quaternion.identity;
				segment.transform.localScale = Vector3.one;
				ProgressBarSegment pbs = segment.GetComponent<ProgressBarSegment>();
				if (pbs != null) {
					segments.Add(pbs);
				} else {
					// An instance without a ProgressBarSegment stays as a child but is not
					// tracked, leaving SegmentCount below the requested count.
					Log.Error(string.Format("ProgressBar.CreateSegments(segmentCount: {0}) failed to find segment at i={1}", segmentCount, i));
				}
			}
		}
	}
}
