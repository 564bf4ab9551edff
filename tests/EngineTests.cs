/*
 * Exercises the math engine from end to end. Text is parsed into postfix terms, then numeric
 * helpers such as solving, integration, iteration, differentiation and loops are called directly,
 * and their results are evaluated against a store. xUnit builds a new instance for each test, so
 * every test starts with an empty Store, and definitions made with Define last only for that test.
 * Failures are checked through the Error code carried by EvaluationException.
 */
using System;
using Xunit;
using SpecialFunctions;
using TalviMex.Manager;
using TalviMex.Math;
using TalviMex.Math.Numeric;
using MItemConverter = TalviMex.Math.Symbolic.Converter;

public class EngineTests {
	/// <summary>
	/// Passed by ref to Preprocessing, NumericCalculation and the loop helpers, so assignments made
	/// there are seen by later calls in the same test.
	/// </summary>
	Store store = new Store();

	static Term[] T(string text) {
		return Converter.ToTerms(text);
	}
	/// <summary>
	/// Joins each term's ToString with spaces, which shows the postfix order the converter
	/// produced; for example, x^2+x reads back as "x 2 ^ x +".
	/// </summary>
	static string Postfix(Term[] terms) {
		return string.Join(" ", (object[])terms);
	}
	/// <summary>
	/// Evaluates against the shared store and converts the result to double; the store goes by ref
	/// because evaluation may update it.
	/// </summary>
	double Value(Term[] terms) {
		return Decision.NumericCalculation(terms, ref this.store).obj.ToDouble();
	}
	/// <summary>
	/// Runs a definition such as "x:2" through Preprocessing so the name is stored; the returned
	/// terms are ignored.
	/// </summary>
	void Define(string definition) {
		Decision.Preprocessing(T(definition), ref this.store);
	}
	/// <summary>
	/// Asserts that the call throws EvaluationException and returns its Error code, so tests
	/// compare codes and not messages.
	/// </summary>
	static Error Fails(Action call) {
		return Assert.Throws<EvaluationException>(call).Error;
	}

	[Fact]
	public void NumericSolveFindsRootsInEachRangeForm() {
		// With no range, both roots of x^2-4 come back as a 2-by-1 matrix. Values come first, then
		// the row and column counts and mat, and -2 shows as "2 -" because unary minus is an
		// operator term.
		TNumber both = Approximations.NumericSolve(T("x^2-4"), T("x"), this.store);
		Assert.Equal("2 - 2 2 1 mat", Postfix(both.obj.ToTerms()));
		// Bounds may be term arrays that are evaluated first (2+3 gives 5) or plain numbers, as in
		// the following lines.
		Assert.Equal(3, Approximations.NumericSolve(T("x-3"), T("x"), T("0"), T("2+3"), this.store).obj.ToDouble(), 4);
		// "≡" marks an equation, so the root of cos(x)=x in [0, 1] is found, about 0.739085, and
		// checked to four places.
		Assert.Equal(0.739085, Approximations.NumericSolve(T("cos(x) ≡ x"), T("x"), 0, 1, this.store).obj.ToDouble(), 4);
		Assert.Equal(300, Approximations.NumericSolve(T("x-300"), T("x"), 0, 1000, this.store).obj.ToDouble());
		// A range whose ends are equal still returns the root that lies on that single point.
		Assert.Equal(3, Approximations.NumericSolve(T("x-3"), T("x"), 3, 3, this.store).obj.ToDouble());
	}

	[Fact]
	public void P2FEvaluatesACopyWithTheNumber() {
		Term[] expression = T("x^2+x");
		Assert.Equal(6, Approximations.P2F(expression, new Term("x", TermType.Operand, 0), 2, this.store).obj.ToDouble());
		// The input array must read the same after P2F, so substituting 2 for x (2^2+2 = 6) must
		// not change it.
		Assert.Equal("x 2 ^ x +", Postfix(expression));
	}

	[Fact]
	public void NumericIntegrationFiniteInfiniteAndSwapped() {
		Assert.Equal(1.0 / 3, Approximations.NumericIntegration(T("x^2"), T("x"), T("0"), T("1"), this.store).obj.ToDouble(), 10);
		// An infinite upper bound is accepted: exp(-x) over [0, ∞) gives 1. Swapping the finite
		// bounds flips the sign to -1/3.
		Assert.Equal(1, Approximations.NumericIntegration(T("exp(-x)"), T("x"), T("0"), T("∞"), this.store).obj.ToDouble(), 6);
		Assert.Equal(-1.0 / 3, Approximations.NumericIntegration(T("x^2"), T("x"), T("1"), T("0"), this.store).obj.ToDouble(), 10);
	}

