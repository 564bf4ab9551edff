using System;
namespace TalviMex.Manager {
	public class Expression {
		/// <summary>
		/// The argument sub-expressions of the function term at index, in order.
		/// </summary>
		public static Term[][] Localizer(Term[] expression, int index) {
			Term[][] args = new Term[expression[index].ChildCount][];
			int end = index - 1;
			for (int a = args.Length - 1; a >= 0; a--) {
				int start = end;
				int need = 1;
				// Walking back, each term supplies one value and takes ChildCount; the argument
				// starts where nothing more is needed.
				while ((need += expression[start].ChildCount - 1) > 0) {
					start--;
				}
				args[a] = new Term[end - start + 1];
				Array.Copy(expression, start, args[a], 0, args[a].Length);
				end = start - 1;
			}
			return args;
		}
	}
}
