/*
 * Provides stateless geometry helpers over WPF Point, Vector, Rect and DpiScale for drawing lines,
 * arcs and rectangles. It snaps a drawn segment to 45° or 90° directions, intersects segments,
 * circles and arcs, tests whether points lie on segments, on arcs or inside four-cornered
 * rectangles, and clamps points, segments and rectangles into a working rectangle. Most predicates
 * work in two steps: they compute the crossing of infinite lines or full circles, then keep only
 * points that pass IsContainsLinePoint for the segment and IsContainsArcPoint for each arc end.
 * Rectangles are passed as four corners in the order top-left, top-right, bottom-left,
 * bottom-right, as the Rect overloads show. IsContainsRectanglePoint adds the turning angles
 * between consecutive corner vectors seen from the point; the sum is 2π at 2 decimals inside or on
 * an edge, larger outside, and NaN on a corner. Each method sets its own tolerance, by rounding to
 * 2, 3 or 4 decimals or by an absolute 0.001.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace LorlaTo.Controls
{
    /// <summary>
    /// Holds no fields, so every result depends only on the arguments and calls need no particular
    /// order.
    /// </summary>
    public static class MathShape
    {
        /// <summary> Округление точки по DPI масштабированию. </summary>
        public static Point GetRoundPoint(Point p, DpiScale dpiScale) => new Point(Math.Round(p.X * dpiScale.DpiScaleX) / dpiScale.DpiScaleX, Math.Round(p.Y * dpiScale.DpiScaleY) / dpiScale.DpiScaleY);

        /// <summary> Округление точки по точности. </summary>
        public static Point GetRoundPoint(Point p, int digits) => new Point(Math.Round(p.X, digits), Math.Round(p.Y, digits));

        /// <summary> Длина линии. </summary>
        public static double LengthLine(Point p1, Point p2) => Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
        /// <summary>
        /// Same Euclidean distance as the Point overload, for callers that hold raw coordinates.
        /// </summary>
        public static double LengthLine(double x1, double y1, double x2, double y2) => Math.Sqrt(Math.Pow(x1 - x2, 2) + Math.Pow(y1 - y2, 2));

        /// <summary>
        /// Converts radians to degrees, drops the sign and rounds to a whole degree before the
        /// modulo, which allows about ±0.5° of slack. For example, 0.7854 rad gives 45 and passes,
        /// while 0.80 rad gives 45.84, rounds to 46 and fails.
        /// </summary>
        public static bool CheckingStraightWall(double angle) => Math.Round(Math.Abs(angle * 180 / Math.PI)) % 45 == 0;
        /// <summary>
        /// Same test for multiples of 90°, so 0, ±90 and ±180 degrees pass.
        /// </summary>
        public static bool CheckingRightWall(double angle) => Math.Round(Math.Abs(angle * 180 / Math.PI)) % 90 == 0;

        /// <summary> Конечная точка прямой линии, построенной между двумя точками p1 и p2. </summary>
        public static Point EndPointStraightLine(Point p1, Point p2, double minLength = 0)
        {
            // AngleAxisX returns an angle in [−π, π], or NaN when p1 equals p2. Folding it into a
            // keeps only the line's direction in [0, π], so the four sectors below cover both
            // orientations of the segment.
            var angle = AngleAxisX(p1, p2);
            var a = angle < 0 ? angle + Math.PI : angle;

            double angle1;
            double angle2;

            // Each 45° sector picks the two directions that bracket it. angle1 defines p3, which
            // keeps p2.X, and angle2 defines p4, which keeps p2.Y. For p3, π or 0 gives the
            // horizontal through p1, 3π/4 a slope of +1 and π/4 a slope of −1; for p4, π/2 or 0
            // gives the vertical through p1.
            if (a <= Math.PI / 4)
            {
                angle1 = Math.PI;
                angle2 = Math.PI / 4 * 3;
            }
            else if (a <= Math.PI / 2)
            {
                angle1 = Math.PI / 4 * 3;
                angle2 = Math.PI / 2;
            }
            else if (a <= Math.PI / 4 * 3)
            {
                angle1 = Math.PI / 4;
                angle2 = Math.PI / 2;
            }
            else if (a <= Math.PI)
            {
                angle1 = 0;
                angle2 = Math.PI / 4;
            }
            else
            {
                // Reached when a is NaN, for example when p1 equals p2, because every comparison
                // with NaN is false. For equal points both candidates then collapse to p1.
                angle1 = 0;
                angle2 = 0;
            }

            // p3 lies at p2's X on the line through p1 with slope −tan(angle1).
            var p3 = new Point(p2.X, p1.Y + (p1.X - p2.X) * (angle1 == Math.PI / 2 ? 0 : Math.Tan(angle1)));
            // p4 lies at p2's Y on the line through p1 whose X changes by −tan(angle2) per unit of
            // Y. π/2 is mapped to 0 so the vertical is used instead of an infinite tangent.
            var p4 = new Point(p1.X + (p1.Y - p2.Y) * (angle2 == Math.PI / 2 ? 0 : Math.Tan(angle2)), p2.Y);

            // A candidate shorter than a positive minLength is pushed by the shortfall along (cos,
            // −sin) of its own direction, with the sign taken from the unfolded angle. Example: p1
            // (0,0), p2 (3,1), minLength 5. The angle is positive, so direction is −1; p3 is (3,0)
            // with length 3, and its X grows by −1·cos π·2 = 2, giving (5,0).
            if (minLength > 0)
            {
                double len1 = LengthLine(p1, p3);
                double len2 = LengthLine(p1, p4);

                int direction = angle <= 0 ? 1 : -1;
                if (len1 < minLength)
                {
                    p3.X += direction * Math.Cos(angle1) * (minLength - len1);
                    p3.Y += direction * Math.Cos(angle1 + Math.PI / 2) * (minLength - len1);
                }

                if (len2 < minLength)
                {
                    p4.X += direction * Math.Cos(angle2) * (minLength - len2);
                    p4.Y += direction * Math.Cos(angle2 + Math.PI / 2) * (minLength - len2);
                }
            }

            // Worked case: p1 (0,0), p2 (10,2) gives a ≈ 0.197 rad, p3 ≈ (10,0) and p4 = (2,2). p3
            // is 2 from p2 against 8 for p4, so p3 is returned; on a tie p4 wins.
            return LengthLine(p2, p3) < LengthLine(p2, p4) ? p3 : p4;
        }

        /// <summary>
        /// Snaps the segment to horizontal or vertical only. forbiddenAngles holds directions the
        /// result must avoid, matched by exact double equality against 0, π, π/2 or −π/2; a null
        /// list allows both.
        /// </summary>
        public static Point EndPointRightLine(Point p1, Point p2, double minLength, List<double> forbiddenAngles)
        {
            Point p3 = new Point();
            Point p4 = new Point();
            double? angle1 = null;
            double? angle2 = null;

            var angle = AngleAxisX(p1, p2);
            var a = angle < 0 ? angle + Math.PI : angle;
            // sign treats a zero angle as positive and selects which vertical direction, +π/2 or
            // −π/2, is looked up in forbiddenAngles.
            int sign = angle == 0 ? 1 : Math.Sign(angle);

            if (a <= Math.PI / 2)
            {
                // btw tells whether the horizontal direction the segment leans toward is allowed:
                // π for angles at or below −π/2, and 0 for angles in [0, π/2]. blh does the same
                // for the vertical direction.
                bool btw = forbiddenAngles == null || (angle < 0 ? !forbiddenAngles.Contains(Math.PI * -sign) : !forbiddenAngles.Contains(0));
                bool blh = forbiddenAngles == null || !forbiddenAngles.Contains(Math.PI / 2 * sign);

                // When both are allowed or both forbidden, both candidates are kept, so forbidding
                // everything falls back to the free choice. Otherwise only the allowed candidate
                // gets an angle and the other stays null.
                if (btw & blh || !btw & !blh)
                {
                    angle1 = Math.PI;
                    angle2 = Math.PI / 2;
                }
                else if (btw)
                {
                    angle1 = Math.PI;
                }
                else if (blh)
                {
                    angle2 = Math.PI / 2;
                }
            }
            else if (a <= Math.PI)
            {
                // Same checks for the other half of the circle: the horizontal direction is 0 for
                // angles in (−π/2, 0) and π for angles in (π/2, π].
                bool btw = forbiddenAngles == null || (angle <= 0 ? !forbiddenAngles.Contains(0) : !forbiddenAngles.Contains(Math.PI * sign));
                bool blh = forbiddenAngles == null || !forbiddenAngles.Contains(Math.PI / 2 * sign);

                if (btw & blh || !btw & !blh)
                {
                    angle1 = 0;
                    angle2 = Math.PI / 2;
                }
                else if (btw)
                {
                    angle1 = 0;
                }
                else if (blh)
                {
                    angle2 = Math.PI / 2;
                }
            }
            else
            {
                // NaN angle, for example when p1 equals p2; both candidates are kept.
                angle1 = 0;
                angle2 = 0;
            }

            // With these angles p3 is (p2.X, p1.Y), the horizontal choice, up to the rounding of
            // tan(π). p4 is (p1.X, p2.Y), the vertical choice.
            if (angle1 != null)
            {
                p3.X = p2.X;
                p3.Y = p1.Y + (p1.X - p2.X) * (angle1 == Math.PI / 2 ? 0 : Math.Tan((double)angle1));
            }

            if (angle2 != null)
            {
                p4.X = p1.X + (p1.Y - p2.Y) * (angle2 == Math.PI / 2 ? 0 : Math.Tan((double)angle2));
                p4.Y = p2.Y;
            }

            // Extension works as in EndPointStraightLine, but only for candidates that exist. For
            // the vertical candidate the shift runs along Y, by −direction times the shortfall.
            if (minLength > 0)
            {
                int direction = angle <= 0 ? 1 : -1;
                if (angle1 != null)
                {
                    double len1 = LengthLine(p1, p3);
                    if (len1 < minLength)
                    {
                        p3.X += direction * Math.Cos((double)angle1) * (minLength - len1);
                        p3.Y += direction * Math.Cos((double)angle1 + Math.PI / 2) * (minLength - len1);
                    }
                }

                if (angle2 != null)
                {
                    double len2 = LengthLine(p1, p4);
                    if (len2 < minLength)
                    {
                        p4.X += direction * Math.Cos((double)angle2) * (minLength - len2);
                        p4.Y += direction * Math.Cos((double)angle2 + Math.PI / 2) * (minLength - len2);
                    }
                }
            }

            // A null angle means its point was never set and still holds (0,0), so the other
            // candidate is returned without comparison. When both exist, the one nearer p2 wins
            // and p4 wins ties.
            return angle1 == null ? p4 : angle2 == null ? p3 : LengthLine(p2, p3) < LengthLine(p2, p4) ? p3 : p4;
        }

        /// <summary> Конечная точка прямой линии, построенной между двумя точками p1 и p2 по двум углам. </summary>
        public static Point EndPointStraightLineByAngle(Point p1, Point p2)
        {
            var angle = AngleAxisX(p1, p2);
            // Folding negative angles by π treats both orientations of a direction alike. Eight
            // sectors of π/8 then choose the horizontal, the +1 diagonal, the vertical or the −1
            // diagonal.
            angle += angle < 0 ? Math.PI : 0;
            // The +1 diagonal keeps p2.Y and the −1 diagonal keeps p2.X. So from (0,0), p2 (10,9)
            // snaps to (9,9), while p2 (10,−9) folds to about 2.41 rad and snaps to (10,−10). A
            // NaN angle from equal points falls through to (0,0).
            if (angle <= Math.PI / 8)
                return new Point(p2.X, p1.Y);
            else if (angle <= Math.PI / 8 * 3)
                return new Point(p1.X + p2.Y - p1.Y, p2.Y);
            else if (angle <= Math.PI / 8 * 5)
                return new Point(p1.X, p2.Y);
            else if (angle <= Math.PI / 8 * 7)
                return new Point(p2.X, p1.Y - p2.X + p1.X);
            else if (angle <= Math.PI)
                return new Point(p2.X, p1.Y);
            else
                return new Point();
        }

        /// <summary> Точка пересечения двух отрезков. </summary>
        public static Point IntersectionTwoLine(Point p1, Point p2, Point p3, Point p4)
        {
            var p = new Point();
            // Works on the infinite lines through p1p2 and p3p4 using 2×2 determinants. a and b
            // are the cross products of each line's endpoints, and h is the shared denominator.
            // Example: (0,0)–(2,2) with (0,2)–(2,0) gives a = 0, b = −4, h = −8 and the point
            // (1,1).
            var a = p1.X * p2.Y - p1.Y * p2.X;
            var b = p3.X * p4.Y - p3.Y * p4.X;
            // h is zero for parallel or collinear lines; double division then yields infinite or
            // NaN coordinates instead of an exception.
            var h = (p1.X - p2.X) * (p3.Y - p4.Y) - (p1.Y - p2.Y) * (p3.X - p4.X);
            p.X = (a * (p3.X - p4.X) - b * (p1.X - p2.X)) / h;
            p.Y = (a * (p3.Y - p4.Y) - b * (p1.Y - p2.Y)) / h;
            return p;
        }

        /// <summary> Есть ли в отрезках общая точка. </summary>
        public static bool IntersectionTwoLineHavePoint(Point p1, Point p2, Point p3, Point p4)
        {
            // The crossing of the infinite lines must also lie on both segments. For parallel
            // lines the non-finite point makes the distance comparison in IsContainsLinePoint
            // false.
            var p = IntersectionTwoLine(p1, p2, p3, p4);
            return IsContainsLinePoint(p1, p2, p) && IsContainsLinePoint(p3, p4, p);
        }
        /// <summary>
        /// Writes the crossing of the infinite lines to x and y even when it lies off the segments.
        /// The return value only tells whether the crossing is on the first segment, p1 to p2.
        /// </summary>
        public static bool IntersectionTwoLineHaveFirstLinePoint(double x1, double y1, double x2, double y2,
                                                         double x3, double y3, double x4, double y4,
                                                         out double x, out double y)
        {
            Point p1 = new Point(x1, y1);
            Point p2 = new Point(x2, y2);
            Point p3 = new Point(x3, y3);
            Point p4 = new Point(x4, y4);
            var p = IntersectionTwoLine(p1, p2, p3, p4);
            x = p.X;
            y = p.Y;
            return IsContainsLinePoint(p1, p2, p);
        }

        /// <summary> Есть ли точки пересечения отрезка и окружности. </summary>
        public static bool IsIntersectionLineAndArc(Point circlePos, double circleRad, Point lineStart, Point lineEnd, out Point intersection1, out Point intersection2)
        {
            bool resValue = true;
            // Intersects a full circle with the infinite line through the two points and does not
            // check the points against the segment; callers filter with IsContainsLinePoint. A
            // vertical line, detected at 4 decimals, has no finite slope, so it is handled by
            // swapping X and Y.
            if (Math.Round(lineEnd.X, 4) == Math.Round(lineStart.X, 4))
            {
                if (Math.Round(lineEnd.Y, 4) == Math.Round(lineStart.Y, 4))
                {
                    // Both ends coincide at 4 decimals, so no line is defined; the outputs stay
                    // (0,0) and false is returned.
                    intersection1 = default(Point);
                    intersection2 = default(Point);
                    resValue = false;
                }
                else
                {
                    // Swapping X and Y mirrors everything across y = x, which turns the vertical
                    // line horizontal and keeps the circle and radius intact. The inner call
                    // cannot swap again because the original Y values differ at 4 decimals.
                    circlePos = new Point(circlePos.Y, circlePos.X);
                    lineStart = new Point(lineStart.Y, lineStart.X);
                    lineEnd = new Point(lineEnd.Y, lineEnd.X);
                    resValue = IsIntersectionLineAndArc(
                        circlePos,
                        circleRad,
                        lineStart,
                        lineEnd,
                        out intersection1,
                        out intersection2);
                    if (resValue)
                    {
                        // Swaps the found points back into the original axes.
                        intersection1 = new Point(intersection1.Y, intersection1.X);
                        intersection2 = new Point(intersection2.Y, intersection2.X);
                    }
                }
            }
            else
            {
                intersection1 = default;
                intersection2 = default;
                double x1;
                double x2;
                double y1;
                double y2;
                // Substituting y = linear_k·x + linear_b into (x − cx)² + (y − cy)² = r² gives the
                // quadratic a·x² + b·x + c = 0. Example: centre (0,0), r 5, line (−10,3)–(10,3)
                // gives linear_k 0, linear_b 3, a 1, b 0, c −16 and D 64. So x = ±4, and the
                // points are (4,3) and (−4,3).
                double linear_k = (lineEnd.Y - lineStart.Y) / (lineEnd.X - lineStart.X);
                double linear_b = lineStart.Y - linear_k * lineStart.X;
                double a = 1 + linear_k * linear_k;
                double b = 2 * (linear_k * linear_b - linear_k * circlePos.Y - circlePos.X);
                double c = circlePos.X * circlePos.X + linear_b * linear_b + circlePos.Y * circlePos.Y - circleRad * circleRad - 2 * linear_b * circlePos.Y;
                double D = b * b - 4 * a * c;

                // A negative discriminant means the line misses the circle, and both outputs
                // remain (0,0). D = 0 is a tangent and yields two equal points.
                if (D < 0)
                    resValue = false;
                else
                {
                    double sqrt_D = Math.Sqrt(D);
                    x1 = (-b + sqrt_D) / (2 * a);
                    x2 = (-b - sqrt_D) / (2 * a);
                    y1 = linear_k * x1 + linear_b;
                    y2 = linear_k * x2 + linear_b;
                    intersection1.X = x1;
                    intersection2.X = x2;
                    intersection1.Y = y1;
                    intersection2.Y = y2;
                }
            }
            return resValue;
        }

        /// <summary> Есть ли точки пересечения отрезка и окружности. </summary>
        public static bool IsIntersectionLineAndCircle(Point circlePos, double circleRad, Point lineStart, Point lineEnd, out Point intersection)
        {
            Point intersection1;
            Point intersection2;
            bool resValue = true;
            // Uses the same quadratic as IsIntersectionLineAndArc. The vertical test here uses
            // exact equality, and the swapped case delegates to that method.
            if (lineEnd.X == lineStart.X)
            {
                circlePos = new Point(circlePos.Y, circlePos.X);
                lineStart = new Point(lineStart.Y, lineStart.X);
                lineEnd = new Point(lineEnd.Y, lineEnd.X);
                resValue = IsIntersectionLineAndArc(
                    circlePos, circleRad, lineStart, lineEnd, out intersection1, out intersection2);
                // lineStart is swapped back so the final distance comparison runs in original
                // coordinates; lineEnd is not read again.
                lineStart = new Point(lineStart.Y, lineStart.X);
                if (resValue)
                {
                    intersection1 = new Point(intersection1.Y, intersection1.X);
                    intersection2 = new Point(intersection2.Y, intersection2.X);
                }
            }
            else
            {
                intersection1 = default;
                intersection2 = default;
                double x1;
                double x2;
                double y1;
                double y2;
                double linear_k = (lineEnd.Y - lineStart.Y) / (lineEnd.X - lineStart.X);
                double linear_b = lineStart.Y - linear_k * lineStart.X;
                double a = 1 + linear_k * linear_k;
                double b = 2 * (linear_k * linear_b - linear_k * circlePos.Y - circlePos.X);
                double c = circlePos.X * circlePos.X + linear_b * linear_b + circlePos.Y * circlePos.Y - circleRad * circleRad - 2 * linear_b * circlePos.Y;
                double D = b * b - 4 * a * c;

                if (D < 0)
                    resValue = false;
                else
                {
                    double sqrt_D = Math.Sqrt(D);
                    x1 = (-b + sqrt_D) / (2 * a);
                    x2 = (-b - sqrt_D) / (2 * a);
                    y1 = linear_k * x1 + linear_b;
                    y2 = linear_k * x2 + linear_b;
                    intersection1.X = x1;
                    intersection2.X = x2;
                    intersection1.Y = y1;
                    intersection2.Y = y2;
                }
            }
            // Keeps the crossing nearer lineStart, taking intersection2 on a tie; with no crossing
            // the output is (0,0).
            intersection = resValue ? LengthLine(intersection1, lineStart) < LengthLine(intersection2, lineStart) ? intersection1 : intersection2 : default;
            return resValue;
        }

        public static bool IsIntersectionCircles(Point centerCircle1, double radiusCircle1, Point centerCircle2, double radiusCircle2)
        {
            // True when the centre distance lies between |r1 − r2| and r1 + r2 inclusive. Touching
            // circles count; a circle strictly inside the other without contact does not. Example:
            // centres 10 apart with radii 6 and 5 give 1 ≤ 10 ≤ 11, so true.
            var len = LengthLine(centerCircle1, centerCircle2);
            return len <= radiusCircle1 + radiusCircle2 && len >= Math.Abs(radiusCircle1 - radiusCircle2);
        }

        /// <summary> Точка пересечения отрезка и окружности. </summary>
        public static Point IntersectionLineAndArc(Point circlePos, double circleRad, Point lineStart, Point lineEnd, bool isCheckingContains)
        {
            bool isOnSegment1;
            bool isOnSegment2;
            // When the line misses the circle both points are (0,0), and the method returns (0,0).
            IsIntersectionLineAndArc(circlePos, circleRad, lineStart, lineEnd, out var intersection1, out var intersection2);
            if (isCheckingContains)
            {
                isOnSegment1 = IsContainsLinePoint(lineStart, lineEnd, intersection1);
                isOnSegment2 = IsContainsLinePoint(lineStart, lineEnd, intersection2);
                // If exactly one crossing lies on the segment, it wins. If both or neither do, the
                // crossing nearer lineStart is taken, with intersection2 on a tie.
                if (isOnSegment1 != isOnSegment2)
                    return isOnSegment1 ? intersection1 : intersection2;
                return LengthLine(intersection1, lineStart) < LengthLine(intersection2, lineStart)
                    ? intersection1
                    : intersection2;
            }
            else
            {
                return LengthLine(intersection1, lineStart) < LengthLine(intersection2, lineStart)
                        ? intersection1
                        : intersection2;
            }
        }

        /// <summary>
        /// Writes the first line as p2 + x·(p1 − p2) and solves for x where it meets the infinite
        /// line through p3 and p4; endpoints count. y is the denominator: it is zero for parallel
        /// lines, which makes x infinite or NaN and the result false. Example: p1 (0,0), p2 (2,2),
        /// p3 (0,2), p4 (2,0) gives y = 8 and x = 0.5, i.e. the point (1,1), so true.
        /// </summary>
        public static bool IntersectionTwoLineHaveFirstLinePoint(Point p1, Point p2, Point p3, Point p4)
        {
            double x;
            var y = (p4.Y - p3.Y) * (p1.X - p2.X) - (p4.X - p3.X) * (p1.Y - p2.Y);
            x = ((p4.X - p2.X) * (p4.Y - p3.Y) - (p4.X - p3.X) * (p4.Y - p2.Y)) / y;

            return x >= 0 && x <= 1;
        }

        public static bool IntersectionLineAndArcHaveLinePoint(Point center, double r, Point p1, Point p2)
        {
            // True if either circle crossing lies on the segment, using the 2-decimal test of
            // IsContainsLinePoint.
            IsIntersectionLineAndArc(center, r, p1, p2, out var intersection1, out var intersection2);
            return IsContainsLinePoint(p1, p2, intersection1) || IsContainsLinePoint(p1, p2, intersection2);
        }

        /// <summary>
        /// Reports the on-segment crossing nearer p1 through intersection, or null when neither
        /// crossing is on the segment.
        /// </summary>
        public static bool IntersectionLineAndArcHaveLinePoint(Point center, double r, Point p1, Point p2, ref Point? intersection)
        {
            IsIntersectionLineAndArc(center, r, p1, p2, out var intersection1, out var intersection2);
            bool isOnSegment1 = IsContainsLinePoint(p1, p2, intersection1);
            bool isOnSegment2 = IsContainsLinePoint(p1, p2, intersection2);

            if (isOnSegment1 & isOnSegment2)
                intersection = LengthLine(intersection1, p1) < LengthLine(intersection2, p1) ? intersection1 : intersection2;
            else if (isOnSegment1)
                intersection = intersection1;
            else if (isOnSegment2)
                intersection = intersection2;
            else
                intersection = null;
            return isOnSegment1 || isOnSegment2;
        }

        /// <summary>
        /// Makes the same choice as the nullable overload, but writes (0,0) instead of null on a
        /// miss. Only the return value separates a miss from a crossing at the origin.
        /// </summary>
        public static bool IntersectionLineAndArcHaveLinePoint(Point center, double r, Point p1, Point p2, ref Point intersection)
        {
            IsIntersectionLineAndArc(center, r, p1, p2, out var intersection1, out var intersection2);
            bool isOnSegment1 = IsContainsLinePoint(p1, p2, intersection1);
            bool isOnSegment2 = IsContainsLinePoint(p1, p2, intersection2);

            if (isOnSegment1 & isOnSegment2)
                intersection = LengthLine(intersection1, p1) < LengthLine(intersection2, p1) ? intersection1 : intersection2;
            else if (isOnSegment1)
                intersection = intersection1;
            else if (isOnSegment2)
                intersection = intersection2;
            else
                intersection = default;
            return isOnSegment1 || isOnSegment2;
        }

        /// <summary> Есть ли пересечение прямой и дуги. </summary>
        public static bool IntersectionLineAndArcHavePoint(Point center, double r, Point p1, Point p2, Point startArc, Point endArc, double bend)
        {
            // Only the circle crossing nearer p1 is tested. It must lie on the segment, on the
            // bend side of the start radius, and on the side of the end radius that −bend selects.
            var intersection1 = IntersectionLineAndArc(center, r, p1, p2, false);
            return IsContainsLinePoint(p1, p2, intersection1) && IsContainsArcPoint(startArc, center, bend, intersection1) &&
                   IsContainsArcPoint(endArc, center, -bend, intersection1);
        }

        /// <summary> Есть ли пересечение прямой и дуги по двум точкам. </summary>
        public static bool IntersectionLineAndArcHaveTwoPoint(Point center, double r, Point p1, Point p2)
        {
            // Requires both circle crossings on the segment, so a segment that enters the circle
            // and ends inside it returns false.
            IsIntersectionLineAndArc(center, r, p1, p2, out var point1, out var point2);
            return IsContainsLinePoint(p1, p2, point1) && IsContainsLinePoint(p1, p2, point2);
        }

        /// <summary>
        /// Circle–circle intersection: a is the distance from center1 along the centre line to the
        /// common chord, and h is half that chord. Example: centres (0,0) and (6,0) with radii 5
        /// give a 3, h 4 and p (3,0), so the points are (3,−4) and (3,4).
        /// </summary>
        public static Point IntersectionTwoArc(Point center1, double r1, Point center2, double r2, Point corner11, Point corner12, Point corner21, Point corner22, double bend1, double bend2)
        {
            double a;
            var lenCenters = LengthLine(center1, center2);
            a = (r1 * r1 - r2 * r2 + lenCenters * lenCenters) / (2 * lenCenters);
            // If the circles do not meet, r1² − a² is negative and h is NaN; coincident centres
            // divide by zero.
            var h = Math.Sqrt(r1 * r1 - a * a);
            var p = center1 + (a / lenCenters) * (center2 - center1);
            var int1 = new Point(p.X + (h / lenCenters) * (center2.Y - center1.Y), p.Y - h / lenCenters * (center2.X - center1.X));
            var int2 = new Point(p.X - (h / lenCenters) * (center2.Y - center1.Y), p.Y + h / lenCenters * (center2.X - center1.X));
            // Distances to corner11 are rounded to 2 decimals and the nearer point wins. Only a
            // tie falls back to the arc-membership test on int1, which picks int2 when int1 fails.
            var len1 = Math.Round(LengthLine(int1, corner11), 2);
            var len2 = Math.Round(LengthLine(int2, corner11), 2);

            if (len1 != len2)
                return len1 < len2 ? int1 : int2;
            return IsContainsArcsPoint(center1, center2, corner11, corner12, corner21, corner22, bend1, bend2, int1)
                ? int1 : int2;
        }

        /// <summary>
        /// Uses the same construction as IntersectionTwoArc. Returns false when either point is
        /// NaN, as when the circles are apart or one lies inside the other, and also when a point
        /// is exactly (0,0), which PointIsNaN rejects too.
        /// </summary>
        public static bool IsIntersectionTwoArc(Point p1, double r1, Point p2, double r2, out Point intersection1, out Point intersection2)
        {
            double a;
            var lenCenters = LengthLine(p1, p2);
            a = (r1 * r1 - r2 * r2 + lenCenters * lenCenters) / (2 * lenCenters);
            var h = Math.Sqrt(r1 * r1 - a * a);
            var p = p1 + (a / lenCenters) * (p2 - p1);
            intersection1 = new Point(p.X + (h / lenCenters) * (p2.Y - p1.Y), p.Y - h / lenCenters * (p2.X - p1.X));
            intersection2 = new Point(p.X - (h / lenCenters) * (p2.Y - p1.Y), p.Y + h / lenCenters * (p2.X - p1.X));
            return !PointIsNaN(intersection1) && !PointIsNaN(intersection2);
        }

        public static bool IntersectionTwoArcHavePoint(Point center1, double r1, Point center2, double r2,
                                                         Point corner11, Point corner12, Point corner21, Point corner22,
                                                         double bend1, double bend2)
        {
            // True when the circles meet and at least one crossing passes all four side tests in
            // IsContainsArcsPoint.
            return IsIntersectionTwoArc(center1, r1, center2, r2, out var intersection1, out var intersection2) &&
                  (IsContainsArcsPoint(center1, center2, corner11, corner12, corner21, corner22, bend1, bend2, intersection1) ||
                   IsContainsArcsPoint(center1, center2, corner11, corner12, corner21, corner22, bend1, bend2, intersection2));
        }

        /// <summary>
        /// A crossing belongs to both arcs when it is a valid point and passes the side test at
        /// each arc's two end radii. The second end of each arc is tested with the bend sign
        /// reversed.
        /// </summary>
        private static bool IsContainsArcsPoint(Point center1, Point center2, Point corner11, Point corner12, Point corner21, Point corner22, double bend1, double bend2, Point intersection) =>
            !PointIsNaN(intersection) && IsContainsArcPoint(corner11, center1, bend1, intersection) && IsContainsArcPoint(corner12, center1, -bend1, intersection) &&
            IsContainsArcPoint(corner21, center2, bend2, intersection) && IsContainsArcPoint(corner22, center2, -bend2, intersection);

        /// <summary> Входит ли точка в отрезок. </summary>
        public static bool IsContainsLinePoint(double lineStartX, double lineStartY, double lineEndX, double lineEndY, double pointX, double pointY)
        {
            return IsContainsLinePoint(new Point(lineStartX, lineStartY), new Point(lineEndX, lineEndY), new Point(pointX, pointY));
        }

        /// <summary>
        /// A point is on the segment when its distances to the two ends add up to the segment
        /// length after rounding to 2 decimals. On (0,0)–(10,0), (5, 0.1) sums to 10.002, rounds to
        /// 10.00 and passes; (5, 0.5) sums to 10.0499, rounds to 10.05 and fails. A NaN or infinite
        /// point compares false against a finite length.
        /// </summary>
        public static bool IsContainsLinePoint(Point lineStart, Point lineEnd, Point point)
        {
            return Math.Round(LengthLine(lineStart, point) + LengthLine(lineEnd, point), 2) == Math.Round(LengthLine(lineStart, lineEnd), 2);
        }

        /// <summary> Лежат ли три точки на одной прямой. </summary>
        public static bool ArePointsCollinear(Point point1, Point point2, Point point3) => Math.Round(point1.X, 3) == Math.Round(point2.X, 3)
             && Math.Round(point2.X, 3) == Math.Round(point3.X, 3)
             ? true
             : Math.Abs((point2.Y - point1.Y) / (point2.X - point1.X) - (point3.Y - point2.Y) / (point3.X - point2.X)) < 0.001;

        /// <summary> Проверка параллельности двух линий. </summary>
        public static bool AreLinesParallel(Point p1, Point p2, Point p3, Point p4)
        {
            // Slopes are compared with an absolute tolerance of 0.001, so 1.0005 and 1 count as
            // parallel. Vertical segments get double.MaxValue from CalculateSlope, so two
            // verticals match each other but no ordinary finite slope.
            var slope1 = CalculateSlope(p1, p2);
            var slope2 = CalculateSlope(p3, p4);
            return Math.Abs(slope1 - slope2) < 0.001;
        }

        /// <summary> Расчет наклона между двумя точками. </summary>
        private static double CalculateSlope(Point p1, Point p2) => p1.X - p2.X == 0 ? double.MaxValue : (p1.Y - p2.Y) / (p1.X - p2.X);

        /// <summary> Расчитывает угол между двумя линиями (углом между двумя векторами). </summary>
        public static double AngleTwoLine(Point p1, Point p2, Point p3, Point p4)
        {
            // Gives the angle in [0, π] between vectors p1→p2 and p3→p4, from the dot product over
            // the product of lengths. A zero-length vector divides by zero and gives NaN.
            // Direction matters: reversing one vector turns θ into π − θ.
            var line1 = Math.Sqrt(Math.Pow(p2.X - p1.X, 2) + Math.Pow(p2.Y - p1.Y, 2));
            var line2 = Math.Sqrt(Math.Pow(p4.X - p3.X, 2) + Math.Pow(p4.Y - p3.Y, 2));
            var angle = Math.Acos(((p2.X - p1.X) * (p4.X - p3.X) + (p2.Y - p1.Y) * (p4.Y - p3.Y))
                        / (line1 * line2));
            return angle;
        }

        /// <summary> Расчитывает угол между линией и осью координат Ox. </summary>
        public static double AngleAxisX(Point p1, Point p2)
        {
            // acos of the X component over the length gives a value in [0, π], and the sign flips
            // when p2.Y is smaller than p1.Y. The result spans [−π, π], and its (cos, sin) is the
            // unit vector from p1 to p2. Example: (0,0) to (0,−5) gives −π/2; equal points give
            // NaN.
            var angle = Math.Acos((p2.X - p1.X) / LengthLine(p1, p2));
            if (p1.Y > p2.Y)
                angle = -angle;
            return angle;
        }

        /// <summary> Проверка пересечения прямоугольников. </summary>
        public static bool RectangleCheckerIntersection(Point p11, Point p12, Point p13, Point p14, Point p21, Point p22, Point p23, Point p24) => IsContainsRectanglePoint(p11, p12, p13, p14, p23)
            || IsContainsRectanglePoint(p11, p12, p13, p14, p24)
            || IsContainsRectanglePoint(p21, p22, p23, p24, p13)
            || IsContainsRectanglePoint(p21, p22, p23, p24, p14);

        /// <summary> Есть ли пересечение прямоугольников. </summary>
        public static bool IsIntersectRectangles(Point p11, Point p12, Point p13, Point p14, Point p21, Point p22, Point p23, Point p24)
            => IsContainsRectanglePoint(p11, p12, p13, p14, p21) || IsContainsRectanglePoint(p11, p12, p13, p14, p22)
            || IsContainsRectanglePoint(p11, p12, p13, p14, p23) || IsContainsRectanglePoint(p11, p12, p13, p14, p24)
            || IsContainsRectanglePoint(p21, p22, p23, p24, p11) || IsContainsRectanglePoint(p21, p22, p23, p24, p12)
            || IsContainsRectanglePoint(p21, p22, p23, p24, p13) || IsContainsRectanglePoint(p21, p22, p23, p24, p14);

        /// <summary>
        /// Rectangles that only touch do not count as intersecting. If no corner of either lies
        /// inside the other, the left and top edges of the first (p11–p13, p11–p12) are tested
        /// against those of the second. Otherwise the first contained corner, checked in the order
        /// p21…p24 then p11…p14, decides alone: true only if it is off the other rectangle's
        /// border.
        /// </summary>
        public static bool IsIntersectRectanglesWithoutBorder(Point p11, Point p12, Point p13, Point p14, Point p21, Point p22, Point p23, Point p24)
        {
            if (!IsContainsRectanglePoint(p11, p12, p13, p14, p21) && !IsContainsRectanglePoint(p11, p12, p13, p14, p22)
            && !IsContainsRectanglePoint(p11, p12, p13, p14, p23) && !IsContainsRectanglePoint(p11, p12, p13, p14, p24)
            && !IsContainsRectanglePoint(p21, p22, p23, p24, p11) && !IsContainsRectanglePoint(p21, p22, p23, p24, p12)
            && !IsContainsRectanglePoint(p21, p22, p23, p24, p13) && !IsContainsRectanglePoint(p21, p22, p23, p24, p14))
                return IntersectionTwoLineHavePoint(p11, p13, p21, p23)
                       || IntersectionTwoLineHavePoint(p11, p13, p21, p22)
                       || IntersectionTwoLineHavePoint(p11, p12, p21, p23)
                       || IntersectionTwoLineHavePoint(p11, p12, p21, p22);
            else if (IsContainsRectanglePoint(p11, p12, p13, p14, p21))
                return !IsContainsRectangleBorderPoint(p11, p12, p13, p14, p21);
            else if (IsContainsRectanglePoint(p11, p12, p13, p14, p22))
                return !IsContainsRectangleBorderPoint(p11, p12, p13, p14, p22);
            else if (IsContainsRectanglePoint(p11, p12, p13, p14, p23))
                return !IsContainsRectangleBorderPoint(p11, p12, p13, p14, p23);
            else if (IsContainsRectanglePoint(p11, p12, p13, p14, p24))
                return !IsContainsRectangleBorderPoint(p11, p12, p13, p14, p24);
            else if (IsContainsRectanglePoint(p21, p22, p23, p24, p11))
                return !IsContainsRectangleBorderPoint(p21, p22, p23, p24, p11);
            else if (IsContainsRectanglePoint(p21, p22, p23, p24, p12))
                return !IsContainsRectangleBorderPoint(p21, p22, p23, p24, p12);
            else if (IsContainsRectanglePoint(p21, p22, p23, p24, p13))
                return !IsContainsRectangleBorderPoint(p21, p22, p23, p24, p13);
            else
                return !IsContainsRectangleBorderPoint(p21, p22, p23, p24, p14);
        }

        /// <summary> Входит ли точка в прямоугольник. </summary>
        public static bool IsContainsRectanglePoint(Point p1, Point p2, Point p3, Point p4, Point p0) => Math.Round(AngleTwoLine(p1, p0, p0, p2) + AngleTwoLine(p2, p0, p0, p4) + AngleTwoLine(p4, p0, p0, p3) + AngleTwoLine(p3, p0, p0, p1), 2) == Math.Round(2 * Math.PI, 2);

        /// <summary> Входит ли точка в прямоугольник. </summary>
        public static bool IsContainsRectanglePoint(Rect rect, Point p0) => IsContainsRectanglePoint(rect.TopLeft, rect.TopRight, rect.BottomLeft, rect.BottomRight, p0);

        /// <summary> Входит ли прямая в прямоугольник. </summary>
        public static bool IsContainsRectangleLine(Point p1, Point p2, Point p3, Point p4, Point p01, Point p02) => IsContainsRectanglePoint(p1, p2, p3, p4, p01)
                && IsContainsRectanglePoint(p1, p2, p3, p4, p02);

        /// <summary> Есть ли пересечение дуги и прямоугольника. </summary>
        public static bool IsIntersectRectangleArc(Point c1, Point c2, Point c3, Point c4, Point startArc, Point endArc, Point center, double bend)
        {
            // The radius is measured from the arc start, so startArc is taken to be on the circle.
            // Edges are checked top (c1–c2), right (c2–c4), bottom (c3–c4) and left (c1–c3). A
            // crossing counts only if neither arc end lies on that same edge, so an arc that
            // merely starts or ends on an edge does not count for it.
            var r = LengthLine(startArc, center);

            if (IntersectionLineAndArcHavePoint(center, r, c1, c2, startArc, endArc, bend) &&
                !IsContainsLinePoint(c1, c2, startArc) && !IsContainsLinePoint(c1, c2, endArc))
                return true;

            if (IntersectionLineAndArcHavePoint(center, r, c2, c4, startArc, endArc, bend) &&
                !IsContainsLinePoint(c2, c4, startArc) && !IsContainsLinePoint(c2, c4, endArc))
                return true;

            if (IntersectionLineAndArcHavePoint(center, r, c3, c4, startArc, endArc, bend) &&
                !IsContainsLinePoint(c3, c4, startArc) && !IsContainsLinePoint(c3, c4, endArc))
                return true;

            return IntersectionLineAndArcHavePoint(center, r, c1, c3, startArc, endArc, bend) &&
                    !IsContainsLinePoint(c1, c3, startArc) && !IsContainsLinePoint(c1, c3, endArc);
        }


        /// <summary> Входит ли точка в дугу. </summary>
        public static bool IsContainsArcPoint(Point start, Point center, double bend, Point point)
        {
            // Rotates the centre-to-start radius by 90° and takes its dot product with the
            // centre-to-point vector; the sign tells which side of the line through centre and
            // start the point is on. bend chooses the side, and bend 0 or a point exactly on that
            // line fails. Example: centre (0,0), start (1,0), point (0,1) gives normal (0,1) and
            // dot 1, true for a positive bend.
            var vector = new Point(start.X - center.X, start.Y - center.Y);
            var vectorNormal = new Point(-vector.Y, vector.X);
            var pointVector = new Point(point.X - center.X, point.Y - center.Y);
            var dotProduct = pointVector.X * vectorNormal.X + pointVector.Y * vectorNormal.Y;
            return (bend > 0 && dotProduct > 0) || (bend < 0 && dotProduct < 0);
        }

        /// <summary> Расчет угла дуги между двумя точками. </summary>
        public static double AngleArc(Point p1, Point p2, double r)
        {
            // Central angle from chord length, 2·asin(chord / 2r); a chord equal to r gives π/3. A
            // chord longer than the diameter, or r of zero, makes asin NaN, and 0 is returned
            // instead.
            var length = LengthLine(p1, p2);
            var angle = 2 * Math.Asin(length / (2 * r));
            return double.IsNaN(angle) ? 0 : angle;
        }

        /// <summary> Точка есть или нет. </summary>
        public static bool PointIsNaN(Point p) => double.IsNaN(p.X) || double.IsNaN(p.Y) || p.Equals(default(Point));

        /// <summary> Точка, лежащая посередине отрезка. </summary>
        public static Point MiddleLine(Point p1, Point p2) => new Point((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
        /// <summary> Точка, лежащая посередине дуги. </summary>
        public static Point MiddleArc(Point p1, Point p2, Point center, double radius = 0)
        {
            // A radius of 0 means it is derived from the distance between p1 and the centre.
            if (radius == 0)
                radius = LengthLine(p1, center);
            // Both angles are of the direction from the point toward the centre. They are plainly
            // averaged, and the result is placed radius away from the centre along the mean.
            // Example: centre (0,0), p1 (1,0), p2 (0,1) give π and −π/2, mean π/4, result about
            // (0.707, 0.707).
            var angle1 = AngleAxisX(p1, center);
            var angle2 = AngleAxisX(p2, center);
            var angle = angle2 + (angle1 - angle2) / 2;
            var p = new Vector(Math.Cos(angle), Math.Sin(angle)) * radius;
            return center + p;
        }

        /// <summary> Вычислить радиус окружности, описанной около треугольника. </summary>
        public static double RadiusCircleCircumscribedAroundTriangle(Point p1, Point p2, Point p3)
        {
            // Circumradius R = abc / (4·area), with the area from Heron's formula. Example: a
            // 3-4-5 triangle has semiperimeter 6 and area 6, so R = 60/24 = 2.5. Collinear points
            // give zero area and an infinite or NaN result.
            double a = LengthLine(p1, p2);
            double b = LengthLine(p2, p3);
            double c = LengthLine(p3, p1);
            double p = (a + b + c) / 2; // полупериметр
            return a * b * c / (4 * Math.Sqrt(p * (p - a) * (p - b) * (p - c)));
        }

        /// <summary> Точка на линии по пропорции (0.5 посередине). </summary>
        public static Point ProportionPoint(Point p1, Point p2, double proportion)
        {
            // proportion is the ratio of the part at p1 to the part at p2: the distance from p1 is
            // L·proportion/(1 + proportion). So 1 gives the midpoint and 0.5 gives one third of
            // the way. Equal points give NaN through AngleAxisX.
            var angle = AngleAxisX(p1, p2);
            double len = LengthLine(p1, p2) * proportion / (1 + proportion);
            return new Point(p1.X + len * Math.Cos(angle), p1.Y + len * Math.Sin(angle));
        }

        /// <summary> Рассчитывает центр круга по трём точкам. </summary>
        public static Point CenterPointCircle(Point p1, Point p2, Point p3)
        {
            // k and h come from subtracting the circle equation at p1 from those at p2 and p3,
            // which removes the radius and leaves linear equations. d, solved from them, is the
            // centre's Y. h is zero for collinear points.
            double k = (Math.Pow(p2.X, 2) - Math.Pow(p1.X, 2) + Math.Pow(p2.Y, 2) - Math.Pow(p1.Y, 2)) * (p3.X - p1.X) - (Math.Pow(p3.X, 2) - Math.Pow(p1.X, 2) + Math.Pow(p3.Y, 2) - Math.Pow(p1.Y, 2)) * (p2.X - p1.X);
            double h = (p3.X - p1.X) * (p2.Y - p1.Y) - (p2.X - p1.X) * (p3.Y - p1.Y);
            double d = k / h / 2;

            // X comes from the p1–p3 equation and divides by p3.X − p1.X, so p1 and p3 need
            // different X. Example: (0,0), (0,2), (2,0) gives k 8, h 4, d 1 and centre (1,1).
            return new Point((Math.Pow(p3.X, 2) - Math.Pow(p1.X, 2) + Math.Pow(p3.Y, 2) - Math.Pow(p1.Y, 2) - 2 * d * (p3.Y - p1.Y)) / (p3.X - p1.X) / 2.0, d);
        }

        /// <summary> Угол между дугами. </summary>
        private static double AngleBetweenTwoArc(Point arcCenter1, double bend1, Point arcCenter2, double bend2, Point intersectionPoint)
        {
            // Builds each arc's tangent at the shared point with TangentPoint. AngleTwoLine then
            // measures the angle between the two tangent vectors that point into the intersection.
            var t1 = TangentPoint(arcCenter1, bend1, intersectionPoint);
            var t2 = TangentPoint(arcCenter2, bend2, intersectionPoint);
            return AngleTwoLine(t1, intersectionPoint, t2, intersectionPoint);
        }

        /// <summary> Угол между дугой и прямой. </summary>
        public static double AngleBetweenLineAndArc(Point arcCenter, double bend, Point lineStart, Point lineEnd)
        {
            // The tangent is taken at lineStart and compared with the direction lineStart→lineEnd.
            var t = TangentPoint(arcCenter, bend, lineStart);
            return AngleTwoLine(t, lineStart, lineStart, lineEnd);
        }

        /// <summary> Точка касательной (вспомогательная). </summary>
        public static Point TangentPoint(Point arcCenter, double bend, Point point)
        {
            // (−sin, cos) of the radius angle is a unit vector perpendicular to the radius.
            // Stepping one unit along it, signed by bend, gives a second point on the tangent;
            // bend 0 returns the point itself.
            var angle1 = AngleAxisX(arcCenter, point);
            var normal = new Vector(-Math.Sin(angle1), Math.Cos(angle1));
            return point - (Math.Sign(bend) * normal);
        }

        /// <summary> Проекция точки на прямую. </summary>
        public static Point ProjectionPointOnLine(Point p, Point p1, Point p2)
        {
            double x;
            double y;

            // A vertical line (X equal at 3 decimals) keeps p.Y in the projection. The horizontal
            // test rounds Y to whole units, so ends that differ in Y by less than one unit can
            // count as horizontal and keep p.X.
            if (Math.Round(p2.X, 3) == Math.Round(p1.X, 3))
            {
                x = p1.X;
                y = p.Y;
            }
            else if (Math.Round(p2.Y) == Math.Round(p1.Y))
            {
                y = p1.Y;
                x = p.X;
            }
            else
            {
                // The line is written as _a·x + _b·y + _c = 0, with _a = 1/Δx and _b = −1/Δy, and
                // the foot of the perpendicular is solved from it. Example: p (2,0) on the line
                // (0,0)–(1,1) gives _a 1, _b −1, _c 0, so x = 1 and y = 1.
                double _a = 1 / (p2.X - p1.X), _b = -1 / (p2.Y - p1.Y);
                double _c = -p1.X * _a - p1.Y * _b;
                x = (-_c * _a + p.X * Math.Pow(_b, 2) - p.Y * _a * _b) / (Math.Pow(_b, 2) + Math.Pow(_a, 2));
                y = (-_c - _a * x) / _b;
            }

            return new Point(x, y);
        }

        /// <summary> Поместить точку в рабочую зону. </summary>
        public static Point ClipPointInRectangle(Point point, Rect cs)
        {
            // Clamps each coordinate on its own to the rectangle's edges, so a point outside near
            // a corner lands on the corner.
            point.X = Math.Max(cs.Left, Math.Min(point.X, cs.Right));
            point.Y = Math.Max(cs.Top, Math.Min(point.Y, cs.Bottom));
            return point;
        }

        /// <summary> Поместить линию в рабочую зону. </summary>
        public static void ClipLineInRectangle(ref Point p1, ref Point p2, Rect cs)
        {
            // v is taken from the original ends and reused, so both steps keep the segment's
            // length and direction and only shift it. Example: area (0,0,10,10), p1 (−2,5), p2
            // (3,5) gives p1 (0,5) and p2 (5,5).
            var v = p2 - p1;
            if (!cs.Contains(p1))
            {
                var angle = Math.Atan2(v.Y, v.X);
                p1 = ClipPointInRectangle(p1, cs);
                p2 = new Point(p1.X + v.Length * Math.Cos(angle), p1.Y + v.Length * Math.Sin(angle));
            }

            // This check runs after the first shift; moving p2 back inside can push p1 out again
            // when the segment is longer than the area allows.
            if (!cs.Contains(p2))
            {
                var angle = Math.Atan2(v.Y, v.X);
                p2 = ClipPointInRectangle(p2, cs);
                p1 = new Point(p2.X - v.Length * Math.Cos(angle), p2.Y - v.Length * Math.Sin(angle));
            }
        }

        /// <summary> Поместить прямоугольник в рабочую зону. </summary>
        public static Rect ClipRectangleInRectangle(Rect rect, Rect cs)
        {
            double resLeft;
            double resTop;

            // Moves the rectangle without resizing it. The left and top checks come first, so a
            // rectangle wider or taller than cs aligns to cs.Left or cs.Top and overflows on the
            // far side. Example: (8,2,4,3) in (0,0,10,10) has right 12 > 10, so left becomes 6 and
            // the result is (6,2,4,3).
            if (rect.Left < cs.Left)
                resLeft = cs.Left;
            else if (rect.Right > cs.Right)
                resLeft = cs.Right - rect.Width;
            else
                resLeft = rect.Left;

            if (rect.Top < cs.Top)
                resTop = cs.Top;
            else if (rect.Bottom > cs.Bottom)
                resTop = cs.Bottom - rect.Height;
            else
                resTop = rect.Top;

            return new Rect(new Point(resLeft, resTop), new Size(rect.Width, rect.Height));
        }

        /// <summary>
        /// Edges follow the corner order c1, c2, c4, c3, so corners are expected as top-left,
        /// top-right, bottom-left, bottom-right, as in the Rect overload. Each edge uses the
        /// 2-decimal tolerance of IsContainsLinePoint.
        /// </summary>
        public static bool IsContainsRectangleBorderPoint(Point c1, Point c2, Point c3, Point c4, Point point)
            => IsContainsLinePoint(c1, c2, point) || IsContainsLinePoint(c2, c4, point) || IsContainsLinePoint(c4, c3, point) || IsContainsLinePoint(c3, c1, point);
        public static bool IsContainsRectangleBorderPoint(Rect rect, Point point)
            => IsContainsLinePoint(rect.TopLeft, rect.TopRight, point) || IsContainsLinePoint(rect.TopRight, rect.BottomRight, point)
            || IsContainsLinePoint(rect.BottomRight, rect.BottomLeft, point) || IsContainsLinePoint(rect.BottomLeft, rect.TopLeft, point);
    }
}
