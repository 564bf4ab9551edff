/*
 * These routines evaluate postfix term arrays (operands before their operator, so "1 x /" means
 * 1/x) for a calculator: root finding, Simpson integration, sum and product expansion,
 * conditionals, the gamma function, ranges, symbolic differentiation and loops. The numeric
 * methods sample a function through P2F, which replaces the variable with a number and evaluates
 * the result with Ex.Calculate against the given Store. The loop methods take the Store by ref.
 * They define the loop variable in it, run the body through Decision.Preprocessing, and return the
 * body's last result, or null when the body never runs.
 */
using System;
using System.Collections.Generic;
using TalviMex.Manager;
using TalviMex.Math.Numeric;
using Op = TalviMex.Manager.MathMethods;
using Ex = TalviMex.Math.Numeric.Expression;
using Decision = TalviMex.Math.Decision;
namespace SpecialFunctions
{    public class Approximations
    {
        /// <summary>
        /// Solves over the default interval from GlobalParams by delegating to the integer-limit
        /// overload.
        /// </summary>
        public static TNumber NumericSolve(Term[] expression,
                                           Term[] variable,
                                           Store store)
        {
            int left = GlobalParams.SolveFromPoint;
            int right = GlobalParams.SolveToPoint;

            return NumericSolve(expression, variable, left, right, store);
        }
        /// <summary>
        /// Builds a new term array in which every term whose Text and Type match equ becomes the
        /// numeric literal par, then evaluates it. ChildCount is not compared here, unlike the
        /// matching in the integration and iteration code.
        /// </summary>
        public static TNumber P2F(Term[] value, Term equ, double par, Store store)
        {
            Term[] Result = new Term[value.Length];
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i].Text == equ.Text && value[i].Type == equ.Type)
                    Result[i] = new Term(Op.LongNumber(par), TermType.Operand, 0);
                else
                    Result[i] = new Term(value[i]);
            }
            return Ex.Calculate(Result, store);
        }
        /// <summary>
        /// Uses composite Simpson integration with GlobalParams.IntegralAccuracy subintervals. A
        /// bottom limit of 0 with a top limit of plus infinity is first mapped onto [0, 1].
        /// </summary>
        public static TNumber NumericIntegration(Term[] expression,
                                                 Term[] variable,
                                                 Term[] bottomLimit,
                                                 Term[] topLimit,
                                                 Store store)
        {
            // Only one variable term is accepted, and it must not be a number.
            if (variable.Length > 1 || Op.IsNumber(variable[0].Text))
                throw new EvaluationException(Error.BadArgument);

            double x1 = 0.0;
            double x2 = 0.0;
            int i, len;
            bool firstZero = false;

            try
            {
            try
            {
                // The cast throws when the top limit is not a TInfinity, and the empty catch then
                // leaves firstZero false. Because && short-circuits, x1 is assigned only when the
                // top limit is plus infinity.
                if(((TInfinity)Ex.Calculate(topLimit, store)).inf == InfType.PlusInfinity &&
                     ((x1 = Ex.Calculate(bottomLimit, store).obj.ToDouble()) == 0))
                {
                    // Uses ∫0^∞ f = ∫0^1 f(x) dx + ∫0^1 f(1/x)/x² dx. The new postfix array is f,
                    // then f with each x written as "1 x /", then "x 2 ^ /" and "+", giving f(x) +
                    // f(1/x)/x².
                    int numberOfArgumentAppearance = 0;
                    for (i = 0; i < expression.Length; i++)
                    {
                        if (expression[i].Text == variable[0].Text)
                            numberOfArgumentAppearance++;
                    }
                    // The first copy takes n terms and the substituted copy takes n + 2a, because
                    // each of the a occurrences grows to three terms. The five tail terms complete
                    // the total. For expression "x": 2·(1+1)+5 = 9 terms: x, 1 x /, x 2 ^ /, +.
                    int newExLen = 2 * (expression.Length + numberOfArgumentAppearance) + 5;
                    Term[] newExpression = new Term[newExLen];
                    for (i = 0, len = expression.Length; i < len; i++)
                    {
                        newExpression[i] = new Term(expression[i]);
                    }
                    int j = 0;
                    for (i = expression.Length; i < newExpression.Length - 5; )
                    {
                        if (expression[j].Text == variable[0].Text &&
                            expression[j].Type == variable[0].Type &&
                            expression[j].ChildCount == variable[0].ChildCount)
                        {
                            newExpression[i++] = new Term("1", TermType.Operand, 0);
                            newExpression[i++] = new Term(expression[j]);
                            newExpression[i++] = new Term("/", TermType.Operator, 2);
                        }
                        else
                        {
                            newExpression[i++] = new Term(expression[j]);
                        }
                        j++;
                    }
                    newExpression[newExpression.Length - 5] = new Term(variable[0]);
                    newExpression[newExpression.Length - 4] = new Term("2", TermType.Operand, 0);
                    newExpression[newExpression.Length - 3] = new Term("^", TermType.Operator, 2);
                    newExpression[newExpression.Length - 2] = new Term("/", TermType.Operator, 2);
                    newExpression[newExpression.Length - 1] = new Term("+", TermType.Operator, 2);
                    expression = newExpression;
                    // Starts just above zero, because f(1/x)/x² divides by x at x = 0.
                    x1 = 1e-14;
                    x2 = 1.0;
                    firstZero = true;
                }
            }
            catch
            {
            }

            // When there is no infinite rewrite, both limits are evaluated directly. A NaN limit
            // raises a plain exception, which is reported below as CannotIntegrate.
            if (!firstZero)
            {
                x1 = Ex.Calculate(bottomLimit, store).obj.ToDouble();
                x2 = Ex.Calculate(topLimit, store).obj.ToDouble();
            }

            if (double.IsNaN(x1) || double.IsNaN(x2))
                throw new Exception();
            }
            catch (EvaluationException)
            {
                // Evaluation errors keep their own error code, and all other failures become
                // CannotIntegrate.
                throw;
            }
            catch
            {
                throw new EvaluationException(Error.CannotIntegrate);
            }

            // Swapping.
            bool negative = false;
            // Reversed limits are swapped, and the sign is flipped at the end, since ∫b^a = −∫a^b.
            if (x2 < x1)
            {
                double tmp = x2;
                x2 = x1;
                x1 = tmp;
                negative = true;
            }

            double n = GlobalParams.IntegralAccuracy;
            double h = (x2 - x1) / n;

            // m + i·h is the midpoint of subinterval i, for i = 1..n.
            double m = x1 - h / 2;

            // even sums the n−1 interior grid points and odd sums the n midpoints. The return
            // value h/3·((f(a)+f(b))/2 + even + 2·odd) equals Simpson's rule on each subinterval.
            // For f = x² on [0,1] with n = 1: h = 1, odd = 0.25, giving 1/3·(0.5 + 0.5) = 1/3,
            // which is exact.
            TNumber odd = (TNumber)0.0, even = (TNumber)0.0;
            for (i = 1; i < n; i++)
            {
                even += P2F(expression, variable[0], x1 + i * h, store);
            }

            for (i = 1; i <= n; i++)
            {
                odd += P2F(expression, variable[0], m + i * h, store);
            }

            return (TNumber)(double)(negative ? -1 : 1)
                   *
                   ((TNumber)(h / 3) * (
                        ((P2F(expression, variable[0], x1, store) + P2F(expression, variable[0], x2, store)) / (TNumber)2.0) + even + (TNumber)2.0 * odd)
                   );
        }

        /// <summary>
        /// Evaluates the limits and truncates them to int, so 2.9 becomes 2, before calling the
        /// integer solver.
        /// </summary>
        public static TNumber NumericSolve(Term[] expression,
                                           Term[] variable,
                                           Term[] leftLimit,
                                           Term[] rightLimit,
                                           Store store)
        {
            int left = (int)Ex.Calculate(leftLimit, store).obj.ToDouble();
            int right = (int)Ex.Calculate(rightLimit, store).obj.ToDouble();

            return NumericSolve(expression, variable, left, right, store);
        }

        /// <summary>
        /// Samples the expression across [left, right] and refines each sign change between
        /// neighbouring samples into a root. It returns one number for one root and a column matrix
        /// for several.
        /// </summary>
        public static TNumber NumericSolve(Term[] expression,
                                           Term[] variable,
                                           int left,
                                           int right,
                                           Store store)
        {
            if (variable.Length > 1 || Op.IsNumber(variable[0].Text))
                throw new EvaluationException(Error.WrongSolvingVariable);

            // Integer division gives samples per unit, for about 200 samples in all. For left =
            // -10 and right = 10, n = 10, allPoints = 200 and the step is 0.1. A range wider than
            // 200 units takes one sample per unit; equal limits take their one point.
            int n = (right == left) ? 1 : 200 / (right - left);
            // When right − left is negative, n is negative and x1 steps downward. For left = 10
            // and right = −10, n = −10 and the 200 samples run 10, 9.9, ….
            if (n == 0)
                n = Math.Sign(right - left);
            int allPoints = Math.Max(1, (right - left) * n);
            int i, len, j;
            bool positive = false;
            bool lastSign = false;
            Term variableTerm = variable[0];
            List<double> zeros = new List<double>();
            double x1;
            bool point0 = false;

            // Relational operators make invalid results while iterating
            string lastTerm = expression[expression.Length - 1].Text;
            // Postfix puts the top operator last, so only that term is inspected.
            if (lastTerm == "<" || lastTerm == ">" || lastTerm == "≤" || lastTerm == "≥" || lastTerm == "≠")
                throw new EvaluationException(Error.SolveRelationalOperator);

            Term[] localExpr = expression;

            // Localize expresion if is in form a = b
            if (lastTerm == "≡")
            {
                localExpr = new Term[expression.Length];
                for (i = 0; i < localExpr.Length; i++)
                {
                    localExpr[i] = new Term(expression[i]);
                }

                localExpr[localExpr.Length - 1].Text = "-";
            }

            // This is the secant stopping tolerance. With 4 decimal places it is 1e-4.
            double prec = Math.Pow(10, -GlobalParams.DecimalPlaces);

            for (i = 0; i < allPoints; i++)
            {
                try
                {
                    // Rounding removes drift from i/n, so that points such as 0.3 land exactly and
                    // an exact zero can be detected.
                    x1 = Math.Round(left + (double)i / n, 14);

                    TNumber result = P2F(localExpr, variableTerm, x1, store);
                    double re = result.obj.ToDouble();
                    positive = re >= 0;

                    // After an exact zero, the next sample skips the sign test. The zero sample
                    // did not update lastSign, so the crossing is not recorded twice.
                    if (!point0)
                    {
                        if (re == 0)
                        {
                            zeros.Add(x1);
                            point0 = true;
                            continue;
                        }
                        else if (i > 0)
                        {
                            // The sign differs from the previous sample. The root is refined with
                            // a secant-style step that keeps the current sample a fixed and moves
                            // c, starting from the previous sample. For f = x − 0.25 with n = 10:
                            // a = 0.3 and c = 0.2 give c = 0.2 − (0.1·−0.05)/0.1 = 0.25, and the
                            // next step does not move, so the loop stops.
                            if (positive && !lastSign || !positive && lastSign == true)
                            {
                                double a = x1; // Orig

                                double c = a - 1.0 / n; // this is optimal starting point. not a nor left
                                double b = 0;
                                for (j = 0; j < 100;j++ )
                                {
                                    b = c;
                                    double fc = P2F(localExpr, variableTerm, c, store).obj.ToDouble();
                                    c -= ((a - c) * fc) /
                                         (P2F(localExpr, variableTerm, a, store).obj.ToDouble() - fc);
                                    if (double.IsNaN(c) || Math.Abs(c - b) < prec)
                                        break;
                                }

                                // If the result did not move from its starting point or became
                                // NaN, no root is recorded; the sign of this sample is still kept.
                                if (double.IsNaN(c) || c == a - 1.0 / n)
                                {
                                    lastSign = positive;
                                    continue;
                                }

                                bool exist = true;

                                // Roots are deduplicated by exact equality only.
                                for (int k = 0, len2 = zeros.Count; k < len2; k++)
                                {
                                    if (zeros[k] == c)
                                    {
                                        exist = false;
                                        break;
                                    }
                                }

                                if (exist)
                                    zeros.Add(c);
                            }
                        }
                    }
                    // Stores this sample's sign for the next sign-change test.
                    point0 = false;
                    lastSign = positive;
                }
                catch (Exception ex)
                {
                    // Exceptions that carry an inner exception are rethrown. Any other failure at
                    // a sample is skipped, so the scan continues past points where evaluation
                    // fails.
                    if (ex.InnerException != null)
                        throw ex;
                    lastSign = positive;
                }
            }

            // Without roots this is an error. Several roots are returned as a zeros.Count×1 matrix
            // in scan order.
            if (zeros.Count == 0)
                throw new EvaluationException(Error.NoSolutions);

            if (zeros.Count == 1)
                return (TNumber)zeros[0];

            TNumber[,] m = new TNumber[zeros.Count, 1];
            for (i = 0, len = zeros.Count; i < len; i++)
            {
                m[i, 0] = (TNumber)zeros[i];
            }

            return (TNumber)(BaseEntry)new TMatrix(m);
        }

        /// <summary>
        /// Expands a sum or product into one postfix term array. Each copy of the expression has
        /// the variable replaced by an integer from left to right, and the copies are joined by "+"
        /// or "*".
        /// </summary>
        public static Term[] SymbolIteration(Term[] expression,
                                             Term[] variable,
                                             Term[] bottomLimit,
                                             Term[] topLimit,
                                             bool sum,
                                             Store store)
        {
            // The variable must be a single term that does not start with a digit or the decimal
            // symbol.
            if (variable.Length != 1 || Char.IsNumber(variable[0].Text[0]) || variable[0].Text[0] == GlobalParams.DecimalSymbol)
                throw new EvaluationException(Error.WrongSolvingVariable);

            double left = Ex.Calculate(bottomLimit, store).obj.ToDouble();
            double right = Ex.Calculate(topLimit, store).obj.ToDouble();

            if (right != (int)right || left != (int)left)
                throw new EvaluationException(Error.IntegerRequired);

            if (right < left)
                throw new EvaluationException(Error.SummationPartFlow);

            // Trailing Bracket terms are counted and left out of every copy.
            int blanks = 0;
            int i = expression.Length - 1;
            while(expression[i].Type == TermType.Bracket)
            {
                i--;
                blanks++;
            }
            // count copies of (length − blanks) terms, plus count − 1 operators. For "k" from 1 to
            // 3: 3·2 − 1 = 5 terms, namely 1 2 + 3 +.
            Term[] result = new Term[((int)(right - left) + 1) *
                                     (expression.Length - (blanks) + 1) - 1];
            Term op = new Term(sum == true ? "+" : "*", TermType.Operator, 2);
            i = 0;
            int k = 0;
            for (int j = (int)left; i < Math.Abs(right - left) + 1; j++, i++)
            {
                for (int l = 0; l < expression.Length - blanks; l++)
                {
                    if (variable[0].Text == expression[l].Text &&
                        variable[0].Type == expression[l].Type &&
                        variable[0].ChildCount == expression[l].ChildCount)
                    {
                        result[k++] = new Term(j.ToString(), TermType.Operand, 0);
                    }
                    else
                    {
                        // Non-variable terms are placed by reference, so every copy shares the
                        // same Term objects.
                        result[k++] = expression[l];
                    }
                }
                // The operator follows every copy after the first, which chains the copies left to
                // right in postfix.
                if(i > 0)
                    result[k++] = op;
            }
            return result;
        }

        /// <summary>
        /// The condition must evaluate to exactly 0 or 1. The chosen branch is returned
        /// unevaluated, and any other value is an error.
        /// </summary>
        public static Term[] IfFunction(Term[] condition,
                                        Term[] trueResult,
                                        Term[] falseResult,
                                        Store store)
        {
            TNumber cond = Ex.Calculate(condition, store);
            if (cond == (TNumber)0.0)
                return falseResult;
            if (cond == (TNumber)1.0)
                return trueResult;

            throw new EvaluationException(Error.SummationPartFlow);
        }

        /// <summary>
        /// Computes Γ(x) for Re(x) &gt; 0 as e raised to ln Γ(x).
        /// </summary>
        public static TNumber GammaFunction(Term[] value, Store store)
        {
            TNumber x = Ex.Calculate(value, store);

            if (!(x.Re() > (TNumber)0.0))
                throw new EvaluationException(Error.GammaOfZeroOrNegative);


            // Shifts y by k = 12 − trunc(Re x), so that Re(y) ≥ 12, where the Stirling series
            // ln√(2π) + (y−½)ln y − y + 1/(12y) is accurate.
            TNumber y = x;
            if (y.Re() < (TNumber)12.0)
                y += (TNumber)12.0 - y.Re().Trunc();

            TNumber ser = (TNumber)Math.Log(Math.Pow(2 * Math.PI, 0.5))
                          +
                          (y - (TNumber)0.5) * y.Ln() - y
                          +
                          (TNumber)1.0 / ((TNumber)12.0 * y);
            // Undoes the shift using Γ(x+1) = x·Γ(x), subtracting ln x at each step. For x = 3.5,
            // y = 12.5, and ln 3.5 … ln 11.5 are subtracted: nine terms, matching k = 9.
            while (x.Re() < (TNumber)12.0)
            {
                ser -= x.Ln();
                x = x + (TNumber)1.0;
            }

            return (TNumber)(new TDouble(Math.E)).Pow(ser.obj);
        }

        /// <summary>
        /// Builds a column matrix of evenly spaced values in postfix form. A given next term sets
        /// the step as next − left; otherwise the step is +1 or −1 toward right.
        /// </summary>
        public static Term[] Range(Term[] left, Term[] right, Term[] next, Store store)
        {
            TNumber tLeft = Ex.Calculate(left, store);
            TNumber tRight = Ex.Calculate(right, store);

            if (double.IsNaN(tLeft.obj.ToDouble()) || double.IsNaN(tRight.obj.ToDouble()))
                throw new EvaluationException(Error.NoRangeForInfinity);

            TNumber step = next == null ? (TNumber)(double)(tLeft < tRight ? 1 : -1)
                   : Ex.Calculate(next, store) - tLeft;

            // The step must point from left toward right, unless both limits are equal.
            if (!((TNumber)0.0 < step && tLeft < tRight ||
                (TNumber)0.0 > step && tLeft > tRight ||
                tLeft == tRight))
            {
                throw new EvaluationException(Error.SummationPartFlow);
            }

            // The quotient is truncated, so the last value never passes right. For left 1, right 2
            // and next 1.5: step 0.5 and count 3, giving 1, 1.5, 2.
            int count = (int)Math.Abs(((tRight - tLeft) / step).obj.ToDouble()) + 1;
            List<Term> result = new List<Term>();
            for (int i = 0; i < count; i++)
            {
                result.AddRange(tLeft.obj.ToTerms());
                tLeft += step;
            }
            // Appends the rows count, the column count 1, and Mat with count + 2 children, which
            // makes a count×1 matrix.
            result.AddRange(new Term[] { 
                new Term(count.ToString(), TermType.Operand, 0),
                new Term("1", TermType.Operand, 0),
                new Term(Function.Mat, TermType.Function, count + 2)
            });

            return result.ToArray();
        }

        /// <summary>
        /// args[0] is the expression and args[1] the variable. The optional args[2] is the
        /// derivative order, where 0 returns the expression unchanged after conversion.
        /// </summary>
        public static Term[] Differentiate(Term[][] args, Store store)
        {
            TalviMex.Math.Symbolic.MItem variable = TalviMex.Math.Symbolic.Converter.ToMItem(args[1]);
            // The variable is either a non-numeric operand, or an El function of two items whose
            // first item is a non-numeric operand.
            if (variable.Type != TermType.Operand || Op.IsNumber(variable.Text))
            {
                if (variable.Type != TermType.Function || variable.Text != Function.El ||
                variable.Items.Length != 2 || variable[0].Type != TermType.Operand || Op.IsNumber(variable[0].Text))
                    throw new EvaluationException(Error.WrongSolvingVariable);
            }
            int count = 1;
            if (args.Length == 3)
            {
                double d = Ex.Calculate(args[2], store).obj.ToDouble();
                if (d < 0 || d != (int)d)
                    throw new EvaluationException(Error.NonNegativeIntegerRequired);

                count = (int)d;
            }
            TalviMex.Math.Symbolic.MItem result = TalviMex.Math.Symbolic.Converter.ToMItem(args[0]);
            while (count-- > 0)
            {
                result = TalviMex.Math.Symbolic.Expression.DifferentiateEx(result, variable, store);
            }
            // The symbolic result is turned back into terms by way of its string form.
            return TalviMex.Manager.Converter.ToTerms(result.ToString());
        }

        /// <summary>
        /// c0 names the loop variable. c1 is a single value, or a matrix whose elements are taken
        /// in turn. Each value is defined in the store before the body c2 runs.
        /// </summary>
        public static Term[] ForIteration(Term[] c0, Term[] c1, Term[] c2, ref Store store)
        {
            if (c0.Length > 1)
                throw new EvaluationException(Error.SummationPartFlow);

            bool isMatrix = c1[c1.Length - 1].Type == TermType.Function && c1[c1.Length - 1].Text == Function.Mat;
            Term[][] args = isMatrix ?
                            TalviMex.Manager.Expression.Localizer(c1, c1.Length - 1) : new Term[1][] { c1 };
            // For a Mat, Localizer returns the elements followed by the two dimension arguments,
            // which Range places last, so those two are excluded from the count.
            int i, count = isMatrix ? args.Length - 2 : args.Length;
            Term[] result = null;

            for (i = 0; i < count; i++)
            {
                store.AddDefinition(c0[0].Text, args[i], null);
                result = Decision.Preprocessing(c2, ref store);
            }

            return result;
        }

        /// <summary>
        /// c0 is an initializer. Its first and last terms are overwritten in the caller's array, so
        /// the remaining middle evaluates as "0 value +". That value is stored under the original
        /// first term's name. The body c3 runs before the step c2 on each pass.
        /// </summary>
        public static Term[] ForIteration(Term[] c0, Term[] c1, Term[] c2, Term[] c3, ref Store store)
        {
            Term iteratedVar = new Term(c0[0]);
            TNumber value;
            try
            {
                c0[0] = new Term("0", TermType.Operand, 0);
                c0[c0.Length -1] = new Term("+", TermType.Operator, 2);
                value = Decision.NumericCalculation(c0, ref store);
                store.AddDefinition(iteratedVar.Text, value.obj.ToTerms(), null);
            }
            catch
            {
                throw new EvaluationException(Error.IntegerRequired);
            }
            
            Term[] result = null;

            while (true)
            {
                bool cont = false;
                try
                {
                    // The condition counts as true when it evaluates numerically to 1. If numeric
                    // evaluation throws, it is true only when the symbolic result is the single
                    // operand "1".
                    cont = Decision.NumericCalculation(c1, ref store) == (TNumber)1.0;
                }
                catch
                {
                    Term[] conditionResult = Decision.SymbolicCalculation(c1, ref store);
                    cont = conditionResult.Length == 1 && conditionResult[0].Type == TermType.Operand && conditionResult[0].Text == "1";
                }

                if (!cont)
                    break;

                // Only the body's result is kept. The step c2 runs for its effect on the store.
                result = Decision.Preprocessing(c3, ref store);
                Decision.Preprocessing(c2, ref store);
            }

            return result;
        }

        /// <summary>
        /// Repeats the body c1 while the condition c0 holds, testing it the same way as the
        /// four-argument for loop.
        /// </summary>
        public static Term[] WhileIteration(Term[] c0, Term[] c1, ref Store store)
        {
            Term[] result = null;

            while (true)
            {
                bool cont = false;
                try
                {
                    cont = Decision.NumericCalculation(c0, ref store) == (TNumber)1.0;
                }
                catch
                {
                    Term[] conditionResult = Decision.SymbolicCalculation(c0, ref store);
                    cont = conditionResult.Length == 1 && conditionResult[0].Type == TermType.Operand && conditionResult[0].Text == "1";
                }

                if (!cont)
                    break;

                result = Decision.Preprocessing(c1, ref store);
            }

            return result;
        }
    }
}
