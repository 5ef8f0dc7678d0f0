/*
 * Float wrapper that keeps its value only inside an HFloatSlot. The slot encodes each value with a
 * key from HDataTypeFactory and writes it into the next cell of a ring array, decoding the current
 * cell on read. Implicit conversions let HFloat stand in for float, with null reading as 0. The ++
 * and -- operators return a new HFloat rather than changing the operand.
 */
using UnityEngine;

public class HFloat {
	private HFloatSlot _slot;
	/// <summary>
	/// Creates the slot on first use, so an HFloat built with new HFloat() still works.
	/// </summary>
	private float Value {
		get {
			if (_slot == null) {
				_slot = HFloatSlot.NewSlot();
			}
			return _slot.Value;
		}
		set {
			if (_slot == null) {
				_slot = HFloatSlot.NewSlot();
			}
			_slot.Value = value;        }
	}

	public static HFloat NewHFloat() {
		return new HFloat {
			_slot = HFloatSlot.NewSlot()
		};
	}

	public static implicit operator float(HFloat v) {
		if (v == null) {
			return 0;
		}

		return v.Value;
	}

	/// <summary>
	/// Each float conversion builds a new HFloat with a fresh slot, so assigning a float replaces
	/// the instance rather than updating it.
	/// </summary>
	public static implicit operator HFloat(float v) {
		return new HFloat {
			Value = v
		};
	}

	/// <summary>
	/// Two nulls are equal and a null never equals a non-null; otherwise the decoded floats are
	/// compared with ==, so NaN never equals itself.
	/// </summary>
	public static bool operator ==(HFloat a, HFloat b) {
		if (object.Equals(a, null) && object.Equals(b, null)) {
			return true;
		}

		if (!object.Equals(a, null) && !object.Equals(b, null)) {
			return a.Value == b.Value;
		}

		return false;
	}

	public static bool operator !=(HFloat a, HFloat b) {
		if (object.Equals(a, null) && object.Equals(b, null)) {
			return false;
		}
		if (!object.Equals(a, null) && !object.Equals(b, null)) {
			return !(a.Value == b.Value);
		}
		return true;
	}

	/// <summary>
	/// Incrementing a null HFloat gives 0, not 1.
	/// </summary>
	public static HFloat operator ++(HFloat v) {
		HFloat t = new HFloat();
		if(v == null) {
			t.Value = 0;
		} else {
			t.Value = (v.Value + 1);
		}
		return t;
	}

	public static HFloat operator --(HFloat v) {
		HFloat t = new HFloat();
		if(v == null) {
			t.Value = 0;
		} else {
			t.Value = (v.Value - 1);
		}
		return t;
	}

	/// <summary>
	/// Equals keeps reference equality while == compares values, so two HFloats holding 1.5 are ==
	/// but not Equals.
	/// </summary>
	public override bool Equals (object obj)
	{
		return base.Equals (obj);
	}

	public override int GetHashCode ()
	{
		return Value.GetHashCode ();
	}

	public override string ToString ()
	{
		return string.Format ("{0}", Value);
	}
}

public class HFloatSlot {
	private uint[] _value;
	private byte _xor_key;
	private int _index;
	public HFloatSlot() {
		_value = new uint[HDataTypeFactory.ValueArraySize];
		// The start index is taken modulo the array length, so any RandomValueIndex lands in range
		// as long as the array is non-empty.
		_index = HDataTypeFactory.RandomValueIndex % _value.Length;
	}

	public float Value
	{
		get {
			return HDataTypeFactory.GetFloatDecValue(_value[_index], _xor_key);
		}
		set {
			// Each write takes a fresh key and stores the encoded value one cell ahead, wrapping
			// to 0 at the end; for example, with size 4 and index 3 it writes cell 0. The previous
			// cell keeps its old encoded value.
			_xor_key = HDataTypeFactory.ByteXORKey;
			var next_index = ((_index + 1) == _value.Length) ? 0 : (_index + 1);
			_value[next_index] = HDataTypeFactory.GetFloatEncValue(value, _xor_key);
			_index = next_index;
		}
	}

	public static HFloatSlot NewSlot() {
		return new HFloatSlot();
	}
}
