// Stand-in for the Anti-Cheat Toolkit asset (CodeStage.AntiCheat.ObscuredTypes): each value is kept XOR-ed with a
// random key, never in plain form, and converts both ways to its plain type.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	static class ObscuredKey
	{
		static readonly Random s_random = new Random();
		internal static int next() => s_random.Next(1, int.MaxValue);
	}

	[Serializable]
	public struct ObscuredInt
	{
		int m_key;
		int m_hidden;

		ObscuredInt(int p_value) { m_key = ObscuredKey.next(); m_hidden = p_value ^ m_key; }

		int value => m_hidden ^ m_key;

		public static implicit operator ObscuredInt(int p_value) => new ObscuredInt(p_value);
		public static implicit operator int(ObscuredInt p_value) => p_value.value;
		public static ObscuredInt operator ++(ObscuredInt p_value) => new ObscuredInt(p_value.value + 1);
		public static ObscuredInt operator --(ObscuredInt p_value) => new ObscuredInt(p_value.value - 1);
		public override bool Equals(object p_other) => p_other is ObscuredInt o ? o.value == value : p_other is int i && i == value;
		public override int GetHashCode() => value.GetHashCode();
		public override string ToString() => value.ToString();
		public string ToString(string p_format) => value.ToString(p_format);
	}

	[Serializable]
	public struct ObscuredFloat
	{
		int m_key;
		int m_hidden;

		ObscuredFloat(float p_value) { m_key = ObscuredKey.next(); m_hidden = BitConverter.SingleToInt32Bits(p_value) ^ m_key; }

		float value => BitConverter.Int32BitsToSingle(m_hidden ^ m_key);

		public static implicit operator ObscuredFloat(float p_value) => new ObscuredFloat(p_value);
		public static implicit operator float(ObscuredFloat p_value) => p_value.value;
		public override bool Equals(object p_other) => p_other is ObscuredFloat o ? o.value == value : p_other is float f && f == value;
		public override int GetHashCode() => value.GetHashCode();
		public override string ToString() => value.ToString();
		public string ToString(string p_format) => value.ToString(p_format);
	}

	[Serializable]
	public struct ObscuredBool
	{
		int m_key;
		int m_hidden;

		ObscuredBool(bool p_value) { m_key = ObscuredKey.next(); m_hidden = (p_value ? 1 : 0) ^ m_key; }

		bool value => (m_hidden ^ m_key) == 1;

		public static implicit operator ObscuredBool(bool p_value) => new ObscuredBool(p_value);
		public static implicit operator bool(ObscuredBool p_value) => p_value.value;
		public override bool Equals(object p_other) => p_other is ObscuredBool o ? o.value == value : p_other is bool b && b == value;
		public override int GetHashCode() => value.GetHashCode();
		public override string ToString() => value.ToString();
	}

	[Serializable]
	public sealed class ObscuredString
	{
		readonly int m_key;
		readonly int[] m_hidden;

		ObscuredString(string p_value)
		{
			m_key = ObscuredKey.next();
			m_hidden = Array.ConvertAll(p_value.ToCharArray(), c => c ^ m_key);
		}

		string value => new string(Array.ConvertAll(m_hidden, h => (char)(h ^ m_key)));

		public static implicit operator ObscuredString(string p_value) => p_value == null ? null : new ObscuredString(p_value);
		public static implicit operator string(ObscuredString p_value) => p_value?.value;
		public override bool Equals(object p_other) => p_other is ObscuredString o ? o.value == value : p_other is string s && s == value;
		public override int GetHashCode() => value.GetHashCode();
		public override string ToString() => value;
	}
}

// Stand-in for the toolkit's detectors: they keep the callback; nothing here can tamper, so they never call it.
namespace CodeStage.AntiCheat.Detectors
{
	public static class InjectionDetector
	{
		static Action s_onDetected;
		public static void StartDetection(Action p_callback) => s_onDetected = p_callback;
	}

	public static class ObscuredCheatingDetector
	{
		static Action s_onDetected;
		public static void StartDetection(Action p_callback) => s_onDetected = p_callback;
	}
}
