using System;
using System.Collections.Generic;
using System.Drawing;

using TalviMex.Manager;

namespace TalviMex.Control
{
	/// <summary>
	/// A math region: an expression in postfix terms and, once recalculated, its result. It shows
	/// "expression = result", a definition as it is written, and the expression alone until it
	/// has been recalculated.
	/// </summary>
	public class MathControl : CommonControl
	{
		private Term[] terms;
		private string result;

		public MathControl(Term[] terms)
		{
			this.Terms = terms;
		}

		public Term[] Terms
		{
			get { return this.terms; }
			set
			{
				this.terms = value;
				this.Result = null;
			}
		}

		/// <summary>
		/// The result text of the last recalculation, or null.
		/// </summary>
		public string Result
		{
			get { return this.result; }
			private set
			{
				this.result = value;
				this.FitText(this.ShownText);
				this.Invalidate();
			}
		}

		private bool IsDefinition
		{
			get
			{
				Term last = this.terms[this.terms.Length - 1];
				return last.Type == TermType.Operator && last.Text == ":";
			}
		}

		public string ShownText
		{
			get { return ToInfix(this.terms) + (this.result == null || this.IsDefinition ? "" : " = " + this.result); }
		}

		/// <summary>
		/// Evaluates the expression with the definitions in store; a definition adds its name to
		/// the store. An error shows as the result.
		/// </summary>
		public void Recalculate(Store store)
		{
			try
			{
				this.Result = ToInfix(TalviMex.Math.Decision.Preprocessing(Array.ConvertAll(this.terms, t => new Term(t)), ref store));
			}
			catch (EvaluationException e)
			{
				this.Result = e.Error.ToString();
			}
		}

		protected override void Draw(Graphics g)
		{
			using (Brush brush = new SolidBrush(this.TextColor))
			{
				g.DrawString(this.ShownText, this.Font, brush, 2, 2);
			}
		}

		/// <summary>
		/// Infix text of postfix terms.
		/// </summary>
		private static string ToInfix(Term[] terms)
		{
			Stack<string> stack = new Stack<string>();
			foreach (Term term in terms)
			{
				string[] args = new string[term.ChildCount];
				for (int i = args.Length - 1; i >= 0; i--)
					args[i] = stack.Pop();
				if (term.Type == TermType.Function)
					stack.Push(term.Text + "(" + String.Join(", ", args) + ")");
				else if (term.Type == TermType.Bracket)
					stack.Push("(" + args[0] + ")");
				else if (args.Length == 1)
					stack.Push(term.Text + args[0]);
				else if (args.Length == 2)
					stack.Push(args[0] + term.Text + args[1]);
				else
					stack.Push(term.Text);
			}
			return String.Join(" ", stack.ToArray());
		}
	}
}
