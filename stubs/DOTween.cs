// Stand-in for DOTween (DG.Tweening): tweens that move, turn, scale and zoom over the engine's simulated time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
	public delegate void TweenCallback ();

	public enum Ease { OutQuad, OutCirc }

	public enum RotateMode { Fast }

	public class Tweener {
		static List<Tweener> running = new List<Tweener> ();
		Component target;
		float duration, elapsed;
		Ease ease = Ease.OutQuad;
		Action<float> apply;
		TweenCallback complete;

		internal Tweener (Component target, float duration, Action<float> apply) {
			this.target = target;
			this.duration = duration;
			this.apply = apply;
			running.Add (this);
		}

		public Tweener SetEase (Ease ease) {
			this.ease = ease;
			return this;
		}

		public Tweener OnComplete (TweenCallback action) {
			complete = action;
			return this;
		}

		// Advances every tween; a tween whose target is gone is dropped, and OnComplete runs once at the end.
		internal static void StepAll (float dt) {
			foreach (Tweener t in running.ToArray ()) {
				if (t.target == null) {
					running.Remove (t);
					continue;
				}
				t.elapsed += dt;
				float k = t.duration > 0 ? Math.Min (1, t.elapsed / t.duration) : 1;
				t.apply (t.ease == Ease.OutCirc ? MathF.Sqrt (1 - (k - 1) * (k - 1)) : 1 - (1 - k) * (1 - k));
				if (k >= 1) {
					running.Remove (t);
					try {
						t.complete?.Invoke ();
					} catch (Exception e) {
						Engine.Report (e);
					}
				}
			}
		}
	}

	public static class ShortcutExtensions {
		public static Tweener DOMove (this Transform t, Vector3 endValue, float duration) {
			Vector3 from = t.position;
			return new Tweener (t, duration, k => t.position = Vector3.Lerp (from, endValue, k));
		}

		public static Tweener DOMoveX (this Transform t, float endValue, float duration) {
			float from = t.position.x;
			return new Tweener (t, duration, k => t.position = new Vector3 (from + (endValue - from) * k, t.position.y, t.position.z));
		}

		public static Tweener DOLocalMoveY (this Transform t, float endValue, float duration) {
			float from = t.localPosition.y;
			return new Tweener (t, duration, k => t.localPosition.y = from + (endValue - from) * k);
		}

		// Turns the shortest way.
		public static Tweener DORotate (this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) {
			return t.DORotateQuaternion (Quaternion.Euler (endValue), duration);
		}

		public static Tweener DORotateQuaternion (this Transform t, Quaternion endValue, float duration) {
			Quaternion from = t.rotation;
			return new Tweener (t, duration, k => t.rotation = Quaternion.Slerp (from, endValue, k));
		}

		public static Tweener DOScale (this Transform t, float endValue, float duration) {
			Vector3 from = t.localScale;
			return new Tweener (t, duration, k => t.localScale = Vector3.Lerp (from, new Vector3 (endValue, endValue, endValue), k));
		}

		public static Tweener DOFieldOfView (this Camera camera, float endValue, float duration) {
			float from = camera.fieldOfView;
			return new Tweener (camera, duration, k => camera.fieldOfView = from + (endValue - from) * k);
		}
	}
}
