/*
 * Evaluates the postfix terms made by Converter, using a stack. Each term pops its ChildCount
 * values and pushes one result; operands pop none. An operand becomes infinity, a number literal,
 * or the stored definition of a name, which is evaluated recursively against the same store.
 * Operators go through TNumber.Apply, and functions go through Call. A count that does not match
 * gives a SyntaxError.
 */
using System;
using System.Collections.Generic;
using TalviMex.Manager;
namespace TalviMex.Math.Numeric
{
	public class Expression
	{
		/// <summary>
		/// Evaluates postfix terms with a stack; names take their values from the store.
		/// </summary>
		public static TNumber Calculate(Term[] expression, Store store)
		{
			Stack<TNumber> stack = new Stack<TNumber>();
			foreach (Term term in expression)
			{
				// An operand takes no arguments, whatever its ChildCount says.
				TNumber[] args = new TNumber[term.Type == TermType.Operand ? 0 : term.ChildCount];
				// There are too few values on the stack, for example when a binary "+" comes
				// first.
				if (stack.Count < args.Length)
					throw new EvaluationException(Error.SyntaxError);
				// The values are popped in reverse, so args[0] is the leftmost. For "2 3 -", args
				// is [2, 3] and the result is 2 − 3 = −1.
				for (int i = args.Length - 1; i >= 0; i--)
					args[i] = stack.Pop();
				switch (term.Type)
				{
					case TermType.Operand:
						stack.Push(Operand(term.Text, store));
						break;
					case TermType.Bracket:
						// A bracket passes the value inside it through unchanged.
						stack.Push(args[0]);
						break;
					case TermType.Operator:
						// Unary minus is worked out as 0 − a, so −∞ and NaN follow the same
						// arithmetic as the binary operator.
						if (args.Length == 1 && term.Text == "-")
							stack.Push(new TNumber(TNumber.Apply("-", new TDouble(0), args[0].obj)));
						else if (args.Length == 2)
							stack.Push(new TNumber(TNumber.Apply(term.Text, args[0].obj, args[1].obj)));
						else
							throw new EvaluationException(Error.SyntaxError);
						break;
					default:
						stack.Push(Call(term.Text, args));
						break;
				}
			}
			// Both leftover values and an empty expression, which leaves nothing on the stack,
			// count as syntax errors.
			if (stack.Count != 1)
				throw new EvaluationException(Error.SyntaxError);
			return stack.Pop();
		}
		private static TNumber Operand(string text, Store store)
		{
			double value;
			if (text == Symbol.Infinity)
				return new TNumber(new TInfinity(InfType.PlusInfinity));
			// A literal is tried before a lookup, so a name is only looked up in the store when
			// its text is not a number.
			if (MathMethods.ToDouble(text, out value))
				return (TNumber)value;
			// With no store, every name is undefined.
			Term[] definition = store == null ? null : store.GetDefinition(text);
			if (definition == null)
				throw new EvaluationException(Error.UndefinedVariable);
			return Calculate(definition, store);
		}
		/// <summary>
		/// mat(values…, rows, cols) with the values row by row; el(matrix, i) counting from 1
		/// row by row; sin, cos, exp, ln.
		/// </summary>
		private static TNumber Call(string name, TNumber[] args)
		{
			if (name == Function.Mat && args.Length > 2)
			{
				// The last two arguments are the row and column counts, and their product must
				// equal the number of values. For mat(3, 5, 2, 1): rows = 2, cols = 1, and the 2
				// values fit.
				int rows = Whole(args[args.Length - 2]), cols = Whole(args[args.Length - 1]);
				if (rows < 1 || cols < 1 || rows * cols != args.Length - 2)
					throw new EvaluationException(Error.BadArgument);
				TNumber[,] items = new TNumber[rows, cols];
				for (int i = 0; i < args.Length - 2; i++)
					items[i / cols, i % cols] = args[i];
				return new TNumber(new TMatrix(items));
			}
			if (name == Function.El && args.Length == 2)
			{
				TMatrix matrix = args[0].obj as TMatrix;
				// The index counts from 1, so 0 or a negative index gives BadArgument.
				int index = Whole(args[1]) - 1;
				if (matrix == null || index < 0 || index >= matrix.items.Length)
					throw new EvaluationException(Error.BadArgument);
				// A flat index is turned into row and column. In the 2×1 matrix (3, 5), el(v, 2)
				// gives index 1, which is [1, 0] = 5.
				return matrix.items[index / matrix.items.GetLength(1), index % matrix.items.GetLength(1)];
			}
			// The named functions accept one argument only, and not a matrix. Anything else ends
			// in UnknownFunction.
			if (args.Length == 1 && !(args[0].obj is TMatrix))
			{
				// Value turns TInfinity into ±∞, so exp(∞) gives ∞ back.
				double x = TNumber.Value(args[0].obj);
				switch (name)
				{
					case Function.Sin: return (TNumber)System.Math.Sin(x);
					case Function.Cos: return (TNumber)System.Math.Cos(x);
					case Function.Exp: return (TNumber)System.Math.Exp(x);
					// ln(0) gives −∞, which the cast turns into a TInfinity. A negative argument
					// gives NaN.
					case Function.Ln: return (TNumber)System.Math.Log(x);
				}
			}
			throw new EvaluationException(Error.UnknownFunction);
		}
		private static int Whole(TNumber number)
		{
			double value = number.obj.ToDouble();
			// A value that is not a whole number, such as 2.5, gives IntegerRequired. NaN fails
			// the same test.
			if (value != System.Math.Floor(value))
				throw new EvaluationException(Error.IntegerRequired);
			return (int)value;
		}
	}
}
