/*
 * TNumber wraps a BaseEntry, which may be a double, an infinity or a matrix. Every arithmetic
 * operator and comparison goes through Apply. Apply turns both sides into doubles with Value,
 * computes the result, and converts it back through the explicit cast, which turns an infinite
 * result into a TInfinity. Equality uses the "≡" comparison, so it compares values, not objects. A
 * matrix on either side is rejected.
 */
using System;
using TalviMex.Manager;
namespace TalviMex.Math.Numeric
{
	/// <summary>
	/// A computed value; the arithmetic of every kind of entry goes through Apply.
	/// </summary>
	public class TNumber
	{
		public BaseEntry obj;
		public TNumber(BaseEntry obj)
		{
			this.obj = obj;
		}
		public static explicit operator TNumber(double value)
		{
			// An infinite double becomes a TInfinity with the same sign. NaN stays a TDouble.
			return new TNumber(double.IsInfinity(value) ? (BaseEntry)new TInfinity(value > 0 ? InfType.PlusInfinity : InfType.MinusInfinity) : new TDouble(value));
		}
		public static explicit operator TNumber(BaseEntry value)
		{
			return new TNumber(value);
		}
		public static explicit operator TInfinity(TNumber value)
		{
			return (TInfinity)value.obj;
		}
		public static TNumber operator +(TNumber a, TNumber b)
		{
			return new TNumber(Apply("+", a.obj, b.obj));
		}
		public static TNumber operator -(TNumber a, TNumber b)
		{
			return new TNumber(Apply("-", a.obj, b.obj));
		}
		public static TNumber operator *(TNumber a, TNumber b)
		{
			return new TNumber(Apply("*", a.obj, b.obj));
		}
		public static TNumber operator /(TNumber a, TNumber b)
		{
			return new TNumber(Apply("/", a.obj, b.obj));
		}
		public static bool operator ==(TNumber a, TNumber b)
		{
			// Null is handled by reference before Apply is reached. Two nulls are equal, and a
			// null and a number are not.
			if ((object)a == null || (object)b == null)
				return (object)a == (object)b;
			// A comparison returns an entry of 1 or 0, so true means the result is 1.
			return Apply("≡", a.obj, b.obj).ToDouble() == 1;
		}
		public static bool operator !=(TNumber a, TNumber b)
		{
			return !(a == b);
		}
		public static bool operator <(TNumber a, TNumber b)
		{
			return Apply("<", a.obj, b.obj).ToDouble() == 1;
		}
		public static bool operator >(TNumber a, TNumber b)
		{
			return Apply(">", a.obj, b.obj).ToDouble() == 1;
		}
		public override bool Equals(object other)
		{
			// Two TNumber objects holding equal values are equal, even if they are different
			// objects.
			return other is TNumber && this == (TNumber)other;
		}
		public override int GetHashCode()
		{
			// The hash comes from the same Value that the comparison uses, so values that compare
			// equal also hash equal.
			return Value(this.obj).GetHashCode();
		}
		public TNumber Re()
		{
			// Returns the same instance.
			return this;
		}
		public TNumber Trunc()
		{
			// Truncation goes toward zero, so −2.7 gives −2.
			return (TNumber)System.Math.Truncate(Value(this.obj));
		}
		public TNumber Ln()
		{
			return (TNumber)System.Math.Log(Value(this.obj));
		}
		/// <summary>
		/// The value on the real line, infinities included; NaN for a matrix.
		/// </summary>
		internal static double Value(BaseEntry entry)
		{
			TInfinity infinity = entry as TInfinity;
			if (infinity == null)
				return entry.ToDouble();
			// Any InfType other than PlusInfinity is read as −∞.
			return infinity.inf == InfType.PlusInfinity ? double.PositiveInfinity : double.NegativeInfinity;
		}
		/// <summary>
		/// Applies a binary operator: + - * / ^, or a comparison ≡ ≠ &lt; &gt; ≤ ≥ giving 1 or 0.
		/// A matrix on either side raises BadArgument.
		/// </summary>
		internal static BaseEntry Apply(string op, BaseEntry a, BaseEntry b)
		{
			// Matrices are checked before Value is called, so a matrix operand never reaches the
			// double arithmetic.
			if (a is TMatrix || b is TMatrix)
				throw new EvaluationException(Error.BadArgument);
			double x = Value(a), y = Value(b);
			double r;
			switch (op)
			{
				case "+": r = x + y; break;
				case "-": r = x - y; break;
				case "*": r = x * y; break;
				// Division follows IEEE rules: 1/0 gives +∞, which becomes a TInfinity, and 0/0
				// gives NaN.
				case "/": r = x / y; break;
				case "^": r = System.Math.Pow(x, y); break;
				case "≡": r = x == y ? 1 : 0; break;
				case "≠": r = x != y ? 1 : 0; break;
				case "<": r = x < y ? 1 : 0; break;
				case ">": r = x > y ? 1 : 0; break;
				case "≤": r = x <= y ? 1 : 0; break;
				case "≥": r = x >= y ? 1 : 0; break;
				default: throw new EvaluationException(Error.SyntaxError);
			}
			// The result goes through the explicit cast, so for example 10^400 comes back as a
			// TInfinity rather than a TDouble.
			return ((TNumber)r).obj;
		}
	}
}
