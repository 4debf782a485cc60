// Replacement of Anti-Cheat Toolkit's obscured value types (CodeStage.AntiCheat.ObscuredTypes, not available here), written from the game's calls: each value is kept XOR-encrypted with a random key of its own.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	static class ObscuredKey
	{
		static readonly Random random = new Random();

		public static long Next()
		{
			lock (random)
			{
				return random.NextInt64();
			}
		}
	}

	/// <summary>
	/// Keeps only the key and the XOR-encrypted value. Anti-Cheat Toolkit's ObscuredInt also keeps
	/// a plain fake copy and reports a mismatch to its cheating detector. Nothing here does that,
	/// so a changed value in memory goes unnoticed.
	/// </summary>
	public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>
	{
		int key;
		int hidden;

		ObscuredInt(int value)
		{
			key = (int)ObscuredKey.Next();
			hidden = value ^ key;
		}

		int Decrypt()
		{
			return hidden ^ key;
		}

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt(value);
		}

		public static implicit operator int(ObscuredInt value)
		{
			return value.Decrypt();
		}

		public static ObscuredInt operator ++(ObscuredInt value)
		{
			return new ObscuredInt(value.Decrypt() + 1);
		}

		public static ObscuredInt operator --(ObscuredInt value)
		{
			return new ObscuredInt(value.Decrypt() - 1);
		}

		public int CompareTo(ObscuredInt other)
		{
			return Decrypt().CompareTo(other.Decrypt());
		}

		public bool Equals(ObscuredInt other)
		{
			return Decrypt() == other.Decrypt();
		}

		public override bool Equals(object obj)
		{
			return obj is ObscuredInt && Equals((ObscuredInt)obj);
		}

		public override int GetHashCode()
		{
			return Decrypt().GetHashCode();
		}

		public override string ToString()
		{
			return Decrypt().ToString();
		}
	}

	/// <summary>
	/// As with ObscuredInt here, there is no fake copy and no cheat detection, unlike the toolkit's
	/// type.
	/// </summary>
	public struct ObscuredLong : IEquatable<ObscuredLong>
	{
		long key;
		long hidden;

		ObscuredLong(long value)
		{
			key = ObscuredKey.Next();
			hidden = value ^ key;
		}

		long Decrypt()
		{
			return hidden ^ key;
		}

		public static implicit operator ObscuredLong(long value)
		{
			return new ObscuredLong(value);
		}

		public static implicit operator long(ObscuredLong value)
		{
			return value.Decrypt();
		}

		public static ObscuredLong operator ++(ObscuredLong value)
		{
			return new ObscuredLong(value.Decrypt() + 1);
		}

		public static ObscuredLong operator --(ObscuredLong value)
		{
			return new ObscuredLong(value.Decrypt() - 1);
		}

		public bool Equals(ObscuredLong other)
		{
			return Decrypt() == other.Decrypt();
		}

		public override bool Equals(object obj)
		{
			return obj is ObscuredLong && Equals((ObscuredLong)obj);
		}

		public override int GetHashCode()
		{
			return Decrypt().GetHashCode();
		}

		public override string ToString()
		{
			return Decrypt().ToString();
		}
	}

	/// <summary>
	/// As with ObscuredInt here, there is no fake copy and no cheat detection, unlike the toolkit's
	/// type.
	/// </summary>
	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		int key;
		int hidden;

		ObscuredBool(bool value)
		{
			key = (int)ObscuredKey.Next();
			hidden = (value ? 1 : 0) ^ key;
		}

		bool Decrypt()
		{
			return (hidden ^ key) != 0;
		}

		public static implicit operator ObscuredBool(bool value)
		{
			return new ObscuredBool(value);
		}

		public static implicit operator bool(ObscuredBool value)
		{
			return value.Decrypt();
		}

		public bool Equals(ObscuredBool other)
		{
			return Decrypt() == other.Decrypt();
		}

		public override bool Equals(object obj)
		{
			return obj is ObscuredBool && Equals((ObscuredBool)obj);
		}

		public override int GetHashCode()
		{
			return Decrypt().GetHashCode();
		}

		public override string ToString()
		{
			return Decrypt().ToString();
		}
	}

	public sealed class ObscuredString : IEquatable<ObscuredString>
	{
		readonly char[] key;
		readonly char[] hidden;

		ObscuredString(string value)
		{
			long k = ObscuredKey.Next();
			key = new char[4];
			hidden = new char[value.Length];
			for (int i = 0; i < key.Length; i++)
				key[i] = (char)(k >> (16 * i));
			for (int i = 0; i < value.Length; i++)
				hidden[i] = (char)(value[i] ^ key[i % key.Length]);
		}

		string Decrypt()
		{
			char[] plain = new char[hidden.Length];
			for (int i = 0; i < hidden.Length; i++)
				plain[i] = (char)(hidden[i] ^ key[i % key.Length]);
			return new string(plain);
		}

		public static implicit operator ObscuredString(string value)
		{
			return value == null ? null : new ObscuredString(value);
		}

		public static implicit operator string(ObscuredString value)
		{
			return value == null ? null : value.Decrypt();
		}

		public bool Equals(ObscuredString other)
		{
			return other != null && Decrypt() == other.Decrypt();
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as ObscuredString);
		}

		public override int GetHashCode()
		{
			return Decrypt().GetHashCode();
		}

		public override string ToString()
		{
			return Decrypt();
		}
	}
}