	[Fact]
	public void SymbolIterationExpandsSumAndProduct() {
		// With true the body is summed without evaluation: i^2 for i = 1..3 becomes 1^2+2^2+3^2,
		// which Value reduces to 14. With false the body is multiplied, 1*2*3*4*5 = 120.
		Term[] sum = Approximations.SymbolIteration(T("(i^2)"), T("i"), T("1"), T("3"), true, this.store);
		Assert.Equal("1 2 ^ 2 2 ^ + 3 2 ^ +", Postfix(sum));
		Assert.Equal(14, Value(sum));
		Assert.Equal(120, Value(Approximations.SymbolIteration(T("i"), T("i"), T("1"), T("5"), false, this.store)));
	}

	[Fact]
	public void IfFunctionPicksTheBranch() {
		Assert.Equal("10", Postfix(Approximations.IfFunction(T("3>2"), T("10"), T("20"), this.store)));
		Assert.Equal("20", Postfix(Approximations.IfFunction(T("3≤2"), T("10"), T("20"), this.store)));
	}

	[Fact]
	public void GammaFunctionMatchesFactorialAndRootPi() {
		// Gamma(5) = 4! = 24 and Gamma(0.5) = sqrt(pi); both are compared to only a few places.
		Assert.Equal(24, Approximations.GammaFunction(T("5"), this.store).obj.ToDouble(), 3);
		Assert.Equal(Math.Sqrt(Math.PI), Approximations.GammaFunction(T("0.5"), this.store).obj.ToDouble(), 4);
	}

	[Fact]
	public void RangeBuildsAColumnWithOrWithoutStep() {
		// Without a third argument the range counts by one, so 1..3 gives a 3-by-1 column. With 3
		// as the third argument, 1..5 yields three evenly spaced values, 1, 3, 5. An end below the
		// start counts down: 1, 0, -1.
		Assert.Equal("1 2 3 3 1 mat", Postfix(Approximations.Range(T("1"), T("3"), null, this.store)));
		Assert.Equal("1 3 5 3 1 mat", Postfix(Approximations.Range(T("1"), T("5"), T("3"), this.store)));
		Assert.Equal("1 0 1 - 3 1 mat", Postfix(Approximations.Range(T("1"), T("-1"), null, this.store)));
	}

	[Fact]
	public void DifferentiateByNameOrderAndElement() {
		// The derivatives are built before x and v exist and are evaluated only after Define. At x
		// = 2, 3x^2 = 12, and the second derivative, 6x, is also 12.
		Term[] first = Approximations.Differentiate(new Term[][] { T("x^3"), T("x") }, this.store);
		Term[] second = Approximations.Differentiate(new Term[][] { T("x^3"), T("x"), T("2") }, this.store);
		// Differentiating by a matrix element: d/d el(v,1) of el(v,1)^2*el(v,2)+sin(el(v,2)) is
		// 2*el(v,1)*el(v,2), which is 2*3*5 = 30 for v holding 3 and 5.
		Term[] element = Approximations.Differentiate(new Term[][] { T("el(v, 1)^2*el(v, 2)+sin(el(v, 2))"), T("el(v, 1)") }, this.store);
		Term[] chain = Approximations.Differentiate(new Term[][] { T("ln(x)-cos(x)*exp(2*x)/x"), T("x") }, this.store);
		Define("x:2");
		Define("v:mat(3, 5, 2, 1)");
		Assert.Equal(12, Value(first));
		Assert.Equal(12, Value(second));
		Assert.Equal(30, Value(element));
		// 1/x gives 0.5. The quotient rule gives (u'x - u)/x^2 with u = cos x·e^(2x) and u' = -sin
		// x·e^(2x) + 2cos x·e^(2x), all at x = 2, where e^(2x) = e^4.
		double e = Math.Exp(4), expected = 0.5 - ((-Math.Sin(2) * e + Math.Cos(2) * 2 * e) * 2 - Math.Cos(2) * e) / 4;
		Assert.Equal(expected, Value(chain), 8);
	}

	[Fact]
	public void ForIterationRunsOverARange() {
		Define("s:0");
		// k takes 1..4 and each pass runs s:s+k on the same store, so s ends at 10.
		Approximations.ForIteration(T("k"), Approximations.Range(T("1"), T("4"), null, this.store), T("s:s+k"), ref this.store);
		Assert.Equal(10, Value(T("s")));
	}

	[Fact]
	public void ForIterationRunsCStyle() {
		Define("p:1");
		// Init i:1, test i≤5, step i:i+1, body p:p*i; the terms returned equal the final p, 5! =
		// 120.
		Assert.Equal("120", Postfix(Approximations.ForIteration(T("i:1"), T("i≤5"), T("i:i+1"), T("p:p*i"), ref this.store)));
	}

