// Stand-in for CodeStage AntiCheat (CodeStage.AntiCheat.ObscuredTypes): obscured types as plain value wrappers, nothing is hidden. Not the real toolkit.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt : IEquatable<ObscuredInt>
	{
		/// <summary>
		/// The int is held as is here, while the toolkit's ObscuredInt keeps it encrypted in
		/// memory; SetNewCryptoKey does nothing in this stub.
		/// </summary>
		int value;
		public static void SetNewCryptoKey(int newKey) { }
		public static implicit operator ObscuredInt(int v) { return new ObscuredInt { value = v }; }
		public static implicit operator int(ObscuredInt v) { return v.value; }
		public bool Equals(ObscuredInt other) { return value == other.value; }
		public override bool Equals(object obj) { return obj is ObscuredInt o && Equals(o); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
	}

	/// <summary>
	/// Here this type has only a no-op SetNewCryptoKey and holds no value, unlike the toolkit's
	/// type, which also converts implicitly to and from long.
	/// </summary>
	public struct ObscuredLong
	{
		public static void SetNewCryptoKey(long newKey) { }
	}

	/// <summary>
	/// This type holds no value and has no float conversions in this stub, unlike the toolkit's
	/// ObscuredFloat.
	/// </summary>
	public struct ObscuredFloat
	{
		public static void SetNewCryptoKey(int newKey) { }
	}

	[Serializable]
	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		bool value;
		public static void SetNewCryptoKey(byte newKey) { }
		public static implicit operator ObscuredBool(bool v) { return new ObscuredBool { value = v }; }
		public static implicit operator bool(ObscuredBool v) { return v.value; }
		public bool Equals(ObscuredBool other) { return value == other.value; }
		public override bool Equals(object obj) { return obj is ObscuredBool o && Equals(o); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
	}

	// A class as in the toolkit: null converts to null; == compares the texts.
	[Serializable]
	public sealed class ObscuredString : IEquatable<ObscuredString>
	{
		string value;
		public static implicit operator ObscuredString(string v) { return v == null ? null : new ObscuredString { value = v }; }
		public static implicit operator string(ObscuredString v) { return v?.value; }
		public static ObscuredString operator +(ObscuredString a, ObscuredString b) { return (a?.value ?? "") + (b?.value ?? ""); }
		public static bool operator ==(ObscuredString a, ObscuredString b) { return a?.value == b?.value; }
		public static bool operator !=(ObscuredString a, ObscuredString b) { return a?.value != b?.value; }
		public bool Equals(ObscuredString other) { return other is not null && value == other.value; }
		public override bool Equals(object obj) { return Equals(obj as ObscuredString); }
		public override int GetHashCode() { return value?.GetHashCode() ?? 0; }
		public override string ToString() { return value; }
	}
}
