using System;
using System.Collections.Generic;
using TalviMex.Manager;
namespace TalviMex.Math.Symbolic
{
	public class Converter
	{
		/// <summary>
		/// The tree of postfix terms; bracket terms only group, so they are left out.
		/// </summary>
		public static MItem ToMItem(Term[] expression)
		{
			Stack<MItem> stack = new Stack<MItem>();
			foreach (Term term in expression)
			{
				if (term.Type == TermType.Bracket)
					continue;
				MItem[] items = new MItem[term.Type == TermType.Operand ? 0 : term.ChildCount];
				if (stack.Count < items.Length)
					throw new EvaluationException(Error.SyntaxError);
				for (int i = items.Length - 1; i >= 0; i--)
					items[i] = stack.Pop();
				stack.Push(new MItem(term.Type, term.Text, items));
			}
			if (stack.Count != 1)
				throw new EvaluationException(Error.SyntaxError);
			return stack.Pop();
		}
	}
}
