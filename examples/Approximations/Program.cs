/*
 * All calls share one Store. Define puts definitions into it through Decision.Preprocessing, and
 * Eval evaluates terms against it. The derivatives d1 to d4 are worked out before x and v are
 * defined, so they stay symbolic; they are evaluated only later, with x = 2 and v holding 3 and 5.
 * The loops at the end assign s, p and n in the store, which is why store is passed by ref. Show
 * prints term lists as infix text and numbers rounded, so each printed line gives both the
 * expression and its value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SpecialFunctions;
using TalviMex.Manager;
using TalviMex.Math;
using TalviMex.Math.Numeric;

// Runs every function of SpecialFunctions.Approximations on expressions read by Converter.ToTerms
// and prints each result.
static class Program {
	/// <summary>
	/// A single store is shared by every call. It is passed by ref wherever a call may replace it.
	/// </summary>
	static Store store = new Store();

	static Term[] T(string text) {
		return Converter.ToTerms(text);
	}
	// Terms as infix text.
	static string Show(Term[] terms) {
		// The postfix terms are turned into an MItem tree, which then prints as infix text.
		return TalviMex.Math.Symbolic.Converter.ToMItem(terms).ToString();
	}
	// A number rounded to the decimal places setting; a matrix as its rows.
	static string Show(TNumber number) {
		TMatrix matrix = number.obj as TMatrix;
		if (matrix != null) {
			List<string> items = new List<string>();
			// A foreach over a two-dimensional array visits the elements row by row.
			foreach (TNumber item in matrix.items) {
				items.Add(Show(item));
			}
			return "[" + String.Join("; ", items) + "]";
		}
		double value = number.obj.ToDouble();
		// A NaN value is shown as its terms. Any other value is rounded to DecimalPlaces and
		// printed with the invariant culture, so the decimal point is always '.'.
		return double.IsNaN(value) ? Show(number.obj.ToTerms()) : Math.Round(value, GlobalParams.DecimalPlaces).ToString(CultureInfo.InvariantCulture);
	}
	static TNumber Eval(Term[] terms) {
		return Decision.NumericCalculation(terms, ref store);
	}
	static void Print(string call, string result) {
		// The call text is padded to 44 characters so that the '=' signs line up.
		Console.WriteLine(call.PadRight(44) + " = " + result);
	}
	static void Define(string definition) {
		Decision.Preprocessing(T(definition), ref store);
	}

	static void Main() {
		Print("solve(x^2-4, x) on -10..10", Show(Approximations.NumericSolve(T("x^2-4"), T("x"), store)));
		Print("solve(x^3-2*x, x) on -3..1+2", Show(Approximations.NumericSolve(T("x^3-2*x"), T("x"), T("-3"), T("1+2"), store)));
		// Here the bounds are passed as doubles; in the call before, they are terms that are still
		// to be evaluated, such as "1+2".
		Print("solve(cos(x) ≡ x, x) on 0..1", Show(Approximations.NumericSolve(T("cos(x) ≡ x"), T("x"), 0, 1, store)));
		Print("x^2+1 at x = 3", Show(Approximations.P2F(T("x^2+1"), new Term("x", TermType.Operand, 0), 3, store)));
		Print("∫ x^2 dx from 0 to 1", Show(Approximations.NumericIntegration(T("x^2"), T("x"), T("0"), T("1"), store)));
		Print("∫ exp(-x) dx from 0 to ∞", Show(Approximations.NumericIntegration(T("exp(-x)"), T("x"), T("0"), T("∞"), store)));
		Print("∫ x^2 dx from 1 to 0", Show(Approximations.NumericIntegration(T("x^2"), T("x"), T("1"), T("0"), store)));
		// SymbolIteration returns terms, not a value, so Eval computes the result separately. This
		// program passes true for the sum and false for the product.
		Term[] sum = Approximations.SymbolIteration(T("i^2"), T("i"), T("1"), T("4"), true, store);
		Print("Σ i^2, i = 1..4", Show(sum) + " = " + Show(Eval(sum)));
		Term[] product = Approximations.SymbolIteration(T("i"), T("i"), T("1"), T("5"), false, store);
		Print("Π i, i = 1..5", Show(product) + " = " + Show(Eval(product)));
		Print("if(3>2, 10, 20)", Show(Approximations.IfFunction(T("3>2"), T("10"), T("20"), store)));
		Print("if(3≤2, 10, 20)", Show(Approximations.IfFunction(T("3≤2"), T("10"), T("20"), store)));
		Print("Γ(5)", Show(Approximations.GammaFunction(T("5"), store)));
		Print("Γ(0.5)", Show(Approximations.GammaFunction(T("0.5"), store)));
		// The range is kept so it can be reused as the values of k in the loop further down.
		Term[] range = Approximations.Range(T("1"), T("4"), null, store);
		Print("range 1..4", Show(range));
		Print("range 1, 3..9", Show(Approximations.Range(T("1"), T("9"), T("3"), store)));
		Print("range 2..-1", Show(Approximations.Range(T("2"), T("-1"), null, store)));
		// These run before x and v are defined, so the derivatives are symbolic. The third term,
		// "2", is given for the second derivative.
		Term[] d1 = Approximations.Differentiate(new Term[][] { T("x^3"), T("x") }, store);
		Term[] d2 = Approximations.Differentiate(new Term[][] { T("x^3"), T("x"), T("2") }, store);
		// The variable is el(v, 1), so el(v, 2) counts as a constant in this derivative.
		Term[] d3 = Approximations.Differentiate(new Term[][] { T("el(v, 1)^2*el(v, 2)"), T("el(v, 1)") }, store);
		Term[] d4 = Approximations.Differentiate(new Term[][] { T("sin(x^2)/x"), T("x") }, store);
		Define("x:2");
		// This makes v a 2×1 matrix, with el(v, 1) = 3 and el(v, 2) = 5.
		Define("v:mat(3, 5, 2, 1)");
		Print("d/dx x^3 at x = 2", Show(d1) + " = " + Show(Eval(d1)));
		Print("d²/dx² x^3 at x = 2", Show(d2) + " = " + Show(Eval(d2)));
		Print("d/d el(v,1) el(v,1)^2*el(v,2), v = (3, 5)", Show(d3) + " = " + Show(Eval(d3)));
		Print("d/dx sin(x^2)/x", Show(d4));
		// Each loop below starts from a value reset here: s from 0, p from 1, and n from 1.
		Define("s:0");
		// The body assigns s, so the store is passed by ref.
		Print("for k in 1..4: s:s+k", Show(Approximations.ForIteration(T("k"), range, T("s:s+k"), ref store)));
		Define("p:1");
		Print("for (i:1; i≤5; i:i+1) p:p*i", Show(Approximations.ForIteration(T("i:1"), T("i≤5"), T("i:i+1"), T("p:p*i"), ref store)));
		Define("n:1");
		Print("while n<100: n:n*2", Show(Approximations.WhileIteration(T("n<100"), T("n:n*2"), ref store)));
	}
}
