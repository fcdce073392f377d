/*
 * Holds an integer stored offset by a random shift, which is redrawn on each set and subtracted
 * again on get.
 */
using System;


public class SecretInt
{
    private int _value;

    private int _shift;

    public SecretInt() {
    }

    public SecretInt(int val = 0) {
        Value = val;
    }

    public int Value
    {
        get
        {
            return this._value - this._shift;
        }
        set
        {
            var rng = new System.Random();

            this._shift = rng.Next(-1000, 1000);
            // For example, 5 with shift 300 is stored as 305.
            this._value = value + this._shift;
        }
    }
}