	[Fact]
	public void WhileIterationRunsWhileConditionIsOne() {
		Define("n:1");
		// n doubles while it is below 100 (1, 2, …, 64, 128), and the loop returns the value that
		// ended it.
		Assert.Equal("128", Postfix(Approximations.WhileIteration(T("n<100"), T("n:n*2"), ref this.store)));
	}

	[Fact]
	public void FunctionsRejectBadInput() {
		// Only equations can be solved, and x^2+1 has no real root. Integration refuses a bound of
		// 0/0 and an upper bound of -∞. IfFunction needs a condition of 1 or 0, Range rejects a
		// zero third argument, and the order of differentiation must be a non-negative integer.
		Assert.Equal(Error.SolveRelationalOperator, Fails(() => Approximations.NumericSolve(T("x<2"), T("x"), this.store)));
		Assert.Equal(Error.NoSolutions, Fails(() => Approximations.NumericSolve(T("x^2+1"), T("x"), this.store)));
		Assert.Equal(Error.CannotIntegrate, Fails(() => Approximations.NumericIntegration(T("x"), T("x"), T("0/0"), T("1"), this.store)));
		Assert.Equal(Error.CannotIntegrate, Fails(() => Approximations.NumericIntegration(T("x"), T("x"), T("0"), T("-∞"), this.store)));
		Assert.Equal(Error.IntegerRequired, Fails(() => Approximations.SymbolIteration(T("i"), T("i"), T("1"), T("2.5"), true, this.store)));
		Assert.Equal(Error.SummationPartFlow, Fails(() => Approximations.IfFunction(T("2"), T("1"), T("0"), this.store)));
		Assert.Equal(Error.GammaOfZeroOrNegative, Fails(() => Approximations.GammaFunction(T("0"), this.store)));
		Assert.Equal(Error.SummationPartFlow, Fails(() => Approximations.Range(T("1"), T("9"), T("0"), this.store)));
		Assert.Equal(Error.NonNegativeIntegerRequired, Fails(() => Approximations.Differentiate(new Term[][] { T("x"), T("x"), T("-1") }, this.store)));
	}

	/// <summary>
	/// The cases cover right-associative ^ (2^(3^2) = 512), unary minus applied after ^ (-(2^2) =
	/// -4), a minus directly after *, relations giving 1 or 0, and el picking the third listed
	/// value of a 2-by-2 matrix.
	/// </summary>
	[Theory]
	[InlineData("2+3*4", 14)]
	[InlineData("2^3^2", 512)]
	[InlineData("-2^2", -4)]
	[InlineData("2*-3+(1+2)*3", 3)]
	[InlineData("1+2≡3", 1)]
	[InlineData("3>2", 1)]
	[InlineData("2≤1", 0)]
	[InlineData("1≠1", 0)]
	[InlineData("el(mat(1, 2, 3, 4, 2, 2), 3)", 3)]
	public void EngineFollowsPrecedenceAndGivesOneOrZero(string text, double value) {
		Assert.Equal(value, Value(T(text)));
	}

	[Fact]
	public void EngineStoresDefinitionsAndRejectsUnknownNames() {
		// A definition returns its value and stores y, so y+1 gives 7, while symbolic calculation
		// keeps the unknown z as a name.
		Assert.Equal("6", Postfix(Decision.Preprocessing(T("y:3*2"), ref this.store)));
		Assert.Equal("7", Postfix(Decision.Preprocessing(T("y+1"), ref this.store)));
		Assert.Equal("6 z *", Postfix(Decision.SymbolicCalculation(T("y*z"), ref this.store)));
		Assert.Equal(InfType.MinusInfinity, ((TInfinity)TalviMex.Math.Numeric.Expression.Calculate(T("-∞"), this.store)).inf);
		Assert.Equal(Error.UndefinedVariable, Fails(() => Value(T("z+1"))));
		Assert.Equal(Error.UnknownFunction, Fails(() => Value(T("foo(1)"))));
		Assert.Equal(Error.BadArgument, Fails(() => Value(T("mat(1, 2, 2, 1)*2"))));
	}

	/// <summary>
	/// Text read back from the symbolic item matches its input, so parentheses appear only where
	/// precedence needs them: a-(b-c), but none around a^b^c.
	/// </summary>
	[Theory]
	[InlineData("a-(b-c)")]
	[InlineData("(a+b)*c/(d*e)")]
	[InlineData("(-a)^2-(b^c)^d+a^b^c")]
	[InlineData("-(a*b)+a^-b")]
	[InlineData("el(v, 1)^2")]
	public void MItemTextReadsBack(string text) {
		Assert.Equal(text, MItemConverter.ToMItem(T(text)).ToString());
	}
}
