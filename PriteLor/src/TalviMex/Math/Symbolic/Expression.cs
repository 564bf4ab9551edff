/*
 * Symbolic differentiation of MItem trees. DifferentiateEx works recursively, applying the sum,
 * product, quotient, power and chain rules. Subtrees that do not contain the variable are treated
 * as constants. Results are built only through Op and Neg, which fold numeric constants and drop
 * identities such as 0+b, 1·b and b^1. This keeps x^3 from turning into a long chain of nodes. Any
 * node that is not supported gives CannotDifferentiate.
 */
using System;
using TalviMex.Manager;
namespace TalviMex.Math.Symbolic
{
	public class Expression
	{
		/// <summary>
		/// The derivative of expr with respect to variable, a name or an element el(name, i)
		/// compared as a whole. A part without the variable is a constant.
		/// </summary>
		public static MItem DifferentiateEx(MItem expr, MItem variable, Store store)
		{
			// The comparison is of whole trees. With the variable el(v, 1), a term el(v, 2) does
			// not match and counts as a constant.
			if (expr.Equals(variable))
				return Number(1);
			// The constant test comes before any rule is applied. A constant subtree is never
			// descended into, so an unknown function inside it does not cause an error.
			if (!Contains(expr, variable))
				return Number(0);
			// These are the first two children. Both are null for a leaf.
			MItem a = expr.Items.Length > 0 ? expr[0] : null, b = expr.Items.Length > 1 ? expr[1] : null;
			MItem da = a == null ? null : DifferentiateEx(a, variable, store);
			if (expr.Type == TermType.Operator && expr.Items.Length == 1 && expr.Text == "-")
				return Neg(da);
			if (expr.Type == TermType.Operator && expr.Items.Length == 2)
			{
				MItem db = DifferentiateEx(b, variable, store);
				switch (expr.Text)
				{
					case "+": return Op("+", da, db);
					case "-": return Op("-", da, db);
					// This is the product rule: da·b + a·db.
					case "*": return Op("+", Op("*", da, b), Op("*", a, db));
					// This is the quotient rule: (da·b − a·db) / b^2.
					case "/": return Op("/", Op("-", Op("*", da, b), Op("*", a, db)), Op("^", b, Number(2)));
					case "^":
						// When the exponent is constant: b·a^(b−1)·da. For x^3, this folds to
						// 3·x^2, because 3−1 becomes 2 and the final ·1 is dropped.
						if (!Contains(b, variable))
							return Op("*", Op("*", b, Op("^", a, Op("-", b, Number(1)))), da);
						// a^b·(b'·ln a + b·a'/a)
						return Op("*", expr, Op("+", Op("*", db, Call(Function.Ln, a)), Op("/", Op("*", b, da), a)));
				}
			}
			if (expr.Type == TermType.Function && expr.Items.Length == 1)
			{
				switch (expr.Text)
				{
					// This is the chain rule: d sin(a) = cos(a)·da.
					case Function.Sin: return Op("*", Call(Function.Cos, a), da);
					case Function.Cos: return Op("*", Neg(Call(Function.Sin, a)), da);
					case Function.Exp: return Op("*", expr, da);
					// d ln(a) = da / a.
					case Function.Ln: return Op("/", da, a);
				}
			}
			throw new EvaluationException(Error.CannotDifferentiate);
		}
		private static bool Contains(MItem expr, MItem variable)
		{
			// The search covers the whole subtree, at any depth.
			return expr.Equals(variable) || Array.Exists(expr.Items, item => Contains(item, variable));
		}
		private static MItem Number(double value)
		{
			return new MItem(TermType.Operand, MathMethods.LongNumber(value));
		}
		private static bool IsNumber(MItem item, out double value)
		{
			value = 0;
			// An item counts as a number only if it is an operand whose text parses as a number.
			// Names and other nodes do not.
			return item.Type == TermType.Operand && MathMethods.ToDouble(item.Text, out value);
		}
		private static MItem Call(string name, MItem argument)
		{
			return new MItem(TermType.Function, name, argument);
		}
		private static MItem Neg(MItem a)
		{
			double x;
			// A literal is negated directly, and a double negation −(−a) collapses to a.
			if (IsNumber(a, out x))
				return Number(-x);
			if (a.Type == TermType.Operator && a.Items.Length == 1 && a.Text == "-")
				return a[0];
			return new MItem(TermType.Operator, "-", a);
		}
		/// <summary>
		/// A binary operation, folded where a number makes it trivial.
		/// </summary>
		private static MItem Op(string op, MItem a, MItem b)
		{
			double x, y;
			bool na = IsNumber(a, out x), nb = IsNumber(b, out y);
			if (na && nb)
			{
				switch (op)
				{
					case "+": return Number(x + y);
					case "-": return Number(x - y);
					case "*": return Number(x * y);
					// Division is folded only when the quotient is exact to 12 decimals. 6/3
					// becomes 2, but 1/3 stays a "/" node.
					case "/": if (y != 0 && x / y == System.Math.Round(x / y, 12)) return Number(x / y); break;
					// Powers are folded only for whole, non-negative exponents. 2^3 becomes 8,
					// while 2^−1 and 2^0.5 stay as nodes.
					case "^": if (y == (int)y && y >= 0) return Number(System.Math.Pow(x, y)); break;
				}
			}
			switch (op)
			{
				case "+":
					if (na && x == 0) return b;
					if (nb && y == 0) return a;
					break;
				case "-":
					if (nb && y == 0) return a;
					if (na && x == 0) return Neg(b);
					break;
				case "*":
					if (na && x == 0 || nb && y == 0) return Number(0);
					if (na && x == 1) return b;
					if (nb && y == 1) return a;
					if (na && x == -1) return Neg(b);
					// A number on the right is moved to the left, so x·3 becomes 3·x. The repeated
					// call then has its number on the left, so it cannot swap again.
					if (nb) return Op("*", b, a);
					// Nested constant factors are merged, so 2·(3·x) becomes 6·x.
					if (na && b.Type == TermType.Operator && b.Text == "*" && IsNumber(b[0], out y))
						return Op("*", Number(x * y), b[1]);
					break;
				case "/":
					if (na && x == 0) return Number(0);
					if (nb && y == 1) return a;
					break;
				case "^":
					if (nb && y == 0) return Number(1);
					if (nb && y == 1) return a;
					break;
			}
			return new MItem(TermType.Operator, op, a, b);
		}
	}
}
