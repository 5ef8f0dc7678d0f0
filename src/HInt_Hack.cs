/*
 * Int wrapper whose value lives only in an HIntSlot, which XORs each value with a key from
 * HDataTypeFactory and writes it into the next cell of a ring array. Implicit conversions let HInt
 * stand in for int, with null reading as 0. The == and != operators compare decoded values.
 */
using UnityEngine;

public class HInt {
	private HIntSlot _slot;

	/// <summary>
	/// Creates the slot on first use, so a default-constructed HInt reads 0.
	/// </summary>
	private int Value {
		get {
			if (_slot == null){
				_slot = HIntSlot.NewSlot();
			}
			return _slot.Value;
		}
		set {
			if (_slot == null) {
				_slot = HIntSlot.NewSlot();
			}
			_slot.Value = value;
		}
	}

	public static implicit operator int(HInt v) {
		if (v == null) {
			return 0;
		}
		return v.Value;
	}

	/// <summary>
	/// Every int conversion makes a new HInt with its own slot.
	/// </summary>
	public static implicit operator HInt(int v) {
		return new HInt { Value = v };
	}

	public static bool operator ==(HInt a, HInt b) {
		if (object.Equals(a, null) && object.Equals(b, null)) {
			return true;
		}
		if (!object.Equals(a, null) && !object.Equals(b, null)) {
			return a.Value == b.Value;
		}
		return false;
	}

	public static bool operator !=(HInt a, HInt b) {
		if (object.Equals(a, null) && object.Equals(b, null)) {
			return false;
		}
		if (!object.Equals(a, null) && !object.Equals(b, null)) {
			return !(a.Value == b.Value);
		}
		return true;
	}

	/// <summary>
	/// Unlike ++ and --, + changes and returns the left operand, so every reference to that HInt
	/// sees the new value; a null left operand yields a new HInt holding b.
	/// </summary>
	public static HInt operator +(HInt a, int b) {
		if (object.Equals(a, null)) {
			var t = new HInt { Value = b };
			return t;
		}

		a.Value += b;
		return a;
	}

	/// <summary>
	/// Incrementing a null HInt gives 0, not 1.
	/// </summary>
	public static HInt operator ++(HInt v) {
		HInt t = new HInt();
		if (v == null) {
			t.Value = 0;
		} else {
			t.Value = v.Value + 1;
		}
		return t;
	}

	public static HInt operator --(HInt v) {
		HInt t = new HInt();
		if (v == null) {
			t.Value = 0;
		} else {
			t.Value = v.Value - 1;
		}
		return t;
	}

	public static HInt NewHInt() {
		return new HInt {
			_slot = HIntSlot.NewSlot(),
		};
	}

	/// <summary>
	/// Equals is not overridden, so it stays reference-based while == compares values.
	/// </summary>
	public override int GetHashCode ()
	{
		 
		return Value.GetHashCode ();
	}

	public override string ToString ()
	{
		return string.Format ("{0}", Value);
	}
}

public class HIntSlot {
	private int[] _values;
	private int _xor_key;
	private int _index;

	public HIntSlot() {
		_values = new int[HDataTypeFactory.ValueArraySize];
		_index = HDataTypeFactory.RandomValueIndex % _values.Length;
	}

	public int Value {
		get {
			// The current cell is XORed with the key saved at the last write, since (v ^ k) ^ k =
			// v; a slot that was never written reads 0 ^ 0 = 0.
			return _values [_index] ^ _xor_key;
		}
		set {
			_xor_key = HDataTypeFactory.IntXORKey;
			var next_index = ((_index + 1) >= _values.Length) ? 0 : (_index + 1);
			_values [next_index] = value ^ _xor_key;
			_index = next_index;
		}
	}

	public static HIntSlot NewSlot() {
		return new HIntSlot();
	}
}
