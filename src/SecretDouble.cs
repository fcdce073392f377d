using System;


/// <summary>
/// The double twin of SecretInt: the value is kept masked in memory, with a new random mask on
/// every set. The mask works on the bits, so the value comes back exactly.
/// </summary>
public class SecretDouble
{
    private long _value;

    private long _mask;

    public SecretDouble(double val)
    {
        Value = val;
    }

    public double Value
    {
        get
        {
            return BitConverter.Int64BitsToDouble(this._value ^ this._mask);
        }
        set
        {
            var rng = new System.Random();

            this._mask = rng.Next(int.MinValue, int.MaxValue);
            this._value = BitConverter.DoubleToInt64Bits(value) ^ this._mask;
        }
    }
}
