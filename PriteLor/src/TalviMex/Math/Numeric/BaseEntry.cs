using System;
using System.Collections.Generic;
using TalviMex.Manager;
namespace TalviMex.Math.Numeric
{
	/// <summary>
	/// A value the engine computes with: a number, an infinity or a matrix.
	/// </summary>
	public abstract class BaseEntry
	{
		public abstract double ToDouble();
		/// <summary>
		/// The value as postfix terms; a negative number is the number and a unary minus.
		/// </summary>
		public abstract Term[] ToTerms();
		public BaseEntry Pow(BaseEntry power)
		{
			return TNumber.Apply("^", this, power);
		}
	}
	public class TDouble : BaseEntry
	{
		public double value;
		public TDouble(double value)
		{
			this.value = value;
		}
		public override double ToDouble()
		{
			return this.value;
		}
		public override Term[] ToTerms()
		{
			Term number = new Term(MathMethods.LongNumber(System.Math.Abs(this.value)), TermType.Operand, 0);
			return this.value < 0 ? new Term[] { number, new Term("-", TermType.Operator, 1) } : new Term[] { number };
		}
	}
	public enum InfType
	{
		PlusInfinity,
		MinusInfinity
	}
	public class TInfinity : BaseEntry
	{
		public InfType inf;
		public TInfinity(InfType inf)
		{
			this.inf = inf;
		}
		/// <summary>
		/// An infinity has no finite value: NaN.
		/// </summary>
		public override double ToDouble()
		{
			return double.NaN;
		}
		public override Term[] ToTerms()
		{
			Term infinity = new Term(Symbol.Infinity, TermType.Operand, 0);
			return this.inf == InfType.MinusInfinity ? new Term[] { infinity, new Term("-", TermType.Operator, 1) } : new Term[] { infinity };
		}
	}
	public class TMatrix : BaseEntry
	{
		public TNumber[,] items;
		public TMatrix(TNumber[,] items)
		{
			this.items = items;
		}
		public override double ToDouble()
		{
			return double.NaN;
		}
		/// <summary>
		/// mat(values…, rows, cols) with the values row by row.
		/// </summary>
		public override Term[] ToTerms()
		{
			List<Term> result = new List<Term>();
			foreach (TNumber item in this.items)
			{
				result.AddRange(item.obj.ToTerms());
			}
			result.Add(new Term(this.items.GetLength(0).ToString(), TermType.Operand, 0));
			result.Add(new Term(this.items.GetLength(1).ToString(), TermType.Operand, 0));
			result.Add(new Term(Function.Mat, TermType.Function, this.items.Length + 2));
			return result.ToArray();
		}
	}
}
