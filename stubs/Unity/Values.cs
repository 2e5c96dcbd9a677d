// Stand-in for UnityEngine's value types and small static helpers: Vector2, Vector3, Quaternion,
// Color, Rect, Mathf, Random, Debug (standard output, one line each), Screen, GUI, Texture,
// Texture2D, TextureFormat, Caching, AsyncOperation and RangeAttribute.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y){
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector2(Vector3 v){
			return new Vector2(v.x, v.y);
		}

		public static implicit operator Vector3(Vector2 v){
			return new Vector3(v.x, v.y, 0);
		}

		public static bool operator ==(Vector2 a, Vector2 b){
			return (Vector3)a == (Vector3)b;
		}

		public static bool operator !=(Vector2 a, Vector2 b){
			return !(a == b);
		}

		public override bool Equals(object other){
			return other is Vector2 && this == (Vector2)other;
		}

		public override int GetHashCode(){
			return x.GetHashCode() ^ (y.GetHashCode() << 2);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get{ return new Vector3(0, 0, 0); } }
		public static Vector3 one { get{ return new Vector3(1, 1, 1); } }
		public static Vector3 up { get{ return new Vector3(0, 1, 0); } }
		public static Vector3 down { get{ return new Vector3(0, -1, 0); } }
		public static Vector3 left { get{ return new Vector3(-1, 0, 0); } }
		public static Vector3 right { get{ return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get{ return new Vector3(0, 0, 1); } }

		public float magnitude {
			get{ return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		public Vector3 normalized {
			get{
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}

		public static float Distance(Vector3 a, Vector3 b){
			return (a - b).magnitude;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b){
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b){
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d){
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator *(float d, Vector3 a){
			return a * d;
		}

		public static Vector3 operator /(Vector3 a, float d){
			return new Vector3(a.x / d, a.y / d, a.z / d);
		}

		// Nearly equal counts as equal, as in Unity.
		public static bool operator ==(Vector3 a, Vector3 b){
			Vector3 d = a - b;
			return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f;
		}

		public static bool operator !=(Vector3 a, Vector3 b){
			return !(a == b);
		}

		public override bool Equals(object other){
			return other is Vector3 && this == (Vector3)other;
		}

		public override int GetHashCode(){
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
		}
	}

	public struct Quaternion {
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w){
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity {
			get{ return new Quaternion(0, 0, 0, 1); }
		}

		// A turn of angle degrees about axis.
		public static Quaternion AngleAxis(float angle, Vector3 axis){
			Vector3 n = axis.normalized;
			double half = angle * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a){
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b) : this(r, g, b, 1f){
		}

		public static Color white { get{ return new Color(1, 1, 1, 1); } }
		public static Color black { get{ return new Color(0, 0, 0, 1); } }
		public static Color clear { get{ return new Color(0, 0, 0, 0); } }
		public static Color red { get{ return new Color(1, 0, 0, 1); } }
		public static Color blue { get{ return new Color(0, 0, 1, 1); } }

		public static bool operator ==(Color x, Color y){
			float dr = x.r - y.r;
			float dg = x.g - y.g;
			float db = x.b - y.b;
			float da = x.a - y.a;
			return dr * dr + dg * dg + db * db + da * da < 1e-10f;
		}

		public static bool operator !=(Color x, Color y){
			return !(x == y);
		}

		public override bool Equals(object other){
			return other is Color && this == (Color)other;
		}

		public override int GetHashCode(){
			return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1);
		}
	}

	public struct Rect {
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height){
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf {
		// 1 for zero and above, else -1.
		public static float Sign(float f){
			return f >= 0 ? 1 : -1;
		}

		// t is clamped to 0..1.
		public static float Lerp(float a, float b, float t){
			t = t < 0 ? 0 : (t > 1 ? 1 : t);
			return a + (b - a) * t;
		}

		// Wraps t into 0..length.
		public static float Repeat(float t, float length){
			float r = t - (float)Math.Floor(t / length) * length;
			return r < 0 ? 0 : (r > length ? length : r);
		}
	}

	// InitState(seed) makes the following draws repeatable.
	public static class Random {
		static System.Random generator = new System.Random();

		public static void InitState(int seed){
			generator = new System.Random(seed);
		}

		// max is exclusive.
		public static int Range(int min, int max){
			return max <= min ? min : generator.Next(min, max);
		}

		public static float Range(float min, float max){
			// NextDouble stays below 1, so max itself never comes back; Unity's float Range can
			// return max.
			return min + (float)generator.NextDouble() * (max - min);
		}
	}

	public static class Debug {
		public static void Log(object message){
			Write("", message);
		}

		public static void LogError(object message){
			Write("Error: ", message);
		}

		static void Write(string kind, object message){
			string text = message == null ? "Null" : message.ToString();
			// Unity keeps the newlines and adds a stack trace; here carriage returns are dropped
			// and newlines become the two characters \n.
			Console.Out.WriteLine(kind + text.Replace("\r", "").Replace("\n", "\\n"));
		}
	}

	public static class Screen {
		public static int width {
			// Fixed at 1080 by 1920 whatever the display, where Unity reports the real screen or
			// window size.
			get{ return 1080; }
		}

		public static int height {
			get{ return 1920; }
		}
	}

	// Nothing is drawn.
	public static class GUI {
		public static Color color = Color.white;

		public static void DrawTexture(Rect position, Texture image){
		}
	}

	public class Texture : Object {
	}

	public enum TextureFormat {
		RGB24 = 3
	}

	public class Texture2D : Texture {
		readonly int width;
		readonly Color[] pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipChain){
			this.width = width;
			pixels = new Color[Math.Max(0, width * height)];
		}

		public void SetPixel(int x, int y, Color color){
			int i = y * width + x;
			if(x >= 0 && x < width && i >= 0 && i < pixels.Length){
				pixels[i] = color;
			}
		}

		/// <summary>
		/// Does nothing, unlike Unity, which uploads the set pixels to the GPU.
		/// </summary>
		public void Apply(){
		}
	}

	public static class Caching {
		public static bool CleanCache(){
			// Deletes nothing and always reports true; Unity's CleanCache deletes the cached
			// AssetBundles and returns false while the cache is in use.
			return true;
		}
	}

	public class AsyncOperation : YieldInstruction {
	}

	/// <summary>
	/// Derives straight from Attribute, while Unity's RangeAttribute is a PropertyAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed class RangeAttribute : Attribute {
		public readonly float min;
		public readonly float max;

		public RangeAttribute(float min, float max){
			this.min = min;
			this.max = max;
		}
	}
}
