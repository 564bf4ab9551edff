using System;
using System.Collections.Generic;
using TalviMex.Manager;
using TalviMex.Math.Numeric;
namespace TalviMex.Math
{
	/// <summary>
	/// What a worksheet does with an expression: computes it, or stores a definition.
	/// </summary>
	public static class Decision
	{
		/// <summary>
		/// A definition "name value :" stores the computed value under the name and returns it;
		/// any other expression returns its value.
		/// </summary>
		public static Term[] Preprocessing(Term[] expression, ref Store store)
		{
			Term last = expression[expression.Length - 1];
			if (last.Type != TermType.Operator || last.Text != ":" || last.ChildCount != 2)
				return NumericCalculation(expression, ref store).obj.ToTerms();
			Term[][] args = TalviMex.Manager.Expression.Localizer(expression, expression.Length - 1);
			if (args[0].Length != 1 || args[0][0].Type != TermType.Operand || MathMethods.IsNumber(args[0][0].Text) || args[0][0].Text == Symbol.Infinity)
				throw new EvaluationException(Error.BadArgument);
			Term[] value = NumericCalculation(args[1], ref store).obj.ToTerms();
			store.AddDefinition(args[0][0].Text, value, null);
			return value;
		}
		public static TNumber NumericCalculation(Term[] expression, ref Store store)
		{
			return TalviMex.Math.Numeric.Expression.Calculate(expression, store);
		}
		/// <summary>
		/// The value as a number where the expression evaluates; otherwise the expression with
		/// each defined name replaced by its value.
		/// </summary>
		public static Term[] SymbolicCalculation(Term[] expression, ref Store store)
		{
			try
			{
				return NumericCalculation(expression, ref store).obj.ToTerms();
			}
			catch (EvaluationException)
			{
			}
			List<Term> result = new List<Term>();
			foreach (Term term in expression)
			{
				Term[] value = term.Type == TermType.Operand ? store.GetDefinition(term.Text) : null;
				if (value == null)
				{
					result.Add(new Term(term));
					continue;
				}
				foreach (Term item in value)
					result.Add(new Term(item));
				if (value.Length > 1)
					result.Add(new Term(Bracket.LeftVisible, TermType.Bracket, 1));
			}
			return result.ToArray();
		}
	}
}
