// Stand-in for the Unity engine, which can't be had here: vectors, colours, maths, randomness and rays.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y){
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v){ return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b){ return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b){ return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d){ return new Vector3(a.x * d, a.y * d, a.z * d); }

		public override string ToString(){ return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a){
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString(){ return string.Format("RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a); }
	}

	public static class Mathf {
		public static int CeilToInt(float f){ return (int)Math.Ceiling(f); }
		public static int FloorToInt(float f){ return (int)Math.Floor(f); }

		/// <summary> Goes from 0 up to length and back down as t grows. </summary>
		public static float PingPong(float t, float length){
			float repeated = t - (float)Math.Floor(t / (length * 2)) * length * 2;
			return length - Math.Abs(repeated - length);
		}
	}

	public static class Random {
		static readonly System.Random generator = new System.Random();

		/// <summary> From min up to max, max left out. </summary>
		public static int Range(int min, int max){ return generator.Next(min, max); }
		public static float value { get { return (float)generator.NextDouble(); } }
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction){
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public static class Physics {
		/// <summary> A ray straight down hits the highest active object with a Collider whose box holds its x and z. </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo){
			hitInfo = new RaycastHit();
			foreach(GameObject o in Engine.objects){
				Vector3 position = o.transform.position, size = o.transform.localScale;
				if(o.activeSelf && o.GetComponent<Collider>() != null
					&& Math.Abs(ray.origin.x - position.x) <= size.x / 2 && Math.Abs(ray.origin.z - position.z) <= size.z / 2
					&& (hitInfo.transform == null || position.y > hitInfo.transform.position.y)){
					hitInfo.transform = o.transform;
				}
			}
			return hitInfo.transform != null;
		}
	}
}
